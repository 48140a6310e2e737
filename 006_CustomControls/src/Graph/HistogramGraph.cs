/*
 * Renders a bar chart with DrawBox's drawing primitives, laid out in a logical plot area from 0 to
 * 100 on both axes, with margins set by the base MinX/MaxX/MinY/MaxY. Each public property stores
 * its value and, while AutoRefresh is on, calls Redraw. Redraw clears the box and draws the axes,
 * Y tick labels, X labels, title and one bar per value. Redraw does nothing until ResumeDraw has
 * enabled drawing and Max has been raised above Min, so callers set range, data and styling and
 * then call ResumeDraw. Bars are either cuboids on a grey floor or flat rectangles on a baseline.
 */
using System;

namespace CustomControls.Graph
{
    /// <summary>
    /// 直方图
    /// </summary>
    public class HistogramGraph : DrawBox, ImageDraw.IHistogramGraph
    {
        /// <summary>
        /// 最小值
        /// </summary>
        private float _min;
        /// <summary>
        /// 最大值
        /// </summary>
        private float _max;
        /// <summary>
        /// 显示数据
        /// </summary>
        public bool _showValue;
        /// <summary>
        /// 图形式样
        /// </summary>
        private HistogramStyles _styles;
        /// <summary>
        /// 标题
        /// </summary>
        private string _title = string.Empty;
        /// <summary>
        /// X轴标签
        /// </summary>
        private System.Collections.Generic.List<string> _labels = new System.Collections.Generic.List<string>();
        /// <summary>
        /// X轴标志
        /// </summary>
        private string _descriptionX = string.Empty;
        /// <summary>
        /// 颜色
        /// </summary>
        private System.Collections.Generic.List<System.Drawing.Color> _colors = new System.Collections.Generic.List<System.Drawing.Color>();
        /// <summary>
        /// 数据
        /// </summary>
        private System.Collections.Generic.List<float> _values = new System.Collections.Generic.List<float>();
        /// <summary>
        /// 自动刷新
        /// </summary>
        private bool _autoRefresh = true;
        /// <summary>
        /// Y轴标签数目
        /// </summary>
        private int _coordinateYCount = 10;
        /// <summary>
        /// Y轴标签的小数位数
        /// </summary>
        private int _coordinateDeciamlPlaces = 3;
        /// <summary>
        /// 强制直方图的个数
        /// </summary>
        private int _constHistogramCount = -1;
        /// <summary>
        /// 初始化
        /// </summary>
        public HistogramGraph()
            : base()
        {
            // The default frame leaves a 20-unit margin left of and below the plot for tick and X
            // labels, and room above it for the title. The Redraw call below returns at once
            // because _canDraw is still false.
            SetStyle(System.Windows.Forms.ControlStyles.UserPaint | System.Windows.Forms.ControlStyles.ResizeRedraw | System.Windows.Forms.ControlStyles.SupportsTransparentBackColor | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            this._showValue = true;
            this._styles = HistogramStyles.Solid;
            base.MinX = -20;
            base.MaxX = 125;
            base.MinY = -20;
            base.MaxY = 130;
            Redraw();
        }
        /// <summary>
        /// 是否自动重绘
        /// </summary>
        public bool AutoRefresh
        {
            get
            {
                return _autoRefresh;
            }
            set
            {
                // Turning AutoRefresh back on redraws once, so changes made while it was off
                // become visible.
                _autoRefresh = value;
                if (value)
                {
                    Redraw();
                }
            }
        }
        /// <summary>
        /// 不推荐使用
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override float MaxX
        {
            get
            {
                return base.MaxX;
            }
            // The assigned value is discarded and only a redraw is triggered; base.MaxX changes
            // only in the constructor and Styles. The MinX, MinY and MaxY overrides behave the
            // same way.
            set
            {
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }
        /// <summary>
        /// 不推荐使用
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override float MinX
        {
            get
            {
                return base.MinX;
            }
            set
            {
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }
        /// <summary>
        /// 不推荐使用
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override float MinY
        {
            get
            {
                return base.MinY;
            }
            set
            {
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }
        /// <summary>
        /// 不推荐使用
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override float MaxY
        {
            get
            {
                return base.MaxY;
            }
            set
            {
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }
        /// <summary>
        /// Lable数组
        /// </summary>
        public string[] Labels
        {
            get
            {
                // Returns a copy, so editing the returned array does not change the chart; assign
                // a new array instead. Colors and Values work the same way.
                return _labels.ToArray();
            }
            set
            {
                // Null clears the labels. Labels are matched to values by index, and labels beyond
                // the value count are not drawn.
                _labels.Clear();
                if (value != null)
                {
                    _labels.AddRange(value);
                }
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }
        /// <summary>
        /// X轴描述
        /// </summary>
        public string DescriptionX
        {
            get
            {
                return _descriptionX;
            }
            set
            {
                if (_descriptionX != value)
                {
                    _descriptionX = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }
        /// <summary>
        /// 颜色数组
        /// </summary>
        public System.Drawing.Color[] Colors
        {
            get
            {
                return _colors.ToArray();
            }
            set
            {
                _colors.Clear();
                if (value != null)
                {
                    _colors.AddRange(value);
                }
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }
        /// <summary>
        /// 数值数组
        /// </summary>
        public float[] Values
        {
            get
            {
                return _values.ToArray();
            }
            set
            {
                // An array with any NaN or infinite element is rejected as a whole and the
                // previous values stay; null clears the data.
                if (value != null)
                {
                    foreach (float item in value)
                    {
                        if (float.IsNaN(item) || item == float.NegativeInfinity || item == float.PositiveInfinity)
                        {
                            return;
                        }
                    }
                }
                _values.Clear();
                if (value != null)
                {
                    _values.AddRange(value);
                }
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }
        /// <summary>
        /// 最小值
        /// </summary>
        public float Min
        {
            get
            {
                return _min;
            }
            set
            {
                // Non-finite values are ignored, and Min must stay below Max. Both start at 0, so
                // a range of 5 to 10 must be set Max first: setting Min to 5 first is rejected
                // because 5 >= 0.
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }
                if (value >= _max)
                {
                    return;
                }
                if (_min != value)
                {
                    _min = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }
        /// <summary>
        /// 最大值
        /// </summary>
        public float Max
        {
            get
            {
                return _max;
            }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }
                // Rejected unless above Min; with both starting at 0, the first Max assigned must
                // be positive.
                if (value <= _min)
                {
                    return;
                }
                if (_max != value)
                {
                    _max = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }
        /// <summary>
        /// 显示数值
        /// </summary>
        public bool ShowValue
        {
            get
            {
                return _showValue;
            }
            set
            {
                _showValue = value;
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }
        /// <summary>
        /// 样式
        /// </summary>
        public HistogramStyles Styles
        {
            get
            {
                return _styles;
            }
            set
            {
                if (_styles != value)
                {
                    _styles = value;
                    // Solid style sets the frame's right edge to 105 and flat style sets it to
                    // 125.
                    if (value == HistogramStyles.Solid)
                    {
                        base.MaxX = 105;
                    }
                    else
                    {
                        base.MaxX = 125;
                    }
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }
        /// <summary>
        /// Y轴标签数目
        /// </summary>
        public int CoordinateYLableCount
        {
            get
            {
                return _coordinateYCount;
            }
            set
            {
                // This is the number of Y intervals; Redraw draws one more tick than the count.
                if (_coordinateYCount != value)
                {
                    _coordinateYCount = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }
        /// <summary>
        /// Y轴标签的小数位数
        /// </summary>
        public int CoordinateDecimalPlaces
        {
            get
            {
                return _coordinateDeciamlPlaces;
            }
            set
            {
                if (_coordinateDeciamlPlaces != value)
                {
                    _coordinateDeciamlPlaces = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }
        /// <summary>
        /// 强制直方图的个数
        /// </summary>
        public int ConstHistogramCount
        {
            get
            {
                return _constHistogramCount;
            }
            set
            {
                // Zero or negative lets bar width follow the value count; a positive count
                // reserves at least that many bar slots.
                if (_constHistogramCount != value)
                {
                    _constHistogramCount = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }
        /// <summary>
        /// 暂停绘制
        /// </summary>
        public override void SuspendDraw()
        {
            // _canDraw gates Redraw; DrawBox's own suspend is called as well.
            _canDraw = false;
            base.SuspendDraw();
        }
        /// <summary>
        /// 恢复绘制
        /// </summary>
        public override void ResumeDraw()
        {
            // Drawing is enabled before Redraw so the call is not skipped, and this redraw happens
            // whatever AutoRefresh is.
            _canDraw = true;
            Redraw();
            base.ResumeDraw();
        }
        /// <summary>
        /// 字体发生变化时
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFontChanged(EventArgs e)
        {
            // Labels and title are drawn with Font and ForeColor, so changes to either need a
            // redraw.
            if (_autoRefresh)
            {
                Redraw();
            }
            base.OnFontChanged(e);
        }
        /// <summary>
        /// 前景色发布改变时
        /// </summary>
        /// <param name="e"></param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            if (_autoRefresh)
            {
                Redraw();
            }
            base.OnForeColorChanged(e);
        }

        /// <summary>
        /// False by default, so nothing is drawn until ResumeDraw.
        /// </summary>
        private bool _canDraw;
        private void Redraw()
        {
            if (!_canDraw)
            {
                return;
            }
            if (_max <= _min)
            {
                return;
            }
            int i;
            float x;
            float y;
            float width;
            // The 100-unit width is split into 2n+1 equal units so n bars sit on odd units with
            // gaps between them. Four values give a unit of 100/9 ≈ 11.1, with bar positions 11.1,
            // 33.3, 55.6 and 77.8. A ConstHistogramCount of 10 with 3 values gives 100/21, keeping
            // bars narrow. With no values the unit is the full 100.
            if (_constHistogramCount <= 0)
            {
                if (_values.Count > 0)
                {
                    width = 100f / (_values.Count * 2 + 1);
                }
                else
                {
                    width = 100f;
                }
            }
            else
            {
                width = 100f / (Math.Max(_constHistogramCount, _values.Count) * 2 + 1);
            }
            // Everything is drawn again from scratch on each call.
            base.Clear();
            if (_styles == HistogramStyles.Solid)
            {
                // Solid style draws a light grey floor slab along the axis; flat style draws only
                // a baseline.
                DrawCuboid(System.Drawing.Color.Black, System.Drawing.Color.LightGray, 1, 0, 0, width, 100f, 0);
            }
            else
            {
                DrawLine(System.Drawing.Color.Black, 1, 0, 0, 100f, 0);
            }
            if (_values.Count > 0)
            {
                for (i = 0; i < _values.Count; i++)
                {
                    if (i < _labels.Count)
                    {
                        // Each label starts half a unit before its bar's position, spans two units
                        // and sits below the axis at y = -10.
                        DrawString(_labels[i], this.Font, this.ForeColor, (float)(width * (i * 2 + 0.5)), -10, width * 2, 10);
                    }
                }
            }
            DrawString(_descriptionX, this.Font, this.ForeColor, -20, -20, MaxX - MinX, 10);
            DrawLine(System.Drawing.Color.Black, 1, 0, 0, 0, 100f);
            // The Y axis is divided into _coordinateYCount intervals, each covering d data units
            // and 100/count plot units. With Min 0, Max 50 and 10 intervals, ticks at plot y 0,
            // 10, … 100 are labelled 0.000, 5.000, … 50.000.
            float d = (_max - _min) / _coordinateYCount;
            float widthY = 100f / _coordinateYCount;
            for (i = 0; i < _coordinateYCount + 1; i++)
            {
                DrawLine(System.Drawing.Color.Black, 1, 0, i * widthY, -1, i * widthY);
                // Tick values with magnitude of 100000 or more, or nonzero and below 0.001, use
                // exponent format with the same number of decimals; exactly zero falls through to
                // fixed format.
                if (Math.Abs(_min + i * d) >= 100000
                    || Math.Abs(_min + i * d) < 0.001)
                {
                    if (_min + i * d != 0)
                    {
                        DrawString(((float)(_min + i * d)).ToString("E" + _coordinateDeciamlPlaces.ToString()), this.Font, this.ForeColor, -20, i * widthY - 5, 20, widthY);
                        continue;
                    }
                }
                DrawString(((float)(_min + i * d)).ToString("F" + _coordinateDeciamlPlaces.ToString()), this.Font, this.ForeColor, -20, i * widthY - 5, 20, widthY);
            }
            // The title sits higher in Solid style, above the cuboid tops, than in flat style.
            if (_styles == HistogramStyles.Solid)
            {
                DrawString(_title, this.Font, this.ForeColor, -20, 120, MaxX - MinX, 10);
            }
            else
            {
                DrawString(_title, this.Font, this.ForeColor, -20, 100, MaxX - MinX, 30);
            }
            if (_values.Count == 0)
            {
                return;
            }
            for (i = 0; i < _values.Count; i++)
            {
                x = width * (i * 2 + 1);
                // The value is scaled into 0 to 100 and clamped, so values above Max draw as
                // full-height bars.
                y = (_values[i] - _min) / (_max - _min) * 100f;
                if (y > 100)
                {
                    y = 100;
                }
                if (y < 0)
                {
                    y = 0;
                }
                // Values below Min are skipped entirely, including their value text, even though y
                // was already clamped to 0.
                if (_values[i] < _min)
                {
                    continue;
                }
                // Colours are matched to values by index; values without a colour are drawn in
                // black.
                if (i < _colors.Count)
                {
                    if (_styles == HistogramStyles.Solid)
                    {
                        DrawCuboid(_colors[i], _colors[i], 1, x, 0, width, width, y);
                    }
                    else
                    {
                        // Flat bars span from 0.4 units left of the bar position to 1.2 units
                        // right of it.
                        FillRectangle(_colors[i], x - width * 0.4f, 0, 1.6f * width, y);
                    }
                }
                else
                {
                    if (_styles == HistogramStyles.Solid)
                    {
                        DrawCuboid(System.Drawing.Color.Black, System.Drawing.Color.Black, 1, x, 0, width, width, y);
                    }
                    else
                    {
                        FillRectangle(System.Drawing.Color.Black, x - width * 0.4f, 0, 1.6f * width, y);
                    }
                }
                if (_showValue)
                {
                    // Value text shows one decimal place and is placed 2 units above the bar top.
                    DrawString(_values[i].ToString("f1"), this.Font, this.ForeColor, x, y + 2, width * 2, 8);
                }
            }
            DrawLine(System.Drawing.Color.Black, 1, 0, 0, 100, 0);
        }
    }
}
