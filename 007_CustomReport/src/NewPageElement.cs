/*
 * Marks a page break in a report. Type reports NewPage, and every other IDocumentElement member
 * returns a fixed default of null, zero or black, while every setter and Set method discards its
 * argument. None of its members throw, so it can go through the same code path as the content
 * elements and be acted on by its Type alone.
 */
using System;
using System.Drawing;
using System.Data;

namespace CustomReport
{
    [Serializable]
    public class NewPageElement : IDocumentElement
    {
        #region Public Properties

        public ReportTableCellColor[] TableForeColor
        {
            get { return null; }
            set { }
        }

        public ReportTableCellColor[] TableBackColor
        {
            get { return null; }
            set { }
        }

        public Color Color
        {
            get { return Color.Black; }
            set { }
        }

        /// <summary>
        /// Reads 0 whatever is assigned, so page breaks carry no outline id.
        /// </summary>
        public int OutlineID
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// This is the only member that sets this class apart, and its value never changes.
        /// </summary>
        public DocElementType Type
        {
            get { return DocElementType.NewPage; }
        }

        public Font Font
        {
            get { return null; }
            set { }
        }

        public float ImageWidthPercent
        {
            get { return 0; }
            set { }
        }

        public float ImageHeightPercent
        {
            get { return 0; }
            set { }
        }

        public int TableColumnWidth
        {
            get { return 0; }
            set { }
        }

        public int TableRowHeight
        {
            get { return 0; }
            set { }
        }

        #endregion Public Properties

        #region Public Methods

        public string GetText()
        {
            return null;
        }

        public void SetText(string text)
        {
        }

        public Image GetImage()
        {
            return null;
        }

        public DataTable GetTable()
        {
            return null;
        }

        public void SetImage(Image image)
        {
        }

        public void SetTable(DataTable table)
        {
        }

        #endregion Public Methods
    }
}
