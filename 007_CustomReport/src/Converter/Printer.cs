namespace CustomReport.Converter
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// It offeres a simple interface of printing text, table, and graphic.
    /// </summary>
    public static class Printer
    {
        /// <summary>
        /// The print command.
        /// </summary>
        private enum PrintCommand
        {
            PrintTable,
            PrintTable2,
            PrintGraph,
            PrintText,
            NewPage,
            Finish
        }
        public static object Locker = new object();
        /// <summary>
        /// Height of a table's column header band. It is also reserved when the code checks how
        /// much room is left on a page.
        /// </summary>
        private static readonly int HEAD_HEIGHT = 18;
        private static bool _isInited = false;
        private static bool _isFinish = false;
        private static uint _pageWidth;
        private static uint _pageHeight;
        /// <summary>
        /// The content start height that each new page resets to. _startHeight is the running
        /// vertical position on the page, used both while queueing and while drawing.
        /// </summary>
        private static int _initHeight = 100;
        private static int _startHeight = 100;
        private static string _header = null;
        private static string _footer = null;
        private static int _pageIndex = 1;
        /// <summary>
        /// Each entry is one command: index 0 holds a PrintCommand and the rest hold its arguments,
        /// in the order that Print casts them back. Adding items to an entry in a different order
        /// breaks the casts in Print.
        /// </summary>
        private static Queue<ArrayList> _printCommands = new Queue<ArrayList>();
        private static readonly Font _headerFont = new Font("Arial", 10, FontStyle.Italic);
        private static readonly Font _footerFont = new Font("Arial", 10, FontStyle.Italic);

        /// <summary>
        /// Inital the printer.
        /// </summary>
        /// <param name="pageWidth">the width of the page.</param>
        /// <param name="pageHeight">the height of the page.</param>
        public static void Init(uint pageWidth, uint pageHeight)
        {
            // A second Init before Close is rejected so that queued layout is never mixed with a
            // new page size.
            if (_isInited)
            {
                throw new Exception("The printer has been initialed.");
            }
            // The layout reserves fixed 50 and 100 unit margins, so very small pages leave no
            // usable area.
            if (pageWidth < 200)
            {
                throw new Exception("The width of the page must be large than 200.");
            }
            if (pageHeight < 300)
            {
                throw new Exception("The height of the page must be large than 300.");
            }
            //inital print elements.
            _initHeight = 100;
            _startHeight = 100;
            _pageHeight = pageHeight;
            _pageWidth = pageWidth;
            _header = null;
            _footer = null;
            _isInited = true;
        }

        /// <summary>
        /// Inital the printer.
        /// </summary>
        /// <param name="pageWidth">the width of the page.</param>
        /// <param name="pageHeight">the height of the page.</param>
        /// <param name="header">The content of the page header.</param>
        /// <param name="footer">The content of the page footer.</param>
        public static void Init(uint pageWidth, uint pageHeight, string header, string footer)
        {
            if (_isInited)
            {
                throw new Exception("The printer has been initialed.");
            }
            if (pageWidth < 200)
            {
                throw new Exception("The width of the page must be large than 200.");
            }
            if (pageHeight < 300)
            {
                throw new Exception("The height of the page must be large than 300.");
            }
            //inital print elements.
            _initHeight = 100;
            _startHeight = 100;
            _pageHeight = pageHeight;
            _pageWidth = pageWidth;
            _header = header;
            _footer = footer;
            _isInited = true;
        }

        /// <summary>
        /// Inital the printer.
        /// </summary>
        /// <param name="pageWidth">the width of the page.</param>
        /// <param name="pageHeight">the height of the page.</param>
        /// <param name="header">The content of the page header.</param>
        /// <param name="footer">The content of the page footer.</param>
        /// <param name="startHeight">The start height of the page that can print content.</param>
        public static void Init(uint pageWidth, uint pageHeight, string header, string footer,int startHeight)
        {
            if (_isInited)
            {
                throw new Exception("The printer has been initialed.");
            }
            if (pageWidth < 200)
            {
                throw new Exception("The width of the page must be large than 200.");
            }
            if (pageHeight < 300)
            {
                throw new Exception("The height of the page must be large than 300.");
            }
            //inital print elements.
            _initHeight = startHeight;
            _startHeight = startHeight;
            _pageHeight = pageHeight;
            _pageWidth = pageWidth;
            _header = header;
            _footer = footer;
            _isInited = true;
        }

        /// <summary>
        /// Resets all state, including the queued commands, so that Init can be called again. The
        /// page size is kept until the next Init.
        /// </summary>
        public static void Close()
        {
            _pageIndex = 1;
            _startHeight = _initHeight;
            _header = null;
            _footer = null;
            _isInited = false;
            _isFinish = false;
            _printCommands.Clear();
        }

        /// <summary>
        /// Add a title and a unify style table into print queue.
        /// </summary>
        /// <param name="table">the table need to be printed.</param>
        /// <param name="title">the title of the table.</param>
        /// <param name="titleFont">the font of the title.</param>
        /// <param name="tableFont">the font of the content in the table.</param>
        /// <param name="columnWidth">the width of column in the table.</param>
        /// <param name="rowHeight">the height of row in the table.</param>
        public static void AddTable(DataTable table, string title, Font titleFont, Font tableFont, uint columnWidth, uint rowHeight)
        {
            // Layout happens here, while queueing. The vertical position advances as if the
            // content were already drawn, so commands must be added in print order.
            if (!_isInited)
            {
                throw new Exception("You must initial the printer.");
            }
            if (_isFinish)
            {
                throw new Exception("The print queue is finish.");
            }

            //If there is no table, return.
            if (table.Columns.Count <= 0)
            {
                return;
            }
            //If there is no data, return.
            if (table.Rows.Count <= 0)
            {
                return;
            }
            //If the page can not contain the title, print it to another page.
            if (_pageHeight - HEAD_HEIGHT - 100 - _startHeight <= 0)
            {
                NewPage();
            }
            //print the title.
            if (!string.IsNullOrEmpty(title))
            {
                // The title takes up space, so the remaining room is checked again below before
                // any rows are fitted.
                AddText(title, titleFont);
            }

            if (_pageHeight - HEAD_HEIGHT - 100 - _startHeight <= 0)
            {
                NewPage();
            }
            // Counts how many whole rows fit. The last row that is added may overshoot, and it is
            // taken back out below.
            int limitRow = 0;
            uint height = 0;
            while (height < _pageHeight - HEAD_HEIGHT - 100 - _startHeight)
            {
                if (limitRow >= table.Rows.Count)
                {
                    break;
                }
                height += GetRowHeight(table.Rows[limitRow], columnWidth, rowHeight, tableFont);
                limitRow++;
            }
            if (height > _pageHeight - HEAD_HEIGHT - 100 - _startHeight)
            {
                limitRow--;
                height -= GetRowHeight(table.Rows[limitRow], columnWidth, rowHeight, tableFont);
            }


            var parameters = new ArrayList();
            //If all data can be contained in one table.
            if (limitRow >= table.Rows.Count)
            {
                parameters.Add(PrintCommand.PrintTable);
                parameters.Add(table);
                // The font is cloned so the queued command keeps its own instance, independent of
                // the caller's font.
                parameters.Add(tableFont.Clone());
                parameters.Add(columnWidth);
                parameters.Add(rowHeight);
                parameters.Add(true);
                _printCommands.Enqueue(parameters);

                //Dectect if the table has been printed to next page.
                _startHeight += (int)(height + 10 + HEAD_HEIGHT);
                return;
            }

            // A DataColumn can belong to only one DataTable, so each partial table gets fresh
            // columns that copy the name, type and caption.
            var temp = new DataTable();
            var columns = new DataColumn[table.Columns.Count];

            //If the current page can contain more than one row.
            if (limitRow > 0)
            {
                temp = new DataTable();
                for (int i = 0; i < columns.Length; i++)
                {
                    columns[i] = new DataColumn(table.Columns[i].ColumnName, table.Columns[i].DataType);
                    columns[i].Caption = table.Columns[i].Caption;
                }
                temp.Columns.AddRange(columns);
                for (int i = 0; i < limitRow; i++)
                {
                    temp.ImportRow(table.Rows[i]);
                }
                parameters.Add(PrintCommand.PrintTable);
                parameters.Add(temp);
                parameters.Add(tableFont.Clone());
                parameters.Add(columnWidth);
                parameters.Add(rowHeight);
                parameters.Add(true);
                _printCommands.Enqueue(parameters);
            }
            //If the current page can not contain one row.
            else
            {
                temp = new DataTable();
                for (int i = 0; i < columns.Length; i++)
                {
                    columns[i] = new DataColumn(table.Columns[i].ColumnName, table.Columns[i].DataType);
                    columns[i].Caption = table.Columns[i].Caption;
                }
                temp.Columns.AddRange(columns);
                DataRow row = temp.NewRow();
                bool isRowAdded = true;
                for (int i = 0; i < temp.Columns.Count; i++)
                {
                    string content = table.Rows[0][i].ToString();
                    var size = TextRenderer.MeasureText(content, tableFont, new Size((int)columnWidth, (int)_pageHeight));
                    uint colheight = (uint)size.Height;
                    if (colheight < _pageHeight - 100 - _startHeight - HEAD_HEIGHT)
                    {
                        row[i] = content;
                    }
                    else
                    {
                        do
                        {
                            // A single character that still does not fit gives up on the partial
                            // row entirely. Nothing is queued for this page.
                            if (content.Length == 1)
                            {
                                isRowAdded = false;
                                break;
                            }
                            content = content.Substring(0, content.Length - 1);
                            colheight = (uint)TextRenderer.MeasureText(content, tableFont, new Size((int)columnWidth, (int)_pageHeight)).Height;
                        } while (colheight >= _pageHeight - 100 - _startHeight - HEAD_HEIGHT);
                        row[i] = content;
                    }
                    if (!isRowAdded)
                        break;
                    // Removes the printed part from the source cell, so the recursive call prints
                    // only what is left.
                    table.Rows[0][i] = table.Rows[0][i].ToString().Replace(content, string.Empty);
                }
                if (isRowAdded)
                {
                    temp.Rows.Add(row);
                    parameters.Add(PrintCommand.PrintTable);
                    parameters.Add(temp);
                    parameters.Add(tableFont.Clone());
                    parameters.Add(columnWidth);
                    parameters.Add(rowHeight);
                    parameters.Add(true);
                    _printCommands.Enqueue(parameters);
                }
            }

            // The remaining rows, starting at limitRow, are copied into a new table. They are
            // queued after a page break by a recursive call that passes a null title, so the title
            // is not repeated.
            temp = new DataTable();
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = new DataColumn(table.Columns[i].ColumnName, table.Columns[i].DataType);
                columns[i].Caption = table.Columns[i].Caption;
            }
            temp.Columns.AddRange(columns);
            parameters = new ArrayList();
            for (int i = limitRow; i < table.Rows.Count; i++)
            {
                temp.ImportRow(table.Rows[i]);
            }
            NewPage();
            AddTable(temp, null, titleFont, tableFont, columnWidth, rowHeight);
        }


        /// <summary>
        /// Add a title and a table with defferent column width into print queue.
        /// </summary>
        /// <param name="table">the table need to be printed.</param>
        /// <param name="title">the title of the table.</param>
        /// <param name="titleFont">the font of the title.</param>
        /// <param name="tableFont">the font of the content in the table.</param>
        /// <param name="columnWidth">the width of column in the table.</param>
        /// <param name="rowHeight">the height of row in the table.</param>
        public static void AddTable(DataTable table, string title, Font titleFont, Font tableFont, uint[] columnWidths, uint rowHeight)
        {
            // Same layout as the uniform-width overload, but each column has its own width. The
            // width array must match the column count.
            if (!_isInited)
            {
                throw new Exception("You must initial the printer.");
            }
            if (_isFinish)
            {
                throw new Exception("The print queue is finish.");
            }
            if (columnWidths == null)
            {
                throw new Exception("need width of columns.");
            }
            if (columnWidths.Length != table.Columns.Count)
            {
                throw new Exception("count of columnwidth must be the same as count of table column.");
            }

            //If there is no table, then return.
            if (table.Columns.Count <= 0)
            {
                return;
            }
            //If there is no data, return.
            if (table.Rows.Count <= 0)
            {
                return;
            }
            //If the page can not contain the title, print it in another page.
            if (_pageHeight - HEAD_HEIGHT - 100 - _startHeight <= 0)
            {
                NewPage();
            }
            //print title.
            if (!string.IsNullOrEmpty(title))
            {
                AddText(title, titleFont);
            }

            //If the page can not contain the title, print it in another page.
            if (_pageHeight - HEAD_HEIGHT - 100 - _startHeight <= 0)
            {
                NewPage();
            }

            int limitRow = 0;
            uint height = 0;
            while (height < _pageHeight - HEAD_HEIGHT - 100 - _startHeight)
            {
                if (limitRow >= table.Rows.Count)
                {
                    break;
                }
                height += GetRowHeight(table.Rows[limitRow], columnWidths, rowHeight, tableFont);
                limitRow++;
            }
            if (height > _pageHeight - HEAD_HEIGHT - 100 - _startHeight)
            {
                limitRow--;
                height -= GetRowHeight(table.Rows[limitRow], columnWidths, rowHeight, tableFont);
            }

            var parameters = new ArrayList();
            //if all data can be contained in a table.
            if (limitRow >= table.Rows.Count)
            {
                // PrintTable2 carries a uint[] of widths in place of a single width. Print casts
                // it the same way.
                parameters.Add(PrintCommand.PrintTable2);
                parameters.Add(table);
                parameters.Add(tableFont.Clone());
                parameters.Add(columnWidths);
                parameters.Add(rowHeight);
                parameters.Add(true);
                _printCommands.Enqueue(parameters);

                //Detect if the table print to next page.
                _startHeight += (int)(height + 10 + HEAD_HEIGHT);
                return;
            }

            DataTable temp = new DataTable();
            DataColumn[] columns = new DataColumn[table.Columns.Count];

            //If the page can contain more than one row.
            if (limitRow > 0)
            {
                temp = new DataTable();
                for (int i = 0; i < columns.Length; i++)
                {
                    columns[i] = new DataColumn(table.Columns[i].ColumnName, table.Columns[i].DataType);
                    columns[i].Caption = table.Columns[i].Caption;
                }
                temp.Columns.AddRange(columns);
                for (int i = 0; i < limitRow; i++)
                {
                    temp.ImportRow(table.Rows[i]);
                }
                parameters.Add(PrintCommand.PrintTable2);
                parameters.Add(temp);
                parameters.Add(tableFont.Clone());
                parameters.Add(columnWidths);
                parameters.Add(rowHeight);
                parameters.Add(true);
                _printCommands.Enqueue(parameters);
            }
            //If the page can not contain one row.
            else
            {
                temp = new DataTable();
                for (int i = 0; i < columns.Length; i++)
                {
                    columns[i] = new DataColumn(table.Columns[i].ColumnName, table.Columns[i].DataType);
                    columns[i].Caption = table.Columns[i].Caption;
                }
                temp.Columns.AddRange(columns);
                DataRow row = temp.NewRow();
                bool isRowAdded = true;
                for (int i = 0; i < temp.Columns.Count; i++)
                {
                    string content = table.Rows[0][i].ToString();
                    var size = TextRenderer.MeasureText(content, tableFont, new Size((int)columnWidths[i], (int)_pageHeight));
                    uint colheight = (uint)size.Height;
                    if (colheight < _pageHeight - 100 - _startHeight - HEAD_HEIGHT)
                    {
                        row[i] = content;
                    }
                    else
                    {
                        do
                        {
                            if (content.Length == 1)
                            {
                                isRowAdded = false;
                                break;
                            }
                            content = content.Substring(0, content.Length - 1);
                            colheight = (uint)TextRenderer.MeasureText(content, tableFont, new Size((int)columnWidths[i], (int)_pageHeight)).Height;
                        } while (colheight >= _pageHeight - 100 - _startHeight - HEAD_HEIGHT);
                        row[i] = content;
                    }
                    if (!isRowAdded)
                        break;
                    // Removes the printed part from the source cell, so the recursive call prints
                    // only what is left.
                    table.Rows[0][i] = table.Rows[0][i].ToString().Replace(content, string.Empty);
                }
                if (isRowAdded)
                {
                    temp.Rows.Add(row);
                    parameters.Add(PrintCommand.PrintTable2);
                    parameters.Add(temp);
                    parameters.Add(tableFont.Clone());
                    parameters.Add(columnWidths);
                    parameters.Add(rowHeight);
                    parameters.Add(true);
                    _printCommands.Enqueue(parameters);
                }
            }
            //Add new page in print queue and print . If the table can not finish print in current page, it must add in new page.
            temp = new DataTable();
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = new DataColumn(table.Columns[i].ColumnName, table.Columns[i].DataType);
                columns[i].Caption = table.Columns[i].Caption;
            }
            temp.Columns.AddRange(columns);
            parameters = new ArrayList();
            for (int i = limitRow; i < table.Rows.Count; i++)
            {
                temp.ImportRow(table.Rows[i]);
            }
            NewPage();
            AddTable(temp, null, titleFont, tableFont, columnWidths, rowHeight);
        }

        /// <summary>
        /// Add an graphic in print queue.
        /// </summary>
        /// <param name="image">The image need to print.</param>
        /// <param name="width">the width percent of the image in the page.</param>
        /// <param name="height">the height percent of the image in the page.</param>
        public static void AddGraph(Image image, string title, Font font, float widthPercent, float heightPercent)
        {
            if (!_isInited)
            {
                throw new Exception("You must initial the printer.");
            }
            if (_isFinish)
            {
                throw new Exception("The print queue is finish.");
            }
            if (!string.IsNullOrEmpty(title))
            {
                AddText(title, font);
            }
            // An image that does not fit below the content already on the page starts a new one.
            if (_startHeight > _initHeight && _startHeight + image.Height * heightPercent > _pageHeight - 100)
            {
                NewPage();
            }
            var parameters = new ArrayList();
            parameters.Add(PrintCommand.PrintGraph);
            // The image is cloned so the queued command keeps its own copy.
            parameters.Add(image.Clone());
            parameters.Add(widthPercent);
            parameters.Add(heightPercent);
            _printCommands.Enqueue(parameters);
            // Reserves the scaled image height plus a 10 unit gap. For example, a 400 pixel tall
            // image at 0.5 takes 210.
            _startHeight += (int)(image.Height * heightPercent + 10);
        }

        /// <summary>
        /// Add a new page command into the print queue.
        /// </summary>
        public static void NewPage()
        {
            if (!_isInited)
            {
                throw new Exception("You must initial the printer.");
            }
            if (_isFinish)
            {
                throw new Exception("The print queue is finish.");
            }
            var parameters = new ArrayList();
            parameters.Add(PrintCommand.NewPage);
            _printCommands.Enqueue(parameters);
            // Queueing a page break also resets the layout position, because content added after
            // it starts at the top of the next page.
            _startHeight = _initHeight;
        }

        /// <summary>
        /// Add a text into print queue.
        /// </summary>
        /// <param name="text">the text to be printed.</param>
        /// <param name="font">the font used in printing the text.</param>
        public static void AddText(string text, Font font)
        {
            if (!_isInited)
            {
                throw new Exception("You must initial the printer.");
            }
            if (_isFinish)
            {
                throw new Exception("The print queue is finish.");
            }
            // A 1x1 bitmap gives a Graphics object that is only used to measure text.
            using (var bitmap = new Bitmap(1, 1))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    int charsFitted, linesFilled;
                    // The text is measured against the remaining area, with a 50 unit margin on
                    // each side. LineLimit counts only whole lines, so charsFitted is the prefix
                    // that fits on this page.
                    graphics.MeasureString(text, font, new SizeF(_pageWidth - 100, _pageHeight - 100 - _startHeight), new StringFormat(StringFormatFlags.LineLimit), out charsFitted, out linesFilled);

                    //If there is not enoungh space in current page, add a new page and print text.
                    if (linesFilled < 1 && text.Length > 0)
                    {
                        NewPage();
                        AddText(text, font);
                    }

                    //If the text can not be printed in current page, print the text in next page.
                    else if (charsFitted < text.Length)
                    {
                        var parameters = new ArrayList();
                        parameters.Add(PrintCommand.PrintText);
                        parameters.Add(text.Substring(0, charsFitted));
                        parameters.Add(font.Clone());
                        _printCommands.Enqueue(parameters);
                        NewPage();
                        AddText(text.Substring(charsFitted), font);
                    }

                    //print the text in current page.
                    else
                    {
                        var parameters = new ArrayList();
                        parameters.Add(PrintCommand.PrintText);
                        parameters.Add(text);
                        parameters.Add(font.Clone());
                        _printCommands.Enqueue(parameters);
                        // Advances by the full wrapped height plus a 10 unit gap. This matches
                        // what PrintText adds while drawing.
                        _startHeight += (int)(graphics.MeasureString(text, font, (int)_pageWidth - 100).Height + 10);
                    }
                }
            }
        }

        /// <summary>
        /// Add a finish command into queue.
        /// </summary>
        public static void Finish()
        {
            if (!_isInited)
            {
                throw new Exception("You must initial the printer.");
            }
            // After this point, every Add and NewPage call throws. Print requires the queue to be
            // finished.
            _isFinish = true;
            var parameters = new ArrayList();
            parameters.Add(PrintCommand.Finish);
            _printCommands.Enqueue(parameters);
        }

        /// <summary>
        /// Called once per PrintPage event. It draws commands until it reaches a NewPage, which
        /// sets HasMorePages so that the next event continues from the following command.
        /// </summary>
        public static void Print(PrintPageEventArgs e)
        {
            if (!_isInited)
            {
                throw new Exception("You must initial the printer.");
            }
            if (!_isFinish)
            {
                throw new Exception("Can not print while the print queue is not finish.");
            }
            // The drawing pass repeats the vertical positions that were computed while queueing,
            // starting again from the initial height on each page.
            _startHeight = _initHeight;
            PrintHeader(e.Graphics);
            PrintFooter(e.Graphics);
            while (_printCommands.Count > 0)
            {
                var parameters = _printCommands.Dequeue();
                // Each command is put back at the tail. After Finish is reached, the queue again
                // holds every command in its original order.
                _printCommands.Enqueue(parameters);
                switch ((PrintCommand)parameters[0])
                {
                    case PrintCommand.PrintTable:
                        PrintTable(e.Graphics, (DataTable)parameters[1], (Font)parameters[2], (uint)parameters[3], (uint)parameters[4], (bool)parameters[5]);
                        break;
                    case PrintCommand.PrintTable2:
                        PrintTable2(e.Graphics, (DataTable)parameters[1], (Font)parameters[2], (uint[])parameters[3], (uint)parameters[4], (bool)parameters[5]);
                        break;
                    case PrintCommand.PrintGraph:
                        PrintGraph(e.Graphics, (Image)parameters[1], (float)parameters[2], (float)parameters[3]);
                        break;
                    case PrintCommand.PrintText:
                        PrintText(e.Graphics, (string)parameters[1], (Font)parameters[2]);
                        break;
                    case PrintCommand.NewPage:
                        e.HasMorePages = true;
                        _pageIndex++;
                        // Stops this page. The page number is raised before the next page's footer
                        // is drawn.
                        return;
                    case PrintCommand.Finish:
                        _pageIndex = 1;
                        return;
                }
            }
        }

        /// <summary>
        /// Calculate the height of the special row according to the datasource in this row.
        /// </summary>
        /// <param name="row">The row in the table.</param>
        /// <param name="columnWidth">The width of the column.</param>
        /// <param name="rowHeight">The height of the row.</param>
        /// <param name="font">The font used in display the row.</param>
        /// <returns></returns>
        private static uint GetRowHeight(DataRow row, uint columnWidth, uint rowHeight, Font font)
        {
            if (row == null)
            {
                return rowHeight;
            }

            var records = row.ItemArray;
            if (records == null)
            {
                return rowHeight;
            }
            if (records.Length == 0)
            {
                return rowHeight;
            }

            uint maxHeight = 0;
            // Every cell is measured at the single shared column width.
            for (int i = 0; i < row.Table.Columns.Count; i++)
            {
                var content = row[i].ToString();
                var size = TextRenderer.MeasureText(content, font, new Size((int)columnWidth, (int)_pageHeight));
                var colheight = (uint)(size.Height);

                while (colheight > maxHeight)
                {
                    maxHeight += rowHeight;
                }
            }
            return maxHeight;
        }

        /// <summary>
        /// Calculate the height of the row according to the datasource in this row.
        /// </summary>
        /// <param name="row">The row in the table.</param>
        /// <param name="columnWidths">the width of every column in table.</param>
        /// <param name="rowHeight">The height of the row.</param>
        /// <param name="font">The font used in display the row.</param>
        /// <returns></returns>
        private static uint GetRowHeight(DataRow row, uint[] columnWidths, uint rowHeight, Font font)
        {
            if (row == null)
            {
                return rowHeight;
            }
            if (columnWidths == null)
            {
                return rowHeight;
            }
            var records = row.ItemArray;
            if (records == null)
            {
                return rowHeight;
            }
            if (records.Length == 0)
            {
                return rowHeight;
            }
            // Each cell is measured at its own column width, so the widths array drives the loop.
            uint maxHeight = 0;
            for (int i = 0; i < columnWidths.Length; i++)
            {
                var content = row[i].ToString();
                var size = TextRenderer.MeasureText(content, font, new Size((int)columnWidths[i], (int)_pageHeight));
                var colheight = (uint)(size.Height);

                while (colheight > maxHeight)
                {
                    maxHeight += rowHeight;
                }
            }
            return maxHeight;
        }

        /// <summary>
        /// Print the table.
        /// </summary>
        /// <param name="table">the table need to be printed.</param>
        /// <param name="font">the font of the content in the table cells.</param>
        /// <param name="columnWidths">the width of columns in the table.</param>
        /// <param name="rowHeight">the minmin height of the row in the table.</param>
        /// <param name="drawHeader">whether draw table header.</param>
        private static void PrintTable(Graphics g, DataTable data, Font font, uint columnWidth, uint rowHeight, bool drawHeader)
        {
            var fontbrush = (SolidBrush)Brushes.Black;
            var headbrush = (SolidBrush)Brushes.LightGray;
            var pen = Pens.Black;

            int x;
            int y;
            // Centers the table horizontally. For example, on a page 800 wide with 5 columns of
            // 100, the table starts at x = 150.
            int rowx = (int)(_pageWidth - data.Columns.Count * columnWidth) / 2;
            var sf = new StringFormat();
            try
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                // Text that does not fit its cell is trimmed with an ellipsis, because LineLimit
                // draws only whole lines.
                sf.Trimming = StringTrimming.EllipsisCharacter;
                sf.FormatFlags = StringFormatFlags.LineLimit;
                if (drawHeader)
                {
                    //print table head.
                    g.FillRectangle(headbrush, rowx, _startHeight, data.Columns.Count * columnWidth, HEAD_HEIGHT);
                    g.DrawRectangle(pen, rowx, _startHeight, data.Columns.Count * columnWidth, HEAD_HEIGHT);

                    for (int i = 0; i < data.Columns.Count; i++)
                    {
                        g.DrawLine(pen, rowx + i * (int)columnWidth, _startHeight, rowx + i * (int)columnWidth, _startHeight + HEAD_HEIGHT);
                        x = (int)(rowx + i * columnWidth);
                        y = _startHeight;
                        g.DrawString(data.Columns[i].Caption, font, fontbrush, new RectangleF(x, y, columnWidth, HEAD_HEIGHT), sf);
                    }
                    _startHeight += HEAD_HEIGHT;
                }
                for (int i = 0; i < data.Rows.Count; i++)
                {
                    var height = GetRowHeight(data.Rows[i], columnWidth, rowHeight, font);
                    g.DrawRectangle(pen, rowx, _startHeight, data.Columns.Count * columnWidth, height);
                    for (int j = 0; j < data.Columns.Count; j++)
                    {
                        g.DrawLine(pen, rowx + j * (int)columnWidth, _startHeight, rowx + j * (int)columnWidth, _startHeight + height);
                        x = (int)(rowx + j * columnWidth);
                        y = _startHeight;
                        // Cells are drawn as their text, as GetRowHeight measures them; an empty
                        // (DBNull) cell is drawn as no text.
                        g.DrawString(data.Rows[i][j].ToString(), font, fontbrush, new RectangleF(x, y, columnWidth, height), sf);
                    }
                    _startHeight += (int)height;
                }
            }
            finally
            {
                if (sf != null) sf.Dispose();
            }
            // A 10 unit gap after the table, which matches the gap reserved while queueing.
            _startHeight += 10;
        }

        private static void PrintTable2(Graphics g, DataTable data, Font font, uint[] columnWidths, uint rowHeight, bool drawHeader)
        {
            var fontbrush = (SolidBrush)Brushes.Black;
            var headbrush = (SolidBrush)Brushes.LightGray;
            var pen = Pens.Black;

            int x;
            int y;
            uint totalWidth = 0;
            for (int i = 0; i < columnWidths.Length; i++)
            {
                totalWidth += columnWidths[i];
            }
            // Centers the table horizontally using the sum of all column widths.
            int rowx = (int)((_pageWidth - totalWidth) / 2);
            var sf = new StringFormat();
            try
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                sf.Trimming = StringTrimming.EllipsisCharacter;
                sf.FormatFlags = StringFormatFlags.LineLimit;
                if (drawHeader)
                {
                    g.FillRectangle(headbrush, rowx, _startHeight, totalWidth, HEAD_HEIGHT);
                    g.DrawRectangle(pen, rowx, _startHeight, totalWidth, HEAD_HEIGHT);
                    uint tmp = (uint)rowx;
                    for (int i = 0; i < data.Columns.Count; i++)
                    {
                        g.DrawLine(pen, tmp, _startHeight, tmp, _startHeight + HEAD_HEIGHT);
                        x = (int)tmp;
                        y = _startHeight;
                        g.DrawString(data.Columns[i].Caption, font, fontbrush, new RectangleF(x, y, columnWidths[i], HEAD_HEIGHT), sf);
                        tmp += columnWidths[i];
                    }
                    _startHeight += HEAD_HEIGHT;
                }
                for (int i = 0; i < data.Rows.Count; i++)
                {
                    var height = GetRowHeight(data.Rows[i], columnWidths, rowHeight, font);
                    g.DrawRectangle(pen, rowx, _startHeight, totalWidth, height);
                    // Tracks the running x position, because each column has a different width.
                    var tmp = (uint)rowx;
                    for (int j = 0; j < data.Columns.Count; j++)
                    {
                        g.DrawLine(pen, tmp, _startHeight, tmp, _startHeight + height);
                        x = (int)tmp;
                        y = _startHeight;
                        g.DrawString(data.Rows[i][j].ToString(), font, fontbrush, new RectangleF(x, y, columnWidths[j], height), sf);
                        tmp += columnWidths[j];
                    }
                    _startHeight += (int)height;
                }
            }
            finally
            {
                if (sf != null) sf.Dispose();
            }
            _startHeight += 10;
        }

        /// <summary>
        /// Print a graphic element in a page.
        /// </summary>
        /// <param name="img">The image that be printed.</param>
        /// <param name="widthPercent">The width of the image displayed in page.</param>
        /// <param name="heightPercent">The height of the image displayed in page.</param>
        private static void PrintGraph(Graphics g, Image image, float widthPercent, float heightPercent)
        {
            int width = (int)(image.Width * widthPercent);
            int height = (int)(image.Height * heightPercent);

            // The percents are scale factors on the image's pixel size. The scaled image is
            // centered horizontally at the current position.
            g.DrawImage(image, new Rectangle((int)((_pageWidth - width) / 2), _startHeight, width, height), new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
            _startHeight += height + 10;
        }

        /// <summary>
        /// Print a text in the page.
        /// </summary>
        /// <param name="text">The text that be printed.</param>
        /// <param name="font">The font that used in printing.</param>
        private static void PrintText(Graphics g, string text, Font font)
        {
            // Text is drawn 50 units from the left, inside a box 100 narrower than the page, the
            // same box used to split it in AddText.
            g.DrawString(text, font, Brushes.Black, new RectangleF(50, _startHeight, _pageWidth - 100, _pageHeight - _startHeight), new StringFormat(StringFormatFlags.LineLimit));
            _startHeight += (int)g.MeasureString(text, font, (int)_pageWidth - 100).Height + 10;
        }

        /// <summary>
        /// Print the content of footer.
        /// </summary>
        /// <param name="g">The graphic context.</param>
        private static void PrintFooter(Graphics g)
        {
            if (_footer == null)
            {
                return;
            }
            // "(*)" in the footer is replaced by the page number. For example, "Page (*)" on the
            // third page becomes "Page 3".
            var txt = _footer.Replace("(*)", _pageIndex.ToString());
            // The footer is centered 50 units above the bottom edge of the page.
            g.DrawString(txt, _footerFont, Brushes.Black, (_pageWidth - g.MeasureString(txt, _footerFont).Width) / 2, _pageHeight - 50);
        }

        /// <summary>
        /// Print the content of header.
        /// </summary>
        /// <param name="g">The graphic context.</param>
        private static void PrintHeader(Graphics g)
        {
            if (_header == null)
            {
                return;
            }
            // The header sits at the top margin, with a rule drawn at y = 40 between the 50 unit
            // side margins.
            g.DrawString(_header, _headerFont, Brushes.Black, 50, 20);
            g.DrawLine(Pens.Black, 50, 40, _pageWidth - 50, 40);
        }
    }
}
