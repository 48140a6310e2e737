/*
 * Paints a status panel into a given rectangle of a caller's Graphics, under a clip that is put
 * back afterwards. It draws the background, the border, a bold title and a rule, then lays the
 * items out in columns of equal row count that fill from left to right. SetColor and SetStatusText
 * only change what later Draw calls use.
 */
using System;
using System.Drawing;

namespace Talmerel.MainFrame
{
    /// <summary>
    /// Draws the status area: a framed box with the status text as its title, and below it each
    /// item's text and value, one item a row, in as many columns as the box needs.
    /// </summary>
    public class RVStatusViewPaint : IStatusViewPaint
    {
        #region fields
        private const int Margin = 8;
        private const int ColumnGap = 24;
        private Color _foreColor = Color.FromArgb(2, 104, 204);
        private Color _backColor = Color.FromArgb(235, 245, 255);
        private string _statusText = "Status";
        #endregion

        #region methods
        public void SetStatusText(string text)
        {
            _statusText = text;
        }

        #region IStatusViewPaint
        public void SetColor(Color foreColor, Color backColor)
        {
            _foreColor = foreColor;
            _backColor = backColor;
        }

        public void Draw(Graphics g, int x, int y, int width, int height, Font font, StatusCollection status)
        {
            if ((width <= 0) || (height <= 0))
            {
                return;
            }
            // The box is one pixel smaller because DrawRectangle covers width+1 by height+1
            // pixels. This keeps the right and bottom edges inside the area.
            Rectangle box = new Rectangle(x, y, width - 1, height - 1);
            // Graphics.Clip returns a copy, so the saved region can be restored at the end and
            // then disposed.
            Region oldClip = g.Clip;
            g.SetClip(new Rectangle(x, y, width, height));
            using (SolidBrush back = new SolidBrush(_backColor))
            using (SolidBrush fore = new SolidBrush(_foreColor))
            using (Pen border = new Pen(_foreColor))
            using (Font titleFont = new Font(font, FontStyle.Bold))
            {
                g.FillRectangle(back, box);
                g.DrawRectangle(border, box);
                g.DrawString(_statusText ?? string.Empty, titleFont, fore, x + Margin, y + Margin / 2);

                // A row is the font height plus 4 pixels. Items start 4 pixels below the bold
                // title, and the rule lies 2 pixels above them.
                int lineHeight = font.Height + 4;
                int top = y + Margin / 2 + titleFont.Height + 4;
                g.DrawLine(border, x + Margin, top - 2, x + width - Margin, top - 2);
                // With y=0, height=100, top=30 and lineHeight=18, a column holds (100-4-30)/18 = 3
                // rows. The count is at least 1, so a box too short for any row still draws one
                // row per column, clipped.
                int rows = Math.Max(1, (y + height - Margin / 2 - top) / lineHeight);

                StatusCollection.StatusItem[] items = status.GetItems();
                int left = x + Margin;
                // Each pass fills one column. With 7 items and 3 rows, the columns hold items 0-2,
                // 3-5 and 6.
                for (int first = 0; first < items.Length; first += rows)
                {
                    int last = Math.Min(items.Length, first + rows);
                    // The values of a column line up after its widest item text.
                    float textWidth = 0;
                    float valueWidth = 0;
                    for (int i = first; i < last; i++)
                    {
                        textWidth = Math.Max(textWidth, g.MeasureString(items[i].ItemText ?? string.Empty, font).Width);
                        // Values are drawn in the bold font, so their widths are measured in it.
                        valueWidth = Math.Max(valueWidth, g.MeasureString(items[i].ItemValue ?? string.Empty, titleFont).Width);
                    }
                    for (int i = first; i < last; i++)
                    {
                        int rowTop = top + (i - first) * lineHeight;
                        g.DrawString(items[i].ItemText ?? string.Empty, font, fore, left, rowTop);
                        g.DrawString(items[i].ItemValue ?? string.Empty, titleFont, fore, left + textWidth + Margin, rowTop);
                    }
                    // The next column starts after this column's widest text, a margin, its widest
                    // value and the gap. Columns past the right edge are clipped, not skipped.
                    left += (int)(textWidth + Margin + valueWidth) + ColumnGap;
                }
            }
            g.Clip = oldClip;
            oldClip.Dispose();
        }
        #endregion
        #endregion
    }
}
