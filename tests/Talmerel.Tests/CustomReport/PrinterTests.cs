/*
 * Tests Printer, a static queue of report content that draws one page per PrintPage event. Content
 * is queued between Init and Finish; Print then draws the next page and sets HasMorePages, and
 * Close resets the state. Every test holds Printer.Locker and calls Close in finally, so a failing
 * test still leaves the printer ready for the next Init. Pages are drawn either onto bitmaps or,
 * through PrintDocument, onto the default printer, whose PDF output is read back with pdftotext.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using CustomReport.Converter;
using Xunit;

namespace Talmerel.Tests.CustomReport
{
    public class PrinterTests
    {
        private static readonly Font TextFont = new Font("Arial", 12);

        /// <summary>
        /// Two pages: a text and a table, then a page break and a text; "(*)" in the footer.
        /// </summary>
        private static void Queue(string text)
        {
            // Text, then a table, then a page break and the same text again: two pages, and the
            // text appears on each.
            Printer.Init(500, 700, "Header", "Page (*)");
            DataTable table = new DataTable();
            table.Columns.Add("A");
            table.Columns.Add("B");
            table.Rows.Add("a1", "b1");
            table.Rows.Add("a2", "b2");
            Printer.AddText(text, TextFont);
            Printer.AddTable(table, "Table", TextFont, TextFont, 100, 20);
            Printer.NewPage();
            Printer.AddText(text, TextFont);
            Printer.Finish();
        }

        /// <summary>
        /// Runs PrintPage events on bitmaps until no more pages; returns each page's pixels.
        /// </summary>
        private static List<byte[]> PrintToBitmaps()
        {
            // Each loop draws one 500 x 700 page and stores it as BMP bytes, so whole pages can be
            // compared with Assert.Equal.
            List<byte[]> pages = new List<byte[]>();
            bool more = true;
            while (more)
            {
                using (Bitmap bitmap = new Bitmap(500, 700))
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    // Margin and page bounds both cover the whole bitmap, and no page settings are
                    // passed.
                    PrintPageEventArgs e = new PrintPageEventArgs(g, new Rectangle(0, 0, 500, 700), new Rectangle(0, 0, 500, 700), null);
                    Printer.Print(e);
                    more = e.HasMorePages;
                    using (MemoryStream stream = new MemoryStream())
                    {
                        bitmap.Save(stream, ImageFormat.Bmp);
                        pages.Add(stream.ToArray());
                    }
                }
                // Fails the test instead of looping forever if HasMorePages never turns false.
                Assert.True(pages.Count < 10);
            }
            return pages;
        }

        [Fact]
        public void PrintDrawsTheQueuedPagesAndAReprintNumbersThemFromOne()
        {
            lock (Printer.Locker)
            {
                try
                {
                    Queue("Some text");
                    List<byte[]> first = PrintToBitmaps();
                    Assert.Equal(2, first.Count);
                    // The two pages must differ, at least through their footer page numbers.
                    Assert.NotEqual(first[0], first[1]);
                    List<byte[]> second = PrintToBitmaps();
                    // A second run gives identical pages, so the numbering restarts at 1 instead
                    // of continuing from 3.
                    Assert.Equal(first, second);
                }
                finally
                {
                    Printer.Close();
                }
            }
        }

        private static int StartHeight()
        {
            // Reads the private static _startHeight field, the current drawing height, by
            // reflection.
            return (int)typeof(Printer).GetField("_startHeight", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
        }

        [Fact]
        public void TablesWithWrappedAndEmptyCellsTakeTheRoomTheyWereGiven()
        {
            lock (Printer.Locker)
            {
                try
                {
                    Printer.Init(500, 700);
                    DataTable table = new DataTable();
                    table.Columns.Add("A");
                    table.Columns.Add("B");
                    // One cell long enough to wrap in a narrow column and one null cell, queued
                    // once with a single width and once with a width for each column.
                    table.Rows.Add("a text that wraps over several lines of its narrow cell", null);
                    Printer.AddTable(table, null, TextFont, TextFont, 60, 20);
                    Printer.AddTable(table, null, TextFont, TextFont, new uint[] { 60, 60 }, 20);
                    // Taken once all content is queued, to compare with the height after the pages
                    // are drawn.
                    int queued = StartHeight();
                    Printer.Finish();

                    Assert.Single(PrintToBitmaps());
                    // Drawing ends where queueing left off.
                    Assert.Equal(queued, StartHeight());
                }
                finally
                {
                    Printer.Close();
                }
            }
        }

        [Fact]
        public void AnEmptyTextIsQueuedAndAGraphThatDoesNotFitStartsANewPage()
        {
            lock (Printer.Locker)
            {
                try
                {
                    Printer.Init(500, 700);
                    Printer.AddText("", TextFont);
                    using (Bitmap image = new Bitmap(100, 400))
                    {
                        Printer.AddGraph(image, null, TextFont, 1, 1);
                        // Two images of 400 px each cannot both fit on a page 700 high, so the
                        // second must open a second page.
                        Printer.AddGraph(image, null, TextFont, 1, 1);
                    }
                    Printer.Finish();

                    Assert.Equal(2, PrintToBitmaps().Count);
                }
                finally
                {
                    Printer.Close();
                }
            }
        }

        [Fact]
        public void QueueingNeedsInitAndStopsAtFinish()
        {
            lock (Printer.Locker)
            {
                try
                {
                    // Adding content before Init throws; in the next asserts a width of 100 is
                    // refused, a second Init throws, Print before Finish throws, and NewPage after
                    // Finish throws.
                    Assert.Throws<Exception>(() => Printer.AddText("x", TextFont));
                    Assert.Throws<Exception>(() => Printer.Init(100, 700));
                    Printer.Init(500, 700);
                    Assert.Throws<Exception>(() => Printer.Init(500, 700));
                    Assert.Throws<Exception>(() => Printer.Print(null));
                    Printer.Finish();
                    Assert.Throws<Exception>(() => Printer.NewPage());
                }
                finally
                {
                    Printer.Close();
                }
            }
        }

        /// <summary>
        /// The folder the cups-pdf queue writes to (stubs/cups-pdf/setup.sh sets it).
        /// </summary>
        private static string OutputFolder()
        {
            // The cups-pdf queue's output folder is the value after "Out " in its configuration
            // file.
            string line = File.ReadAllLines("/etc/cups/cups-pdf.conf").First(l => l.StartsWith("Out "));
            return line.Substring(4).Trim();
        }

        internal static string PdfText(string file)
        {
            using (Process process = Process.Start(new ProcessStartInfo("pdftotext", "\"" + file + "\" -") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }

        [Fact]
        public void PrintDocumentPrintsThePagesOnTheDefaultPrinter()
        {
            string folder = OutputFolder();
            // Files already in the folder are ignored, so only a PDF written by this print can
            // match.
            string[] before = Directory.GetFiles(folder, "*.pdf");
            // A random marker picks out this test's PDF among any others in the folder.
            string marker = "Marker" + Guid.NewGuid().ToString("N").Substring(0, 8);
            lock (Printer.Locker)
            {
                try
                {
                    Queue(marker);
                    using (PrintDocument document = new PrintDocument())
                    {
                        document.PrintPage += (sender, e) =>
                        {
                            // As in the CustomReport example: Mono's printer Graphics draws lines
                            // in 1/100 inch but text in points unless the unit is set.
                            e.Graphics.PageUnit = GraphicsUnit.Point;
                            Printer.Print(e);
                        };
                        // A new PrintDocument prints to the default printer, here the cups-pdf
                        // queue.
                        document.Print();
                    }
                }
                finally
                {
                    Printer.Close();
                }
            }
            string text = null;
            // Polls for up to 200 rounds of 100 ms, about 20 seconds, while the queue writes the
            // PDF in the background.
            for (int i = 0; i < 200 && text == null; i++)
            {
                foreach (string file in Directory.GetFiles(folder, "*.pdf").Except(before))
                {
                    string content = PdfText(file);
                    if (content.Contains(marker))
                    {
                        text = content;
                        File.Delete(file);
                    }
                }
                Thread.Sleep(100);
            }
            Assert.NotNull(text);
            string[] pages = text.Split('\f');
            // The marker text was queued once on each of the two pages.
            Assert.Equal(2, pages.Count(page => page.Contains(marker)));
            // The table's cells and each page's footer are printed too.
            Assert.Contains("a1", pages[0]);
            Assert.Contains("b2", pages[0]);
            Assert.Contains("Page 1", pages[0]);
            Assert.Contains("Page 2", pages[1]);
        }
    }
}
