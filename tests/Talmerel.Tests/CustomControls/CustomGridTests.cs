/*
 * Checks CustomGrid colouring, painting and resizing, and two CustomGridCell behaviours: MAC text
 * casing and child layout after a removal.
 */
using System.Drawing;
using CustomControls;
using Xunit;

namespace Talmerel.Tests.CustomControls
{
    public class CustomGridTests
    {
        [Fact]
        public void RowAndColumnColoursColourEveryCellOfTheirLineAndArePainted()
        {
            CustomGrid grid = new CustomGrid();
            // The pixel probes below assume 300 by 66 split into three columns of 100 and three
            // rows of 22, so (50, 33) falls in row 1, column 0.
            grid.SetBounds(0, 0, 300, 66);
            grid.ColumnsCount = 3;
            grid.RowsCount = 3;

            // Colours are set with the NoRefresh setters, and the later DrawToBitmap paints them.
            grid.SetRowBackColorNoRefresh(1, Color.Red);
            grid.SetColumnBackColorNoRefresh(2, Color.Blue);

            for (int c = 0; c < 3; c++)
            {
                // The column colour is set after the row colour, and it is what the crossing cell
                // (1, 2) shows.
                Assert.Equal(c == 2 ? Color.Blue : Color.Red, grid[1, c].BackColor);
                Assert.Equal(c == 2 ? Color.Blue : Color.White, grid[0, c].BackColor);
            }
            using (Bitmap bitmap = new Bitmap(300, 66))
            {
                grid.DrawToBitmap(bitmap, new Rectangle(0, 0, 300, 66));
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(50, 33).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(250, 10).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(50, 10).ToArgb());
            }
            grid.Dispose();
        }

        [Fact]
        public void ResizingKeepsTheCellsThatRemain()
        {
            using (CustomGrid grid = new CustomGrid())
            {
                grid.ColumnsCount = 2;
                grid.RowsCount = 2;
                grid[0, 1].Text = "first row";
                grid[1, 1].Text = "second row";

                // Dropping to one row and back discards row 1's text, while row 0 keeps its text
                // and the new column 2 starts empty.
                grid.ColumnsCount = 3;
                grid.RowsCount = 1;
                grid.RowsCount = 2;

                Assert.Equal("first row", grid[0, 1].Text);
                Assert.Equal("", grid[1, 1].Text);
                Assert.Equal("", grid[0, 2].Text);
            }
        }

        [Fact]
        public void MacCellKeepsLowerCaseHexDigits()
        {
            CustomGridCell cell = new CustomGridCell();
            cell.Style = CellStyles.MACInput;
            cell.Text = "0a-1b-2c-3d-4e-ff";
            Assert.Equal("0A-1B-2C-3D-4E-FF", cell.Text);
        }

        [Fact]
        public void RemovingAFixedWidthChildLeavesTheOthersLaidOut()
        {
            CustomGridCell parent = new CustomGridCell();
            parent.Style = CellStyles.Parent;
            parent.Width = 100;
            parent.ChildCell.FixWidth = true;
            // With FixWidth the two children take 40 and 60 of the 100; after the second is
            // removed, the first must take the whole 100.
            parent.ChildCell.Widths = new int[] { 40, 60 };
            CustomGridCell first = new CustomGridCell();
            CustomGridCell second = new CustomGridCell();
            parent.ChildCell.Add(first);
            parent.ChildCell.Add(second);

            parent.ChildCell.Remove(second);

            Assert.Equal(1, parent.ChildCell.Count);
            Assert.Equal(100, first.Width);
        }
    }
}
