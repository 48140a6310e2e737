/*
 * Holds a single string, the font to draw it with and an outline id, with Type reporting Text.
 * SetText stores the reference as given, null included, and GetText returns it unchanged, so empty
 * or null text passes straight through. Image and table setters throw and their getters return
 * null, while the colour and sizing members return fixed defaults and discard assignments.
 */
using System;
using System.Drawing;
using System.Data;

namespace CustomReport
{
    [Serializable]
    public class TextElement : IDocumentElement
    {
        #region Private Fields

        /// <summary>
        /// Null until SetText is called.
        /// </summary>
        private string _text;
        private Font _font;
        private int _id;

        #endregion Private Fields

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

        /// <summary>
        /// Always black, so a colour assigned to a text element is lost.
        /// </summary>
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
            get { return DocElementType.Text; }
        }

        #endregion Public Properties

        #region Public Methods

        public string GetText()
        {
            return _text;
        }

        public void SetText(string text)
        {
            _text = text;
        }

        public Image GetImage()
        {
            return null;
        }

        public DataTable GetTable()
        {
            return null;
        }

        /// <summary>
        /// Throws a plain Exception, so callers must check Type before setting content.
        /// </summary>
        public void SetImage(Image image)
        {
            throw (new Exception("Can not set image in a text element."));
        }

        public void SetTable(DataTable table)
        {
            throw (new Exception("Can not set table in a text element."));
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

        #endregion Public Methods
    }
}
