/*
 * Tests PDFConverter, which writes one PDF at a time through static calls: Create, then content
 * calls, then Save. Each test holds PDFConverter.Locker over that sequence because the state is
 * static and shared between tests. The written file is read back with the external pdftotext,
 * pdfinfo and pdffonts tools, whose printed output the asserts match, and it is then deleted.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms.VisualStyles;
using CustomReport.Converter;
using Xunit;

namespace Talmerel.Tests.CustomReport
{
    public class PdfConverterTests
    {
        /// <summary>
        /// Reads standard output to the end before WaitForExit, so a tool whose output fills the
        /// pipe cannot block waiting for the reader.
        /// </summary>
        private static string Run(string tool, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(tool, arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        private static string NewFile()
        {
            // A fresh name in the temp folder for each file, so tests never write to the same
            // file.
            return Path.Combine(Path.GetTempPath(), "report-" + Guid.NewGuid().ToString("N") + ".pdf");
        }

        /// <summary>
        /// Writes an A4 document with the given content and returns what the tool prints of it;
        /// {0} in the arguments is the file.
        /// </summary>
        private static string WriteA4(Action content, string tool, string arguments)
        {
            string file = NewFile();
            // The lock covers Create through Save, so no other test can change the static
            // converter state in between.
            lock (PDFConverter.Locker)
            {
                PDFConverter.Create(file, PDFDocumentFormat.A4);
                content();
                PDFConverter.Save();
            }
            // The path is quoted because the temp folder may contain spaces.
            string output = Run(tool, string.Format(arguments, "\"" + file + "\""));
            File.Delete(file);
            return output;
        }

        private static DataTable NameAndValueTable()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Value");
            table.Rows.Add("alpha", "1");
            return table;
        }

        [Fact]
        public void SaveWritesTheContentOnPagesWithHeaderFooterAndOutlinePageNumbers()
        {
            string file = NewFile();
            DataTable table = NameAndValueTable();
            lock (PDFConverter.Locker)
            {
                // "(*)" in the footer is replaced by the page number, which the asserts read as
                // "Page 1" and "Page 2".
                PDFConverter.Create(file, "Report header", "Page (*)", PDFDocumentFormat.A4);
                // The same 7 is passed here and to AddTitle below, and the outline line shows page
                // 2, the page where that title is written after NewPage.
                PDFConverter.AddOutlineText("Chapter", 10, FontStyle.Regular, 7);
                PDFConverter.AddText("Intro text", 10, FontStyle.Regular);
                PDFConverter.AddTable(table, "Values", new Font("Arial", 9), 100f, -1);
                // A new Bitmap has no resolution under libgdiplus: taken as 96 dpi, 200 px is 150 pt.
                PDFConverter.AddGraph(new Bitmap(200, 300), "Graph", 1, 1);
                PDFConverter.AddText("After graph", 10, FontStyle.Regular);
                PDFConverter.NewPage();
                PDFConverter.AddTitle("Chapter", 14, FontStyle.Bold, 7);
                PDFConverter.Save();
            }
            // pdftotext ends every page with a form feed, so two pages split into three pieces,
            // the last one empty.
            string[] pages = Run("pdftotext", "-layout \"" + file + "\" -").Split('\f');
            File.Delete(file);

            Assert.Equal(3, pages.Length);
            Assert.Matches(@"Report header[\s\S]*Chapter\.+2[\s\S]*Intro text[\s\S]*Values[\s\S]*alpha +1[\s\S]*Graph[\s\S]*After graph[\s\S]*Page 1", pages[0]);
            Assert.Matches(@"Report header[\s\S]*Chapter[\s\S]*Page 2", pages[1]);
        }

        [Fact]
        public void ATableWithFewerWidthsThanColumnsIsWritten()
        {
            string text = WriteA4(() =>
            {
                // The second column gets no width, so its caption has no room for a line.
                PDFConverter.AddTable(NameAndValueTable(), "Values", new Font("Arial", 9), new[] { 100 }, -1, HorizontalAlign.Center, null);
                PDFConverter.AddText("After table", 10, FontStyle.Regular);
            }, "pdftotext", "{0} -");

            Assert.Matches(@"Name[\s\S]*alpha[\s\S]*After table", text);
        }

        [Fact]
        public void ContinuedTextGoesOnAfterEachEarlierPieceOfItsLine()
        {
            string words = WriteA4(() =>
            {
                PDFConverter.AddText("First", 10, FontStyle.Regular);
                PDFConverter.AddContinueLineText("Second", 10, FontStyle.Regular);
                PDFConverter.AddContinueLineText("Third", 10, FontStyle.Regular);
            }, "pdftotext", "-bbox {0} -");

            // Takes the named coordinate from the element holding the word; the invariant culture
            // parses the '.' decimals whatever the test machine's locale.
            Func<string, string, double> edge = (word, side) => double.Parse(
                Regex.Match(words, side + "=\"([0-9.]+)\"[^>]*>" + word + "<").Groups[1].Value, CultureInfo.InvariantCulture);
            Assert.True(edge("Second", "xMin") > edge("First", "xMax"));
            Assert.True(edge("Third", "xMin") > edge("Second", "xMax"));
        }

        [Fact]
        public void AnImageALittleTooTallForTheRestOfThePageIsShrunkOntoIt()
        {
            string info = WriteA4(() =>
            {
                PDFConverter.AddText("Before", 10, FontStyle.Regular);
                BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
                // The room left on the page is the page's usable height minus the current y
                // position, both read from private static fields.
                double room = (double)typeof(PDFConverter).GetField("_currentPageMaxHeight", flags).GetValue(null)
                    - (double)typeof(PDFConverter).GetField("_startY", flags).GetValue(null);
                // At 96 dpi a pixel is 0.75 pt: this image is 5% taller than the room left.
                PDFConverter.AddGraph(new Bitmap(100, (int)(room * 1.05 / 0.75)), null, 1, 1);
            }, "pdfinfo", "{0}");

            // A single page shows the image was shrunk to fit, not moved onto a new page.
            Assert.Matches(@"Pages: +1\s", info);
        }

        [Fact]
        public void CombinedFontStylesKeepBothAndCustomPagesAreAtLeast200PointsASide()
        {
            string file = NewFile();
            lock (PDFConverter.Locker)
            {
                PDFConverter.Create(file, new PDFDocumentFormat(100, 300));
                PDFConverter.AddText("Bold and italic", 10, FontStyle.Bold | FontStyle.Italic);
                PDFConverter.Save();
            }
            string fonts = Run("pdffonts", "\"" + file + "\"");
            string info = Run("pdfinfo", "\"" + file + "\"");
            File.Delete(file);

            Assert.Contains("Liberation Serif,BoldItalic", fonts);
            // The page was asked for as 100 pt wide, yet pdfinfo reports 200, so a side below 200
            // points is raised to 200.
            Assert.Matches(@"Page size: +200 x 300 pts", info);
        }

        /// <summary>
        /// The top of the word "Body" in a document with the given footer images.
        /// </summary>
        private static double BodyTop(int footerImages)
        {
            // Builds a one-line header, then a footer of the given number of thin images followed
            // by a page-number text, and writes one word of body text.
            string file = NewFile();
            PdfHFElement[] header = { new PdfHFElement { IsText = true, Text = "Head" } };
            PdfHFElement[] footer = new PdfHFElement[footerImages + 1];
            for (int i = 0; i < footerImages; i++)
            {
                footer[i] = new PdfHFElement { Image = new Bitmap(400, 8), ImageHeightPercent = 1 };
            }
            footer[footerImages] = new PdfHFElement { IsText = true, Text = "Foot (*)" };
            lock (PDFConverter.Locker)
            {
                PDFConverter.Create(file, header, footer);
                PDFConverter.AddText("Body", 10, FontStyle.Regular);
                PDFConverter.Save();
            }
            string words = Run("pdftotext", "-bbox \"" + file + "\" -");
            File.Delete(file);
            // Checks that the footer text was written, with "(*)" replaced by the page number 1.
            Assert.Matches(@">Foot<[^>]*>\s*<[^>]*>1<", words);
            return double.Parse(Regex.Match(words, "yMin=\"([0-9.]+)\"[^>]*>Body<").Groups[1].Value, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void FooterImagesStayInTheFooter()
        {
            // An equal top for the body with and without footer images means the images take no
            // room from the body.
            Assert.Equal(BodyTop(0), BodyTop(2));
        }
    }
}
