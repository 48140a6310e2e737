/*
 * Paints a panel with an optional caption line at the top and, below it, a rounded body filled
 * with GroupColor and outlined in ForeColor. OnPaint measures the caption with TextRenderer to
 * decide where the body starts, then picks a path shape according to how much room is left. The
 * Caption and GroupColor setters raise their change events and invalidate. Resizing also
 * invalidates, so the outline follows the control's size.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace CustomControls
{
    /// <summary>
    /// 带有标题的容器
    /// </summary>
    [DefaultProperty("Caption"), DefaultEvent("CaptionChanged")]
    public class GroupPanel : Panel
    {
        /// <summary>
        /// 容器标签
        /// </summary>
        private string _caption;
        /// <summary>
        /// 容器颜色
        /// </summary>
        private System.Drawing.Color _groupColor;

        /// <summary>
        /// 初始化
        /// </summary>
        public GroupPanel()
            : base()
        {
            base.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            _groupColor = System.Drawing.Color.White;
        }

        /// <summary>
        /// 容器标签
        /// </summary>
        [Description("The caption of the panel")]
        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                // CaptionChanged is raised on every assignment, even when the text is unchanged.
                _caption = value;
                if (_captionchanged != null)
                {
                    _captionchanged(this, new EventArgs());
                }
                base.Invalidate();
            }
        }
        /// <summary>
        /// 文本
        /// </summary>
        [Browsable(false)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            // Writes are discarded; Caption holds the header text.
            set
            {
            }
        }
        /// <summary>
        /// 标题的高度
        /// </summary>
        public int HeadHeight
        {
            get
            {
                // Measured caption height plus 6, one pixel more than the offset OnPaint leaves;
                // it is measured even when the caption is empty, whereas OnPaint then uses 0.
                return TextRenderer.MeasureText(_caption, Font).Height + 6;
            }
        }
        /// <summary>
        /// 容器颜色
        /// </summary>
        public System.Drawing.Color GroupColor
        {
            get
            {
                return _groupColor;
            }
            set
            {
                _groupColor = value;
                if (_groupcolorchanged != null)
                {
                    _groupcolorchanged(this, new EventArgs());
                }
                this.Invalidate();
            }
        }
        /// <summary>
        /// 重载绘制函数
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            pe.Graphics.Clear(BackColor);

            int headHeight = 0;
            if (_caption != null && _caption.Length > 0)
            {
                // The caption is drawn in a band of its measured height and trimmed with an
                // ellipsis if wider than the panel; the body starts 5 pixels below that band. A
                // null or empty caption lets the body start at the top.
                headHeight = TextRenderer.MeasureText(_caption, Font).Height;
                using (System.Drawing.Brush fontBrush = new SolidBrush(ForeColor))
                {
                    using (System.Drawing.StringFormat fmt2 = new System.Drawing.StringFormat(StringFormatFlags.LineLimit))
                    {
                        fmt2.Trimming = StringTrimming.EllipsisCharacter;
                        pe.Graphics.DrawString(_caption, Font, fontBrush, new System.Drawing.RectangleF(0, 0, Width, headHeight), fmt2);
                    }

                }
                headHeight += 5;
            }

            int my = Height;
            int mx = Width;

            using (GraphicsPath gp = new GraphicsPath())
            {
                if (mx >= 6 && my >= 6 + headHeight)
                {
                    // In the normal case, 6-pixel corner arcs (radius 3) are joined by straight
                    // edges around the area from headHeight to the bottom. Width 200, height 100
                    // and a 15-pixel caption put the body's top edge at y 20 and its right edge at
                    // x 199.
                    gp.AddArc(0, headHeight, 6, 6, 180, 90);
                    gp.AddLine(3, headHeight, mx - 4, headHeight);
                    gp.AddArc(mx - 7, headHeight, 6, 6, -90, 90);
                    gp.AddLine(mx - 1, headHeight + 3, mx - 1, my - 4);
                    gp.AddArc(mx - 7, my - 7, 6, 6, 0, 90);
                    gp.AddLine(mx - 4, my - 1, 3, my - 1);
                    gp.AddArc(0, my - 7, 6, 6, 90, 90);
                    gp.AddLine(0, my - 4, 0, headHeight + 3);
                }
                else if (mx < 6 && my < 6 + headHeight)
                {
                    // When the control is too narrow and too short for corner arcs, the body
                    // becomes an ellipse.
                    gp.AddEllipse(0, headHeight, mx, my - headHeight - 1);
                }
                else if (mx < 6)
                {
                    // When the control is only too narrow, semicircles as wide as the control cap
                    // the top and bottom, joined by vertical sides.
                    gp.AddArc(0, headHeight, mx, mx, 180, 180);
                    gp.AddArc(0, my - mx - 1, mx, mx, 0, 180);
                    gp.AddLine(0, headHeight + mx / 2, 0, my - mx / 2 - 1);
                    gp.AddLine(mx - 1, headHeight + mx / 2, mx - 1, my - mx / 2 - 1);
                }
                else
                {
                    // When the control is only too short, semicircles of diameter my close the
                    // left and right ends, joined by horizontal edges.
                    gp.AddArc(0, headHeight, my, my, 90, 180);
                    gp.AddArc(mx - my / 2 - 1, headHeight, my, my, -90, 180);
                    gp.AddLine(my / 2, headHeight, mx - my / 2 - 1, headHeight);
                    gp.AddLine(my / 2, my - 1, mx - my / 2 - 1, my - 1);
                }
                using (Brush fillBrush = new SolidBrush(_groupColor))
                {
                    // The path is filled first and outlined afterwards, so the border stays
                    // visible over the fill.
                    pe.Graphics.FillPath(fillBrush, gp);
                }
                using (Pen borderPen = new Pen(ForeColor))
                {
                    pe.Graphics.DrawPath(borderPen, gp);
                }
            }
            base.OnPaint(pe);
        }
        /// <summary>
        /// 当大小变化时触发重绘
        /// </summary>
        /// <param name="eventargs"></param>
        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            // Invalidates after the base handling so the rounded outline is repainted at the new
            // size.
            this.Invalidate();
        }
        private event EventHandler _captionchanged;
        private event EventHandler _groupcolorchanged;
        /// <summary>
        /// Caption发生变化是
        /// </summary>
        [Description("Event raise when the caption of the panel has been changed.")]
        [Category("Property Changed")]
        public event EventHandler CaptionChanged
        {
            // The public event forwards to the private backing event that the Caption setter
            // raises.
            add { _captionchanged += value; }
            remove { _captionchanged -= value; }
        }
        /// <summary>
        /// 群组颜色发生变化时
        /// </summary>
        [Category("Property Changed"), Description("Event raise when the color of the group's background has been changed.")]
        public event EventHandler GroupColorChanged
        {
            add { _groupcolorchanged += value; }
            remove { _groupcolorchanged -= value; }
        }
    }
}
