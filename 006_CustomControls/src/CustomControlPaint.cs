/*
 * Static helpers paint Windows-style control glyphs and rounded rectangles onto a Graphics that
 * the caller passes in. The combo button, check box and radio button each choose an image, or a
 * set of pens and brushes, from the ButtonState. Each image is loaded from Resources on first use
 * and then kept in a static field that every caller shares for the life of the process. The
 * Rectangle overloads only unpack their argument into the x, y, width, height versions, which
 * return without drawing when either size is zero or negative. The two DrawRectangleRegion
 * overloads build the same path and differ only in who owns the brush and pen.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using CustomControls.Properties;

namespace CustomControls
{
    /// <summary>
    /// 自定义控件绘制工具类
    /// </summary>
    public sealed class CustomControlPaint
    {
        /// <summary>
        /// Image caches filled on demand, one per glyph and state. Each stays null until its draw
        /// method first needs it and is then reused instead of being read from Resources again.
        /// </summary>
        private static Image _combobutton_normal;
        private static Image _combobutton_inactive;
        private static Image _checkbox_normal;
        private static Image _checkbox_inactive;
        private static Image _checkbox_checked;
        private static Image _radiobutton_normal;
        private static Image _radiobutton_inactive;
        private static Image _radiobutton_checked;

        /// <summary>
        /// 绘制一个从窗口风格看与ComboBox按钮相同的ComboButton
        /// </summary>
        /// <param name="graphics">画图板</param>
        /// <param name="rectangle">区域</param>
        /// <param name="state">控件状态</param>
        /// <param name="picture">是否按图片绘制</param>
        public static void DrawComboButton(Graphics graphics, Rectangle rectangle, ButtonState state, bool picture)
        {
            // Forwards the rectangle's position and size; the size check is done in the overload
            // called here.
            DrawComboButton(graphics, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, state, picture);
        }
        /// <summary>
        /// 绘制一个从窗口风格看与ComboBox按钮相同的ComboButton
        /// </summary>
        /// <param name="graphics">画图板</param>
        /// <param name="x">左侧</param>
        /// <param name="y">顶部</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="state">控件状态</param>
        /// <param name="picture">是否按图片绘制</param>
        public static void DrawComboButton(Graphics graphics, int x, int y, int width, int height, ButtonState state, bool picture)
        {
            // Nothing is drawn for an empty or negative area, so no image is loaded and no pen,
            // brush or attributes object is created.
            if (width <= 0 || height <= 0) return;
            if (picture)
            {
                // This switch only makes sure the needed image is cached; the drawing for every
                // state follows after it.
                switch (state)
                {
                    case ButtonState.All:
                        // Inactive keeps its own cached image (ComboButton1); every other state
                        // shares the cached ComboButton image.
                        if (_combobutton_normal == null)
                            _combobutton_normal = Resources.ComboButton;
                        break;
                    case ButtonState.Checked:
                        if (_combobutton_normal == null)
                            _combobutton_normal = Resources.ComboButton;
                        break;
                    case ButtonState.Flat:
                        if (_combobutton_normal == null)
                            _combobutton_normal = Resources.ComboButton;
                        break;
                    case ButtonState.Inactive:
                        if (_combobutton_inactive == null)
                            _combobutton_inactive = Resources.ComboButton1;
                        break;
                    case ButtonState.Normal:
                        if (_combobutton_normal == null)
                            _combobutton_normal = Resources.ComboButton;
                        break;
                    case ButtonState.Pushed:
                        if (_combobutton_normal == null)
                            _combobutton_normal = Resources.ComboButton;
                        break;
                    default:
                        if (_combobutton_normal == null)
                            _combobutton_normal = Resources.ComboButton;
                        break;
                }
                // Pixels that are exactly Magenta become transparent, so the image's key color
                // lets the background show through.
                ImageAttributes imgAttrs = new ImageAttributes();
                imgAttrs.SetColorKey(Color.Magenta, Color.Magenta);
                // A fixed 14-by-14 pixel block from the image's top-left corner is drawn unscaled
                // at the right edge of the area and centred vertically. Example: x 0, y 0, width
                // 100, height 20 gives the target (86, 3, 14, 14). Areas narrower or shorter than
                // 14 push the glyph past their left or top edge, e.g. height 10 gives y = -2.
                graphics.DrawImage(state == ButtonState.Inactive ? _combobutton_inactive : _combobutton_normal, new Rectangle(x + width - 14, y + (height - 14) / 2, 14, 14), 0, 0, 14, 14, GraphicsUnit.Pixel, imgAttrs);
            }
            else
            {
                // Vector fallback: a filled background, a one-pixel border and a small downward
                // triangle, with colors chosen by state.
                Point[] points = new Point[3];
                Brush brh;
                Pen pen1;
                Brush brh1;
                Pen pen2;
                // Inactive uses the flat control color with dark-gray border and arrow, and Pushed
                // uses its own gradient. Normal and any other state share one gradient with a
                // black arrow. Each gradient brush spans exactly the drawing area, so its two
                // colors run from the top edge to the bottom edge.
                switch (state)
                {
                    case ButtonState.Inactive:
                        brh = new SolidBrush(SystemColors.Control);
                        pen1 = new Pen(Color.DarkGray);
                        brh1 = new SolidBrush(Color.DarkGray);
                        pen2 = new Pen(Color.DarkGray);
                        break;
                    case ButtonState.Normal:
                        brh = new LinearGradientBrush(new Rectangle(x, y, width, height), Color.FromArgb(214, 232, 253), Color.FromArgb(156, 189, 235), LinearGradientMode.Vertical);
                        pen1 = new Pen(Color.FromArgb(0, 0, 128));
                        brh1 = new SolidBrush(Color.Black);
                        pen2 = new Pen(Color.Black);
                        break;
                    case ButtonState.Pushed:
                        brh = new LinearGradientBrush(new Rectangle(x, y, width, height), Color.FromArgb(254, 149, 82), Color.FromArgb(255, 207, 139), LinearGradientMode.Vertical);
                        pen1 = new Pen(Color.FromArgb(0, 0, 128));
                        brh1 = new SolidBrush(Color.Black);
                        pen2 = new Pen(Color.Black);
                        break;
                    default:
                        brh = new LinearGradientBrush(new Rectangle(x, y, width, height), Color.FromArgb(214, 232, 253), Color.FromArgb(156, 189, 235), LinearGradientMode.Vertical);
                        pen1 = new Pen(Color.FromArgb(0, 0, 128));
                        brh1 = new SolidBrush(Color.Black);
                        pen2 = new Pen(Color.Black);
                        break;
                }

                // The arrow points are offset by x and y so the triangle lands inside the area.
                // Example: at the origin, width 16, height 17 gives (6,7), (10,7), (8,9).
                points[0] = new Point(x + width / 2 - 2, y + (height - 3) / 2);
                points[1] = new Point(x + width / 2 + 2, y + (height - 3) / 2);
                points[2] = new Point(x + width / 2, y + (height - 3) / 2 + 2);

                // The outline is drawn with the same width and height as the fill, and GDI+
                // strokes a rectangle through x + width and y + height.
                graphics.FillRectangle(brh, x, y, width, height);
                graphics.DrawRectangle(pen1, x, y, width, height);
                // The triangle is filled first and then outlined, so its edges are drawn over the
                // fill.
                graphics.FillPolygon(brh1, points);
                graphics.DrawPolygon(pen2, points);

                // All four pens and brushes are created per call, so each one is released once
                // drawing ends.
                brh1.Dispose();
                brh.Dispose();
                pen1.Dispose();
                pen2.Dispose();
            }
        }

        /// <summary>
        /// 绘制效果同Windows风格窗口中的复选框
        /// </summary>
        /// <param name="graphics">绘图板</param>
        /// <param name="rectangle">区域范围</param>
        /// <param name="state">状态</param>
        public static void DrawCheckBox(Graphics graphics, Rectangle rectangle, ButtonState state)
        {
            DrawCheckBox(graphics, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, state);
        }
        /// <summary>
        /// 绘制效果同Windows风格窗口中的复选框
        /// </summary>
        /// <param name="graphics">绘图板</param>
        /// <param name="x">左侧位置</param>
        /// <param name="y">上侧位置</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="state">状态</param>
        public static void DrawCheckBox(Graphics graphics, int x, int y, int width, int height, ButtonState state)
        {
            if (width <= 0 || height <= 0) return;
            // Inactive, Normal and Checked each have their own cached image; any other state falls
            // back to the Normal image.
            switch (state)
            {
                case ButtonState.Inactive:
                    if (_checkbox_inactive == null)
                        _checkbox_inactive = Resources.Check2;
                    // The image is drawn at its own size and centred by halving the leftover space
                    // with integer division. Example: a 20-by-20 area at the origin puts the
                    // 13-pixel box at (3, 3), while a 10-pixel-wide area gives (10 - 13) / 2 = -1,
                    // so the box overhangs by one pixel. Unlike the radio button, no Magenta
                    // keying is applied here.
                    graphics.DrawImageUnscaled(_checkbox_inactive, x + (width - 13) / 2, y + (height - 13) / 2);
                    break;
                case ButtonState.Normal:
                    if (_checkbox_normal == null)
                        _checkbox_normal = Resources.Check;
                    graphics.DrawImageUnscaled(_checkbox_normal, x + (width - 13) / 2, y + (height - 13) / 2);
                    break;
                case ButtonState.Checked:
                    if (_checkbox_checked == null)
                        _checkbox_checked = Resources.Check1;
                    graphics.DrawImageUnscaled(_checkbox_checked, x + (width - 13) / 2, y + (height - 13) / 2);
                    break;
                default:
                    if (_checkbox_normal == null)
                        _checkbox_normal = Resources.Check;
                    graphics.DrawImageUnscaled(_checkbox_normal, x + (width - 13) / 2, y + (height - 13) / 2);
                    break;
            }
        }
        /// <summary>
        /// 绘制效果同Windows风格窗口中的单选框
        /// </summary>
        /// <param name="graphics">绘图板</param>
        /// <param name="rectangle">区域范围</param>
        /// <param name="state">状态</param>
        public static void DrawRadioButton(Graphics graphics, Rectangle rectangle, ButtonState state)
        {
            DrawRadioButton(graphics, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, state);
        }
        /// <summary>
        /// 绘制效果同Windows风格窗口中的单选框
        /// </summary>
        /// <param name="graphics">绘图板</param>
        /// <param name="x">左侧位置</param>
        /// <param name="y">上侧位置</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="state">状态</param>
        public static void DrawRadioButton(Graphics graphics, int x, int y, int width, int height, ButtonState state)
        {
            if (width <= 0 || height <= 0) return;
            // The area check above runs before this object is created, so nothing is allocated for
            // empty areas. Magenta is keyed out the same way as in the picture combo button.
            ImageAttributes imgAttrs = new ImageAttributes();
            imgAttrs.SetColorKey(Color.Magenta, Color.Magenta);
            // The state mapping mirrors DrawCheckBox: Inactive, Normal and Checked have separate
            // images, and any other state uses the Normal one.
            switch (state)
            {
                case ButtonState.Inactive:
                    if (_radiobutton_inactive == null)
                        _radiobutton_inactive = Resources.Radio2;
                    // A 13-by-13 pixel source block goes into a 13-by-13 target centred like the
                    // check box, so the glyph is never scaled.
                    graphics.DrawImage(_radiobutton_inactive, new Rectangle(x + (width - 13) / 2, y + (height - 13) / 2, 13, 13), 0, 0, 13, 13, GraphicsUnit.Pixel, imgAttrs);
                    break;
                case ButtonState.Normal:
                    if (_radiobutton_normal == null)
                        _radiobutton_normal = Resources.Radio;
                    graphics.DrawImage(_radiobutton_normal, new Rectangle(x + (width - 13) / 2, y + (height - 13) / 2, 13, 13), 0, 0, 13, 13, GraphicsUnit.Pixel, imgAttrs);
                    break;
                case ButtonState.Checked:
                    if (_radiobutton_checked == null)
                        _radiobutton_checked = Resources.Radio1;
                    graphics.DrawImage(_radiobutton_checked, new Rectangle(x + (width - 13) / 2, y + (height - 13) / 2, 13, 13), 0, 0, 13, 13, GraphicsUnit.Pixel, imgAttrs);
                    break;
                default:
                    if (_radiobutton_normal == null)
                        _radiobutton_normal = Resources.Radio;
                    graphics.DrawImage(_radiobutton_normal, new Rectangle(x + (width - 13) / 2, y + (height - 13) / 2, 13, 13), 0, 0, 13, 13, GraphicsUnit.Pixel, imgAttrs);
                    break;
            }
        }

        /// <summary>
        /// 绘制区域,一组四个圆心角为90度的扇形,连接并形成一个圆角矩形
        /// </summary>
        /// <param name="g">绘图板</param>
        /// <param name="left">左侧位置</param>
        /// <param name="top">顶部位置</param>
        /// <param name="right">右侧位置</param>
        /// <param name="bottom">底部位置</param>
        /// <param name="arcSize">扇形半径</param>
        /// <param name="backColor">填充色</param>
        /// <param name="borderColor">边缘色</param>
        public static void DrawRectangleRegion(Graphics g, int left, int top, int right, int bottom, int arcSize, Color backColor, Color borderColor)
        {
            // The path runs clockwise from the top-left corner. Each corner is a quarter arc
            // inside an arcSize-by-arcSize square, so it rounds with radius arcSize / 2, and
            // straight edges join the arc ends. Example: left 0, top 0, right 100, bottom 50,
            // arcSize 10 gives a top edge from (5, 0) to (95, 0) and a right edge from (100, 5) to
            // (100, 45).
            using (GraphicsPath path = new GraphicsPath())
            {
                // A start angle of 180 with a 90-degree sweep traces the top-left corner from the
                // left side up to the top.
                path.AddArc(left, top, arcSize, arcSize, 180, 90);
                path.AddLine(left + arcSize / 2, top, right - arcSize / 2, top);
                path.AddArc(right - arcSize, top, arcSize, arcSize, -90, 90);
                path.AddLine(right, top + arcSize / 2, right, bottom - arcSize / 2);
                path.AddArc(right - arcSize, bottom - arcSize, arcSize, arcSize, 0, 90);
                path.AddLine(right - arcSize / 2, bottom, left + arcSize / 2, bottom);
                path.AddArc(left, bottom - arcSize, arcSize, arcSize, 90, 90);
                // The last edge ends where the first arc began, so the outline meets itself;
                // FillPath also closes the open figure on its own.
                path.AddLine(left, bottom - arcSize / 2, left, top + arcSize / 2);
                // Brush and pen are made from the two colors and disposed right after use; the
                // outer using disposes the path.
                using (Brush backBrush = new SolidBrush(backColor))
                    g.FillPath(backBrush, path);
                using (Pen borderPen = new Pen(borderColor))
                    g.DrawPath(borderPen, path);
            }
        }
        /// <summary>
        /// 绘制区域,一组四个圆心角为90度的扇形,连接并形成一个圆角矩形
        /// </summary>
        /// <param name="g">绘图板</param>
        /// <param name="left">左侧位置</param>
        /// <param name="top">顶部位置</param>
        /// <param name="right">右侧位置</param>
        /// <param name="bottom">底部位置</param>
        /// <param name="arcSize">扇形半径</param>
        /// <param name="bodyBrush">填充刷子</param>
        /// <param name="borderPen">边缘画笔</param>
        public static void DrawRectangleRegion(Graphics g, int left, int top, int right, int bottom, int arcSize, Brush bodyBrush, Pen borderPen)
        {
            // Builds the same path as the color overload; here the caller owns the brush and pen,
            // which are used as given and not disposed.
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddArc(left, top, arcSize, arcSize, 180, 90);
                path.AddLine(left + arcSize / 2, top, right - arcSize / 2, top);
                path.AddArc(right - arcSize, top, arcSize, arcSize, -90, 90);
                path.AddLine(right, top + arcSize / 2, right, bottom - arcSize / 2);
                path.AddArc(right - arcSize, bottom - arcSize, arcSize, arcSize, 0, 90);
                path.AddLine(right - arcSize / 2, bottom, left + arcSize / 2, bottom);
                path.AddArc(left, bottom - arcSize, arcSize, arcSize, 90, 90);
                path.AddLine(left, bottom - arcSize / 2, left, top + arcSize / 2);
                // Filling first puts the border on top of the body.
                g.FillPath(bodyBrush, path);
                g.DrawPath(borderPen, path);
            }
        }
    }
}
