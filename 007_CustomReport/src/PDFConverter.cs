/*
 * Builds one PDF report at a time through PdfSharp, keeping the document, the current page, its
 * graphics object and all layout state in static fields. A Create overload has to run first. It
 * disposes any earlier document, adds the first page, fixes the page size, resets the vertical
 * cursor _startY and draws either a simple header and footer string or lists of header and footer
 * elements. The AddTitle, AddText, AddTable and AddGraph families then draw at the cursor and move
 * it down, calling NewPage whenever the next piece would pass _currentPageMaxHeight. NewPage
 * redraws the header and footer and can carry a trailing title over to the new page. Save redraws
 * deferred outline entries with their final page numbers, writes the file and clears the created
 * flag; Locker is exposed for callers, and no method here acquires it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using PdfSharp;
using PdfSharp.Pdf;
using PdfSharp.Drawing;

namespace CustomReport
{
    namespace Converter
    {
        /// <summary>
        /// PDF格式文档转换器。
        /// </summary>
        public static class PDFConverter
        {
            #region 变量声明

            /// <summary>
            /// 锁。
            /// </summary>
            public static object Locker = new object();

            /// <summary>
            /// 是否创建了文档。
            /// </summary>
            private static bool _hascreate = false;
            /// <summary>
            /// PDF格式文档对象。
            /// </summary>
            private static PdfDocument _document = new PdfDocument();
            /// <summary>
            /// 开始写入的X轴坐标。
            /// </summary>
            private static double _startX = 30;
            /// <summary>
            /// 开始写入的Y轴坐标。
            /// </summary>
            private static double _startY = 40;
            /// <summary>
            /// 表头高度。
            /// </summary>
            private static double _HeaderY = 40;
            /// <summary>
            /// 字符串开始写入的X轴坐标。
            /// </summary>
            private static double _textstartX;
            /// <summary>
            /// 文本上一行行高。
            /// </summary>
            private static double _textLastLineHeight;
            /// <summary>
            /// 页面写入的最大高度。
            /// </summary>
            private static double _currentPageMaxHeight;
            /// <summary>
            /// 默认线条厚度。
            /// </summary>
            private static double _dDefaultLineWidth = 1;
            /// <summary>
            /// 默认页脚高度。
            /// </summary>
            private static int _iDefaultBottomHeight = 25;
            /// <summary>
            /// 默认页眉高度。
            /// </summary>
            private static int _iDefaultHeaderHeight = 15;
            /// <summary>
            /// 表格默认行距。
            /// </summary>
            private static int _iGridLineSpace = 4;
            /// <summary>
            /// 文本默认行距。
            /// </summary>
            private static int _iTextLineSpace = 0;
            /// <summary>
            /// 每个元素的间隔。
            /// </summary>
            private static double _dPadding = 8;
            /// <summary>
            /// 当前页面。
            /// </summary>
            private static PdfPage _currentpage;
            /// <summary>
            /// 页面索引。
            /// </summary>
            private static int _pageindex = 1;
            /// <summary>
            /// 文档名称。（包括路径）
            /// </summary>
            private static string _filename;
            /// <summary>
            /// 页眉的内容。
            /// </summary>
            private static string _header = null;
            /// <summary>
            /// 页脚的内容。
            /// </summary>
            private static string _footer = null;
            /// <summary>
            /// 复杂页眉元素集合。
            /// </summary>
            private static PdfHFElement[] _headerelements = null;
            /// <summary>
            /// 复杂页脚元素集合。
            /// </summary>
            private static PdfHFElement[] _footerelements = null;
            /// <summary>
            /// 表头图片存储数组。
            /// </summary>
            private static Hashtable _headerimageobj = new Hashtable();
            /// <summary>
            /// 表尾图片存储数组。
            /// </summary>
            private static Hashtable _footerimageobj = new Hashtable();
            /// <summary>
            /// 大纲指向页面集合。
            /// </summary>
            private static Hashtable _pageindexofoutlineIDs = new Hashtable();
            /// <summary>
            /// 添加的检索文本的集合。
            /// </summary>
            private static Dictionary<int, OutlineStruct> _dicOutlineTexts = new Dictionary<int, OutlineStruct>();

            /// <summary>
            /// 是否可以继续添加行进文本。
            /// </summary>
            private static bool _canaddlinecontinuetext = false;
            /// <summary>
            /// 图片自动判断的最小百分比值。
            ///  </summary>
            private static double _imagefitlimitpercent = 0.9;

            /// <summary>
            /// PFD字体选项。
            /// </summary>
            private static XPdfFontOptions _options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Always);
            /// <summary>
            /// 私有字体集合。
            /// </summary>
            private static PrivateFontCollection _privateFonts = new PrivateFontCollection();
            /// <summary>
            /// 默认字体名称。
            /// </summary>
            private static string _strDefaultFont = "Times New Roman";
            /// <summary>
            /// PDF格式字体类。
            /// </summary>
            private static XFont _xFont;
            /// <summary>
            /// PDF格式图形类。
            /// </summary>
            private static XGraphics _xGraphics;
            /// <summary>
            /// PDF格式画笔。
            /// </summary>
            private static XPen _xPen;
            /// <summary>
            /// PDF格式字符排列类。
            /// </summary>
            private static XStringFormat _xStringFormat = new XStringFormat();
            /// <summary>
            /// PDF格式画刷。
            /// </summary>
            private static XBrush _xBrush = XBrushes.Black;
            /// <summary>
            /// PDF格式画刷。
            /// </summary>
            private static XBrush _xBrushWhite = XBrushes.White;
            /// <summary>
            /// PDF格式页面大小。
            /// </summary>
            private static PdfSharp.PageSize _pageSize = PageSize.A4;
            /// <summary>
            /// PDF格式页面方向。
            /// </summary>
            private static PageOrientation _orientation = PageOrientation.Portrait;
            /// <summary>
            /// PDF格式页面高。
            /// </summary>
            private static XUnit _pdfHeight = new XUnit(842);
            /// <summary>
            /// PDF格式页面宽。
            /// </summary>
            private static XUnit _pdfWidth = new XUnit(596);
            /// <summary>
            /// 默认字体大小。
            /// </summary>
            private static double _dDefaultFontSize = 10;
            /// <summary>
            /// 检索匹配用间隔符号。
            /// </summary>
            private static string _strOutlineFlag = "^";
            /// <summary>
            /// 字体文件路径
            /// </summary>
            private static string _strNewFontPath = string.Empty;
            /// <summary>
            /// 字体文件流
            /// </summary>
            private static byte[] _byteFontData;
            /// <summary>
            /// 已存在字体
            /// </summary>
            private static List<XFont> _listExistFont = new List<XFont>();
            /// <summary>
            /// 文本绘制结构
            /// </summary>
            private static TextDrawStruct _textDrawStruct = new TextDrawStruct();
            /// <summary>
            /// 说明文本是否已被添加到页面
            /// </summary>
            private static bool _bIsLastTitle = false;
            /// <summary>
            /// 页面开始的写入内容的起始位置
            /// </summary>
            private static double _pageContentStartY = 0d;
            #endregion

            #region 类构造函数

            /// <summary>
            /// 静态构造函数，只运行一次。
            /// </summary>
            static PDFConverter()
            {
                // Registers PdfSharp's font resolver before any XFont is built, so that NewXFont
                // can later hand private font bytes to PdfFontResolver.AddPrivateFont.
                PdfFontResolver.Install();
                // Looks in a Font folder under the application start-up directory for two font
                // files in a fixed order. The first one found is loaded into _privateFonts and its
                // full path is kept in _strNewFontPath, which NewXFont reads back as raw bytes. If
                // neither exists, both stay empty and every font uses the default font name.
                try
                {
                    //处理韩语字体问题
                    string strTemp = Application.StartupPath + System.IO.Path.DirectorySeparatorChar + "Font" + System.IO.Path.DirectorySeparatorChar;
                    _listExistFont = new List<XFont>();
                    _strNewFontPath = string.Empty;
                    _privateFonts = new PrivateFontCollection();
                    // The first file wins: when it exists the second is never checked, so at most
                    // one private family is loaded and NewXFont always reads Families[0].
                    if (System.IO.File.Exists(strTemp + "STFANGSO.TTF"))
                    {
                        _strNewFontPath = strTemp + "STFANGSO.TTF";
                        _privateFonts.AddFontFile(_strNewFontPath);
                    }
                    else if (System.IO.File.Exists(strTemp + "COREA.TTF"))
                    {
                        _strNewFontPath = strTemp + "COREA.TTF";
                        _privateFonts.AddFontFile(_strNewFontPath);
                    }
                }
                catch
                {
                    // Any failure while probing or loading resets both fields to empty.
                    // CheckTextUnicodeRange can still flag non-Latin text, but NewXFont then takes
                    // the default-font path because _strNewFontPath is empty.
                    _strNewFontPath = string.Empty;
                    _privateFonts = new PrivateFontCollection();
                }
            }

            #endregion

            /// <summary>
            /// 获取PDF格式图形类。
            /// </summary>
            public static XGraphics G
            {
                get
                {
                    // Returns the graphics object of the current page so callers can draw
                    // directly. InitGraphic replaces it on every new page, and it is null until
                    // the first Create runs.
                    return _xGraphics;
                }
            }
            /// <summary>
            /// 添加一幅全背景图片，或FORM。
            /// </summary>
            /// <param name="image">一个Image对象。</param>
            public static void AddFullGraph(Image image)
            {
                // Every public drawing method opens with this _hascreate check. The flag is set at
                // the end of each Create and cleared by Save, so a call made between Save and the
                // next Create throws.
                if (!_hascreate) { throw new Exception("The document is not created."); }

                // Draws the image at the page origin on the current page only, with no size given.
                // It does not move _startY, so content added later is drawn over the image.
                _xGraphics.DrawImage(image, 0, 0);
            }
            /// <summary>
            /// 设置纵向偏移量。
            /// </summary>
            /// <param name="offset">偏移量。</param>
            public static void SetYOffset(int offset)
            {
                if (!_hascreate) { throw new Exception("The document is not created."); }

                // Adds a positive or negative offset to the cursor, and the clamp keeps it from
                // rising above _HeaderY, the bottom of the header area. Example: with _HeaderY 55
                // and _startY 70, SetYOffset(-30) gives 40, which is raised back to 55. No page
                // break happens here, so a large positive offset can leave the cursor past the
                // bottom limit until the next Add call checks it.
                _startY += offset;
                if (_startY < _HeaderY) { _startY = _HeaderY; }
            }
            /// <summary>
            /// 创建PDF文档，默认A4格式。
            /// </summary>
            /// <param name="fileName">PDF文件名称。</param>
            public static void Create(string fileName)
            {
                // Uses A4 portrait. This overload draws no header or footer, so content starts at
                // y 40.
                Create(fileName, PDFDocumentFormat.A4);
            }
            /// <summary>
            /// 创建PDF文档，指定文档格式。
            /// </summary>
            /// <param name="fileName">PDF文件名称。</param>
            /// <param name="pageSize">页面格式。(A4,B5)</param>
            public static void Create(string fileName, PDFDocumentFormat pageSize)
            {
                // The replacement document is built first, and then the per-document tables are
                // cleared: outline page numbers, header and footer image sets and deferred outline
                // texts. Outline IDs used in an earlier report can therefore be used again.
                PdfDocument document = new PdfDocument();
                _pageindexofoutlineIDs.Clear();
                _headerimageobj.Clear();
                _footerimageobj.Clear();
                _dicOutlineTexts.Clear();

                _filename = fileName;
                // The old document is disposed only after the new one exists. Content from an
                // earlier Create that was never saved is dropped without being written.
                _document.Dispose();
                _document = document;

                // The page is added before InitGraphic because InitGraphic binds _xGraphics to
                // _currentpage, replacing the old graphics object only when the page differs.
                _currentpage = _document.AddPage();
                InitGraphic();                //初始化图形显示类
                // The conversion stores the result in _pageSize and _orientation and, for custom
                // formats, in _pdfHeight and _pdfWidth. NewPage reads these same fields, so every
                // later page gets the first page's size.
                PDFDocumentFormatToPageSize(pageSize);
                // Undefined marks a custom format, whose height and width are set directly; the
                // conversion has already raised each of them to at least 200 points. Otherwise the
                // standard size and orientation are applied.
                if (_pageSize == PageSize.Undefined)
                {
                    _currentpage.Height = _pdfHeight;
                    _currentpage.Width = _pdfWidth;
                }
                else
                {
                    _currentpage.Size = _pageSize;
                    _currentpage.Orientation = _orientation;
                }

                // The default 10-point regular font is built with the private-font flag off, so it
                // always uses the default font name. BuildFooter and BuildComplexFooter overwrite
                // _xFont later in their own builds.
                _xFont = NewXFont(_dDefaultFontSize, XFontStyleEx.Regular, false);
                // A fresh text record clears any title data left from a previous document.
                _textDrawStruct = new TextDrawStruct();
                _textDrawStruct.bIsOneLine = false;
                _pageindex = 1;
                _header = null;
                _footer = null;
                _headerelements = null;
                _footerelements = null;
                // With no header, the header bottom and the cursor both start at 40 points, and
                // the bottom limit is the page height less the 25-point footer reserve. Example:
                // an 842-point-high page gives _currentPageMaxHeight 817.
                _HeaderY = 40;
                _startY = 40;
                _currentPageMaxHeight = _currentpage.Height.Value - _iDefaultBottomHeight;
                _canaddlinecontinuetext = false;

                // The flag is set last, once all state is ready. _pageContentStartY records where
                // content begins, so AddYPadding adds no gap before the first element of the page.
                _hascreate = true;
                _pageContentStartY = _startY;
            }
            /// <summary>
            /// 创建PDF文档，默认A4格式，支持简单页眉页脚。
            /// </summary>
            /// <param name="fileName">PDF文件名。</param>
            /// <param name="header">页眉。</param>
            /// <param name="footer">页脚</param>
            public static void Create(string fileName, string header, string footer)
            {
                // Uses A4 portrait and forwards to the overload that also sets the image fit
                // limit.
                Create(fileName, header, footer, PDFDocumentFormat.A4);
            }
            /// <summary>
            /// 创建PDF文档，指定文档格式，支持简单页眉页脚。
            /// </summary>
            /// <param name="fileName">PDF文件名。</param>
            /// <param name="header">页眉。</param>
            /// <param name="footer">页脚</param>
            /// <param name="pageSize">页面格式。(A4,B5)</param>
            public static void Create(string fileName, string header, string footer, PDFDocumentFormat pageSize)
            {
                // Uses 0.9 as the image fit limit. AddGraph shrinks an image in place only when
                // the shrunken scale would still be at least 90% of the requested scale; otherwise
                // the image moves to a new page.
                Create(fileName, header, footer, pageSize, 0.9);
            }
            /// <summary>
            /// 创建PDF文档，默认A4格式，支持简单页眉页脚。
            /// </summary>
            /// <param name="fileName">PDF文件名。</param>
            /// <param name="header">页眉。</param>
            /// <param name="footer">页脚</param>
            /// <param name="pageSize">页面格式。(A4,B5)</param>
            /// <param name="imageFitLimitPercent">添加图片的高度与剩余页面的高度百分比为imageFitLimit时，自动缩小图片并写入后面的文本。
            /// imageFitLimit范围为0.5-1.0之间。</param>
            public static void Create(string fileName, string header, string footer, PDFDocumentFormat pageSize, double imageFitLimitPercent)
            {
                // Same reset sequence as the plain overload. Because each Create overload repeats
                // these steps, a change to the reset in one overload has to be copied into the
                // others.
                PdfDocument document = new PdfDocument();
                _pageindexofoutlineIDs.Clear();
                _headerimageobj.Clear();
                _footerimageobj.Clear();
                _dicOutlineTexts.Clear();

                _filename = fileName;
                _document.Dispose();
                _document = document;

                _currentpage = _document.AddPage();
                InitGraphic();                //初始化图形显示类

                PDFDocumentFormatToPageSize(pageSize);
                if (_pageSize == PageSize.Undefined)
                {
                    _currentpage.Height = _pdfHeight;
                    _currentpage.Width = _pdfWidth;
                }
                else
                {
                    _currentpage.Size = _pageSize;
                    _currentpage.Orientation = _orientation;
                }

                _pageindex = 1;
                _xFont = NewXFont(_dDefaultFontSize, XFontStyleEx.Regular, false);
                _textDrawStruct = new TextDrawStruct();
                _textDrawStruct.bIsOneLine = false;
                _headerelements = null;
                _footerelements = null;
                // This starting cursor is overwritten: BuildHeader moves the cursor to 15 before
                // it draws. Trace for a header of one line of height h: the text ends at 15 + h,
                // the 8-point gap puts the rule at 23 + h, and content starts 15 points lower at
                // 38 + h.
                _startY = 40 + _iDefaultHeaderHeight;
                _HeaderY = 40;
                _currentPageMaxHeight = _currentpage.Height.Value - _iDefaultBottomHeight;
                // A null header throws, so this overload always has one. An empty string draws no
                // header text but still draws the rule, and content then starts at 38.
                if (header != null)
                {
                    _header = header;
                    BuildHeader();
                    _startY += _dPadding;
                    // The rule runs from _startX to the mirrored right margin. _startX is 50 at
                    // this point because BuildHeader set it.
                    DrawLine(new Point((int)_startX, (int)_startY),
                             new Point((int)(_currentpage.Width.Value - _startX), (int)_startY),
                        Color.Black, 1);
                    _startY += _iDefaultHeaderHeight;
                    // _HeaderY is the highest position SetYOffset lets the cursor move back to.
                    _HeaderY = _startY;
                }
                else
                {
                    // This throw comes after the old document was disposed and replaced, so
                    // _hascreate keeps whatever value it had before this call.
                    throw new System.Exception("Header can not be null.");
                }

                if (footer != null)
                {
                    _footer = footer;
                    // BuildFooter replaces "(*)" with the page number and moves
                    // _currentPageMaxHeight up to sit above the footer, overriding the value set a
                    // few steps earlier.
                    BuildFooter();
                }
                else
                {
                    throw new System.Exception("Footer can not be null.");
                }

                _canaddlinecontinuetext = false;
                // Stored as given and read only by AddGraph when it decides whether to shrink an
                // image or break the page.
                _imagefitlimitpercent = imageFitLimitPercent;
                _hascreate = true;
                _pageContentStartY = _startY;
            }
            /// <summary>
            /// 创建PDF文档，默认A4格式，支持复杂页眉页脚。
            /// </summary>
            /// <param name="fileName">PDF文件名。</param>
            /// <param name="headerElements">页眉对象集合。</param>
            /// <param name="footerElements">页脚对象集合。</param>
            public static void Create(string fileName, PdfHFElement[] headerElements, PdfHFElement[] footerElements)
            {
                // Uses A4 portrait and forwards to the element-based header and footer overload.
                Create(fileName, headerElements, footerElements, PDFDocumentFormat.A4);
            }
            /// <summary>
            /// 创建PDF文档，指定文档格式，支持复杂页眉页脚。
            /// </summary>
            /// <param name="fileName">PDF文件名。</param>
            /// <param name="headerElements">页眉对象集合。</param>
            /// <param name="footerElements">页脚对象集合。</param>
            /// <param name="pageSize">页面格式。(A4,B5)</param>
            public static void Create(string fileName, PdfHFElement[] headerElements, PdfHFElement[] footerElements, PDFDocumentFormat pageSize)
            {
                // Uses 0.9 as the image fit limit, the same default as the simple header and
                // footer overloads.
                Create(fileName, headerElements, footerElements, pageSize, 0.9);
            }
            /// <summary>
            /// 创建PDF文档，指定文档格式，支持复杂页眉页脚。
            /// </summary>
            /// <param name="fileName">PDF文件名。</param>
            /// <param name="headerElements">页眉对象集合。</param>
            /// <param name="footerElements">页脚对象集合。</param>
            /// <param name="pageSize">页面格式。(A4,B5)</param>
            /// <param name="imageFitLimitPercent">添加图片的高度与剩余页面的高度百分比为imageFitLimit时，自动缩小图片并写入后面的文本。
            /// imageFitLimit范围为0.5-1.0之间。</param>
            public static void Create(string fileName, PdfHFElement[] headerElements, PdfHFElement[] footerElements, PDFDocumentFormat pageSize, double imageFitLimitPercent)
            {
                // Same document reset as the other Create overloads; the header and footer come
                // from element arrays rather than strings.
                PdfDocument document = new PdfDocument();
                _pageindexofoutlineIDs.Clear();
                _headerimageobj.Clear();
                _footerimageobj.Clear();
                _dicOutlineTexts.Clear();

                _filename = fileName;
                _document.Dispose();
                _document = document;

                _currentpage = _document.AddPage();
                InitGraphic();

                PDFDocumentFormatToPageSize(pageSize);
                if (_pageSize == PageSize.Undefined)
                {
                    _currentpage.Height = _pdfHeight;
                    _currentpage.Width = _pdfWidth;
                }
                else
                {
                    _currentpage.Size = _pageSize;
                    _currentpage.Orientation = _orientation;
                }
                _pageindex = 1;
                _header = null;
                _footer = null;
                _HeaderY = 40;
                // This cursor value only survives when there are no header elements.
                // BuildComplexHeader otherwise restarts at y 10.
                _startY = 30;
                _currentPageMaxHeight = _currentpage.Height.Value - _iDefaultBottomHeight;
                // The array is stored before BuildComplexHeader runs because that method reads the
                // field and returns at once when it is null. With no elements there is no header,
                // and the cursor and _HeaderY both stay at 30.
                _headerelements = headerElements;
                _xFont = NewXFont(_dDefaultFontSize, XFontStyleEx.Regular, false);
                _textDrawStruct = new TextDrawStruct();
                _textDrawStruct.bIsOneLine = false;
                // Trace for one text element of height h: the text ends at 10 + h, the rule sits
                // at 17 + h, and content starts at 25 + h, which also becomes the floor for
                // SetYOffset.
                BuildComplexHeader();
                _HeaderY = _startY;
                // Also stored first. If it is null, BuildComplexFooter returns at once and the
                // bottom limit keeps the plain 25-point reserve.
                _footerelements = footerElements;
                BuildComplexFooter();
                _canaddlinecontinuetext = false;
                _imagefitlimitpercent = imageFitLimitPercent;

                _hascreate = true;
                _pageContentStartY = _startY;
            }
            #region AddTable

            /// <summary>
            /// 写入表格数据，字体默认为Courier New。
            /// </summary>
            /// <param name="table">表格对象。</param>
            /// <param name="title">表格的标题。</param>
            /// <param name="font">字体。</param>
            public static void AddTable(DataTable table, string title, Font font)
            {
                // The column width is the page width less two 50-point margins, truncated and then
                // split by integer division. Example: a 595-point-wide page with three columns
                // gives (595 - 100) / 3 = 165. A table with no columns throws
                // DivideByZeroException here before the main overload's early return is reached.
                AddTable(table, title, font,
                    (float)((int)(_currentpage.Width.Presentation - 50 * 2) / table.Columns.Count), -1);
            }

            /// <summary>
            /// 写入表格数据，字体默认为Courier New。
            /// </summary>
            /// <param name="table">表格对象。</param>
            /// <param name="title">表格的标题。</param>
            /// <param name="font">字体。</param>
            /// <param name="colors">表格颜色。</param>
            public static void AddTable(DataTable table, string title, Font font, PDFTableCellColor[] colors)
            {
                // Every column gets the same width: the page width less 100 points divided by the
                // column count. With zero columns the array is empty, the loop never divides, and
                // the main overload returns early.
                int[] columnWidths = new int[table.Columns.Count];
                for (int i = 0; i < columnWidths.Length; i++)
                {
                    columnWidths[i] = (int)((_currentpage.Width.Presentation - 50 * 2) / table.Columns.Count);
                }
                // Passes -1, so no outline page is registered. The colors go to the background
                // slot, because the seven-argument overload forwards them as backColors.
                AddTable(table, title, font, columnWidths, -1, HorizontalAlign.Center, colors);
            }

            /// <summary>
            /// 写入表格数据。
            /// </summary>
            /// <param name="table">表格对象。</param>
            /// <param name="title">表格的标题。</param>
            /// <param name="font">字体。</param>
            /// <param name="foreColors">前景色。</param>
            /// <param name="backColors">背景色。</param>
            public static void AddTable(DataTable table, string title, Font font, PDFTableCellColor[] foreColors, PDFTableCellColor[] backColors)
            {
                // Same even split as above, with foreground and background colors kept in their
                // own roles.
                int[] columnWidths = new int[table.Columns.Count];
                for (int i = 0; i < columnWidths.Length; i++)
                {
                    columnWidths[i] = (int)((_currentpage.Width.Presentation - 50 * 2) / table.Columns.Count);
                }
                // Centres the text of multi-line cells horizontally and records no outline entry.
                AddTable(table, title, font, columnWidths, -1, HorizontalAlign.Center, foreColors, backColors);
            }

            /// <summary>
            /// 写入表格数据，字体默认为Courier New。
            /// </summary>
            /// <param name="table">表格对象。</param>
            /// <param name="title">表格的标题。</param>
            /// <param name="font">字体。</param>
            /// <param name="outlineID">大纲标识ID。（用于索引）</param>
            public static void AddTable(DataTable table, string title, Font font, int outlineID)
            {
                // Same width formula as the title-only overload, including the divide-by-zero case
                // for a table with no columns, plus an outline ID to register.
                AddTable(table, title, font,
                    (float)((int)(_currentpage.Width.Presentation - 50 * 2) / table.Columns.Count), outlineID);
            }

            /// <summary>
            /// 写入表格数据。
            /// </summary>
            /// <param name="table">表格对象。</param>
            /// <param name="title">表格的标题。</param>
            /// <param name="font">字体。</param>
            /// <param name="columnWidth">列宽。</param>
            public static void AddTable(DataTable table, string title, Font font, float columnWidth)
            {
                // Forwards -1 as the outline ID, so the table gets no entry in the document
                // outline.
                AddTable(table, title, font, columnWidth, -1);
            }

            /// <summary>
            /// 写入表格数据。
            /// </summary>
            /// <param name="table">表格对象。</param>
            /// <param name="title">表格的标题。</param>
            /// <param name="font">字体。</param>
            /// <param name="columnWidth">列宽。</param>
            /// <param name="outlineID">大纲标识ID。（用于索引）</param>
            public static void AddTable(DataTable table, string title, Font font, float columnWidth, int outlineID)
            {
                // Every column gets the same width. The float is truncated, so a width of 120.9
                // becomes 120.
                int[] columnWidths = new int[table.Columns.Count];
                for (int i = 0; i < columnWidths.Length; i++)
                {
                    columnWidths[i] = (int)columnWidth;
                }
                // Passes null colors, so text is black and cells have no fill.
                AddTable(table, title, font, columnWidths, outlineID, HorizontalAlign.Center, null);
            }

            /// <summary>
            /// 写入表格数据。
            /// </summary>
            /// <param name="table">表格对象。</param>
            /// <param name="title">表格的标题。</param>
            /// <param name="font">字体。</param>
            /// <param name="columnWidth">列宽。</param>
            /// <param name="colors">表格颜色。</param>
            /// <param name="outlineID">大纲标识ID。（用于索引）</param>
            public static void AddTable(DataTable table, string title, Font font, float columnWidth, PDFTableCellColor[] colors, int outlineID)
            {
                // Same uniform, truncated widths as the previous overload.
                int[] columnWidths = new int[table.Columns.Count];
                for (int i = 0; i < columnWidths.Length; i++)
                {
                    columnWidths[i] = (int)columnWidth;
                }
                // The colors reach the background slot through the seven-argument overload, so
                // they fill cells rather than tint text.
                AddTable(table, title, font, columnWidths, outlineID, HorizontalAlign.Center, colors);
            }

            /// <summary>
            /// 写入表格数据。
            /// </summary>
            /// <param name="table">表格对象。</param>
            /// <param name="title">表格的标题。</param>
            /// <param name="font">字体。</param>
            /// <param name="columnWidth">列宽。</param>
            /// <param name="foreColors">前景色。</param>
            /// <param name="backColors">背景色。</param>
            /// <param name="outlineID">大纲标识ID。（用于索引）</param>
            public static void AddTable(DataTable table, string title, Font font, float columnWidth, PDFTableCellColor[] foreColors, PDFTableCellColor[] backColors, int outlineID)
            {
                // Uniform, truncated widths; foreground and background colors are passed on
                // separately.
                int[] columnWidths = new int[table.Columns.Count];
                for (int i = 0; i < columnWidths.Length; i++)
                {
                    columnWidths[i] = (int)columnWidth;
                }
                AddTable(table, title, font, columnWidths, outlineID, HorizontalAlign.Center, foreColors, backColors);
            }

            /// <summary>
            /// 写入表格数据。
            /// </summary>
            /// <param name="table">表格对象。</param>
            /// <param name="title">表格的标题。</param>
            /// <param name="font">字体。</param>
            /// <param name="columnWidths">列宽。</param>
            /// <param name="outlineID">大纲标识ID。（用于索引）</param>
            /// <param name="align">文本对齐方式。</param>
            /// <param name="colors">表格颜色。</param>
            public static void AddTable(DataTable table, string title, Font font, int[] columnWidths, int outlineID, HorizontalAlign align, PDFTableCellColor[] colors)
            {
                // Forwards colors as background fills and passes no foreground colors, so cell
                // text stays black.
                AddTable(table, title, font, columnWidths, outlineID, align, null, colors);
            }

            /// <summary>
            /// 向PDF文档中写入表格数据
            /// </summary>
            /// <param name="table">表格对象</param>
            /// <param name="title">表格的标题</param>
            /// <param name="font">字体</param>
            /// <param name="columnWidths">列宽</param>
            /// <param name="outlineID">大纲标识ID</param>
            /// <param name="align">文本对齐方式</param>
            /// <param name="foreColors">前景色</param>
            /// <param name="backColors">背景色</param>
            public static void AddTable(DataTable table, string title, Font font, int[] columnWidths, int outlineID, HorizontalAlign align, PDFTableCellColor[] foreColors, PDFTableCellColor[] backColors)
            {
                // Draws the caption row and then each data row at the cursor, drawing grid lines
                // as it goes. Rows that do not fit move to a new page with the caption row
                // repeated there, and rows taller than the remaining space are split across pages.
                if (!_hascreate) { throw new System.Exception("The document is not created."); }
                // A table without columns draws nothing and leaves the cursor where it is.
                if (table.Columns.Count <= 0) { return; }
                // An empty table becomes a one-row table: each column caption is copied into a new
                // row and the caption is then blanked. The caller's DataTable is changed in place.
                // The blank captions make the grey header bar draw empty, so the captions appear
                // as body text in row 0.
                if (table.Rows.Count <= 0)
                {
                    DataRow newRow = table.NewRow();
                    for (int j = 0; j < table.Columns.Count; j++)
                    {
                        newRow[j] = table.Columns[j].Caption;
                        table.Columns[j].Caption = string.Empty;
                    }
                    table.Rows.Add(newRow);
                }
                // With a null width array nothing is drawn, but the change made above to an empty
                // DataTable has already happened.
                if (columnWidths == null)
                {
                    return;
                }
                // Short width arrays are padded with zeros. A zero-width column hands RenderLines
                // a width of -2, which yields no lines, so those cells stay empty. A longer array
                // is kept, and its extra entries still add to totalwidth, which widens the centred
                // frame.
                if (columnWidths.Length < table.Columns.Count)//字段个数大于列宽集合个数，列宽集合列数增加，增加值都为0
                {
                    List<int> templist = new List<int>();
                    templist.AddRange(columnWidths);
                    for (int j = 0; j < table.Columns.Count - columnWidths.Length; j++)
                    {
                        templist.Add(0);
                    }
                    columnWidths = templist.ToArray();
                }
                // A table ends any run of continued text, so AddContinueLineText throws until
                // AddText or AddColorText is called again.
                _canaddlinecontinuetext = false;
                // Adds the 8-point gap only when something is already on this page.
                AddYPadding(_dPadding);

                // Breaks the page when one line of the caller's font plus 10 points will not fit.
                // font.Height is the System.Drawing line height in pixels and is compared directly
                // with point coordinates.
                if (_startY > _currentPageMaxHeight - font.Height - 10)
                {
                    NewPage();
                }

                // Outline IDs above zero are registered once per document with the current page
                // number, and a repeated ID throws before any cell is drawn. Zero and negative IDs
                // skip registration.
                if (outlineID > 0)
                {
                    if (_pageindexofoutlineIDs.Contains(outlineID))
                    {
                        throw new System.Exception("The ID of outline has been used.");
                    }
                    else
                    {
                        _pageindexofoutlineIDs[outlineID] = _pageindex;
                    }
                }

                // If the requested widths leave less than both side margins (_startX each), every
                // column is reset to an equal share of the space between the margins. Example: a
                // 595-point-wide page, _startX 50 and widths summing to 600: 595 - 600 < 100, so
                // three columns get (595 - 100) / 3 = 165 each.
                int totalwidth = 0;
                int i;
                for (i = 0; i < columnWidths.Length; i++)
                {
                    totalwidth += columnWidths[i];
                }
                if ((_currentpage.Width.Value - totalwidth) < (_startX * 2))
                {
                    for (i = 0; i < columnWidths.Length; i++)
                    {
                        columnWidths[i] = (int)((_currentpage.Width.Value - _startX * 2) / (table.Columns.Count));
                    }
                }
                totalwidth = 0;
                for (i = 0; i < columnWidths.Length; i++)
                {
                    totalwidth += columnWidths[i];
                }
                // Centres the table on the page. The caption row and the grid lines of every row
                // repeat this same centring expression.
                int startx = (int)((_currentpage.Width.Value - totalwidth) / 2);
                int columnscount = table.Columns.Count;
                string strTempContent = string.Empty;
                // Captions are wrapped once here and kept per column with their fonts, so
                // BuildGridHeader can redraw the same caption row on every page the table spans.
                Dictionary<int, string[]> dicHeaderColumnsLine = new Dictionary<int, string[]>();
                Dictionary<int, XFont> dicHeaderColumnsFont = new Dictionary<int, XFont>();
                int starty = (int)_startY;
                XStringFormat strformat = new XStringFormat();
                // Cell text is centred vertically. The align argument sets the horizontal
                // alignment of multi-line cells and of split rows, while one-line cells and
                // captions are always fully centred. Any enum value not listed keeps
                // XStringFormat's default alignment.
                strformat.LineAlignment = XLineAlignment.Center;
                //标题栏对齐方式
                switch (align)
                {
                    case HorizontalAlign.Center:
                        strformat.Alignment = XStringAlignment.Center;
                        break;
                    case HorizontalAlign.Left:
                        strformat.Alignment = XStringAlignment.Near;
                        break;
                    case HorizontalAlign.Right:
                        strformat.Alignment = XStringAlignment.Far;
                        break;
                }
                XFont tempXFont;
                // The caption row height is 13.5 points, so captions get exactly one line.
                double maxheight = 13.5;
                //获得表头栏位
                for (i = 0; i < columnscount; i++)
                {
                    strTempContent = string.Empty;
                    strTempContent = table.Columns[i].Caption;
                    if (!string.IsNullOrEmpty(strTempContent))
                    {
                        // Each caption uses the private font when it has a character in the ranges
                        // CheckTextUnicodeRange tests, so columns can differ in font. The wrapping
                        // width is the column width less 2 points of inner margin.
                        tempXFont = NewXFont(font.Size, FontStyleToXFontStyle(font.Style), CheckTextUnicodeRange(strTempContent));
                        dicHeaderColumnsLine[i] = RenderLines(strTempContent, tempXFont, columnWidths[i] - 2);
                        dicHeaderColumnsFont[i] = tempXFont;

                    }
                    else
                    {
                        dicHeaderColumnsLine[i] = new string[] { string.Empty };
                        dicHeaderColumnsFont[i] = _xFont;
                    }
                    // A caption that wraps is cut to its first line, and when that line is longer
                    // than three characters its last three become "...". Example: a first line
                    // "Quanti" becomes "Qua...". A first line of only spaces becomes empty.
                    if (dicHeaderColumnsLine[i].Length > 1)
                    {
                        strTempContent = dicHeaderColumnsLine[i][0];
                        if (strTempContent.Length > 3)
                        {
                            strTempContent = strTempContent.Substring(0, strTempContent.Length - 3) + "...";
                        }
                        else if (strTempContent.Trim().Length == 0)
                        {
                            strTempContent = string.Empty;
                        }
                        dicHeaderColumnsLine[i] = new string[] { strTempContent };
                    }
                }
                //写入表格标题
                if (!string.IsNullOrEmpty(title))
                {
                    // The title is drawn left-aligned across the width between the margins, in the
                    // caller's size and style. The page breaks first if the title and the
                    // 13.5-point caption row will not both fit.
                    _xStringFormat.Alignment = XStringAlignment.Near;
                    _xStringFormat.LineAlignment = XLineAlignment.Center;

                    tempXFont = NewXFont(font.Size, FontStyleToXFontStyle(font.Style), CheckTextUnicodeRange(title));

                    if ((_startY + maxheight + tempXFont.Height + _iTextLineSpace) > _currentPageMaxHeight)
                    {
                        NewPage();
                        starty = (int)_startY;
                    }
                    // DrawString moves _startY past the title, so starty is read again. bIsTitle
                    // is false, so NewPage never carries a table title to the next page.
                    DrawString(title, font.Size, FontStyleToXFontStyle(font.Style), (double)_currentpage.Width - _startX * 2, false);
                    starty = (int)_startY;

                    // Clearing the title flag and record stops a later NewPage from blanking and
                    // redrawing an earlier AddTitle heading once table content has started.
                    _bIsLastTitle = false;
                    _textDrawStruct = new TextDrawStruct();
                    _textDrawStruct.bIsOneLine = false;
                }
                else
                {
                    // Without a title, only the 13.5-point caption row has to fit below the
                    // cursor.
                    if ((_startY + maxheight) > _currentPageMaxHeight)
                    {
                        NewPage();
                        starty = (int)_startY;
                    }
                }
                //写入表头
                if (0 < maxheight)
                {
                    // BuildGridHeader may break the page again when the caption row plus a
                    // 17-point minimum row will not fit. It then draws the grey bar and moves
                    // _startY below it.
                    BuildGridHeader(dicHeaderColumnsLine, dicHeaderColumnsFont, maxheight, strformat, totalwidth, columnscount, columnWidths);
                    starty = (int)_startY;
                    _bIsLastTitle = false;
                    _textDrawStruct = new TextDrawStruct();
                    _textDrawStruct.bIsOneLine = false;
                }
                int linecellheight;
                Dictionary<int, string[]> dicColumnsLine = new Dictionary<int, string[]>();
                Dictionary<int, XFont> dicColumnsFont = new Dictionary<int, XFont>();
                Dictionary<int, int> dicRemainIndex = new Dictionary<int, int>();
                int iMaxRowHeight = 0;//最大行高
                for (int r = 0; r < table.Rows.Count; r++)
                {
                    strTempContent = string.Empty;
                    dicColumnsLine = new Dictionary<int, string[]>();
                    dicColumnsFont = new Dictionary<int, XFont>();
                    iMaxRowHeight = 0;//最大行高
                    int iTempCellHeight = 0;
                    // Starts at 22 pixels in points: 22 × 72 / 96 + 0.5 = 17, kept as 17.
                    int iCellFinalHeight = (int)PxToConvertPt(22d);

                    // Each non-empty cell is wrapped to its column width. A one-line cell sets the
                    // row height to 17 points when its font height is exactly 10, and otherwise to
                    // 25 px, which is 19.25 truncated to 19. A multi-line cell needs (font height
                    // + 4) per line; for example, three lines at height 12 need 48. iMaxRowHeight
                    // ends as the largest of these in the row.
                    for (int i1 = 0; i1 < columnscount; i1++)
                    {
                        strTempContent = string.Empty;
                        strTempContent = table.Rows[r][i1].ToString();
                        if (!string.IsNullOrEmpty(strTempContent))
                        {
                            tempXFont = NewXFont(font.Size, FontStyleToXFontStyle(font.Style), CheckTextUnicodeRange(strTempContent));
                            dicColumnsLine[i1] = RenderLines(strTempContent, tempXFont, columnWidths[i1] - 2);
                            dicColumnsFont[i1] = tempXFont;
                            if (dicColumnsLine[i1].Length == 1)
                            {
                                if (10 == tempXFont.Height)
                                {
                                    iCellFinalHeight = (int)PxToConvertPt(22d);//指定高
                                    if (iCellFinalHeight > iMaxRowHeight)
                                    {
                                        iMaxRowHeight = iCellFinalHeight;
                                    }
                                }
                                else
                                {
                                    iCellFinalHeight = (int)PxToConvertPt(25d);
                                    if (iCellFinalHeight > iMaxRowHeight)
                                    {
                                        iMaxRowHeight = iCellFinalHeight;
                                    }
                                }
                                iTempCellHeight = iCellFinalHeight;
                            }
                            else
                                if ((tempXFont.Height + _iGridLineSpace) * dicColumnsLine[i1].Length > iMaxRowHeight)
                                {
                                    iMaxRowHeight = (tempXFont.Height + _iGridLineSpace) * dicColumnsLine[i1].Length;
                                }
                            // iTempCellHeight is the height of one line of the row and decides
                            // whether the row can begin on this page at all. An empty cell is
                            // stored as null and adds nothing to it.
                            if (tempXFont.Height + _iGridLineSpace > iTempCellHeight)
                            {
                                iTempCellHeight = tempXFont.Height + _iGridLineSpace;
                            }
                        }
                        else
                        {
                            dicColumnsLine[i1] = null;
                        }
                    }
                    // A row whose cells are all empty or render no lines has height 0 and is
                    // skipped entirely: no grid lines are drawn and the cursor does not move.
                    if (0 < iMaxRowHeight)
                    {
                        // If not even one line fits, the row moves to a new page, where the
                        // caption row is redrawn before the row is placed.
                        if (_startY + iTempCellHeight > _currentPageMaxHeight)
                        {
                            NewPage();
                            starty = (int)_startY;
                            if (0 < maxheight)
                            {
                                BuildGridHeader(dicHeaderColumnsLine, dicHeaderColumnsFont, maxheight, strformat, totalwidth, columnscount, columnWidths);
                                starty = (int)_startY;
                            }
                        }
                        // A row taller than the space left is split. Each pass draws as many lines
                        // of each column as fit and records in dicRemainIndex the line where each
                        // column stopped. It then closes the frame at the lowest line reached,
                        // breaks the page, redraws the caption row and continues from the recorded
                        // lines.
                        if (_startY + iMaxRowHeight > _currentPageMaxHeight)
                        {
                            //reset remain index.
                            dicRemainIndex = new Dictionary<int, int>();
                            // maxComplexWritedY tracks the lowest y any column reached on the
                            // current page. It becomes that page's bottom border and, after the
                            // loop, the new cursor.
                            double maxComplexWritedY = _startY;
                            bool bIsFirst = true;
                            int iTempRowHeight = iMaxRowHeight;
                            do
                            {
                                // Each pass restarts at the table's left edge and at the cursor of
                                // the page in use.
                                startx = (int)((_currentpage.Width.Value - totalwidth) / 2);
                                starty = (int)_startY;
                                maxComplexWritedY = _startY;
                                for (int c = 0; c < columnscount; c++)
                                {
                                    // The fill height is the whole row, cut to whole multiples of
                                    // the tallest line (font height + 4) that fit on this page.
                                    // Example: with 60 points left and lines of 16, the fill is 60
                                    // / 16 × 16 = 48.
                                    if (backColors != null)
                                    {
                                        int iMaxY = 0;
                                        foreach (XFont writeTempXFont in dicColumnsFont.Values)
                                        {
                                            if ((writeTempXFont.Height + _iGridLineSpace) > iMaxY)
                                            {
                                                iMaxY = writeTempXFont.Height + _iGridLineSpace;
                                            }
                                        }
                                        foreach (PDFTableCellColor backcolor in backColors)
                                        {
                                            if (backcolor.RowIndex == r && backcolor.ColumnIndex == c)
                                            {
                                                ColorToXBrush(backcolor.Color);
                                                iTempRowHeight = iMaxRowHeight;
                                                if (iMaxRowHeight + _startY > _currentPageMaxHeight)
                                                {
                                                    if (iMaxY != 0)
                                                    {
                                                        iTempRowHeight = (int)(_currentPageMaxHeight - _startY) / iMaxY * iMaxY;
                                                    }
                                                    else
                                                    {
                                                        iTempRowHeight = (int)(_currentPageMaxHeight - _startY);
                                                    }
                                                }
                                                _xGraphics.DrawRectangle(_xBrush, new Rectangle(startx + 1, starty + 1, columnWidths[c] - 1, iTempRowHeight - 1));
                                            }
                                        }
                                    }
                                    // The brush goes back to black before the foreground lookup,
                                    // so a fill colour never becomes the text colour. If several
                                    // entries match one cell, the last one wins.
                                    _xBrush = XBrushes.Black;
                                    if (foreColors != null)
                                    {
                                        foreach (PDFTableCellColor forecolor in foreColors)
                                        {
                                            if (forecolor.RowIndex == r && forecolor.ColumnIndex == c)
                                            {
                                                ColorToXBrush(forecolor.Color);
                                            }
                                        }
                                    }
                                    if (dicColumnsLine[c] != null)
                                    {
                                        int startlineindex = 0;
                                        if (bIsFirst || dicRemainIndex.ContainsKey(c))
                                        {
                                            if (dicRemainIndex.ContainsKey(c))
                                            {
                                                startlineindex = dicRemainIndex[c];
                                                dicRemainIndex.Remove(c);
                                            }
                                            for (linecellheight = startlineindex; linecellheight < dicColumnsLine[c].Length; linecellheight++)
                                            {
                                                // A line that would cross the bottom limit stops
                                                // that column. Its index is saved for the next page,
                                                // and the y it reached may become this page's bottom
                                                // border.
                                                if ((starty + dicColumnsFont[c].Height + _iGridLineSpace) > _currentPageMaxHeight)
                                                {
                                                    dicRemainIndex[c] = linecellheight;
                                                    if (maxComplexWritedY < starty)
                                                    {
                                                        maxComplexWritedY = starty;
                                                    }
                                                    break;
                                                }
                                                _xGraphics.DrawString(dicColumnsLine[c][linecellheight], dicColumnsFont[c], _xBrush,
                                                    new XRect(startx + 1, starty, columnWidths[c] - 2, dicColumnsFont[c].Height + _iGridLineSpace),
                                                    strformat);
                                                starty += dicColumnsFont[c].Height + _iGridLineSpace;
                                            }
                                        }
                                    }
                                    _xBrush = XBrushes.Black;

                                    startx += columnWidths[c];
                                    starty = (int)_startY;
                                }
                                // Once every column has finished, the bottom border is placed at
                                // the full remaining row height below the cursor rather than at
                                // the lowest line drawn.
                                if (dicRemainIndex.Count == 0)
                                {
                                    maxComplexWritedY = _startY + iMaxRowHeight;
                                }
                                // Vertical lines go at each column's right edge and at the table's
                                // left edge, from the row top down to maxComplexWritedY. The
                                // bottom border then spans totalwidth.
                                int horstart = (int)_startY;
                                int horx = (int)((_currentpage.Width.Value - totalwidth) / 2);
                                for (int c = 0; c < columnscount; c++)
                                {
                                    horx += columnWidths[c];
                                    DrawLine(new Point(horx, horstart),
                                             new Point(horx, (int)maxComplexWritedY),
                                        Color.Black, _dDefaultLineWidth);
                                }
                                DrawLine(new Point((int)((_currentpage.Width.Value - totalwidth) / 2), (int)_startY),
                                         new Point((int)((_currentpage.Width.Value - totalwidth) / 2), (int)maxComplexWritedY),
                                    Color.Black, _dDefaultLineWidth);
                                DrawLine(new Point((int)((_currentpage.Width.Value - totalwidth) / 2), (int)(maxComplexWritedY)),
                                         new Point((int)((_currentpage.Width.Value - totalwidth) / 2 + totalwidth), (int)(maxComplexWritedY)),
                                    Color.Black, _dDefaultLineWidth);
                                foreach (int removeIndex in dicRemainIndex.Keys)
                                {
                                    if (removeIndex >= columnscount)
                                    {
                                        dicRemainIndex.Remove(removeIndex);
                                    }
                                }
                                // If lines are still pending but this pass wrote nothing, the loop
                                // ends and those lines are not drawn. Otherwise the written height
                                // is taken off the row height, a page is added and the caption row
                                // is redrawn.
                                if (dicRemainIndex.Count != 0)
                                {
                                    if (maxComplexWritedY == _startY)
                                    {
                                        break;
                                    }
                                    // Example: a 100-point row that had 48 points written on this
                                    // page has 52 points left to place on the next.
                                    iMaxRowHeight = iMaxRowHeight - (int)(maxComplexWritedY - _startY);
                                    NewPage();
                                    if (0 < maxheight)
                                    {
                                        BuildGridHeader(dicHeaderColumnsLine, dicHeaderColumnsFont, maxheight, strformat, totalwidth, columnscount, columnWidths);
                                    }
                                }
                                bIsFirst = false;
                            } while (dicRemainIndex.Count != 0 && iMaxRowHeight > 0);
                            // The cursor moves to the lowest point reached on the last page used.
                            _startY = maxComplexWritedY;
                        }
                        else
                        {
                            // A row that fits is drawn in one go. The left-border and
                            // bottom-border points are computed first from the unchanged cursor,
                            // and then each column is filled and given its right border.
                            int startline2x = (int)((_currentpage.Width.Value - totalwidth) / 2);
                            int starline2y = (int)((_startY));
                            int endline2x = (int)((_currentpage.Width.Value - totalwidth) / 2);
                            int endline2y = (int)(_startY + iMaxRowHeight);

                            int bottomleftx = (int)((_currentpage.Width.Value - totalwidth) / 2);
                            int bottomlefty = (int)(_startY + iMaxRowHeight);
                            int bottomrightx = (int)((_currentpage.Width.Value - totalwidth) / 2 + totalwidth);
                            int bottomrighty = (int)(_startY + iMaxRowHeight);
                            startx = (int)((_currentpage.Width.Value - totalwidth) / 2);

                            starty = (int)_startY;
                            for (int c = 0; c < columnscount; c++)
                            {
                                if (backColors != null)
                                {
                                    int iMaxY = 0;
                                    foreach (XFont writeTempXFont in dicColumnsFont.Values)
                                    {
                                        if (writeTempXFont.Height > iMaxY)
                                        {
                                            iMaxY = writeTempXFont.Height + _iGridLineSpace;
                                        }
                                    }
                                    // Fills are inset by 1 point at the top and left, so the grid
                                    // lines drawn over them stay visible.
                                    foreach (PDFTableCellColor backcolor in backColors)
                                    {
                                        if (backcolor.RowIndex == r && backcolor.ColumnIndex == c)
                                        {
                                            ColorToXBrush(backcolor.Color);
                                            int iTempRowHeight = iMaxRowHeight;
                                            if (iMaxRowHeight + _startY > _currentPageMaxHeight)
                                            {
                                                if (iMaxY != 0)
                                                {
                                                    iTempRowHeight = (int)(_currentPageMaxHeight - _startY) / iMaxY * iMaxY;
                                                }
                                                else
                                                {
                                                    iTempRowHeight = (int)(_currentPageMaxHeight - _startY);
                                                }
                                            }
                                            _xGraphics.DrawRectangle(_xBrush, new Rectangle(startx + 1, starty + 1, columnWidths[c] - 1, iTempRowHeight - 1));
                                        }
                                    }
                                }
                                _xBrush = XBrushes.Black;
                                if (foreColors != null)
                                {
                                    foreach (PDFTableCellColor forecolor in foreColors)
                                    {
                                        if (forecolor.RowIndex == r && forecolor.ColumnIndex == c)
                                        {
                                            ColorToXBrush(forecolor.Color);
                                        }
                                    }
                                }
                                if (dicColumnsLine[c] != null)
                                {
                                    // A one-line cell is centred both ways in a box of height
                                    // iCellFinalHeight, the value left by the last one-line cell
                                    // measured in this row. Multi-line cells stack lines of font
                                    // height + 4 from the row top, using the chosen alignment.
                                    if (dicColumnsLine[c].Length == 1)
                                    {
                                        _xGraphics.DrawString(dicColumnsLine[c][0], dicColumnsFont[c], _xBrush,
                                            new XRect(startx + 1, starty, columnWidths[c] - 2, iCellFinalHeight),
                                            XStringFormats.Center);
                                    }
                                    else
                                    {
                                        for (linecellheight = 0; linecellheight < dicColumnsLine[c].Length; linecellheight++)
                                        {
                                            _xGraphics.DrawString(dicColumnsLine[c][linecellheight], dicColumnsFont[c], _xBrush,
                                               new XRect(startx + 1, starty, columnWidths[c] - 2, dicColumnsFont[c].Height + _iGridLineSpace),
                                               strformat);
                                            starty += dicColumnsFont[c].Height + _iGridLineSpace;
                                        }
                                    }
                                }
                                _xBrush = XBrushes.Black;

                                startx += columnWidths[c];
                                starty = (int)_startY;
                                DrawLine(new Point(startx, (int)(_startY)),
                                         new Point(startx, (int)(_startY + iMaxRowHeight)),
                                    Color.Black, _dDefaultLineWidth);
                            }
                            // The left border and the bottom border are drawn last, using the
                            // points saved before the columns were drawn.
                            DrawLine(new Point(startline2x, starline2y), new Point(endline2x, endline2y),
                                Color.Black, _dDefaultLineWidth);
                            DrawLine(new Point(bottomleftx, bottomlefty), new Point(bottomrightx, bottomrighty),
                                Color.Black, _dDefaultLineWidth);
                            // The cursor moves down by the full row height, so every column of the
                            // next row starts level.
                            _startY += iMaxRowHeight;
                        }
                        // Each row that is drawn clears the pending-title record, so a page break
                        // inside the table never blanks or repeats an earlier heading.
                        _bIsLastTitle = false;
                        _textDrawStruct = new TextDrawStruct();
                        _textDrawStruct.bIsOneLine = false;
                    }
                }
            }
            #endregion

            #region AddGraph
            /// <summary>
            /// 向文档中添加一副图像。（PNG,JPG,JPEG）
            /// </summary>
            /// <param name="image">图像对象。</param>
            /// <param name="title">图像的标题。</param>
            /// <param name="widthPercent">图像显示的宽度占实际图像大小的百分比。</param>
            /// <param name="heightPercent">图像显示的高度占实际图像大小的百分比。</param>
            public static void AddGraph(Image image, string title, float widthPercent, float heightPercent)
            {
                // Passes -1, so the image gets no outline entry.
                AddGraph(image, title, widthPercent, heightPercent, -1);
            }

            /// <summary>
            /// 向文档中添加一副图像。（PNG,JPG,JPEG）
            /// </summary>
            /// <param name="image">图像对象。</param>
            /// <param name="title">图像的标题。</param>
            /// <param name="widthPercent">图像显示的宽度占实际图像大小的百分比。</param>
            /// <param name="heightPercent">图像显示的高度占实际图像大小的百分比。</param>
            /// <param name="outlineID">大纲标识ID。（用于索引）</param>
            public static void AddGraph(Image image, string title, float widthPercent, float heightPercent, int outlineID)
            {
                if (!_hascreate) { throw new System.Exception("The document is not created."); }

                // An image ends any run of continued text. The page breaks here only if the cursor
                // is already past the bottom, because the fit test below handles images that start
                // on the page but are too tall.
                _canaddlinecontinuetext = false;
                AddYPadding(_dPadding);
                if (_startY > _currentPageMaxHeight) { NewPage(); }

                if (!string.IsNullOrEmpty(title))
                {
                    _xStringFormat.Alignment = XStringAlignment.Near;
                    _xStringFormat.LineAlignment = XLineAlignment.Center;
                    // The title uses a fixed 12-point regular font whatever the caller's settings,
                    // and NewPage does not carry it to another page.
                    DrawString(title, 12,
                        XFontStyleEx.Regular, (double)_currentpage.Width - _startX * 2, false);
                    _bIsLastTitle = false;
                    _textDrawStruct = new TextDrawStruct();
                    _textDrawStruct.bIsOneLine = false;
                }

                // The percentages become point scale factors: percent × 72 / DPI, with 96 DPI
                // assumed when the image reports none. Example: 1.0 on a 96-DPI image gives 0.75,
                // so an 800-pixel-wide image is drawn 600 points wide.
                widthPercent = widthPercent * 72 / (image.HorizontalResolution > 0 ? image.HorizontalResolution : 96);
                heightPercent = heightPercent * 72 / (image.VerticalResolution > 0 ? image.VerticalResolution : 96);
                // The image is centred. If it would come within 50 points of either edge, it is
                // placed at x 50 and only the width factor shrinks, to fill the page less 100
                // points. Example: 600 points on a 595-point-wide page gives startx -2.5, so it is
                // drawn 495 wide.
                double startx = (_currentpage.Width.Value - image.Width * widthPercent) / 2;
                if (startx < 50)
                {
                    startx = 50;
                    widthPercent = (float)((_currentpage.Width.Value - 100) / image.Width);
                }
                // If the image would cross the bottom, it is shrunk in place when the scale that
                // fits is at least _imagefitlimitpercent of its scale. Otherwise a page is added,
                // and the image is shrunk only if it still does not fit there. Example: limit 0.9,
                // factor 0.75 and a fitting factor of 0.7: 0.7 ≥ 0.675, so it is drawn at 0.7.
                float limitheight = heightPercent;
                if ((_startY + heightPercent * image.Height) > _currentPageMaxHeight)
                {
                    limitheight = (float)((_currentPageMaxHeight - _startY) / image.Height);
                    if (limitheight < _imagefitlimitpercent * heightPercent)
                    {
                        NewPage();
                        if ((_startY + heightPercent * image.Height) > _currentPageMaxHeight)
                        {
                            heightPercent = (float)(((_currentPageMaxHeight - _startY)) / image.Height);
                        }
                    }
                    else
                    {
                        heightPercent = limitheight;
                    }
                }
                // The outline page is recorded after any page break, so it points to the page
                // where the image is actually drawn.
                if (outlineID > 0)
                {
                    if (_pageindexofoutlineIDs.Contains(outlineID))
                    {
                        throw new System.Exception("The ID of outline has been used.");
                    }
                    else
                    {
                        _pageindexofoutlineIDs[outlineID] = _pageindex;
                    }
                }
                // The box is truncated to int for the Rectangle. The cursor then moves down by the
                // drawn height with no extra gap; the next element's AddYPadding supplies the
                // spacing.
                _xGraphics.DrawImage(image, new Rectangle((int)startx, (int)_startY, (int)(widthPercent * image.Width), (int)(heightPercent * image.Height)));
                _startY += (int)(heightPercent * image.Height);
                _bIsLastTitle = false;
                _textDrawStruct = new TextDrawStruct();
                _textDrawStruct.bIsOneLine = false;
            }
            #endregion

            /// <summary>
            /// 保存文档。
            /// </summary>
            public static void Save()
            {
                try
                {
                    // Outline entries are redrawn first because their final page numbers are only
                    // known now. BuildOutline moves _currentpage, _startX and _startY to earlier
                    // pages as it works.
                    BuildOutline();
                    _document.Save(_filename);
                    // After writing, the document is disposed and _hascreate is cleared, so any
                    // further Add or NewPage call throws until Create runs again.
                    _hascreate = false;
                    _document.Dispose();
                    System.GC.Collect();
                }
                catch
                {
                    // Any failure, whether in BuildOutline, writing or disposing, is reported with
                    // this fixed message. If it happens before the flag is cleared, _hascreate
                    // stays true.
                    throw new System.Exception("Save PDF failed.");
                }
            }
            #region AddTitle
            /// <summary>
            /// 添加一段标题文本。
            /// </summary>
            /// <param name="text">文本内容。</param>
            /// <param name="size">字体大小。</param>
            /// <param name="style">字体风格。</param>
            public static void AddTitle(string text, float size, FontStyle style)
            {
                // Passes -1, so the title gets no outline entry.
                AddTitle(text, size, style, -1);
            }

            /// <summary>
            /// 添加一段标题文本。
            /// </summary>
            /// <param name="text">文本内容。</param>
            /// <param name="size">字体大小。</param>
            /// <param name="style">字体风格。</param>
            /// <param name="outlineID">大纲标识ID。（用于索引）</param>
            public static void AddTitle(string text, float size, FontStyle style, int outlineID)
            {
                if (!_hascreate) { throw new Exception("The document is not created."); }
                try
                {
                    // A title ends any run of continued text.
                    _canaddlinecontinuetext = false;
                    // A page is added first only when the cursor already sits at or past the
                    // bottom limit.
                    if (_startY >= _currentPageMaxHeight) { NewPage(); }

                    // Registers the outline ID with the page the title is drawn on; a repeated ID
                    // throws and is reported through the catch below.
                    if (outlineID > 0)
                    {
                        if (_pageindexofoutlineIDs.Contains(outlineID))
                        {
                            throw new System.Exception("The ID of outline has been used.");
                        }
                        else
                        {
                            _pageindexofoutlineIDs[outlineID] = _pageindex;
                        }
                    }
                    _xStringFormat.Alignment = XStringAlignment.Near;
                    _xStringFormat.LineAlignment = XLineAlignment.Center;
                    // A non-empty title gets the 8-point gap when the page already has content. An
                    // empty title instead moves the cursor by 0.1 when it is at the page start, so
                    // _pageContentStartY no longer equals _startY and the next element is padded
                    // as if content existed.
                    if (!string.IsNullOrEmpty(text))
                    {
                        AddYPadding(_dPadding);
                    }
                    else
                    {
                        if (_pageContentStartY == _startY)
                        {
                            _startY += 0.1;
                        }
                    }
                    // bIsTitle true makes DrawString store the text and the box of its last line.
                    // With _bIsLastTitle set, a NewPage that comes before any other element paints
                    // that line white on the old page and redraws the title on the new one, so the
                    // heading moves to the new page.
                    DrawString(text, size, FontStyleToXFontStyle(style), (double)_currentpage.Width - _startX * 2, true);
                    _bIsLastTitle = true;
                }
                catch
                {
                    // Any failure, including a repeated outline ID, is rethrown as a generic
                    // message that includes the title text.
                    throw new System.Exception("Add Title is failed. Title = " + text);
                }
            }

            /// <summary>
            /// 添加一段标题文本。
            /// </summary>
            /// <param name="text">文本内容。</param>
            /// <param name="size">字体大小。</param>
            /// <param name="style">字体风格。</param>
            /// <param name="color">文字颜色。</param>
            public static void AddColorTitle(string text, float size, FontStyle style, Color color)
            {
                // Passes -1, so the coloured title gets no outline entry.
                AddColorTitle(text, size, style, color, -1);
            }

            /// <summary>
            /// 添加一段标题文本。
            /// </summary>
            /// <param name="text">文本内容。</param>
            /// <param name="size">字体大小。</param>
            /// <param name="style">字体风格。</param>
            /// <param name="color">文字颜色。</param>
            /// <param name="outlineID">大纲标识ID。（用于索引）</param>
            public static void AddColorTitle(string text, float size, FontStyle style, Color color, int outlineID)
            {
                if (!_hascreate) { throw new Exception("The document is not created."); }
                try
                {
                    _canaddlinecontinuetext = false;
                    if (_startY >= _currentPageMaxHeight) { NewPage(); }

                    if (outlineID > 0)
                    {
                        if (_pageindexofoutlineIDs.Contains(outlineID))
                        {
                            throw new System.Exception("The ID of outline has been used.");
                        }
                        else
                        {
                            _pageindexofoutlineIDs[outlineID] = _pageindex;
                        }
                    }
                    _xStringFormat.Alignment = XStringAlignment.Near;
                    _xStringFormat.LineAlignment = XLineAlignment.Center;
                    // Unlike AddTitle, an empty title gets no 0.1 nudge; AddYPadding still skips
                    // the gap at the page start.
                    AddYPadding(_dPadding);
                    // The colour brush applies only to this call and is reset to black afterwards.
                    // If NewPage later redraws this title, it uses whatever brush is in force at
                    // that moment.
                    ColorToXBrush(color);
                    DrawString(text, size, FontStyleToXFontStyle(style), (double)_currentpage.Width - _startX * 2, true);
                    _xBrush = XBrushes.Black;
                    _bIsLastTitle = true;
                }
                catch
                {
                    throw new System.Exception("Add Color Title is failed. Title = " + text);
                }
            }
            #endregion

            #region AddText
            /// <summary>
            /// 添加文本。
            /// </summary>
            /// <param name="text">文本内容。</param>
            /// <param name="size">字体大小。</param>
            /// <param name="style">字体风格。</param>
            public static void AddText(string text, float size, FontStyle style)
            {
                // Passes -1, so the text gets no outline entry.
                AddText(text, size, style, -1);
            }

            /// <summary>
            /// 添加文本。
            /// </summary>
            /// <param name="text">文本内容。</param>
            /// <param name="size">字体大小。</param>
            /// <param name="style">字体风格。</param>
            /// <param name="outlineID">大纲标识ID。（用于索引）</param>
            public static void AddText(string text, float size, FontStyle style, int outlineID)
            {
                if (!_hascreate) { throw new Exception("The document is not created."); }
                try
                {
                    // Plain text starts a run that AddContinueLineText may append to. Titles,
                    // tables, images and outline text all clear this flag.
                    _canaddlinecontinuetext = true;
                    if (_startY >= _currentPageMaxHeight) { NewPage(); }

                    if (outlineID > 0)
                    {
                        if (_pageindexofoutlineIDs.Contains(outlineID))
                        {
                            throw new System.Exception("The ID of outline has been used.");
                        }
                        else
                        {
                            _pageindexofoutlineIDs[outlineID] = _pageindex;
                        }
                    }
                    _xStringFormat.Alignment = XStringAlignment.Near;
                    _xStringFormat.LineAlignment = XLineAlignment.Center;
                    // Same gap rule as AddTitle: a non-empty text is padded when the page has
                    // content, and an empty text at the page start moves the cursor by 0.1 so the
                    // next element is padded.
                    if (!string.IsNullOrEmpty(text))
                    {
                        AddYPadding(_dPadding);
                    }
                    else
                    {
                        if (_pageContentStartY == _startY)
                        {
                            _startY += 0.1;
                        }
                    }
                    // bIsTitle is false, so this text is never carried to the next page. Clearing
                    // _bIsLastTitle leaves an earlier title where it was drawn.
                    DrawString(text, size, FontStyleToXFontStyle(style), (double)_currentpage.Width - _startX * 2, false);
                    _bIsLastTitle = false;
                }
                catch
                {
                    throw new System.Exception("Add Text is failed.");
                }
            }

            /// <summary>
            /// 添加文本。
            /// </summary>
            /// <param name="text">文本内容。</param>
            /// <param name="size">字体大小。</param>
            /// <param name="style">字体风格。</param>
            /// <param name="color">文字颜色。</param>
            public static void AddColorText(string text, float size, FontStyle style, Color color)
            {
                // Passes -1, so the coloured text gets no outline entry.
                AddColorText(text, size, style, color, -1);
            }

            /// <summary>
            /// 添加文本。
            /// </summary>
            /// <param name="text">文本内容。</param>
            /// <param name="size">字体大小。</param>
            /// <param name="style">字体风格。</param>
            /// <param name="color">文字颜色。</param>
            /// <param name="outlineID">大纲标识ID。（用于索引）</param>
            public static void AddColorText(string text, float size, FontStyle style, Color color, int outlineID)
            {
                if (!_hascreate) { throw new Exception("The document is not created."); }
                try
                {
                    _canaddlinecontinuetext = true;
                    if (_startY >= _currentPageMaxHeight) { NewPage(); }

                    if (outlineID > 0)
                    {
                        if (_pageindexofoutlineIDs.Contains(outlineID))
                        {
                            throw new System.Exception("The ID of outline has been used.");
                        }
                        else
                        {
                            _pageindexofoutlineIDs[outlineID] = _pageindex;
                        }
                    }
                    _xStringFormat.Alignment = XStringAlignment.Near;
                    _xStringFormat.LineAlignment = XLineAlignment.Center;
                    // AddYPadding still skips the gap at the page start. The brush change is
                    // undone after drawing, so later elements are black.
                    AddYPadding(_dPadding);
                    ColorToXBrush(color);
                    DrawString(text, size, FontStyleToXFontStyle(style), (double)_currentpage.Width - _startX * 2, false);
                    _xBrush = XBrushes.Black;
                    _bIsLastTitle = false;
                }
                catch
                {
                    throw new System.Exception("Add Text is failed.");
                }
            }
            #endregion

            /// <summary>
            /// 添加一段行间文本。
            /// </summary>
            /// <param name="text">文本内容。</param>
            /// <param name="size">字体大小。</param>
            /// <param name="style">字体风格。</param>
            public static void AddContinueLineText(string text, float size, FontStyle style)
            {
                if (!_hascreate) { throw new Exception("The document is not created."); }
                // Allowed only directly after AddText, AddColorText or another continued piece,
                // since every other element clears the flag.
                if (!_canaddlinecontinuetext) { throw new Exception("Can't add text, because the line is not a text line."); }
                _canaddlinecontinuetext = true;
                _xStringFormat.Alignment = XStringAlignment.Near;
                _xStringFormat.LineAlignment = XLineAlignment.Center;

                // With the continue flag set, DrawString puts the first rendered line on the
                // previous line, 8 points past where it ended, and RenderLines gives that piece
                // only the width left before the right margin. Example: _startX 50, width 495 and
                // the last line ending at x 300: the piece starts at 308 with 245 points of width.
                // No padding is added.
                DrawString(text, size, FontStyleToXFontStyle(style), (double)_currentpage.Width - _startX * 2, true, false);
                _bIsLastTitle = false;
            }

            /// <summary>
            /// 添加文本,同时提供了自动关联到文档大纲的功能。
            /// </summary>
            /// <param name="text">文本内容。</param>
            /// <param name="size">字体大小。</param>
            /// <param name="style">字体风格。</param>
            /// <param name="outlineID">大纲标识ID。（用于索引）</param>
            public static void AddOutlineText(string text, float size, FontStyle style, int outlineID)
            {
                if (!_hascreate) { throw new Exception("The document is not created."); }
                try
                {
                    _canaddlinecontinuetext = false;
                    if (_startY >= _currentPageMaxHeight) { NewPage(); }

                    string name = string.Empty;
                    // Builds the text shown as text + "." + page number. If the ID is already
                    // registered, its page is used directly; otherwise a "^" marker and the
                    // current page are appended. Example: "Results" with ID 5, unregistered and
                    // drawn on page 2, appears as "Results.^2".
                    if (_pageindexofoutlineIDs.Contains(outlineID))
                    {
                        name = text + "." + _pageindexofoutlineIDs[outlineID].ToString();
                    }
                    else
                    {
                        name = text + "." + _strOutlineFlag + _pageindex.ToString();
                    }
                    AddYPadding(_dPadding);
                    _xStringFormat.Alignment = XStringAlignment.Near;
                    _xStringFormat.LineAlignment = XLineAlignment.Center;
                    // Passing the ID makes DrawString store an OutlineStruct with this page,
                    // position, width, text, font and format, which Save redraws through
                    // BuildOutline. A second call with the same ID overwrites the stored entry.
                    DrawString(name, size, FontStyleToXFontStyle(style), (double)_currentpage.Width - _startX * 2, false, outlineID, false);
                    _bIsLastTitle = false;
                }
                catch
                {
                    throw new System.Exception("Add Outline Text is failed.");
                }
            }
            /// <summary>
            /// 创建新页面。
            /// </summary>
            public static void NewPage()
            {
                if (!_hascreate) { throw new Exception("The document is not created."); }

                // If the last element was a title, the box of its last line is painted white on
                // the old page before that page is closed; the title is redrawn below the header
                // further down.
                if (_bIsLastTitle)
                {
                    _xGraphics.DrawRectangle(_xBrushWhite, _textDrawStruct.xRectText);
                }

                // Closes the finished page and adds the next. InitGraphic then disposes the old
                // XGraphics and binds a new one to the new page.
                if (_currentpage != null) { _currentpage.Close(); }
                _currentpage = _document.AddPage();
                InitGraphic();
                if (_pageSize == PageSize.Undefined)
                {
                    _currentpage.Height = _pdfHeight;
                    _currentpage.Width = _pdfWidth;
                }
                else
                {
                    _currentpage.Size = _pageSize;
                    _currentpage.Orientation = _orientation;
                }
                // Starts from the 25-point reserve; whichever footer builder runs below lowers the
                // limit again.
                _currentPageMaxHeight = _currentpage.Height.Value - _iDefaultBottomHeight;
                // These are the values used when no header is configured: _HeaderY 60 and a cursor
                // of 30, unlike the 40 and 40 set by the plain Create.
                _HeaderY = 60;
                _startY = 30;
                // The page counter is raised before the header and footer are built, so "(*)"
                // shows the new page number.
                _pageindex++;
                // Element headers take precedence over a header string. Each Create sets at most
                // one of the two kinds, so only one applies.
                if (_headerelements != null)
                {
                    BuildComplexHeader();
                }
                else if (_header != null)
                {
                    // Same sequence as the header-string Create: the text, an 8-point gap, the
                    // rule, then 15 points, with _HeaderY set to the result.
                    BuildHeader();
                    _startY += _dPadding;
                    DrawLine(new Point((int)_startX, (int)_startY),
                             new Point((int)(_currentpage.Width.Value - _startX), (int)_startY),
                        Color.Black, 1);
                    _startY += _iDefaultHeaderHeight;
                    _HeaderY = _startY;
                }
                // As with the header, an element footer takes precedence over a footer string;
                // after the plain Create neither is drawn.
                if (_footerelements != null)
                {
                    BuildComplexFooter();
                }
                else if (_footer != null)
                {
                    BuildFooter();
                }

                // The carried title is redrawn with its saved text, size, style, width, continue
                // flag and outline ID, and then gets the 8-point gap below it.
                if (_bIsLastTitle)
                {
                    _bIsLastTitle = false;
                    _xStringFormat.Alignment = XStringAlignment.Near;
                    _xStringFormat.LineAlignment = XLineAlignment.Center;
                    DrawString(_textDrawStruct.strContent, _textDrawStruct.emSize, _textDrawStruct.xFontStyle,
                        _textDrawStruct.width, _textDrawStruct.bIsContinueLineText, _textDrawStruct.outlineID, false);
                    // The alignment is left at Center afterwards; every text-drawing call sets
                    // Near again before it draws.
                    _xStringFormat.Alignment = XStringAlignment.Center;
                    AddYPadding(_dPadding);
                }
                // Recorded after the header and after any carried title and its gap, so the next
                // element's AddYPadding finds the cursor at the content start and adds no second
                // gap.
                _pageContentStartY = _startY;
            }

            #region 单位转换功能函数

            /// <summary>
            /// 像素到磅的转换。
            /// </summary>
            /// <param name="px">像素值。</param>
            /// <returns>磅值。</returns>
            public static double PxToConvertPt(double px)
            {
                // Converts at 96 pixels per inch to 72 points per inch, and the added 0.5 makes a
                // following int cast round half up. Example: 22 px gives 16.5 + 0.5 = 17.
                return px * 72 / 96 + 0.5;
            }

            #endregion

            #region 工具函数
            /// <summary>
            /// 添加Y方向偏移量，如果已有内容则进行添加。
            /// </summary>
            /// <param name="padding">偏移量。</param>
            private static void AddYPadding(double padding)
            {
                // The gap is skipped while the cursor is still where this page's content began, so
                // the first element on each page sits directly below the header. Example: with
                // _pageContentStartY 48, a call at _startY 48 adds nothing, while a call at 70
                // moves the cursor to 78.
                if (_pageContentStartY != _startY)
                {
                    _startY += padding;
                }
            }
            /// <summary>
            /// 初始化XGraphic对象。
            /// </summary>
            private static void InitGraphic()
            {
                // Makes a new XGraphics only when there is none or the existing one belongs to
                // another page, disposing the old one first. XGraphics.FromPdfPage binds all later
                // drawing to _currentpage.
                if ((_xGraphics == null) || (_currentpage != _xGraphics.PdfPage))
                {
                    if (_xGraphics != null)
                    {
                        _xGraphics.Dispose();
                    }
                    _xGraphics = XGraphics.FromPdfPage(_currentpage);
                }
            }
            /// <summary>
            /// 构建表头。
            /// </summary>
            static void BuildGridHeader(Dictionary<int, string[]> dicHeaderColumnsLine, Dictionary<int, XFont> dicHeaderColumnsFont, double iMaxHeaderHeight, XStringFormat xStringFormat, int totalwidth, int iColumnsCount, int[] columnWidths)
            {
                // Draws the grey caption row of a table at the cursor and returns with _startY
                // just below it. The row height is fixed at 13.5 points.
                int startx = (int)((_currentpage.Width.Value - totalwidth) / 2);
                int starty = (int)_startY;
                iMaxHeaderHeight = 13.5;

                // Breaks the page when the caption row plus a 17-point minimum row (22 px
                // converted) will not fit, so at least a minimum row can follow it. The position
                // is computed again after any break.
                if (_startY + iMaxHeaderHeight + PxToConvertPt(22d) > _currentPageMaxHeight)
                {
                    NewPage();
                }

                startx = (int)((_currentpage.Width.Value - totalwidth) / 2);
                starty = (int)_startY;
                Rectangle rectangle = new Rectangle(startx, starty, totalwidth, (int)(iMaxHeaderHeight));

                // The grey bar is filled before the lines so the borders stay on top. The brush is
                // then set back to black for the captions, and row drawing also relies on it.
                _xBrush = XBrushes.LightGray;
                _xGraphics.DrawRectangle(_xBrush, rectangle);
                DrawLine(new Point(startx, starty), new Point(startx + totalwidth, starty),
                    Color.Black, _dDefaultLineWidth);
                DrawLine(new Point(startx, starty), new Point(startx, (int)(starty + iMaxHeaderHeight)),
                    Color.Black, _dDefaultLineWidth);
                DrawLine(new Point(startx, (int)(starty + iMaxHeaderHeight)), new Point(startx + totalwidth, (int)(starty + iMaxHeaderHeight)),
                    Color.Black, _dDefaultLineWidth);

                _xBrush = XBrushes.Black;
                // Each caption is centred in its column box with its own font. A right border
                // follows every column; the left border was drawn above.
                for (int i = 0; i < iColumnsCount; i++)
                {
                    if (dicHeaderColumnsLine[i] != null && dicHeaderColumnsLine[i].Length > 0)
                    {
                        _xGraphics.DrawString(dicHeaderColumnsLine[i][0], dicHeaderColumnsFont[i], _xBrush,
                            new XRect(startx + 1, starty, columnWidths[i] - 2, iMaxHeaderHeight),
                            XStringFormats.Center);
                    }

                    startx += columnWidths[i];

                    starty = (int)_startY;
                    DrawLine(new Point(startx, starty), new Point(startx, (int)(starty + iMaxHeaderHeight)),
                        Color.Black, _dDefaultLineWidth);
                }
                // Moves the cursor below the caption row so the first data row starts there.
                _startY += iMaxHeaderHeight;
            }
            /// <summary>
            /// 设置画刷画笔。
            /// </summary>
            /// <param name="color">颜色。</param>
            private static void ColorToXBrush(Color color)
            {
                // Builds a new solid brush from the ARGB value, alpha included. Callers reset
                // _xBrush to black when they are done.
                _xBrush = new XSolidBrush(PdfSharp.Drawing.XColor.FromArgb(color.ToArgb()));
            }
            /// <summary>
            /// FontStyle到XFontStyle转换。
            /// </summary>
            /// <param name="fontStyle">字体风格。</param>
            /// <returns>PDF格式字体风格。</returns>
            private static XFontStyleEx FontStyleToXFontStyle(FontStyle fontStyle)
            {
                // Single styles are mapped by name. Combined styles such as Bold | Italic fall
                // through the switch and keep the numeric cast, 3 in that case.
                XFontStyleEx xFontStyle = (XFontStyleEx)(int)fontStyle;
                switch (fontStyle)
                {
                    case FontStyle.Bold:
                        xFontStyle = XFontStyleEx.Bold;
                        break;
                    case FontStyle.Italic:
                        xFontStyle = XFontStyleEx.Italic;
                        break;
                    case FontStyle.Regular:
                        xFontStyle = XFontStyleEx.Regular;
                        break;
                    case FontStyle.Strikeout:
                        xFontStyle = XFontStyleEx.Strikeout;
                        break;
                    case FontStyle.Underline:
                        xFontStyle = XFontStyleEx.Underline;
                        break;
                }
                return xFontStyle;
            }

            /// <summary>
            /// 获得文本根据宽度显示行。
            /// </summary>
            /// <param name="strContent">文本内容。</param>
            /// <param name="xFont">字体。</param>
            /// <param name="width">宽度。</param>
            /// <returns>显示行集合。</returns>
            private static string[] RenderLines(string strContent, XFont xFont, double width)
            {
                // Plain wrapping: every line may use the full width.
                return RenderLines(strContent, xFont, width, false);
            }
            /// <summary>
            /// 获得文本根据宽度显示行。
            /// </summary>
            /// <param name="strContent">文本内容。</param>
            /// <param name="xFont">字体。</param>
            /// <param name="width">宽度。</param>
            /// <param name="bIsContinueLineText">是否是连续文本。</param>
            /// <returns>显示行集合。</returns>
            private static string[] RenderLines(string strContent, XFont xFont, double width, bool bIsContinueLineText)
            {
                // Wraps text to a width in two passes. The first pass splits the text into words,
                // spaces and newlines, cutting over-long words; the second joins these tokens into
                // lines no wider than the width.
                List<string> renderedLines = new List<string>();

                try
                {
                    // Null or empty text, or a width of zero or less, yields an empty array. Any
                    // exception is written to the console and also yields an empty array, so
                    // callers draw nothing for that text.
                    if (!string.IsNullOrEmpty(strContent) && width > 0)
                    {
                        string tempLine = string.Empty;
                        string lastNoEmptyLine = string.Empty;
                        double tempLineWidth = 0;
                        double allowLineWidth = width;

                        List<string> chars = new List<string>();
                        // Carriage returns are removed, so Windows line ends become single "\n"
                        // breaks.
                        strContent = strContent.Replace("\r", "");//去除单个的回车
                        StringBuilder sb = new StringBuilder();
                        int l = strContent.Length;
                        string tempc;
                        // First pass: split into tokens, namely runs of other characters, single
                        // spaces and single "\n". Any run that grows wider than the allowed width
                        // is cut by inserting a "\n" token.
                        for (int i = 0; i < l; i++)
                        {
                            if (' ' == strContent[i])
                            {
                                if (sb.Length > 0)
                                {
                                    chars.Add(sb.ToString());
                                }
                                chars.Add(" ");
                                sb.Remove(0, sb.Length);
                                continue;
                            }
                            else if ('\n' == strContent[i])
                            {
                                if (sb.Length > 0)
                                {
                                    chars.Add(sb.ToString());
                                }
                                chars.Add("\n");
                                sb.Remove(0, sb.Length);
                                continue;
                            }
                            else
                            {
                                sb.Append(strContent[i]);
                            }

                            // The first line of continued text only has the room left after the
                            // previous line's end: width + _startX - _textstartX. Example: width
                            // 495, _startX 50 and _textstartX 300 give 245.
                            if ((chars.Count == 0) && (bIsContinueLineText != false))
                            {
                                allowLineWidth = width + _startX - _textstartX;
                            }
                            else
                            {
                                allowLineWidth = width;
                            }
                            // The growing run is measured after each character and is broken once
                            // it is wider than the allowed width.
                            if (_xGraphics.MeasureString(sb.ToString(), xFont).Width > allowLineWidth)
                            {
                                //遇上英文单词，防止单词被强行分开
                                if (i + 1 < strContent.Length)
                                {
                                    // A break between two Latin letters: if the rest of the word
                                    // fits on a line, the run is cut two characters early and a
                                    // hyphen is added; otherwise it is cut one character early.
                                    // The i-- steps make the loop read the cut characters again.
                                    // Example: "interna" overflowing at "a" gives "inter-", and
                                    // the next line begins "na".
                                    if (('a' <= strContent[i] && strContent[i] <= 'z') || ('A' <= strContent[i] && strContent[i] <= 'Z'))
                                    {
                                        if (('a' <= strContent[i + 1] && strContent[i + 1] <= 'z') || ('A' <= strContent[i + 1] && strContent[i + 1] <= 'Z'))
                                        {
                                            if (sb.Length > 2)
                                            {
                                                int iFlag = -1;
                                                if (((iFlag = strContent.IndexOf(' ', i)) != -1) || ((iFlag = strContent.IndexOf('\n', i)) != -1))
                                                {
                                                    if (_xGraphics.MeasureString(strContent.Substring(i - 2, iFlag - i + 2), xFont).Width < allowLineWidth)
                                                    {
                                                        chars.Add(sb.ToString().Substring(0, sb.Length - 2) + "-");
                                                        i--;
                                                    }
                                                    else
                                                    {
                                                        chars.Add(sb.ToString().Substring(0, sb.Length - 1));
                                                    }
                                                }
                                                else
                                                {
                                                    chars.Add(sb.ToString().Substring(0, sb.Length - 1));
                                                }
                                                i--;
                                            }
                                            else if (sb.Length == 2)
                                            {
                                                chars.Add(sb.ToString().Substring(0, sb.Length - 1));
                                                i--;
                                            }
                                            else
                                            {
                                                chars.Add(sb.ToString());
                                            }
                                            chars.Add("\n");
                                            sb.Remove(0, sb.Length);
                                            continue;
                                        }
                                    }
                                }

                                // Other overflows: a two-character run keeps its first character
                                // and reads the second again, while a longer run is kept whole
                                // even though its last character made it too wide.
                                if (sb.Length == 2)
                                {
                                    chars.Add(sb.ToString().Substring(0, sb.Length - 1));
                                    i--;
                                }
                                else
                                {
                                    chars.Add(sb.ToString());
                                }
                                chars.Add("\n");
                                sb.Remove(0, sb.Length);
                            }
                        }
                        // Flushes the last run after the loop.
                        if (sb.Length > 0)
                        {
                            chars.Add(sb.ToString());
                        }
                        // Second pass: tokens are joined into lines, breaking at "\n" tokens or
                        // when adding a token would exceed the width.
                        for (int i = 0; i < chars.Count; i++)
                        {
                            tempc = chars[i];

                            lastNoEmptyLine = tempLine;

                            tempLine += tempc;

                            tempLineWidth = _xGraphics.MeasureString(tempLine, xFont).Width;
                            if ((renderedLines.Count == 0) && (bIsContinueLineText != false))
                            {
                                allowLineWidth = width + _startX - _textstartX;
                            }
                            else
                            {
                                allowLineWidth = width;
                            }
                            // A "\n" token ends the current line, and an empty line is kept, so
                            // blank lines in the text survive.
                            if (tempc == "\n")
                            {
                                renderedLines.Add(lastNoEmptyLine);
                                tempLine = string.Empty;
                                tempLineWidth = 0;
                            }
                            else if (tempLineWidth > allowLineWidth)
                            {
                                if ((lastNoEmptyLine != " ") && (lastNoEmptyLine.Length > 0))
                                {
                                    renderedLines.Add(lastNoEmptyLine);
                                    if (tempc == " ")
                                    {
                                        tempLine = string.Empty;
                                        tempLineWidth = 0;
                                    }
                                    else
                                    {
                                        tempLine = tempc;
                                    }
                                }
                                else
                                {
                                    if (renderedLines.Count == 0)
                                    {
                                        if (bIsContinueLineText == true)
                                        {
                                            renderedLines.Add(lastNoEmptyLine);
                                        }
                                    }
                                }
                            }
                            // The last token flushes the remaining line unless it is empty or a
                            // single space.
                            if (i == chars.Count - 1)
                            {
                                if ((tempLine != " ") && (tempLine.Length > 0))
                                {
                                    renderedLines.Add(tempLine);
                                }
                            }
                        }
                    }
                }
                catch (System.Exception exp)
                {
                    renderedLines.Clear();
                    Console.WriteLine("RenderLines.Exception: " + exp);
                }
                return renderedLines.ToArray();
            }
            /// <summary>
            /// 绘制valign="middle"的文本。
            /// </summary>
            /// <param name="strContent">文本内容。</param>
            /// <param name="emSize">字体大小。</param>
            /// <param name="xFontStyle">字体风格。</param>
            /// <param name="width">文本宽度。</param>
            /// <param name="bIsTitle">是否标题。</param>
            private static void DrawString(string strContent, double emSize, XFontStyleEx xFontStyle, double width, bool bIsTitle)
            {
                // Draws plain, non-continued text with no outline entry.
                DrawString(strContent, emSize, xFontStyle, width, false, 0, bIsTitle);
            }
            /// <summary>
            /// 绘制valign="middle"的文本。
            /// </summary>
            /// <param name="strContent">文本内容。</param>
            /// <param name="emSize">字体大小。</param>
            /// <param name="xFontStyle">字体风格。</param>
            /// <param name="width">文本宽度。</param>
            /// <param name="bIsContinueLineText">是否是连续文本。</param>
            /// <param name="bIsTitle">是否标题。</param>
            private static void DrawString(string strContent, double emSize, XFontStyleEx xFontStyle, double width, bool bIsContinueLineText, bool bIsTitle)
            {
                // Same as above, with a choice of continued text, still with no outline entry.
                DrawString(strContent, emSize, xFontStyle, width, bIsContinueLineText, 0, bIsTitle);
            }

            /// <summary>
            /// 绘制valign="middle"的文本。
            /// </summary>
            /// <param name="strContent">文本内容。</param>
            /// <param name="emSize">字体大小。</param>
            /// <param name="xFontStyle">字体风格。</param>
            /// <param name="width">文本宽度。</param>
            /// <param name="bIsContinueLineText">是否是连续文本。</param>
            /// <param name="outlineID">大纲标识ID。</param>
            /// <param name="bIsTitle">是否是标题。</param>
            private static void DrawString(string strContent, double emSize, XFontStyleEx xFontStyle, double width, bool bIsContinueLineText, int outlineID, bool bIsTitle)
            {
                // Draws text at the cursor, one rendered line per row, breaking the page as
                // needed. It moves _startY down and updates the line-end state that continued text
                // uses.
                if (_currentpage == null) { throw new System.Exception("The page can not be null."); }
                try
                {
                    // The font is chosen from the text's characters, so a string with any
                    // character in the tested ranges is drawn entirely in the private font.
                    XFont xFont = NewXFont(emSize, xFontStyle, CheckTextUnicodeRange(strContent));

                    // A separate format copies the shared alignment, so the stored outline entry
                    // keeps this call's alignment even if the shared object changes later.
                    XStringFormat xStringFormat = new XStringFormat();

                    xStringFormat.Alignment = _xStringFormat.Alignment;
                    xStringFormat.LineAlignment = _xStringFormat.LineAlignment;

                    XRect xRectText = new XRect();
                    string[] lines = RenderLines(strContent, xFont, width, bIsContinueLineText);
                    // Records the page as a zero-based index (_pageindex - 1), the cursor before
                    // drawing, the box width and the full text; BuildOutline redraws it at that
                    // spot.
                    if (outlineID > 0)
                    {
                        _dicOutlineTexts[outlineID] = new OutlineStruct(_pageindex - 1, (int)_startX, (int)_startY, (int)width, strContent, xFont, xStringFormat);
                    }
                    int i;
                    for (i = 0; i < lines.Length; i++)
                    {
                        // The first piece of continued text goes back onto the previous line: the
                        // cursor steps up one line height. If that line would not fit, a page is
                        // added first and the piece starts from the left margin.
                        if ((i == 0) && (bIsContinueLineText != false))
                        {
                            if (_startY - _textLastLineHeight + xFont.Height + _iTextLineSpace > _currentPageMaxHeight)
                            {
                                NewPage();
                                if (_currentpage == null) { throw new System.Exception("The page can not be null."); }
                                _textstartX = _startX;
                            }
                            _startY -= _textLastLineHeight;
                            // An 8-point gap separates the piece from the earlier text. Afterwards
                            // _textstartX moves to the piece's end, and the line height becomes
                            // the larger of the two. Example: a 12-high line ending at x 300 and a
                            // 60-wide, 14-high piece: drawn at 308, _textstartX becomes 368, and
                            // the cursor ends 14 below the line's top.
                            _textstartX += 8;
                            _xGraphics.DrawString(lines[i], xFont, _xBrush,
                                new XRect(_textstartX, _startY, width + _startX - _textstartX, xFont.Height + _iTextLineSpace),
                                xStringFormat);

                            // The next continued piece of the same line starts after this one.
                            _textstartX += _xGraphics.MeasureString(lines[i], xFont).Width;
                            _textLastLineHeight = _textLastLineHeight > (xFont.Height + _iTextLineSpace) ? _textLastLineHeight : xFont.Height + _iTextLineSpace;

                            _startY += _textLastLineHeight;
                        }
                        else
                        {
                            // Ordinary lines break the page when the next line would pass the
                            // bottom limit. Each line records its end x and height, so a later
                            // continued piece can be appended to it.
                            if (_startY + xFont.Height + _iTextLineSpace > _currentPageMaxHeight)
                            {
                                NewPage();
                                if (_currentpage == null) { throw new System.Exception("The page can not be null."); }
                            }
                            // xRectText keeps the box of the last ordinary line drawn. NewPage
                            // paints it white when carrying a title over, so only that last line
                            // is blanked.
                            xRectText = new XRect(_startX, _startY, width, xFont.Height + _iTextLineSpace);

                            _xGraphics.DrawString(lines[i], xFont, _xBrush,
                                new XRect(_startX, _startY, width, xFont.Height + _iTextLineSpace),
                                xStringFormat);

                            _textstartX = _startX + _xGraphics.MeasureString(lines[i], xFont).Width;
                            _textLastLineHeight = xFont.Height + _iTextLineSpace;

                            _startY += xFont.Height + _iTextLineSpace;
                        }
                    }
                    // Only title calls store this record; NewPage uses it to redraw the title when
                    // _bIsLastTitle is set.
                    if (bIsTitle)
                    {
                        _textDrawStruct = new TextDrawStruct();
                        _textDrawStruct.bIsOneLine = true;
                        _textDrawStruct.strContent = strContent;
                        _textDrawStruct.bIsContinueLineText = bIsContinueLineText;
                        _textDrawStruct.emSize = emSize;
                        _textDrawStruct.outlineID = outlineID;
                        _textDrawStruct.width = width;
                        _textDrawStruct.xFontStyle = xFontStyle;
                        _textDrawStruct.xRectText = xRectText;
                    }
                }
                catch
                {
                    // Any drawing failure becomes a generic exception that includes the text.
                    throw new System.Exception("Draw string failed.The string is :" + strContent + "\n");
                }
            }
            /// <summary>
            /// 在指定的位置绘制指定颜色的直线。
            /// </summary>
            /// <param name="start">直线始点。</param>
            /// <param name="end">直线终点。</param>
            /// <param name="color">直线颜色。</param>
            /// <param name="width">直线宽度。</param>
            private static void DrawLine(Point start, Point end, Color color, double width)
            {
                // Draws a line between two integer points on the current page, using a new pen
                // built from the given colour.
                if (_currentpage == null) { throw new System.Exception("The page can not be null."); }
                _xPen = new XPen(XColor.FromArgb(color.ToArgb()), 0.75);
                _xGraphics.DrawLine(_xPen, start, end);
            }

            /// <summary>
            /// 检查文本是否需要使用Unicode私有字体。
            /// </summary>
            /// <param name="strTextContent">文本内容。</param>
            /// <returns>是否包含需要私有字体的字符。</returns>
            private static bool CheckTextUnicodeRange(string strTextContent)
            {
                // Returns true at the first character in U+0800 to U+9FFF (the first and third
                // tests together cover that span) or in U+AC00 to U+D7AF. Latin, Greek, Cyrillic,
                // Hebrew and Arabic, all below U+0800, give false, as do null and empty strings.
                bool unicode = false;
                try
                {
                    if (!string.IsNullOrEmpty(strTextContent))
                    {
                        for (int i = 0; i < strTextContent.Length; i++)
                        {
                            //中日汉字
                            if ((strTextContent[i] >= '\u4E00') && (strTextContent[i] <= '\u9FFF'))
                            {
                                unicode = true;
                                break;
                            }
                            //韩文
                            else if ((strTextContent[i] >= '\uAC00') && (strTextContent[i] <= '\uD7AF'))
                            {
                                unicode = true;
                                break;
                            }
                            //其他非拉丁文字
                            else if ((strTextContent[i] >= '\u0800') && (strTextContent[i] <= '\u4E00'))
                            {
                                unicode = true;
                                break;
                            }
                        }
                    }
                }
                catch
                {
                    unicode = false;
                }
                return unicode;
            }
            /// <summary>
            /// 新建字体
            /// </summary>
            /// <param name="emSize">字体大小</param>
            /// <param name="style">字体样式</param>
            /// <param name="bIsPrivateFontCollection">
            /// <para>是否采用私有字体</para>
            /// <para>如果该配置项为真：则系统优先使用自定义字库</para>
            /// <para>系统会优先从_listExistFont集合中查找相同规格的字体，没找到再进行新建</para>
            /// <para>如果该配置项为假：则系统直接从_listExistFont集合中查找相同规格的字体，没找到再进行新建</para>
            /// </param>
            /// <returns>字体对象。</returns>
            static XFont NewXFont(double emSize, XFontStyleEx style, bool bIsPrivateFontCollection)
            {
                // The private path is taken only when the text needs it, a private family was
                // loaded and its path is known. Every other call uses the default font name.
                if (bIsPrivateFontCollection && (_privateFonts.Families.Length > 0) && (!string.IsNullOrEmpty(_strNewFontPath)))
                {
                    // Fonts are cached in _listExistFont by family name, size and style, so
                    // repeated calls reuse one XFont. Private fonts are matched on Name2 against
                    // the loaded family's name.
                    if (_listExistFont.Count != 0)
                    {
                        foreach (XFont xFontT in _listExistFont)
                        {
                            if ((xFontT.Name2 == _privateFonts.Families[0].Name) && (xFontT.Size == emSize) && (xFontT.Style == style))
                            {
                                return xFontT;
                            }
                        }
                    }
                    // On a cache miss the whole font file is read again and its bytes are
                    // registered with the resolver under the family name. The font is then built
                    // with _options, which means Unicode encoding and full embedding.
                    try
                    {
                        if (File.Exists(_strNewFontPath))
                        {
                            FileStream MyFileStream = new FileStream(_strNewFontPath, FileMode.Open, FileAccess.Read);
                            _byteFontData = new byte[MyFileStream.Length];
                            int n1 = MyFileStream.Read(_byteFontData, 0, (int)MyFileStream.Length);
                            MyFileStream.Close();
                            // If fewer bytes were read than the file length, nothing is returned
                            // here and the default-font lookup below is used.
                            if (n1 == _byteFontData.Length)
                            {
                                XFont newXFont = new XFont(PdfFontResolver.AddPrivateFont(_privateFonts.Families[0].Name, _byteFontData), emSize, style, _options);
                                _listExistFont.Add(newXFont);
                                return newXFont;
                            }
                        }
                    }
                    catch
                    {
                        // A failure while reading or registering builds a default-name font of the
                        // requested size and style and caches it. A later private request does not
                        // match that cached font, so the file is tried again.
                        XFont newXFontT = new XFont(_strDefaultFont, emSize, style, _options);
                        _listExistFont.Add(newXFontT);
                        return newXFontT;
                    }
                }
                // Default-font path: reuse a cached font with the same size and style, otherwise
                // build one and add it to the cache.
                if (_listExistFont.Count != 0)
                {
                    foreach (XFont xFontT in _listExistFont)
                    {
                        if ((xFontT.Name2 == _strDefaultFont) && (xFontT.Size == emSize) && (xFontT.Style == style))
                        {
                            return xFontT;
                        }
                    }
                }
                XFont privateXFont = new XFont(_strDefaultFont, emSize, style, _options);
                _listExistFont.Add(privateXFont);
                return privateXFont;
            }
            /// <summary>
            /// 把PDFDocumentFormat格式转换为pageSize。
            /// </summary>
            /// <param name="pageFormat">页面格式名。</param>
            /// <returns>页面大小。</returns>
            static PdfSharp.PageSize PDFDocumentFormatToPageSize(PDFDocumentFormat pageFormat)
            {
                // Only exact A4 portrait or A4 landscape dimensions map to a standard size. Any
                // other format is custom, with each side raised to at least 200 points; for
                // example, 150 × 400 becomes 200 wide and 400 high. Create and NewPage read the
                // stored fields rather than the return value.
                _pageSize = PageSize.A4;
                _orientation = PageOrientation.Portrait;
                if (pageFormat.Height == PDFDocumentFormat.A4.Height && pageFormat.Width == PDFDocumentFormat.A4.Width)//A4 
                {
                    _pageSize = PageSize.A4;
                }
                else if (pageFormat.Height == PDFDocumentFormat.A4_Horizontal.Height && pageFormat.Width == PDFDocumentFormat.A4_Horizontal.Width)//A4 Orientation Landscape 横向
                {
                    _pageSize = PageSize.A4;
                    _orientation = PageOrientation.Landscape;
                }
                else//自定义页面
                {
                    _pageSize = PageSize.Undefined;
                    if (pageFormat.Height < 200d)
                    {
                        _pdfHeight = 200;
                    }
                    else
                    {
                        _pdfHeight = pageFormat.Height;
                    }
                    if (pageFormat.Width < 200d)
                    {
                        _pdfWidth = 200;
                    }
                    else
                    {
                        _pdfWidth = pageFormat.Width;
                    }
                }
                return _pageSize;
            }
            /// <summary>
            /// 构造简单页眉。
            /// </summary>
            private static void BuildHeader()
            {
                // Draws the header string in 10-point italic from y 15, across the width between
                // 50-point margins, moving _startY below it. The 50-point _startX set here stays
                // in effect for later text, tables and images until something else sets it.
                if (_header == null) { throw new System.Exception("Header can not be null."); }
                try
                {
                    _startX = 50;
                    _startY = 15;
                    _xStringFormat.Alignment = XStringAlignment.Near;
                    _xStringFormat.LineAlignment = XLineAlignment.Center;
                    DrawString(_header, _dDefaultFontSize, XFontStyleEx.Italic, (double)_currentpage.Width.Value - _startX * 2, false);
                }
                catch
                {
                    throw new System.Exception("Draw Header failed.");
                }
            }
            /// <summary>
            /// 构造简单页脚。
            /// </summary>
            private static void BuildFooter()
            {
                if (_footer == null) { throw new System.Exception("Footer can not be null."); }

                try
                {
                    // "(*)" is replaced with the current page number; for example, "Page (*)" on
                    // page 3 draws "Page 3".
                    string name = _footer.Replace("(*)", _pageindex.ToString());
                    _xFont = NewXFont(_dDefaultFontSize, XFontStyleEx.Italic, CheckTextUnicodeRange(name));
                    _xStringFormat.Alignment = XStringAlignment.Center;
                    _xStringFormat.LineAlignment = XLineAlignment.Center;
                    // The footer box starts at least 20 points above the page bottom, higher if
                    // the font is taller, and is centred across the full page width. _xFont is
                    // replaced here, and AddTable falls back on _xFont for empty captions.
                    int h = _xFont.Height > 20 ? _xFont.Height : 20;
                    _xGraphics.DrawString(name, _xFont, _xBrush,
                        new XRect(0, _currentpage.Height.Value - h, _currentpage.Width.Value, _xFont.Height),
                        _xStringFormat);
                    // The content limit is set above the footer: page height less the footer box,
                    // 1 for the line width and 11.5 more. Example: 842 with h 20 gives 842 - 20 -
                    // 1 - 11.5 = 809.5.
                    _currentPageMaxHeight = _currentpage.Height.Value - h - _dDefaultLineWidth - 11.5;
                }
                catch
                {
                    throw new System.Exception("Draw Footer failed.");
                }
            }

            /// <summary>
            /// 构造复杂页眉。
            /// </summary>
            private static void BuildComplexHeader()
            {
                // With no element array nothing is drawn and the cursor is left untouched.
                if (_headerelements == null) { return; }

                // Elements stack downward from y 10 with 50-point side margins. Text elements are
                // drawn in 10-point italic with "(*)" replaced by the page number.
                _startY = 10;
                _startX = 50;
                float percenth;
                int width = 0;
                int startx = (int)_startX;
                foreach (PdfHFElement e in _headerelements)
                {
                    if (e.IsText)
                    {
                        DrawString(e.Text.Replace("(*)", _pageindex.ToString()), _dDefaultFontSize, XFontStyleEx.Italic,
                            (double)_currentpage.Width.Value - _startX * 2, false);
                    }
                    else
                    {
                        // An image element is stretched to the full width between the margins,
                        // with a height factor of ImageHeightPercent × 72 / DPI (96 if none).
                        // Example: factor 1 on a 96-DPI, 80-pixel-high image gives 60 points.
                        // Images already in _headerimageobj are not drawn.
                        width = e.Image.Width;
                        percenth = e.ImageHeightPercent * 72 / (e.Image.VerticalResolution > 0 ? e.Image.VerticalResolution : 96);
                        startx = (int)_startX;
                        width = (int)(_currentpage.Width.Value - _startX * 2);
                        if (_headerimageobj.Contains(e.Image) == false)
                        {
                            _xGraphics.DrawImage(e.Image, new Rectangle(startx, (int)_startY, width, (int)(percenth * e.Image.Height)));
                            _startY += (int)(percenth * e.Image.Height);
                        }
                    }
                }
                // A rule is drawn 7 points below the last element, and 15 points are added to the
                // cursor so content starts below the rule.
                DrawLine(new Point((int)_startX, (int)(_startY + 7)),
                             new Point((int)(_currentpage.Width.Value - _startX), (int)(_startY + 7)),
                        Color.Black, 1);
                _startY += _iDefaultHeaderHeight;
            }
            /// <summary>
            /// 构造复杂页脚。
            /// </summary>
            private static void BuildComplexFooter()
            {
                if (_footerelements == null) { return; }
                // Footer elements stack downward from 28 points above the page bottom, and the
                // content limit becomes the page height less 32.5, which is 809.5 on an 842-point
                // page.
                double starty = _currentpage.Height.Value - 28;
                _currentPageMaxHeight = _currentpage.Height.Value - 30 - 2.5;
                float percenth;
                int h;
                foreach (PdfHFElement e in _footerelements)
                {
                    // Stacking stops once the next element would start within the bottom 10
                    // points. After one 20-point text element the next start is 8 points from the
                    // edge, so no further element is drawn.
                    if (starty > _currentpage.Height.Value - 10)
                    {
                        break;
                    }
                    if (e.IsText)
                    {
                        _xFont = NewXFont(_dDefaultFontSize, XFontStyleEx.Italic, CheckTextUnicodeRange(e.Text.Replace("(*)", _pageindex.ToString())));
                        _xStringFormat.Alignment = XStringAlignment.Center;
                        _xStringFormat.LineAlignment = XLineAlignment.Center;
                        // Each text element gets a box at least 20 points high, centred across the
                        // full page width.
                        h = _xFont.Height > 20 ? _xFont.Height : 20;
                        _xGraphics.DrawString(e.Text.Replace("(*)", _pageindex.ToString()), _xFont, _xBrush,
                            new XRect(0, starty, _currentpage.Width.Value, h),
                            _xStringFormat);
                        starty += h;
                    }
                    else
                    {
                        // Image elements use the same height factor as in the header,
                        // ImageHeightPercent × 72 / DPI, and are stretched between the side
                        // margins; images already in _footerimageobj are skipped.
                        percenth = e.ImageHeightPercent * 72 / (e.Image.VerticalResolution > 0 ? e.Image.VerticalResolution : 96);
                        if (_footerimageobj.Contains(e.Image) == false)
                        {
                            _xGraphics.DrawImage(e.Image, new Rectangle((int)_startX, (int)starty, (int)(_currentpage.Width.Value - _startX * 2), (int)(percenth * e.Image.Height)));
                            starty += (int)(percenth * e.Image.Height);
                        }
                    }
                }
                // The separator line sits 30 points above the page bottom, 2.5 points below the
                // content limit and above the first footer element.
                DrawLine(new Point((int)_startX, (int)(_currentpage.Height.Value - 30)),
                             new Point((int)(_currentpage.Width.Value - _startX), (int)(_currentpage.Height.Value - 30)),
                    Color.Black, _dDefaultLineWidth);
            }
            /// <summary>
            /// Holds one outline text entry: a zero-based page index, its start position and box
            /// width in points, the full text with any "^" marker, and the font and format to
            /// redraw it with. DrawString fills it in and BuildOutline reads it at Save time.
            /// </summary>
            private struct OutlineStruct
            {
                #region 变量声明

                /// <summary>
                /// Positions and width are stored as int, so the double cursor values are truncated
                /// when an entry is made.
                /// </summary>
                private int _iPageIndex;
                private int _iStartX;
                private int _iStartY;
                private int _iRectWidth;
                private string _strText;
                private XFont _xFont;
                private XStringFormat _xStringFormat;

                #endregion

                #region 类构造函数

                public OutlineStruct(int iPageIndex, int iStartX, int iStartY, int iRectWidth, string strText, XFont xFont, XStringFormat xStringFormat)
                {
                    _iPageIndex = iPageIndex;
                    _iStartX = iStartX;
                    _iStartY = iStartY;
                    _iRectWidth = iRectWidth;
                    _strText = strText;
                    _xFont = xFont;
                    _xStringFormat = xStringFormat;
                }

                #endregion

                #region 对象属性

                public int PageIndex
                {
                    get
                    {
                        return _iPageIndex;
                    }
                }
                public int StartX
                {
                    get
                    {
                        return _iStartX;
                    }
                }
                public int StartY
                {
                    get
                    {
                        return _iStartY;
                    }
                }
                public int RectWidth
                {
                    get
                    {
                        return _iRectWidth;
                    }
                }
                public string strText
                {
                    get
                    {
                        return _strText;
                    }
                }
                public XFont xFont
                {
                    get
                    {
                        return _xFont;
                    }
                }
                public XStringFormat xStringFormat
                {
                    get
                    {
                        return _xStringFormat;
                    }
                }

                #endregion
            }
            /// <summary>
            /// 构造大纲。
            /// </summary>
            private static void BuildOutline()
            {
                // Runs only from Save. For each stored entry it switches to the entry's page, puts
                // the cursor back where the text was first drawn, rebuilds the text with its final
                // page number, fills it with dots and paints white over the old text before
                // redrawing.
                if (_dicOutlineTexts.Count > 0)
                {
                    XBrush backgroundwhite = XBrushes.White;
                    foreach (int outlineid in _dicOutlineTexts.Keys)
                    {
                        // An error for one entry is swallowed, so the other entries and the save
                        // itself still go ahead; that entry keeps whatever was drawn before.
                        try
                        {
                            OutlineStruct outlinestruct = _dicOutlineTexts[outlineid];
                            // The current page and graphics move back to an earlier page. Nothing
                            // is drawn after Save, so this cursor state is not restored.
                            _currentpage = _document.Pages[outlinestruct.PageIndex];
                            InitGraphic();
                            _startY = outlinestruct.StartY;
                            _startX = outlinestruct.StartX;
                            string name = outlinestruct.strText;
                            // For registered IDs, everything from the last "^" is replaced by "."
                            // and the registered page. Example: "Results.^2" registered on page 7
                            // becomes "Results." + "." + "7" = "Results..7".
                            if (_pageindexofoutlineIDs.ContainsKey(outlineid))
                            {
                                name = name.Substring(0, name.LastIndexOf(_strOutlineFlag)) + "." + _pageindexofoutlineIDs[outlineid].ToString();
                            }
                            string[] lines = RenderLines(name, outlinestruct.xFont, outlinestruct.RectWidth);
                            if (lines.Length > 0)
                            {
                                // Dot leader: dots are inserted at the last "." of the last line
                                // until the line reaches RectWidth, so the page number ends at the
                                // right edge. The loop stops at the first insertion that reaches
                                // or passes the width.
                                string lastlinecontent = lines[lines.Length - 1];
                                if ((outlinestruct.RectWidth - _xGraphics.MeasureString(lastlinecontent, outlinestruct.xFont).Width) > 0)
                                {
                                    int dotindex = lastlinecontent.LastIndexOf('.');
                                    if (dotindex > 0)
                                    {
                                        while (((double)(outlinestruct.RectWidth) - _xGraphics.MeasureString(lastlinecontent, outlinestruct.xFont).Width) > 0d)
                                        {
                                            lastlinecontent = lastlinecontent.Insert(dotindex, ".");
                                        }
                                        lines[lines.Length - 1] = lastlinecontent;
                                    }
                                }
                            }
                            int pageindex = outlinestruct.PageIndex;
                            int i;
                            for (i = 0; i < lines.Length; i++)
                            {
                                // If the redrawn text runs past the bottom, NewPage is called to
                                // rebuild the page state, the page it added is removed again, and
                                // drawing moves on to the next existing page.
                                if (_startY + outlinestruct.xFont.Height + _iTextLineSpace > _currentPageMaxHeight)
                                {
                                    NewPage();//If auto page is proceed, need remove.
                                    _document.Pages.RemoveAt(_pageindex - 1);
                                    _pageindex--;
                                    pageindex++;
                                    _currentpage = _document.Pages[pageindex];
                                    InitGraphic();
                                    if (_currentpage == null) { throw new System.Exception("The page can not be null."); }
                                }
                                // The white rectangle covers the earlier drawing of this line, so
                                // the old and new text do not overlap.
                                _xGraphics.DrawRectangle(backgroundwhite, new Rectangle((int)_startX, (int)_startY,
                                    outlinestruct.RectWidth, outlinestruct.xFont.Height + _iTextLineSpace));
                                _xGraphics.DrawString(lines[i], outlinestruct.xFont, _xBrush,
                                    new XRect(_startX, _startY, outlinestruct.RectWidth, outlinestruct.xFont.Height + _iTextLineSpace),
                                    outlinestruct.xStringFormat);

                                // Line-end state is updated as in DrawString, so the variables
                                // stay consistent after each redrawn line.
                                _textstartX = _startX + _xGraphics.MeasureString(lines[i], outlinestruct.xFont).Width;
                                _textLastLineHeight = outlinestruct.xFont.Height + _iTextLineSpace;
                                _startY += outlinestruct.xFont.Height + _iTextLineSpace;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }

            /// <summary>
            /// PDF单元格颜色控制。
            /// </summary>
            public struct PDFTableCellColor
            {
                #region 变量声明

                /// <summary>
                /// Row and column are zero-based indexes matched against the row and column loops
                /// in AddTable. An entry that matches no cell has no effect, and after an empty
                /// table is filled, its caption row is row 0.
                /// </summary>
                private int _rowindex;
                private int _columnindex;
                private Color _color;

                #endregion

                #region 类构造函数

                /// <summary>
                /// 指定行号、列号、颜色构造一个新的PDFTableCellColor对象。
                /// </summary>
                /// <param name="rowIndex">行号。</param>
                /// <param name="columnIndex">列号。</param>
                /// <param name="color">颜色。</param>
                public PDFTableCellColor(int rowIndex, int columnIndex, Color color)
                {
                    _color = color;
                    _columnindex = columnIndex;
                    _rowindex = rowIndex;
                }
                #endregion

                #region 对象属性

                /// <summary>
                /// 获取颜色。
                /// </summary>
                public Color Color
                {
                    get
                    {
                        return _color;
                    }
                }

                /// <summary>
                /// 获取行号。
                /// </summary>
                public int RowIndex
                {
                    get
                    {
                        return _rowindex;
                    }
                }

                /// <summary>
                /// 获取列号。
                /// </summary>
                public int ColumnIndex
                {
                    get
                    {
                        return _columnindex;
                    }
                }

                #endregion
            }
            /// <summary>
            /// Holds the arguments of the last title drawn and the box of its last line, so NewPage
            /// can blank that line and redraw the title on the next page. Tables, images and table
            /// titles reset it to defaults.
            /// </summary>
            private struct TextDrawStruct
            {
                public bool bIsOneLine;
                public string strContent;
                public double emSize;
                public XFontStyleEx xFontStyle;
                public double width;
                public bool bIsContinueLineText;
                public int outlineID;
                public XRect xRectText;
            }
            #endregion
        }
    }
}
