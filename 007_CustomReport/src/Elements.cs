/*
 * Defines the building blocks a report is assembled from: colored titles and body text, outline
 * text, tables, body images, header and footer text or images, and a vertical offset marker. Every
 * class here implements IDocumentElement, so callers can keep mixed elements in one list and read
 * Type to learn which getters carry data. Members that do not fit a kind return null, zero or
 * Color.Black and drop writes. Most content kinds throw a plain Exception from SetText, SetImage
 * or SetTable for content they cannot hold, while OffsetYElement ignores all three. Tables and
 * images are copied when set, and ReportTableCellColor pairs a cell position with a color for a
 * table's per-cell coloring.
 */
using System;
using System.Drawing;
using System.Data;

namespace CustomReport
{	 
    /// <summary>
    /// Title element holding its own text, font, color and outline id, with Type fixed to
    /// ColorTitle. Table and image members are inert: they read null or 0 and discard writes.
    /// </summary>
    [Serializable]	
    public class TitleElement2 : IDocumentElement
    {
        /// <summary>
        /// Stored exactly as passed to SetText, so null and empty strings are kept and returned
        /// unchanged by GetText.
        /// </summary>
        string _text;
        Font _font;
        Color _color;
        /// <summary>
        /// Outline id set by the caller; no range or uniqueness check is made here, so duplicates
        /// and negatives are kept.
        /// </summary>
        int _id;

        /// <summary>
        /// A title has no cells, so the getter returns null and the setter throws away the array it
        /// is given.
        /// </summary>
        public ReportTableCellColor[] TableForeColor
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public ReportTableCellColor[] TableBackColor
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        #region IDocumentElement Members

        /// <summary>
        /// Reads and writes _id directly, unlike the header and footer kinds, whose OutlineID is
        /// fixed at 0.
        /// </summary>
        public int OutlineID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public DocElementType Type
        {
            get { return DocElementType.ColorTitle; }
        }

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
        /// Throws instead of ignoring the call, so giving an image or table to a title fails at the
        /// call rather than being lost without notice.
        /// </summary>
        public void SetImage(System.Drawing.Image image)
        {
            throw new Exception("Can not set image in a text element.");
        }

        public void SetTable(System.Data.DataTable table)
        {
            throw new Exception("Can not set table in a text element.");
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        /// <summary>
        /// Image and table sizing members have no meaning for a title: they always read 0 and
        /// ignore any value set.
        /// </summary>
        public float ImageWidthPercent
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public float ImageHeightPercent
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public int TableColumnWidth
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public int TableRowHeight
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        #endregion
    }

    /// <summary>
    /// Table element with Type ColorTable: keeps its own copy of a DataTable plus font, column
    /// width, row height and arrays of per-cell fore and back colors.
    /// </summary>
    [Serializable]
    public class TableElement2 : IDocumentElement
    {
        DataTable _table;
        Font _font;
        ReportTableCellColor[] _foreColors;
        ReportTableCellColor[] _backColors;
        int _columnWidth;
        int _rowHeight;
        int _id;

        /// <summary>
        /// Fixed at Black with the setter ignored; cell coloring for a table comes from
        /// TableForeColor and TableBackColor instead.
        /// </summary>
        public Color Color
        {
            get
            {
                return Color.Black;
            }
            set
            {
            }
        }

        #region IDocumentElement Members

        public int OutlineID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public DocElementType Type
        {
            get { return DocElementType.ColorTable; }
        }

        public string GetText()
        {
            return null;
        }

        /// <summary>
        /// Tables carry no text: GetText returns null and this setter throws.
        /// </summary>
        public void SetText(string text)
        {
            throw new Exception("Can not set text in table element.");
        }

        public Image GetImage()
        {
            return null;
        }

        public DataTable GetTable()
        {
            return _table;
        }

        public void SetImage(System.Drawing.Image image)
        {
            throw new Exception("Can not set text in table element.");
        }

