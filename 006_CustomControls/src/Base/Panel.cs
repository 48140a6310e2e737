using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CustomControls.Base
{
    /// <summary>
    /// A panel with a one- or two-colour background, an optional border of its own and a caption.
    /// The gradient works like DrawBox: with MultiBackColor it runs from BackColor to BackColor2
    /// in the MultiColorMode direction, otherwise the panel is filled with BackColor.
    /// </summary>
    public class Panel : System.Windows.Forms.Panel
    {
        #region private members
        private Color _backColor2;
        private bool _multiBackColor;
        private LinearGradientMode _multiColorMode = LinearGradientMode.Vertical;
        private Color _borderColor = Color.Black;
        private int _borderWidth = 1;
        private bool _userDefinedBorder;
        private string _caption = string.Empty;
        private ContentAlignment _textAlign = ContentAlignment.MiddleCenter;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance of the <see cref="Panel"/> class.
        /// </summary>
        public Panel()
        {
            SetStyle(ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw
                | ControlStyles.SupportsTransparentBackColor
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer, true);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The second colour of the gradient, used only when MultiBackColor is set.
        /// </summary>
        [Category("Appearance")]
        [Description("The second background color of the gradient")]
        public Color BackColor2
        {
            get { return _backColor2; }
            set
            {
                _backColor2 = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Fills the background with a gradient from BackColor to BackColor2.
        /// </summary>
        [Category("Appearance")]
        [Description("Whether the background is a gradient of BackColor and BackColor2")]
        [DefaultValue(false)]
        public bool MultiBackColor
        {
            get { return _multiBackColor; }
            set
            {
                _multiBackColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The direction of the gradient.
        /// </summary>
        [Category("Appearance")]
        [Description("The direction of the background gradient")]
        [DefaultValue(LinearGradientMode.Vertical)]
        public LinearGradientMode MultiColorMode
        {
            get { return _multiColorMode; }
            set
            {
                _multiColorMode = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The colour of the border drawn when UserDefinedBorder is set.
        /// </summary>
        [Category("Appearance")]
        [Description("The color of the user defined border")]
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The width in pixels of the border drawn when UserDefinedBorder is set.
        /// </summary>
        [Category("Appearance")]
        [Description("The width of the user defined border")]
        [DefaultValue(1)]
        public int BorderWidth
        {
            get { return _borderWidth; }
            set
            {
                _borderWidth = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Draws a BorderWidth wide border in BorderColor inside the panel's edge; otherwise the
        /// panel keeps its BorderStyle.
        /// </summary>
        [Category("Appearance")]
        [Description("Whether the panel draws its own border")]
        [DefaultValue(false)]
        public bool UserDefinedBorder
        {
            get { return _userDefinedBorder; }
            set
            {
                _userDefinedBorder = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The text drawn on the panel in ForeColor.
        /// </summary>
        [Category("Appearance")]
        [Description("The caption of the panel")]
        public string Caption
        {
            get { return _caption; }
            set
            {
                _caption = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Where the caption is placed.
        /// </summary>
        [Category("Appearance")]
        [Description("The alignment of the caption")]
        [DefaultValue(ContentAlignment.MiddleCenter)]
        public ContentAlignment TextAlign
        {
            get { return _textAlign; }
            set
            {
                _textAlign = value;
                Invalidate();
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Paints the background, the caption, then the border.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rect = ClientRectangle;
            if (rect.Width <= 0 || rect.Height <= 0) return;
            if (_multiBackColor)
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(rect, BackColor, _backColor2, _multiColorMode))
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(BackColor))
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
            }
            if (!string.IsNullOrEmpty(_caption))
            {
                TextRenderer.DrawText(e.Graphics, _caption, Font, rect, ForeColor, GetTextFormat(_textAlign));
            }
            if (_userDefinedBorder && _borderWidth > 0)
            {
                // Four filled strips keep a border of any width inside the client area.
                using (SolidBrush brush = new SolidBrush(_borderColor))
                {
                    e.Graphics.FillRectangle(brush, 0, 0, rect.Width, _borderWidth);
                    e.Graphics.FillRectangle(brush, 0, rect.Height - _borderWidth, rect.Width, _borderWidth);
                    e.Graphics.FillRectangle(brush, 0, 0, _borderWidth, rect.Height);
                    e.Graphics.FillRectangle(brush, rect.Width - _borderWidth, 0, _borderWidth, rect.Height);
                }
            }
            base.OnPaint(e);
        }
        #endregion

        #region Helpers
        private static TextFormatFlags GetTextFormat(ContentAlignment align)
        {
            TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            switch (align)
            {
                case ContentAlignment.TopLeft: return flags | TextFormatFlags.Top | TextFormatFlags.Left;
                case ContentAlignment.TopCenter: return flags | TextFormatFlags.Top | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.TopRight: return flags | TextFormatFlags.Top | TextFormatFlags.Right;
                case ContentAlignment.MiddleLeft: return flags | TextFormatFlags.VerticalCenter | TextFormatFlags.Left;
                case ContentAlignment.MiddleRight: return flags | TextFormatFlags.VerticalCenter | TextFormatFlags.Right;
                case ContentAlignment.BottomLeft: return flags | TextFormatFlags.Bottom | TextFormatFlags.Left;
                case ContentAlignment.BottomCenter: return flags | TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.BottomRight: return flags | TextFormatFlags.Bottom | TextFormatFlags.Right;
                default: return flags | TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
            }
        }
        #endregion
    }
}
