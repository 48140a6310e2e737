/*
 * Exercises the CustomReport library end to end on a single sample report. Run builds it with
 * BuildReport, writes it to a file and reads it back, and every later step uses the copy read from
 * disk. That copy is shown in a ReportBox; a preview state with tables and images hidden is
 * written, read and applied. The same element list is then turned into a PDF by ExportPdf and sent
 * to the default printer by Print. Both hold their library's static Locker while making a
 * Create/Init, Add, Save/Finish sequence of static calls.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using CustomReport;
using CustomReport.Converter;

namespace Talmerel.Examples
{
    /// <summary>
    /// CustomReport: builds a report (header, footer, titles, texts, an outline, a table, a colour
    /// table, an image), writes and reads its file, shows it in a ReportBox, exports the same
    /// content to PDF, prints it on the default printer, and saves, reads and applies a preview
    /// state with tables and images hidden. Argument: the output folder (default: a new temporary
    /// one); "--show" keeps the window open until it is closed.
    /// </summary>
    public static class CustomReportExample
    {
        public static int Run(string[] args)
        {
            bool show = Array.IndexOf(args, "--show") >= 0;
            // The folder is args[0] unless that argument is "--show"; with no argument, or with
            // "--show" first, a uniquely named folder under the temp path is created.
            string folder = args.Length > 0 && args[0] != "--show" ? args[0] : Path.Combine(Path.GetTempPath(), "customreport-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);

            // 1. The report and its file.
            Report report = BuildReport();
            string reportFile = Path.Combine(folder, "example.report");
            // The report is written and then read into a new Report, so everything below works on
            // what the file holds.
            report.Write(reportFile);
            Report read = new Report();
            read.Read(reportFile);
            Console.WriteLine("report file: {0} ({1} body elements read back, info \"{2}\")", reportFile, read.GetDocument().Count, Report.GetFileInfo(reportFile));

            // 2. The preview, then a state with tables and images hidden, saved, read and applied.
            using (Form form = new Form())
            {
                form.Text = "CustomReport example";
                form.ClientSize = new Size(900, 700);
                ReportBox box = new ReportBox();
                box.Dock = DockStyle.Fill;
                form.Controls.Add(box);
                // The form is shown before the report goes into the box, and DoEvents lets pending
                // window messages run before the page count is read.
                form.Show();
                read.Show(box);
                Application.DoEvents();
                Console.WriteLine("preview: {0} pages", box.ReportView.PageCount);

                // Hides tables and images in the view; GetState then captures those settings for
                // the state file.
                box.ReportView.SetShown(ReportStateType.Table, false);
                box.ReportView.SetShown(ReportStateType.Image, false);
                string stateFile = Path.Combine(folder, "example.state");
                box.ReportView.GetState().Write(stateFile);
                read.Show(box);
                Console.WriteLine("preview shown again: {0} pages", box.ReportView.PageCount);
                // The state is read into a new object from its file, so Apply uses what was saved
                // rather than the live view.
                ReportState state = new ReportState();
                state.Read(stateFile);
                state.Apply(box);
                Application.DoEvents();
                Console.WriteLine("state {0} applied (tables and images hidden): {1} pages", stateFile, box.ReportView.PageCount);
                if (show)
                {
                    // Until the window is closed (form.ShowDialog on a hidden form never returns
                    // under Mono 6.8).
                    Application.Run(form);
                }
            }

            // 3. The same content as PDF.
            string pdfFile = Path.Combine(folder, "example.pdf");
            ExportPdf(read, pdfFile);
            Console.WriteLine("PDF: {0}", pdfFile);

            // 4. Printed on the default printer.
            Print(read);
            Console.WriteLine("printed on the default printer ({0})", new PrinterSettings().PrinterName);
            return 0;
        }

        /// <summary>
        /// Sizes are in pixels at 96 dpi: 794 by 1123 is A4 (210 mm / 25.4 * 96 ≈ 794).
        /// </summary>
        private static Report BuildReport()
        {
            Font titleFont = new Font("Times New Roman", 16, FontStyle.Bold);
            Font textFont = new Font("Times New Roman", 11);
            Font tableFont = new Font("Arial", 9);
            Report report = new Report();
            report.PageWidth = 794;
            report.PageHeight = 1123;
            report.HeaderHeight = 60;
            report.FooterHeight = 40;
            report.DpiX = 96;
            report.DpiY = 96;
            report.FileInfo = "Weekly measurements";

            ReportDocument header = new ReportDocument();
            header.Add(new HeaderTextElement { Font = new Font("Arial", 9, FontStyle.Italic) });
            header[0].SetText("Talmerel - measurement report");
            report.SetHeaderDocument(header);
            ReportDocument footer = new ReportDocument();
            footer.Add(new FooterTextElement { Font = new Font("Arial", 9, FontStyle.Italic) });
            footer[0].SetText("Page (*)");
            report.SetFooterDocument(footer);

            ReportDocument body = new ReportDocument();
            body.Add(Text(new TitleElement { Font = titleFont }, "Contents"));
            // The two outline entries carry OutlineID 1 and 2, the same IDs as the "Measurements"
            // and "Chart" titles that follow the page break.
            body.Add(Text(new OutlineTextElement { Font = textFont, OutlineID = 1 }, "Measurements"));
            body.Add(Text(new OutlineTextElement { Font = textFont, OutlineID = 2 }, "Chart"));
            body.Add(new NewPageElement());
            body.Add(Text(new TitleElement2 { Font = titleFont, Color = Color.DarkBlue, OutlineID = 1 }, "Measurements"));
            body.Add(Text(new TextElement { Font = textFont }, "The table below lists the values read this week."));
            body.Add(Text(new ContinueLineTextElement { Font = textFont }, "All in volts."));
            body.Add(Text(new TextElement2 { Font = textFont, Color = Color.DarkRed }, "Values past 4.5 V are marked."));
            DataTable table = Values();
            body.Add(new TableElement { Font = tableFont, TableColumnWidth = 120, TableRowHeight = 20 });
            // SetTable is called on the element just added, found as the last one in body.
            body[body.Count - 1].SetTable(table);
            body.Add(new TableElement2
            {
                Font = tableFont, TableColumnWidth = 120, TableRowHeight = 20,
                TableForeColor = new[] { new ReportTableCellColor(2, 1, Color.White) },
                TableBackColor = new[] { new ReportTableCellColor(2, 1, Color.Red) },
            });
            // The colour table gets its own copy, so the two elements do not share one DataTable.
            body[body.Count - 1].SetTable(table.Copy());
            // Here OutlineID carries the offset itself; ExportPdf passes it to SetYOffset.
            body.Add(new OffsetYElement { OutlineID = 20 });
            body.Add(Text(new TitleElement { Font = titleFont, OutlineID = 2 }, "Chart"));
            body.Add(new ImageElement { ImageWidthPercent = 1, ImageHeightPercent = 1 });
            body[body.Count - 1].SetImage(Chart(table));
            report.SetDocument(body);
            return report;
        }

        private static IDocumentElement Text(IDocumentElement element, string text)
        {
            element.SetText(text);
            return element;
        }

        /// <summary>
        /// Volts are stored as text formatted with "0.0", and Chart parses them back; both use the
        /// current culture, so the round trip matches.
        /// </summary>
        private static DataTable Values()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Day", typeof(string));
            table.Columns.Add("Volts", typeof(string));
            table.Columns.Add("Note", typeof(string));
            string[] days = { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday" };
            double[] volts = { 3.9, 4.1, 4.7, 4.2, 4.0 };
            for (int i = 0; i < days.Length; i++)
            {
                // Only Wednesday's 4.7 is above 4.5 and gets "high"; the other notes are empty.
                table.Rows.Add(days[i], volts[i].ToString("0.0"), volts[i] > 4.5 ? "high" : string.Empty);
            }
            return table;
        }

        private static Image Chart(DataTable table)
        {
            Bitmap bitmap = new Bitmap(400, 200);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.White);
                g.DrawRectangle(Pens.Gray, 0, 0, 399, 199);
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    float volts = float.Parse((string)table.Rows[i][1]);
                    // 35 pixels per volt: 4.7 V gives a bar 164 high, its top at 190 - 164 = 26.
                    // Bars are 40 wide and start 70 apart, from x = 30 to x = 310.
                    int height = (int)(volts * 35);
                    g.FillRectangle(volts > 4.5 ? Brushes.Red : Brushes.SteelBlue, 30 + i * 70, 190 - height, 40, height);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Draws the report's header, footer and body with PDFConverter.
        /// </summary>
        private static void ExportPdf(Report report, string fileName)
        {
            // PDFConverter works through static calls, so the lock keeps another thread from
            // interleaving its Create, Add and Save sequence with this one.
            lock (PDFConverter.Locker)
            {
                PdfHFElement[] header = HeaderFooter(report.GetHeaderDocument());
                PdfHFElement[] footer = HeaderFooter(report.GetFooterDocument());
                // Create must come before any Add call and Save after the last one; the page size
                // here is fixed to A4.
                PDFConverter.Create(fileName, header, footer, PDFDocumentFormat.A4);
                ReportDocument body = report.GetDocument();
                for (int i = 0; i < body.Count; i++)
                {
                    IDocumentElement e = body[i];
                    // Any element type without a case, such as header and footer text, is skipped.
                    switch (e.Type)
                    {
                        case DocElementType.Title:
                            PDFConverter.AddTitle(e.GetText(), e.Font.Size, e.Font.Style, e.OutlineID);
                            break;
                        case DocElementType.ColorTitle:
                            PDFConverter.AddColorTitle(e.GetText(), e.Font.Size, e.Font.Style, e.Color, e.OutlineID);
                            break;
                        case DocElementType.Text:
                            PDFConverter.AddText(e.GetText(), e.Font.Size, e.Font.Style, e.OutlineID);
                            break;
                        case DocElementType.ColorText:
                            PDFConverter.AddColorText(e.GetText(), e.Font.Size, e.Font.Style, e.Color, e.OutlineID);
                            break;
                        case DocElementType.ContinueLineText:
                            PDFConverter.AddContinueLineText(e.GetText(), e.Font.Size, e.Font.Style);
                            break;
                        case DocElementType.OutlineText:
                            PDFConverter.AddOutlineText(e.GetText(), e.Font.Size, e.Font.Style, e.OutlineID);
                            break;
                        case DocElementType.Table:
                            PDFConverter.AddTable(e.GetTable(), null, e.Font, e.TableColumnWidth, -1);
                            break;
                        case DocElementType.ColorTable:
                            PDFConverter.AddTable(e.GetTable(), null, e.Font, e.TableColumnWidth, CellColors(e.TableForeColor), CellColors(e.TableBackColor), -1);
                            break;
                        case DocElementType.Image:
                            PDFConverter.AddGraph(e.GetImage(), null, e.ImageWidthPercent, e.ImageHeightPercent, e.OutlineID);
                            break;
                        case DocElementType.NewPage:
                            PDFConverter.NewPage();
                            break;
                        case DocElementType.OffsetY:
                            PDFConverter.SetYOffset(e.OutlineID);
                            break;
                    }
                }
                PDFConverter.Save();
            }
        }

        /// <summary>
        /// One entry per element; IsText is true for header or footer text, and image fields are
        /// copied for every element regardless.
        /// </summary>
        private static PdfHFElement[] HeaderFooter(ReportDocument document)
        {
            PdfHFElement[] elements = new PdfHFElement[document.Count];
            for (int i = 0; i < document.Count; i++)
            {
                IDocumentElement e = document[i];
                elements[i].IsText = e.Type == DocElementType.HeaderText || e.Type == DocElementType.FooterText;
                elements[i].Text = e.GetText();
                elements[i].Image = e.GetImage();
                elements[i].ImageWidthPercent = e.ImageWidthPercent;
                elements[i].ImageHeightPercent = e.ImageHeightPercent;
            }
            return elements;
        }

        private static PDFConverter.PDFTableCellColor[] CellColors(ReportTableCellColor[] colors)
        {
            // A missing colour list stays null rather than becoming an empty array.
            if (colors == null)
            {
                return null;
            }
            return Array.ConvertAll(colors, c => new PDFConverter.PDFTableCellColor(c.RowIndex, c.ColumnIndex, c.Color));
        }

        /// <summary>
        /// Queues the report's texts, tables and images in Printer and prints them.
        /// </summary>
        private static void Print(Report report)
        {
            // Printer, like PDFConverter, is used through static calls under its lock, from Init
            // through Close.
            lock (Printer.Locker)
            {
                // A4 in points, the unit PrintPage draws in.
                Printer.Init(595, 842, report.GetHeaderDocument()[0].GetText(), "Page (*)");
                try
                {
                    ReportDocument body = report.GetDocument();
                    for (int i = 0; i < body.Count; i++)
                    {
                        IDocumentElement e = body[i];
                        switch (e.Type)
                        {
                            case DocElementType.Title:
                            case DocElementType.ColorTitle:
                            case DocElementType.Text:
                            case DocElementType.ColorText:
                            case DocElementType.ContinueLineText:
                            case DocElementType.OutlineText:
                                // Only text and font are passed, so the colour of ColorTitle and
                                // ColorText elements does not reach the printer.
                                Printer.AddText(e.GetText(), e.Font);
                                break;
                            case DocElementType.Table:
                            case DocElementType.ColorTable:
                                // Plain and colour tables print the same way, with no cell
                                // colours; OffsetY elements have no case and are skipped.
                                Printer.AddTable(e.GetTable(), null, e.Font, e.Font, (uint)e.TableColumnWidth, (uint)e.TableRowHeight);
                                break;
                            case DocElementType.Image:
                                Printer.AddGraph(e.GetImage(), null, e.Font, e.ImageWidthPercent, e.ImageHeightPercent);
                                break;
                            case DocElementType.NewPage:
                                Printer.NewPage();
                                break;
                        }
                    }
                    // Finish closes the queue before PrintDocument starts asking for pages.
                    Printer.Finish();
                    using (PrintDocument document = new PrintDocument())
                    {
                        document.DocumentName = "CustomReport example";
                        document.PrintPage += (sender, e) =>
                        {
                            // Mono's printer Graphics draws text and images in points but lines in
                            // 1/100 inch by default: one unit for all.
                            e.Graphics.PageUnit = GraphicsUnit.Point;
                            Printer.Print(e);
                        };
                        document.Print();
                    }
                }
                finally
                {
                    // Close runs even when printing throws, so the next Init starts from a closed
                    // Printer.
                    Printer.Close();
                }
            }
        }
    }
}
