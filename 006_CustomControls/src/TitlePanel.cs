/*
 * Paints a clickable header panel showing a title, an optional description beneath it, an optional
 * separator line beside the title and an optional image docked to one side. Every appearance
 * property stores its value and invalidates, and OnPaint rebuilds the whole picture from those
 * fields on each paint. A private _hover flag switches painting between a flat background and a
 * rounded, shadowed gradient box. OnMouseEnter sets it, and mouse leave, focus leave, hiding and
 * clicking clear it. OnPaint works in three passes: background, then image, whose dock sets the
 * text area, then text laid out according to which of line and description are shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace CustomControls
{
    [DefaultProperty("Title")]
    public class TitlePanel : Control
    {
        /// <summary>
        /// Hides Control.DefaultFont with a bold Arial shared by every instance, which the
        /// constructor assigns as Font.
        /// </summary>
        private static readonly Font DefaultFont = new Font("Arial", 8.5f, FontStyle.Bold);

        public TitlePanel()
        {
            SetStyle(ControlStyles.UserPaint
                   | ControlStyles.ResizeRedraw
                   | ControlStyles.SupportsTransparentBackColor
                   | ControlStyles.AllPaintingInWmPaint
                   | ControlStyles.OptimizedDoubleBuffer, true);

            _descriptionFont = new Font("Arial", 8.5f, FontStyle.Regular);
            Font = DefaultFont;
            _descriptionVisible= true;
            _hoverColor = Color.FromArgb(220, 236, 249);
            _hoverBorderColor = Color.FromArgb(148, 201, 254);
            _normalColor = Color.White;
            _imageDock = ImageDock.Left;
            _imageVisible = true;
            _lineColor = Color.FromArgb(43, 139, 245);
            _lineVisible = true;
            // The title brush uses ForeColor, so by default the title is drawn in the line colour.
            ForeColor = _lineColor;
            _descriptionColor = Color.Black;
            // The image is drawn into a 50 x 50 box by default, scaled to it whatever its own
            // size.
            _imageHeight = 50;
            _imageWidth = 50;
        }

        #region Properties

        [Description("The description of the panel")]
        [Category("Appearance")]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                // Like every setter here, this only stores and invalidates, and the next OnPaint
                // reads the field.
                _description = value;
                Invalidate();
            }
        }

        [Description("The font of the description")]
        [Category("Appearance")]
        public Font DescriptionFont
        {
            get
            {
                return _descriptionFont;
            }
            set
            {
                _descriptionFont = value;
                Invalidate();
            }
        }

        [DefaultValue(true)]
        [Category("Appearance")]
        [Description("Indicates whether the description is visible")]
        public bool DescriptionVisible
        {
            get
            {
                return _descriptionVisible;
            }
            set
            {
                _descriptionVisible = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [Description("The color of the description")]
        public Color DescriptionColor
        {
            get
            {
                return _descriptionColor;
            }
            set
            {
                _descriptionColor = value;
                Invalidate();
            }
        }

        [Description("The backgroundcolor of the mouse enter state")]
        [Category("Appearance")]
        public Color HoverColor
        {
            get
            {
                return _hoverColor;
            }
            set
            {
                _hoverColor = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [Description("The bordercolor of the mouse enter state")]
        public Color HoverBorderColor
        {
            get
            {
                return _hoverBorderColor;
            }
            set
            {
                _hoverBorderColor = value;
                Invalidate();
            }
        }

        [Description("The backgroundcolor of the mouse leave state")]
        [Category("Appearance")]
        public Color NormalColor
        {
            get
            {
                return _normalColor;
            }
            set
            {
                _normalColor = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [Description("The image of the panel")]
        public Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                // The panel keeps the caller's reference and never disposes the image.
                _image = value;
                Invalidate();
            }
        }

        [Description("The image location")]
        [Category("Appearance")]
        public ImageDock ImageDock
        {
            get
            {
                return _imageDock;
            }
            set
            {
                _imageDock = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [Description("Indicates whether the image is visible")]
        public bool ImageVisible
        {
            get
            {
                return _imageVisible;
            }
            set
            {
                _imageVisible = value;
                Invalidate();
            }
        }

        [Description("The color of the separate line")]
        [Category("Appearance")]
        public Color LineColor
        {
            get
            {
                return _lineColor;
            }
            set
            {
                _lineColor = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [Description("Indicates whether the separate line is visible")]
        public bool LineVisible
        {
            get
            {
                return _lineVisible;
            }
            set
            {
                _lineVisible = value;
                Invalidate();
            }
        }

        public String Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Width of the box the image is stretched into, clamped to the panel's drawing area in
        /// OnPaint.
        /// </summary>
        public int ImageWidth
        {
            get
            {
                return _imageWidth;
            }
            set
            {
                _imageWidth = value;
                Invalidate();
            }
        }

        public int ImageHeight
        {
            get
            {
                return _imageHeight;
            }
            set
            {
                _imageHeight = value;
                Invalidate();
            }
        }

        [Browsable(false)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            // Assignments to Text are discarded, since the panel shows Title instead, and Text is
            // hidden from the property grid.
            set
            {
            }
        }

        [Browsable(false)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            // Painting fills with NormalColor or HoverColor. In the hover state, pixels outside
            // the rounded box keep whatever was painted before OnPaint.
            set
            {
                base.BackColor = value;
            }
        }
        #endregion

        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics g = pe.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            // Five pixels are reserved at the right and bottom: the hover shadow is offset by 4.5,
            // and in the normal state the content is shifted by 5.
            int width = Width - 5;
            int height = Height - 5;
            int locationX = 0;
            int locationY = 0;
            int drawWidth = width;
            int drawHeight = height;
            // The image box is clamped to the area. Example: ImageWidth 50 on a 40-wide control
            // (width 35) draws 35 wide.
            int imageWidth = _imageWidth > width ? width : _imageWidth;
            int imageHeight = _imageHeight > height ? height : _imageHeight;

            #region Hover
            if (_hover)
            {
                using (GraphicsPath path = new GraphicsPath())
                {
                    // A rounded rectangle with 10 px corner arcs (5 px radius) joined by straight
                    // edges, keeping one pixel off the far edges so the outline stays inside the
                    // area.
                    if (width >= 10 && height >= 10)
                    {
                        path.AddArc(0, 0, 10, 10, 180, 90);
                        path.AddLine(5, 0, width - 6, 0);
                        path.AddArc(width - 11, 0, 10, 10, -90, 90);
                        path.AddLine(width - 1, 5, width - 1, height - 6);
                        path.AddArc(width - 11, height - 11, 10, 10, 0, 90);
                        path.AddLine(width - 6, height - 1, 5, height - 1);
                        path.AddArc(0, height - 11, 10, 10, 90, 90);
                        path.AddLine(0, height - 6, 0, 5);
                    }
                    else if (width < 10 && height < 10)
                    {
                        // Too small on both axes for corner arcs, so the box becomes an ellipse.
                        path.AddEllipse(0, 0, width, height - 1);
                    }
                    else if (width < 10)
                    {
                        // Narrow area: a vertical capsule whose ends are half-circle arcs of
                        // diameter width.
                        path.AddArc(0, 0, width, width, 180, 180);
                        path.AddArc(0, height - width - 1, width, width, 0, 180);
                        path.AddLine(0, width / 2, 0, height - width / 2 - 1);
                        path.AddLine(width - 1, width / 2, width - 1, height - width / 2 - 1);
                    }
                    else if (height < 10)
                    {
                        // Short area: a horizontal capsule whose ends are half-circle arcs of
                        // diameter height.
                        path.AddArc(0, 0, height, height, 90, 180);
                        path.AddArc(width - height / 2 - 1, 0, height, height, -90, 180);
                        path.AddLine(height / 2, 0, width - height / 2 - 1, 0);
                        path.AddLine(height / 2, height - 1, width - height / 2 - 1, height - 1);
                    }

                    #region shadow
                    using (GraphicsPath shadowPath = new GraphicsPath())
                    {
                        // The shadow is the same outline moved 4.5 px right and down and painted
                        // first, so the box drawn over it leaves only its lower and right rims
                        // visible.
                        shadowPath.AddPath(path, false);
                        Matrix translateScale = new Matrix();
                        translateScale.Translate(4.5f, 4.5f);
                        shadowPath.Transform(translateScale);
                        using (SolidBrush shadowBrush = new SolidBrush(Color.FromArgb(125, Color.LightGray)))
                        {
                            g.FillPath(shadowBrush, shadowPath);
                        }

                        using (PathGradientBrush pgb = new PathGradientBrush(shadowPath))
                        {
                            ColorBlend blend = new ColorBlend();
                            blend.Colors = new Color[]
                {
                       Color.Transparent,
                       Color.FromArgb(180, Color.DimGray),
                       Color.FromArgb(180, Color.DimGray),
                };
                            // For a PathGradientBrush, position 0 is the outline and 1 the centre,
                            // so the shadow fades from transparent at its edge to dim gray within
                            // the outer tenth.
                            blend.Positions = new float[3] { 0f, 0.1f, 1f };
                            pgb.InterpolationColors = blend;
                            g.FillPath(pgb, shadowPath);
                        }
                    }
                    #endregion

                    // Horizontal gradient from HoverColor on the left to HoverColor lightened
                    // three times on the right, then outlined with HoverBorderColor.
                    using (LinearGradientBrush bkgBrush = new LinearGradientBrush(new Rectangle(0, 0, width, height),
                        _hoverColor, ControlPaint.LightLight(ControlPaint.LightLight(ControlPaint.LightLight(_hoverColor))), LinearGradientMode.Horizontal))
                    {
                        g.FillPath(bkgBrush, path);
                        using (Pen pen = new Pen(_hoverBorderColor))
                        {
                            g.DrawPath(pen, path);
                        }
                    }
                }
            }
            else
            {
                // Only the normal state clears. Its translation moves image and text 5 px right
                // and down, so they shift up and left when the hover box appears.
                g.Clear(_normalColor);
                g.TranslateTransform(5, 5);
            }
            #endregion

            #region Image
            if (_imageVisible && _image != null)
            {
                using (ImageAttributes ia = new ImageAttributes())
                {
                    // The top-left pixel becomes the colour key, and every pixel of exactly that
                    // colour is skipped when drawing. It is read through a Bitmap copy because
                    // GetPixel exists only on Bitmap, and if that fails Transparent is used.
                    Color imgColor;
                    try
                    {
                        using (Bitmap tmp = new Bitmap(_image))
                        {
                            imgColor = tmp.GetPixel(0, 0);
                        }
                    }
                    catch
                    {
                        imgColor = Color.Transparent;
                    }
                    ia.SetColorKey(imgColor, imgColor);

                    // Each dock draws the image scaled into its box and narrows the text area.
                    // Example for Left: width 195 and image width 50 give text from x 53, 142
                    // wide.
                    switch (_imageDock)
                    {
                        case ImageDock.Left:
                            int py = (height - imageHeight) / 2;
                            g.DrawImage(_image, new Rectangle(0, py, imageWidth, imageHeight), 0, 0, _image.Width, _image.Height, GraphicsUnit.Pixel, ia);
                            locationX = imageWidth + 3;
                            drawWidth = width - imageWidth - 3;
                            drawHeight = height;
                            break;
                        case ImageDock.Right:
                            // Right leaves locationX at 0, and only the text width shrinks.
                            py = (height - imageHeight) / 2;
                            g.DrawImage(_image, new Rectangle(width - imageWidth, py, imageWidth, imageHeight), 0, 0, _image.Width, _image.Height, GraphicsUnit.Pixel, ia);
                            drawWidth = width - imageWidth - 3;
                            drawHeight = height;
                            break;
                        case ImageDock.Top:
                            int px = (width - imageWidth) / 2;
                            g.DrawImage(_image, new Rectangle(px, 0, imageWidth, imageHeight), 0, 0, _image.Width, _image.Height, GraphicsUnit.Pixel, ia);
                            // Top moves the text area below the image, whereas Bottom leaves it at
                            // the top.
                            locationY = imageHeight;
                            drawWidth = width;
                            drawHeight = height - imageHeight;
                            break;
                        case ImageDock.Bottom:
                            px = (width - imageWidth) / 2;
                            g.DrawImage(_image, new Rectangle(px, height - imageHeight, imageWidth, imageHeight), 0, 0, _image.Width, _image.Height, GraphicsUnit.Pixel, ia);
                            drawWidth = width;
                            drawHeight = height - imageHeight;
                            break;
                        // Any other dock value is laid out like Left.
                        default:
                            py = (height - imageHeight) / 2;
                            g.DrawImage(_image, new Rectangle(0, py, imageWidth, imageHeight), 0, 0, _image.Width, _image.Height, GraphicsUnit.Pixel, ia);
                            locationX = imageWidth + 3;
                            drawWidth = width - imageWidth - 3;
                            drawHeight = height;
                            break;
                    }
                }
            }
            else
            {
                // Without an image the text starts 3 px in, while drawWidth keeps the full width.
                locationX = 3;
            }
            #endregion

            #region Content
            // The separator line below is drawn without anti-aliasing.
            g.SmoothingMode = SmoothingMode.Default;
            // LineLimit shows only whole lines in each layout box, and the ellipsis marks text cut
            // off at its end.
            using (StringFormat sf = new StringFormat(StringFormatFlags.LineLimit))
            {
                sf.Trimming = StringTrimming.EllipsisCharacter;
                // Top and bottom docks centre the text, since the image sits above or below it
                // rather than beside it.
                if (_imageDock == ImageDock.Bottom || _imageDock == ImageDock.Top)
                {
                    sf.Alignment = StringAlignment.Center;
                }
                if (_lineVisible && _descriptionVisible)
                {
                    SizeF sfTitle = g.MeasureString(_title, Font, drawWidth);
                    float titleHeight = sfTitle.Height;
                    // Block height is the wrapped title, a 5 px gap and the description wrapped to
                    // drawWidth - 5, the width it gets beside a side image. Example: title 14 and
                    // description 28 give 47, centred in 100 from y 26.5 plus locationY.
                    float drawContentHeight = titleHeight + g.MeasureString(_description, _descriptionFont, drawWidth - 5).Height + 5;
                    float drawY = locationY + (drawHeight - drawContentHeight)/2;
                    // A negative start is clamped to 0 so the block never begins above the
                    // control.
                    if (drawY < 0)
                    {
                        drawY = 0;
                    }
                    if (drawContentHeight > drawHeight)
                    {
                        drawContentHeight = drawHeight;
                    }

                    using (Brush brush = new SolidBrush(ForeColor))
                    {
                        // The title box is exactly one measured title tall, so with LineLimit only
                        // the lines measured above are drawn.
                        g.DrawString(_title, Font, brush, new RectangleF(locationX, drawY, drawWidth, titleHeight), sf);
                    }

                    // The line starts 3 px after the end of the title's single line (centred
                    // above or below an image) and stops 5 px short of the right edge of the area.
                    float titleWidth = g.MeasureString(_title, Font).Width;
                    float lineX = locationX + (sf.Alignment == StringAlignment.Center ? (drawWidth + titleWidth) / 2 : titleWidth) + 3;
                    // The line runs through the middle of the title box. Example: centred,
                    // drawWidth 200 and titleWidth 60 put the title at 70 to 130 and start the
                    // line at 133.
                    float lineY = drawY + titleHeight/2;
                    using (Pen pen = new Pen(_lineColor, 1))
                    {
                        g.DrawLine(pen, lineX, lineY, locationX + drawWidth - 5, lineY);
                    }

                    using (Brush brush = new SolidBrush(_descriptionColor))
                    {
                        // Top and bottom docks give the description the full width, and side docks
                        // indent it 5 px under the title.
                        if (_imageDock == ImageDock.Bottom || _imageDock == ImageDock.Top)
                        {
                            g.DrawString(_description, _descriptionFont, brush, new RectangleF(locationX, drawY + titleHeight + 5, drawWidth, drawHeight), sf);
                        }
                        else
                        {
                            g.DrawString(_description, _descriptionFont, brush, new RectangleF(locationX + 5, drawY + titleHeight + 5, drawWidth - 5, drawHeight), sf);
                        }
                    }
                }
                else if (_lineVisible)
                {
                    SizeF sfTitle = g.MeasureString(_title, Font, drawWidth);
                    float titleHeight = sfTitle.Height;
                    // Same centring with the title alone. titleHeight is then capped at drawHeight
                    // so the title box never exceeds the area.
                    float drawY = locationY + (drawHeight - titleHeight) / 2;
                    if (drawY < 0)
                    {
                        drawY = 0;
                    }
                    if (titleHeight > drawHeight)
                    {
                        titleHeight = drawHeight;
                    }

                    using (Brush brush = new SolidBrush(ForeColor))
                    {
                        g.DrawString(_title, Font, brush, new RectangleF(locationX, drawY, drawWidth, titleHeight), sf);
                    }

                    float titleWidth = g.MeasureString(_title, Font).Width;
                    // The gap after the title here is 6 px, against 3 px when the description is
                    // also shown.
                    float lineX = locationX + (sf.Alignment == StringAlignment.Center ? (drawWidth + titleWidth) / 2 : titleWidth) + 6;
                    float lineY = drawY + titleHeight / 2;
                    using (Pen pen = new Pen(_lineColor, 1))
                    {
                        g.DrawLine(pen, lineX, lineY, locationX + drawWidth - 5, lineY);
                    }
                }
                else if (_descriptionVisible)
                {
                    // Same layout as the first branch, without the separator line.
                    SizeF sfTitle = g.MeasureString(_title, Font, drawWidth);
                    float titleHeight = sfTitle.Height;
                    float drawContentHeight = titleHeight + g.MeasureString(_description, _descriptionFont, drawWidth - 5).Height + 5;
                    float drawY = locationY + (drawHeight - drawContentHeight) / 2;
                    if (drawY < 0)
                    {
                        drawY = 0;
                    }
                    if (drawContentHeight > drawHeight)
                    {
                        drawContentHeight = drawHeight;
                    }

                    using (Brush brush = new SolidBrush(ForeColor))
                    {
                        g.DrawString(_title, Font, brush, new RectangleF(locationX, drawY, drawWidth, titleHeight), sf);
                    }

                    using (Brush brush = new SolidBrush(_descriptionColor))
                    {
                        if (_imageDock == ImageDock.Bottom || _imageDock == ImageDock.Top)
                        {
                            g.DrawString(_description, _descriptionFont, brush, new RectangleF(locationX, drawY + titleHeight + 5, drawWidth, drawHeight), sf);
                        }
                        else
                        {
                            g.DrawString(_description, _descriptionFont, brush, new RectangleF(locationX + 5, drawY + titleHeight + 5, drawWidth - 5, drawHeight), sf);
                        }
                    }
                }
                else
                {
                    // Title only, vertically centred in the text area.
                    float titleHeight = g.MeasureString(_title, Font, drawWidth).Height;
                    float drawY = locationY + (drawHeight - titleHeight) / 2;
                    if (drawY < 0)
                    {
                        drawY = 0;
                    }
                    if (titleHeight > drawHeight)
                    {
                        titleHeight = drawHeight;
                    }

                    using (Brush brush = new SolidBrush(ForeColor))
                    {
                        g.DrawString(_title, Font, brush, new RectangleF(locationX, drawY, drawWidth, titleHeight), sf);
                    }
                }
                sf.Dispose();
            #endregion

                // Paint subscribers run after this drawing on the same Graphics, so they draw on
                // top and, in the normal state, still under the 5 px translation.
                base.OnPaint(pe);
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Hover look and hand cursor on entry, which each handler below drops again.
            _hover = true;
            Cursor = Cursors.Hand;
            Invalidate();

            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _hover = false;
            Cursor = Cursors.Default;
            Invalidate();

            base.OnMouseLeave(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            // Focus leaving also ends the hover look, even while the pointer is still over the
            // panel.
            _hover = false;
            Cursor = Cursors.Default;
            Invalidate();

            base.OnLeave(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (!Visible)
            {
                // Hiding clears hover, so the panel shows the normal look when it is shown again.
                _hover = false;
                Cursor = Cursors.Default;
                Invalidate();
            }

            base.OnVisibleChanged(e);
        }

        protected override void OnClick(EventArgs e)
        {
            // A click drops the hover look, which returns only after the pointer leaves and enters
            // again.
            _hover = false;
            Cursor = Cursors.Default;
            Invalidate();

            base.OnClick(e);
        }

        private string _description;
        private Font _descriptionFont;
        private Color _descriptionColor;
        private bool _descriptionVisible;
        private Image _image;
        private ImageDock _imageDock;
        private Boolean _imageVisible;
        private int _imageWidth;
        private int _imageHeight;
        private string _title;
        private Color _lineColor;
        private bool _lineVisible;
        private Color _normalColor;
        private Color _hoverColor;
        private Color _hoverBorderColor;

        /// <summary>
        /// Written only by the mouse, focus, visibility and click handlers, and read by OnPaint to
        /// pick the hover or normal background.
        /// </summary>
        private bool _hover;
    }
}
