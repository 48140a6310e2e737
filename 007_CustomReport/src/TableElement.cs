/*
 * Carries a DataTable to be laid out in a report, with its font, column width, row height and
 * outline id, all kept as plain values with no validation. SetTable keeps its own copy of the
 * table, while GetTable hands back that stored instance itself. Text and image setters throw, and
 * the colour and image-size members return fixed defaults and ignore what is assigned.
 */
using System;
using System.Drawing;
using System.Data;

namespace CustomReport
{
    [Serializable]
    public class TableElement : IDocumentElement
    {
        #region Private Fileds

        /// <summary>
        /// Stays null until SetTable is called, so GetTable returns null before then.
        /// </summary>
        private DataTable _table;
        private Font _font;
        private int _columnWidth;
        private int _rowHeight;
        private int _id;

        #endregion Private Fileds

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
        /// Stored as given, with no check, and 0 until assigned.
        /// </summary>
        public int OutlineID
        {
            get { return _id; }
            set { _id = value; }
        }

        public DocElementType Type
        {
            get { return DocElementType.Table; }
        }

        #endregion Public Properties

        #region Public Methods

        public string GetText()
        {
            return null;
        }

        public void SetText(string text)
        {
            throw (new Exception("Can not set text in table element."));
        }

        public Image GetImage()
        {
            return null;
        }

        public DataTable GetTable()
        {
            return _table;
        }

        public void SetImage(Image image)
        {
            throw (new Exception("Can not set text in table element."));
        }

        public void SetTable(DataTable table)
        {
            // DataTable.Copy copies both schema and rows, so later edits to the caller's table do
            // not reach this element; a null argument throws here.
            _table = table.Copy();
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; }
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

        /// <summary>
        /// Defaults to 0 until set.
        /// </summary>
        public int TableColumnWidth
        {
            get { return _columnWidth; }
            set { _columnWidth = value; }
        }

        public int TableRowHeight
        {
            get { return _rowHeight; }
            set { _rowHeight = value; }
        }

        #endregion Public Methods
    }
}
