/*
 * Draws a line chart of Values in a 0 to 100 plotting square. The base range of -20 to 110 by -20
 * to 120 leaves room for axis text and the title. The chart has eleven horizontal grid lines
 * labelled from Min to Max, Labels under evenly spaced slots, and the points joined by lines,
 * optionally with their numbers. Most setters store their value and call Redraw when AutoRefresh
 * is on, and Redraw rebuilds the whole picture from the fields. Nothing is drawn until ResumeDraw
 * sets _candraw. Redraw also refuses to draw while Max is not above Min, and since both start at
 * 0, Max must be raised first.
 */
namespace CustomControls.Graph.ImageDraw
{
    using System.ComponentModel;
    using System.Drawing;
    /// <summary>
    /// 模拟曲面图板
    /// </summary>
    public class ImageCurveGraph : ImageDrawBox,ICurveGraph
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="img">图像</param>
        public ImageCurveGraph(Image img) : base(img)
        {
            // The arrays start empty. The Redraw call below returns at once, because _candraw is
            // still false.
            _labels = new string[0];
            _values = new float[0];
            // The 20-unit margins on the left and below hold the value and category text, and the
            // top margin holds the title at y 110.
            base.MinX = -20;
            base.MaxX = 110;
            base.MinY = -20;
            base.MaxY = 120;
            Redraw();
        }

