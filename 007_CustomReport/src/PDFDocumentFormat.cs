using System;

namespace CustomReport.Converter
{
    /// <summary>
    /// Page size of a PDF document in points (1/72 inch). A4 and A4_Horizontal are the named
    /// formats; any other size is used as a custom page of at least 200 pt a side.
    /// </summary>
    public class PDFDocumentFormat
    {
        #region Static Formats

        /// <summary>
        /// A4 portrait, 595 x 842 pt.
        /// </summary>
        public static readonly PDFDocumentFormat A4 = new PDFDocumentFormat(595, 842);

        /// <summary>
        /// A4 landscape, 842 x 595 pt.
        /// </summary>
        public static readonly PDFDocumentFormat A4_Horizontal = new PDFDocumentFormat(842, 595);

        #endregion

        #region Fields

        private double _width;
        private double _height;

        #endregion

        #region Constructor

        /// <summary>
        /// A page of the given size in points.
        /// </summary>
        public PDFDocumentFormat(double width, double height)
        {
            _width = width;
            _height = height;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Width of the page in points.
        /// </summary>
        public double Width
        {
            get { return _width; }
        }

        /// <summary>
        /// Height of the page in points.
        /// </summary>
        public double Height
        {
            get { return _height; }
        }

        #endregion
    }
}
