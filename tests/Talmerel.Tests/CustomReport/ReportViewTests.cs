/*
 * Builds one fixed report with MakeReport and checks how ReportView lays it out on pages and what
 * it draws. The tests show the report in a ReportBox and read the page count from box.ReportView.
 * RedPixels renders a single page to a bitmap to tell whether the red title was drawn on it. The
 * second test changes the view, writes its state to a temporary file, shows the report again and
 * applies the state read back from that file. It then toggles the hidden element kinds and checks
 * the page count after each change.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using CustomReport;
using Xunit;

namespace Talmerel.Tests.CustomReport
{
    public class ReportViewTests
    {
        /// <summary>
        /// Returns the same element it was given, so a text can be set inside an Add call.
        /// </summary>
        internal static IDocumentElement Text(IDocumentElement element, string text)
        {
            element.SetText(text);
            return element;
        }

        /// <summary>
        /// Header, footer, a red title, a text, a table of the given rows, a page break, a text.
        /// </summary>
        internal static Report MakeReport(int rows)
        {
            // The 600x800 page matches the bitmap RedPixels draws into, so the drawn page fills it
            // exactly.
            Font font = new Font("Times New Roman", 12);
            Report report = new Report();
            report.PageWidth = 600;
            report.PageHeight = 800;
            report.HeaderHeight = 50;
            report.FooterHeight = 40;
            ReportDocument header = new ReportDocument();
            header.Add(Text(new HeaderTextElement { Font = font }, "Header"));
            report.SetHeaderDocument(header);
            ReportDocument footer = new ReportDocument();
            footer.Add(Text(new FooterTextElement { Font = font }, "Page (*)"));
            report.SetFooterDocument(footer);
            DataTable table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Value");
            for (int i = 0; i < rows; i++)
            {
                table.Rows.Add("row " + i, i.ToString());
            }
            ReportDocument body = new ReportDocument();
            body.Add(Text(new TitleElement2 { Font = new Font("Arial", 20, FontStyle.Bold), Color = Color.Red, OutlineID = 1 }, "Title"));
            body.Add(Text(new TextElement { Font = font }, "First text"));
            // This table is the third element added, which is why body[2] below reaches it; adding
            // an element before it would shift that index.
            body.Add(new TableElement { Font = font, TableColumnWidth = 150, TableRowHeight = 20 });
            body[2].SetTable(table);
            body.Add(new NewPageElement());
            body.Add(Text(new TextElement { Font = font }, "Last text"));
            report.SetDocument(body);
            return report;
        }

        /// <summary>
        /// Samples every second pixel in each direction, 300x400 = 120000 samples, and counts those
        /// with R over 200 and both G and B under 80, so only the strongly red title text scores.
        /// </summary>
        private static int RedPixels(ReportView view, int page)
        {
            using (Bitmap bitmap = new Bitmap(600, 800))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    // The Graphics is disposed before GetPixel reads the bitmap, so the page's
                    // drawing has been completed first.
                    view.DrawPage(g, page);
                }
                int red = 0;
                for (int y = 0; y < bitmap.Height; y += 2)
                {
                    for (int x = 0; x < bitmap.Width; x += 2)
                    {
                        Color c = bitmap.GetPixel(x, y);
                        red += c.R > 200 && c.G < 80 && c.B < 80 ? 1 : 0;
                    }
                }
                return red;
            }
        }

        [Fact]
        public void ShowLaysTheReportOutOnPagesAndLongTablesGoOnOverPages()
        {
            using (ReportBox box = new ReportBox())
            {
                // With 3 rows the title, first text and table share page 0, and the page break
                // moves the last text to page 1: 2 pages.
                MakeReport(3).Show(box);
                Assert.Equal(2, box.ReportView.PageCount);
                Assert.True(RedPixels(box.ReportView, 0) > 20);

                // 60 rows of height 20 make 1200 units of table, more than one 800-high page
                // holds, so the table runs on over pages and gives 4 pages in all.
                MakeReport(60).Show(box);
                Assert.Equal(4, box.ReportView.PageCount);
            }
        }

        [Fact]
        public void AStateWrittenAndReadHidesDisabledKindsAndBreaksPagesWhenApplied()
        {
            string file = Path.GetTempFileName();
            using (ReportBox box = new ReportBox())
            {
                Report report = MakeReport(30);
                report.Show(box);
                // 30 rows need one page more than 3 rows did: 3 pages.
                Assert.Equal(3, box.ReportView.PageCount);
                box.ReportView.SetShown(ReportStateType.Table, false);
                box.ReportView.AddPageBreak(1);
                // GetState captures the hidden Table kind and the page break at 1, and Write saves
                // them to the temporary file.
                box.ReportView.GetState().Write(file);

                // The report is shown again, then the state read back from the file is applied
                // over it.
                report.Show(box);
                ReportState state = new ReportState();
                state.Read(file);
                state.Apply(box);
                // Title | text | last text: the table is hidden, the text starts a page.
                Assert.Equal(3, box.ReportView.PageCount);
                Assert.True(RedPixels(box.ReportView, 0) > 20);
                box.ReportView.SetShown(ReportStateType.Table, true);
                // Showing tables again while the page break at 1 is kept gives one page more than
                // before.
                Assert.Equal(4, box.ReportView.PageCount);
                box.ReportView.SetShown(ReportStateType.Parent, false);
                // Hiding the Parent kind leaves 2 pages, and page 0 then has no red pixels, so the
                // red title is no longer drawn.
                Assert.Equal(2, box.ReportView.PageCount);
                Assert.Equal(0, RedPixels(box.ReportView, 0));
            }
            // The file is deleted only after the box has been disposed.
            File.Delete(file);
        }
    }
}