        /// <summary>
        /// DataTable.Copy duplicates schema and rows, so later edits to the caller's table do not
        /// reach this element. A null table makes the Copy call throw NullReferenceException before
        /// anything is stored.
        /// </summary>
        public void SetTable(System.Data.DataTable table)
        {
            _table = table.Copy();
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        public float ImageWidthPercent
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public float ImageHeightPercent
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Stored with no range check, so zero or negative widths and heights pass through
        /// unchanged.
        /// </summary>
        public int TableColumnWidth
        {
            get
            {
                return _columnWidth;
            }
            set
            {
                _columnWidth = value;
            }
        }

        public int TableRowHeight
        {
            get
            {
                return _rowHeight;
            }
            set
            {
                _rowHeight = value;
            }
        }

        /// <summary>
        /// The array is kept by reference, not copied, so editing its entries after the set changes
        /// what this getter returns. Entries carry RowIndex and ColumnIndex values that are not
        /// checked against the stored table's size.
        /// </summary>
        public ReportTableCellColor[] TableForeColor
        {
            get
            {
                return _foreColors;
            }
            set
            {
                _foreColors = value;
            }
        }

        public ReportTableCellColor[] TableBackColor
        {
            get
            {
                return _backColors;
            }
            set
            {
                _backColors = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// Body text element, built the same way as TitleElement2 but with Type ColorText, so callers
    /// can tell body text from titles by Type alone.
    /// </summary>
    [Serializable]
    public class TextElement2 : IDocumentElement
    {
        string _text;
        Font _font;
        Color _color;
        int _id;

        public ReportTableCellColor[] TableForeColor
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public ReportTableCellColor[] TableBackColor
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        #region IDocumentElement Members

        public int OutlineID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public DocElementType Type
        {
            get { return DocElementType.ColorText; }
        }

        public string GetText()
        {
            return _text;
        }

        /// <summary>
        /// Any string, including null or empty, is stored as given.
        /// </summary>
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
        /// Throws a plain Exception, so a text element never holds an image or table.
        /// </summary>
        public void SetImage(System.Drawing.Image image)
        {
            throw new Exception("Can not set image in a text element.");
        }

        public void SetTable(System.Data.DataTable table)
        {
            throw new Exception("Can not set table in a text element.");
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        /// <summary>
        /// Image and table sizing members read 0 and drop writes.
        /// </summary>
        public float ImageWidthPercent
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public float ImageHeightPercent
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public int TableColumnWidth
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public int TableRowHeight
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        #endregion
    }

    /// <summary>
    /// Carries one integer offset and no content, with Type fixed to OffsetY.
    /// </summary>
    [Serializable]
    public class OffsetYElement : IDocumentElement
    {
        int _offset;

        public ReportTableCellColor[] TableForeColor
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public ReportTableCellColor[] TableBackColor
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public Color Color
        {
            get
            {
                return Color.Black;
            }
            set
            {
            }
        }

        #region IDocumentElement Members

        /// <summary>
        /// The offset lives behind OutlineID: setting OutlineID to 20 on this element stores an
        /// offset of 20, and reading it gives 20 back.
        /// </summary>
        public int OutlineID
        {
            get
            {
                return _offset;
            }
            set
            {
                _offset = value;
            }
        }

        public DocElementType Type
        {
            get { return DocElementType.OffsetY; }
        }

        public string GetText()
        {
            return null;
        }

        /// <summary>
        /// Unlike the content elements, the three content setters here are silent no-ops, so
        /// handing text, an image or a table to this element neither stores it nor throws.
        /// </summary>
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

        public void SetImage(System.Drawing.Image image)
        {
        }

        public void SetTable(System.Data.DataTable table)
        {
        }

        /// <summary>
        /// No font: the getter returns null and the setter does nothing.
        /// </summary>
        public Font Font
        {
            get { return null; }
            set { }
        }

        public float ImageWidthPercent
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public float ImageHeightPercent
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Table sizing members read 0 and ignore writes.
        /// </summary>
        public int TableColumnWidth
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public int TableRowHeight
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        #endregion
    }

    /// <summary>
    /// Outline text element with text, font and a caller-set outline id, with Type fixed to
    /// OutlineText. It has no color field, so Color always reads Black and drops writes.
    /// </summary>
    [Serializable]	
    public class OutlineTextElement : IDocumentElement
    {
        string _text;
        Font _font;
        int _id;

        public ReportTableCellColor[] TableForeColor
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public ReportTableCellColor[] TableBackColor
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public Color Color
        {
            get
            {
                return Color.Black;
            }
            set
            {
            }
        }

        #region IDocumentElement Members

        /// <summary>
        /// Stores the caller's id as given, with no check for duplicates.
        /// </summary>
        public int OutlineID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public DocElementType Type
        {
            get { return DocElementType.OutlineText; }
        }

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
        /// Throws for images and tables, as the other text kinds do.
        /// </summary>
        public void SetImage(System.Drawing.Image image)
        {
            throw new Exception("Can not set image in a text element.");
        }

        public void SetTable(System.Data.DataTable table)
        {
            throw new Exception("Can not set table in a text element.");
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        public float ImageWidthPercent
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public float ImageHeightPercent
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public int TableColumnWidth
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public int TableRowHeight
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        #endregion
    }

    /// <summary>
    /// Footer image with width and height percentages, with Type fixed to FooterGraph. It keeps no
    /// outline id, so OutlineID reads 0 and ignores sets.
    /// </summary>
    [Serializable]	
    public class FooterImageElement : IDocumentElement
    {
        Image _image;
        float _widthPercent;
        float _heightPercent;

        public ReportTableCellColor[] TableForeColor
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public ReportTableCellColor[] TableBackColor
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public Color Color
        {
            get
            {
                return Color.Black;
            }
            set
            {
            }
        }

        #region IDocumentElement Members

        public int OutlineID
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public DocElementType Type
        {
            get { return DocElementType.FooterGraph; }
        }

        public string GetText()
        {
            return null;
        }

        /// <summary>
        /// An image element has no text, so setting text throws.
        /// </summary>
        public void SetText(string text)
        {
            throw new Exception("Can not set text in image element.");
        }

        public Image GetImage()
        {
            return _image;
        }

        public DataTable GetTable()
        {
            return null;
        }

        /// <summary>
        /// Clone gives the element its own Image object, separate from the one passed in. A null
        /// image throws at the Clone call and leaves the previous image in place.
        /// </summary>
        public void SetImage(Image image)
        {
            _image = (Image)image.Clone();
        }

        public void SetTable(DataTable table)
        {
            throw new Exception("Can not set table in image element.");
        }
                
        public Font Font
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Percentages are floats with no range check, so values such as 150 or -5 are kept
        /// unchanged.
        /// </summary>
        public float ImageWidthPercent
        {
            get { return _widthPercent; }
            set { _widthPercent = value; }
        }

        public float ImageHeightPercent
        {
            get { return _heightPercent; }
            set { _heightPercent = value; }
        }

        public int TableColumnWidth
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public int TableRowHeight
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        #endregion
    }

    /// <summary>
    /// Footer text with its own font, with Type fixed to FooterText. Color is fixed at Black and
    /// OutlineID at 0, and both ignore writes.
    /// </summary>
    [Serializable]	
    public class FooterTextElement : IDocumentElement
    {
        string _text;
        Font _font;

        public ReportTableCellColor[] TableForeColor
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public ReportTableCellColor[] TableBackColor
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public Color Color
        {
            get
            {
                return Color.Black;
            }
            set
            {
            }
        }

        #region IDocumentElement Members

        public int OutlineID
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public DocElementType Type
        {
            get { return DocElementType.FooterText; }
        }

        public string GetText()
        {
            return _text;
        }

        /// <summary>
        /// Stored as given, null included.
        /// </summary>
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
        /// Throws for images and tables, as the other text kinds do.
        /// </summary>
        public void SetImage(System.Drawing.Image image)
        {
            throw new Exception("Can not set image in a text element.");
        }

        public void SetTable(System.Data.DataTable table)
        {
            throw new Exception("Can not set table in a text element.");
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        public float ImageWidthPercent
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public float ImageHeightPercent
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public int TableColumnWidth
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public int TableRowHeight
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        #endregion
    }

    /// <summary>
    /// Immutable value naming one table cell by RowIndex and ColumnIndex together with the color
    /// for it; TableElement2 keeps arrays of these. Its default value has row 0, column 0 and
    /// default(Color), which is Color.Empty.
    /// </summary>
    [Serializable]
    public struct ReportTableCellColor
    {
        int _rowIndex;
        int _columnIndex;
        Color _color;

        /// <summary>
        /// Indexes are not validated, so negative or out-of-range positions are accepted and kept.
        /// </summary>
        public ReportTableCellColor(int rowIndex, int columnIndex, Color color)
        {
            _color = color;
            _columnIndex = columnIndex;
            _rowIndex = rowIndex;
        }

        public Color Color
        {
            get { return _color; }
        }

        public int RowIndex
        {
            get { return _rowIndex; }
        }

        public int ColumnIndex
        {
            get { return _columnIndex; }
        }
    }

    /// <summary>
    /// Header counterpart of FooterImageElement: it clones the image and stores percentages the
    /// same way, but Type reports HeaderGraph.
    /// </summary>
    [Serializable]
    public class HeaderImageElement : IDocumentElement
    {
        Image _image;
        float _widthPercent;
        float _heightPercent;

        public ReportTableCellColor[] TableForeColor
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public ReportTableCellColor[] TableBackColor
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public Color Color
        {
            get
            {
                return Color.Black;
            }
            set
            {
            }
        }

        #region IDocumentElement Members

        public int OutlineID
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public DocElementType Type
        {
            get { return DocElementType.HeaderGraph; }
        }

        public string GetText()
        {
            return null;
        }

        public void SetText(string text)
        {
            throw new Exception("Can not set text in image element.");
        }

        public Image GetImage()
        {
            return _image;
        }

        public DataTable GetTable()
        {
            return null;
        }

        /// <summary>
        /// Same Clone behavior as the footer image, with a separate Image object per element.
        /// </summary>
        public void SetImage(Image image)
        {
            _image = (Image)image.Clone();
        }

        public void SetTable(DataTable table)
        {
            throw new Exception("Can not set table in image element.");
        }

        public Font Font
        {
            get { return null; }
            set { }
        }

        public float ImageWidthPercent
        {
            get { return _widthPercent; }
            set { _widthPercent = value; }
        }

        public float ImageHeightPercent
        {
            get { return _heightPercent; }
            set { _heightPercent = value; }
        }

        public int TableColumnWidth
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public int TableRowHeight
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        #endregion
    }

    /// <summary>
    /// Header counterpart of FooterTextElement: same fixed Black color and zero OutlineID, but Type
    /// reports HeaderText.
    /// </summary>
    [Serializable]	
    public class HeaderTextElement : IDocumentElement
    {
        string _text;
        Font _font;

        public ReportTableCellColor[] TableForeColor
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public ReportTableCellColor[] TableBackColor
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public Color Color
        {
            get
            {
                return Color.Black;
            }
            set
            {
            }
        }

        #region IDocumentElement Members

        public int OutlineID
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public DocElementType Type
        {
            get { return DocElementType.HeaderText; }
        }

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
        /// Throws rather than storing an image or table.
        /// </summary>
        public void SetImage(System.Drawing.Image image)
        {
            throw new Exception("Can not set image in a text element.");
        }

        public void SetTable(System.Data.DataTable table)
        {
            throw new Exception("Can not set table in a text element.");
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        public float ImageWidthPercent
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public float ImageHeightPercent
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public int TableColumnWidth
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public int TableRowHeight
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        #endregion
    }

    /// <summary>
    /// Body image element with Type Image. Like the header and footer images, it clones the image
    /// and stores width and height percentages, but it also keeps a caller-set OutlineID.
    /// </summary>
    [Serializable]
    public class ImageElement : IDocumentElement
    {
        Image _image;
        float _widthPercent;
        float _heightPercent;
        int _id;

        public ReportTableCellColor[] TableForeColor
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public ReportTableCellColor[] TableBackColor
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public Color Color
        {
            get
            {
                return Color.Black;
            }
            set
            {
            }
        }

        #region IDocumentElement Members

        /// <summary>
        /// Unlike HeaderImageElement and FooterImageElement, the outline id here is stored and
        /// returned.
        /// </summary>
        public int OutlineID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public DocElementType Type
        {
            get { return DocElementType.Image; }
        }

        public string GetText()
        {
            return null;
        }

        public void SetText(string text)
        {
            throw new Exception("Can not set text in image element.");
        }

        public Image GetImage()
        {
            return _image;
        }

        public DataTable GetTable()
        {
            return null;
        }

        /// <summary>
        /// Clone gives the element its own Image object; a null argument throws at the Clone call.
        /// </summary>
        public void SetImage(Image image)
        {
            _image = (Image)image.Clone();
        }

        public void SetTable(DataTable table)
        {
            throw new Exception("Can not set table in image element.");
        }
                
        public Font Font
        {
            get { return null; }
            set { }
        }

        public float ImageWidthPercent
        {
            get { return _widthPercent; }
            set { _widthPercent = value; }
        }

        public float ImageHeightPercent
        {
            get { return _heightPercent; }
            set { _heightPercent = value; }
        }

        public int TableColumnWidth
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Table sizing does not apply to images, so reads give 0 and writes are dropped.
        /// </summary>
        public int TableRowHeight
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        #endregion
    }
}
