using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Collections;

namespace CustomReport
{
    #region Public Defines

    /// <summary>
    /// Shared contract for every report element. Each class implements every member and returns a
    /// fixed default for members that do not apply to its kind, so callers should branch on Type
    /// before reading content.
    /// </summary>
    public interface IDocumentElement
    {
        #region Public Properties

        // properties

        int OutlineID
        {
            get;
            set;
        }

        DocElementType Type
        {
            get;
        }

        Font Font
        {
            get;
            set;
        }

        Color Color
        {
            get;
            set;
        }

        ReportTableCellColor[] TableForeColor
        {
            get;
            set;
        }

        ReportTableCellColor[] TableBackColor
        {
            get;
            set;
        }

        float ImageWidthPercent
        {
            get;
            set;
        }

        float ImageHeightPercent
        {
            get;
            set;
        }

        int TableColumnWidth
        {
            get;
            set;
        }

        int TableRowHeight
        {
            get;
            set;
        }

        #endregion Public Properties

        #region Public Methods

        // functions

        string GetText();

        /// <summary>
        /// Implementations either store the value, throw for the wrong kind, or ignore it, as the
        /// page break does.
        /// </summary>
        void SetText(string text);

        Image GetImage();

        DataTable GetTable();

        void SetImage(Image image);

        void SetTable(DataTable table);

        #endregion Public Methods
    }

    [Serializable]
    public enum DocElementType
    {
        /// <summary>
        /// Only Text, Table and NewPage are returned by the element classes in this file set.
        /// </summary>
        Text, Image, Table, OutlineText, ContinueLineText, NewPage, OffsetY,
        HeaderText, HeaderGraph, FooterText, FooterGraph,
        ColorText, ColorTable, Title, ColorTitle,
    };

#if DUPLICATE_REPORT_STATE_TYPE
    // Kept out of the build: ReportStateType stands in ReportElementEnableState.cs, beside its users.
    [Serializable]
    public enum ReportStateType
    {
        ContinueLineText,
        Graph,
        OutlineText,
        Table,
        Table2,
        Text,
        Text2,
        Title,
        Title2,
    };
#endif

    /// <summary>
    /// Bundles one result: its descriptive strings plus a list of file names and an untyped list of
    /// file objects, with nothing here linking the two lists.
    /// </summary>
    [Serializable]
    public struct ResultFilePackage
    {
        public string Name;
        public string Type;
        public string Date;
        public string[] FileNames;
        public ArrayList Files;
    }

    #endregion Public Defines
}

namespace CustomReport.Converter
{
    /// <summary>
    /// One piece of a PDF header or footer: when IsText is true, Text is the content; otherwise
    /// Image is used, scaled by the two percentages.
    /// </summary>
    public struct PdfHFElement
    {
        public bool IsText;
        public string Text;
        public System.Drawing.Image Image;
        public float ImageWidthPercent;
        public float ImageHeightPercent;
    }

}