        #region public properties
        /// <summary>
        /// 常量点的个数
        /// </summary>
        public int ConstPointCount
        {
            get { return _constpointcount; }
            set
            {
                // Zero or less lets the slot width follow Values.Length. A positive count sets a
                // minimum number of slots, as worked out in Redraw.
                if (_constpointcount != value)
                {
                    _constpointcount = value;
                    if(_autorefresh)
                        Redraw();
                }
            }
        }
        /// <summary>
        /// 自动刷新
        /// </summary>
        public bool AutoRefresh
        {
            get { return _autorefresh; }
            set
            {
                // Turning this on repaints at once; turning it off only stops setters from
                // repainting.
                _autorefresh = value;
                if(value==true)
                    Redraw();
            }
        }
        /// <summary>
        /// X最大值，在构造中设定数值
        /// </summary>
        [Browsable(false)]
        public override float MaxX
        {
            get
            {
                return base.MaxX;
            }
            // The assigned value is ignored; the range is fixed by the constructor, and this only
            // repaints.
            set
            {
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// X最小值，在构造中设定数值
        /// </summary>
        [Browsable(false)]
        public override float MinX
        {
            get
            {
                return base.MinX;
            }
            // The value is discarded; MinX stays -20.
            set
            {
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// Y最小值，在构造中设定数值
        /// </summary>
        [Browsable(false)]
        public override float MinY
        {
            get
            {
                return base.MinY;
            }
            // The value is discarded; MinY stays -20.
            set
            {
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// Y最大值，在构造中设定数值
        /// </summary>
        [Browsable(false)]
        public override float MaxY
        {
            get
            {
                return base.MaxY;
            }
            // The value is discarded; MaxY stays 120.
            set
            {
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// 提示
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// X坐标提示
        /// </summary>
        public string[] Labels
        {
            get { return _labels; }
            set
            {
                // Index i labels Values[i]. Extra labels are not drawn, a missing one leaves its
                // slot blank, and null is accepted.
                _labels = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// 描述
        /// </summary>
        public string DescriptionX
        {
            get { return _descriptionX; }
            set
            {
                _descriptionX = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// 点颜色
        /// </summary>
        public Color PointColor
        {
            get { return _pointcolors; }
            set 
            { 
                _pointcolors = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// 线颜色
        /// </summary>
        public Color LineColor
        {
            get { return _linecolors; }
            set
            {
                _linecolors = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// 点数值
        /// </summary>
        public float[] Values
        {
            get { return _values; }
            set
            {
                // If any element is NaN or infinite, the whole array is rejected silently and the
                // old values stay. Null passes and leaves only the axes, grid and text.
                if (value != null)
                {
                    foreach (object d in value)
                    {
                        float f = (float)d;
                        if (float.IsNaN(f) || f == float.NegativeInfinity || f == float.PositiveInfinity)
                            return;
                    }
                }
                _values = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// 最小值
        /// </summary>
        public float Min
        {
            get { return _min; }
            set
            {
                // Non-finite values, and any value not below Max, are ignored silently. Because
                // both bounds start at 0, order matters: moving from 0..10 to 20..30 needs Max =
                // 30 before Min = 20, since setting Min = 20 first is rejected.
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                    return;
                if (value >= _max)
                    return;
                _min = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// 最大值
        /// </summary>
        public float Max
        {
            get { return _max; }
            set
            {
                // Rejected unless the value is finite and above Min, so lowering the range needs
                // Min set first.
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                    return;
                if (value <= _min)
                    return;
                _max = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// 是否显示值
        /// </summary>
        public bool ShowValue
        {
            get { return _showvalue; }
            set
            {
                _showvalue = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// 字体
        /// </summary>
        public Font Font
        {
            get { return _font; }
            set
            {

                _font = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// 前景色
        /// </summary>
        public Color ForeColor
        {
            get { return _forecolor; }
            set
            {
                _forecolor = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }
        #endregion    
        
        /// <summary>
        /// 禁止刷新
        /// </summary>
        public override void SuspendDraw()
        {
            // Clearing the flag makes Redraw return at once until ResumeDraw.
            _candraw = false;
            base.SuspendDraw();
        }
        /// <summary>
        /// 开始刷新
        /// </summary>
        public override void ResumeDraw()
        {
            // The flag must be set before Redraw, or it would return immediately.
            _candraw = true;
            Redraw();
            base.ResumeDraw();
        }
        private void Redraw()
        {
            if (_candraw == false)
                return;
            // This also stops a zero range, which would divide by zero in the value scaling below.
            if (_max <= _min)
                return;
            Clear();
            DrawLine(Color.Black, 1, 0, 0, 100, 0);
            // x is one slot unit: 100 is split into 2n + 1 units for n slots, and point i is
            // centred at x*(2i + 1.5). Example: four values with ConstPointCount -1 give x = 100/9
            // ≈ 11.1 and points near 16.7, 38.9, 61.1 and 83.3.
            float x = 100f;
            if (_constpointcount <= 0)
            {
                if (_values != null)
                {
                    if (_values.Length > 0)
                        x = 100f / (_values.Length * 2 + 1);
                    else
                        x = 100f;
                }
                else
                    x = 100f;
            }
            else
            {
                // Taking the larger count keeps every value on the chart. ConstPointCount 10 keeps
                // x = 100/21 for up to ten values.
                if (_values != null)
                    x = 100.0f / (System.Math.Max(_constpointcount, _values.Length) * 2 + 1);
                else
                    x = 100.0f / (_constpointcount * 2 + 1);
            }
            if (_values != null)
            {
                for (int i = 0; i < _values.Length; i++)
                {
                    // Each label box starts at x*(2i + 0.5) and is 2x wide, so it is centred under
                    // point i.
                    if(_labels != null && i<_labels.Length)
                        DrawString(_labels[i], Font, ForeColor, (float)(x * (i * 2 + 0.5f)), -10, x * 2, 10);
                }
            }
            DrawString(_descriptionX, Font, ForeColor, -20, -20, 130, 10);

            DrawLine(Color.Black, 1, 0, 0, 0, 100);

            // Eleven lines are drawn 10 units apart, and line i is labelled Min + i*(Max -
            // Min)/10. Example: Min 0 and Max 50 give 0.000, 5.000 and so on up to 50.000. Labels
            // above 9999 switch to E3 notation.
            float interval = (_max - _min) / 10f;
            for (int i = 0; i < 11; i++)
            {
                DrawLine(Color.Black, 1, 0, i * 10, 100, i * 10);
                if (_min + i * interval > 9999)
                    DrawString((_min + i * interval).ToString("E3"), Font, ForeColor, -20, i * 10 - 5, 20, 10);
                else
                    DrawString((_min + i * interval).ToString("F3"), Font, ForeColor, -20, i * 10 - 5, 20, 10);
            }
            DrawString(_title, Font, ForeColor, -20, 110, 130, 10);

            if (_values == null)
                return;
            else
            {
                // A single value has no segment to draw, so it gets one dot at x*1.5, and the
                // method returns.
                if (_values.Length == 1)
                {
                    float x1 = (float)(x * 1.5f);
                    // Values are scaled to 0..100 and then clamped, so out-of-range values sit on
                    // the border. Example: Min 0, Max 50 and a value of 80 give 160, which is
                    // drawn at 100.
                    float y1 = (_values[0] - _min) / (_max - _min) * 100f;
                    if (y1 > 100)
                        y1 = 100;
                    if (y1 < 0)
                        y1 = 0;
                    // A 2 by 3 ellipse centred on the point.
                    FillPie(_pointcolors, x1 - 1, y1 - 1.5f, 2, 3, 0, 360);
                    if (ShowValue == true)
                    {
                        if (_values[0] > 9999)
                            DrawString(_values[0].ToString("E3"), Font, ForeColor, x1 - x, y1 + 2, x * 2, 10);
                        else
                            DrawString(_values[0].ToString("F3"), Font, ForeColor, x1 - x, y1 + 2, x * 2, 10);
                    }
                    return;
                }
                // Each pass joins point i to point i + 1 and draws both ends, so inner points get
                // their dot and text twice at the same spot.
                for (int i = 0; i < _values.Length - 1; i++)
                {
                    float x1 = (float)(x * (i * 2 + 1.5));
                    float y1 = (_values[i] - _min) / (_max - _min) * 100;
                    float x2 = (float)(x * ((i + 1) * 2 + 1.5));
                    float y2 = (_values[i + 1] - _min) / (_max - _min) * 100;
                    if (y1 > 100)
                        y1 = 100;
                    if (y2 > 100)
                        y2 = 100;
                    if (y1 < 0)
                        y1 = 0;
                    if (y2 < 0)
                        y2 = 0;
                    DrawLine(LineColor, 2, x1, y1, x2, y2);
                    FillPie(_pointcolors, x1 - 1, y1 - 1.5f, 2, 3, 0, 360);
                    FillPie(_pointcolors, x2 - 1, y2 - 1.5f, 2, 3, 0, 360);
                    if (ShowValue == true)
                    {
                        if (_values[i] > 9999)
                            DrawString(_values[i].ToString("E3"), Font, ForeColor, x1 - x, y1 + 2, x * 2, 10);
                        else
                            DrawString(_values[i].ToString("F3"), Font, ForeColor, x1 - x, y1 + 2, x * 2, 10);
                        if (_values[i + 1] > 9999)
                            DrawString(_values[i + 1].ToString("E3"), Font, ForeColor, x2 - x, y2 + 2, x * 2, 10);
                        else
                            DrawString(_values[i + 1].ToString("F3"), Font, ForeColor, x2 - x, y2 + 2, x * 2, 10);
                    }
                }
            }
        }
        string[] _labels = null;
        Color _pointcolors;
        Color _linecolors;
        float[] _values = null;
        string _title = string.Empty;
        string _descriptionX = string.Empty;
        float _min = 0;
        /// <summary>
        /// Starts at 0 like _min, which keeps Redraw from drawing until Max is raised above 0.
        /// </summary>
        float _max;
        bool _showvalue = true;
        bool _autorefresh = true;
        bool _candraw = false;
        /// <summary>
        /// -1 means no fixed slot count.
        /// </summary>
        int _constpointcount = -1;
        Font _font = System.Drawing.SystemFonts.DefaultFont;
        Color _forecolor;
    }
}
