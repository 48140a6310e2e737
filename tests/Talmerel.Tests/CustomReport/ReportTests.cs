/*
 * Writes a report built by ReportViewTests.MakeReport(2), with file info, an attachment and a DPI
 * added, to a temp file. It then reads it into a new Report and checks that the sizes, footer and
 * body elements come back.
 */
using System.Drawing;
using System.IO;
using CustomReport;
using Xunit;

namespace Talmerel.Tests.CustomReport
{
    public class ReportTests
    {
        [Fact]
        public void WriteThenReadGivesBackTheReport()
        {
            string file = Path.GetTempFileName();
            Report report = ReportViewTests.MakeReport(2);
            report.FileInfo = "Weekly";
            report.Accessory.Add("attachment");
            report.DpiX = 120;
            report.Write(file);

            Report read = new Report();
            read.Read(file);
            // GetFileInfo and GetAccessory read straight from the file, so they run before it is
            // deleted; the later checks use the Report already read.
            Assert.Equal("Weekly", Report.GetFileInfo(file));
            Assert.Equal("attachment", Report.GetAccessory(file)[0]);
            File.Delete(file);

            Assert.Equal(new[] { 600, 800, 50, 40 }, new[] { read.PageWidth, read.PageHeight, read.HeaderHeight, read.FooterHeight });
            Assert.Equal(120f, read.DpiX);
            Assert.Equal("Page (*)", read.GetFooterDocument()[0].GetText());
            ReportDocument body = read.GetDocument();
            // Five body elements are expected and the first four are checked: a red title with
            // outline 1, a text, a table and a page break.
            Assert.Equal(5, body.Count);
            Assert.Equal(DocElementType.ColorTitle, body[0].Type);
            Assert.Equal(Color.Red.ToArgb(), body[0].Color.ToArgb());
            Assert.Equal(1, body[0].OutlineID);
            Assert.Equal("First text", body[1].GetText());
            Assert.Equal("row 1", body[2].GetTable().Rows[1][0]);
            Assert.Equal(DocElementType.NewPage, body[3].Type);
        }
    }
}
