namespace CustomReport
{
    using System;
    using System.Data;
    using System.Drawing;

    /// <summary>
    /// Title element. Unlike ContinueLineTextElement, it stores a settable outline id.
    /// </summary>
    [Serializable]
    public class TitleElement : IDocumentElement
    {
        private string _text;
        private Font _font;
        private int _id;

        /// <summary>
        /// Color-related members always return null or black, and their setters discard values.
        /// </summary>
        public ReportTableCellColor[] TableForeColor { get { return null; } set { } }

        public ReportTableCellColor[] TableBackColor { get { return null; } set { } }
        public Color Color { get { return Color.Black; } set { } }

        /// <summary>
        /// Get or set the outline id.
        /// </summary>
        public int OutlineID
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        /// <summary>
        /// Get the type of the element.
        /// </summary>
        public DocElementType Type
        {
            get
            {
                return DocElementType.Title;
            }
        }
        /// <summary>
        /// Return the text of this element.
        /// </summary>
        /// <returns></returns>
        public string GetText()
        {
            return this._text;
        }

        /// <summary>
        /// Set thethe text of this element.
        /// </summary>
        /// <param name="text">The text.</param>
        public void SetText(string text)
        {
            this._text = text;
        }

        /// <summary>
        /// Return null.
        /// </summary>
        /// <returns>Not support.</returns>
        public Image GetImage()
        {
            return null;
        }

        /// <summary>
        /// Return null.
        /// </summary>
        public DataTable GetTable()
        {
            return null;
        }

        /// <summary>
        /// Can not set a image in a text element.
        /// </summary>
        /// <param name="image">a image.</param>
        public void SetImage(Image image)
        {
            // Title elements reject image and table content by throwing.
            throw new Exception("Can not set image in a text element.");
        }

        /// <summary>
        /// Can not set a table in a text element.
        /// </summary>
        /// <param name="image">a table.</param>
        public void SetTable(DataTable table)
        {
            throw new Exception("Can not set table in a text element.");
        }

        /// <summary>
        /// Get or Set the font that will be used in displaying the text.
        /// </summary>
        public Font Font
        {
            get
            {
                return this._font;
            }
            set
            {
                this._font = value;
            }
        }

        /// <summary>
        /// Not available.
        /// </summary>
        public float ImageWidthPercent { get { return 0; } set { } }

        /// <summary>
        /// Not available.
        /// </summary>
        public float ImageHeightPercent { get { return 0; } set { } }

        /// <summary>
        /// Not available.
        /// </summary>
        public int TableColumnWidth { get { return 0; } set { } }

        /// <summary>
        /// Not available.
        /// </summary>
        public int TableRowHeight { get { return 0; } set { } }
    }
}
