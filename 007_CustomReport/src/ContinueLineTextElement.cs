namespace CustomReport
{
    using System;
    using System.Data;
    using System.Drawing;

    /// <summary>
    /// Represent a text element in the report document.
    /// </summary>
    [Serializable]
    public class ContinueLineTextElement : IDocumentElement
    {
        /// <summary>
        /// Text element for continued lines. It holds only text and a font, and every image or
        /// table member is inert.
        /// </summary>
        private string _text;
        private Font _font;

        /// <summary>
        /// The outline ID is unused in this element, so set it to default unused number -1.
        /// </summary>
        public int OutlineID { get { return -1; } set{} }

        /// <summary>
        /// Get the type of the element.
        /// </summary>
        public DocElementType Type { get { return DocElementType.ContinueLineText; } }

        /// <summary>
        /// Text is not need to Localized currently.
        /// </summary>
        /// <returns>return text value.</returns>
        public string GetText()
        {
            return this._text;
        }

        /// <summary>
        /// Set the text that will be shown in the docuemnt.
        /// </summary>
        /// <param name="text">the text.</param>
        public void SetText(string text)
        {
            this._text = text;
        }

        /// <summary>
        /// Return null.
        /// </summary>
        /// <returns>need no image.</returns>
        public Image GetImage()
        {
            return null;
        }

        /// <summary>
        /// Return null.
        /// </summary>
        /// <returns>need no table.</returns>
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
            // Text elements reject image content rather than silently dropping it.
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
        /// Get or set the font in displaying the text.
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
        /// Not aviliable.
        /// </summary>
        public float ImageWidthPercent { get { return 0; } set{} }

        /// <summary>
        /// Not aviliable.
        /// </summary>
        public float ImageHeightPercent { get { return 0; } set{} }

        /// <summary>
        /// Not aviliable.
        /// </summary>
        public int TableColumnWidth { get { return 0; } set{} }

        /// <summary>
        /// Not aviliable.
        /// </summary>
        public int TableRowHeight { get { return 0; } set{} }

        /// <summary>
        /// The color is always black and the setter ignores its value.
        /// </summary>
        public Color Color { get { return Color.Black; } set { } }

        /// <summary>
        /// table for text color
        /// </summary>
        public ReportTableCellColor[] TableForeColor { get { return null; } set { } }

        /// <summary>
        /// table for cell back color
        /// </summary>
        public ReportTableCellColor[] TableBackColor { get { return null; } set { } }
    }
}
