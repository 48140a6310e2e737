/*
 * Paints a Panel as a titled box: a light grey frame in the padding, a stretched header image with
 * the title in the top padding band, and BackColor inside the padding. Title and Alignment repaint
 * when set, and padding changes are clamped so the frame and header keep room.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CustomControls
{
    public class ToolPannel : Panel
    {
        /// <summary>
        /// OnPaint clears the whole control to this color, so any padding the later fills leave
        /// uncovered shows as the border.
        /// </summary>
        private static readonly Color BorderColor = Color.FromArgb(211, 211, 211);
        private static readonly int FontOffset = 10;
        private string _title;
        private StringAlignment _alignment;
        public ToolPannel()
        {
            // ResizeRedraw is needed because every painted rectangle depends on Width and Height.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            UpdateStyles();
            _title = string.Empty;
            _alignment = StringAlignment.Center;
        }
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                Invalidate();
            }
        }
        public StringAlignment Alignment
        {
            get { return _alignment; }
            set
            {
                _alignment = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics g = pe.Graphics;
            g.Clear(BorderColor);
            // The image is stretched into the top band from (1, 1), and its source rectangle drops
            // the image's last column; with Padding.Top = 20 it covers rows 1 to 19.
            g.DrawImage(Properties.Resources.PannelTop,
                        new Rectangle(1, 1, Width - 2, Padding.Top - 1),
                        new Rectangle(0, 0,
                            Properties.Resources.PannelTop.Width - 1, Properties.Resources.PannelTop.Height),
                        GraphicsUnit.Pixel);
            using (SolidBrush br = new SolidBrush(BackColor))
            {
                g.FillRectangle(br, Padding.Left, Padding.Top,
                                Width - Padding.Horizontal, Height - Padding.Vertical);
            }
            using (Pen p = new Pen(BorderColor))
            {
                // This line overdraws the header's bottom row, just above the body fill at
                // Padding.Top; for Padding.Top = 20 it is row 19.
                g.DrawLine(p, 0, Padding.Top - 1, Width, Padding.Top - 1);
            }
            if (_title != null)
            {
                using (SolidBrush b = new SolidBrush(ForeColor))
                {
                    int stringHeight = (int)g.MeasureString(_title, Font).Height;
                    using (StringFormat format = new StringFormat())
                    {
                        format.FormatFlags = StringFormatFlags.LineLimit;
                        format.LineAlignment = StringAlignment.Center;
                        format.Alignment = _alignment;
                        format.Trimming = StringTrimming.EllipsisCharacter;
                        // The title box spans the header band, inset by FontOffset on each side:
                        // for Width = 200 it runs from x 10 to 190.
                        g.DrawString(_title, Font, b,
                                     new Rectangle(FontOffset, 0, Width - FontOffset * 2,
                                                   Padding.Top), format);
                    }
                }
            }
            base.OnPaint(pe);
        }

        protected override void OnPaddingChanged(System.EventArgs e)
        {
            int left = 1;
            int right = 1;
            int top = 20;
            int bottom = 1;
            if (Padding.Left >= 1)
            {
                left = Padding.Left;
            }
            if (Padding.Right >= 1)
            {
                right = Padding.Right;
            }
            if (Padding.Top >= 20)
            {
                top = Padding.Top;
            }
            if (Padding.Bottom >= 1)
            {
                bottom = Padding.Bottom;
            }
            // Sides below 1, or a top below 20, are raised: Padding (0, 5, 3, 0) becomes left 1,
            // top 20, right 3, bottom 1. This assignment can re-enter the method, where the
            // already-clamped values pass through unchanged.
            Padding = new Padding(left, top, right, bottom);
            Invalidate();
            base.OnPaddingChanged(e);
        }
    }
}
