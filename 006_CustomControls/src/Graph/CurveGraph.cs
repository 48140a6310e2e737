/*
 * A line-chart control lays its data out in a fixed 0-to-100 plot square inside a larger drawing
 * range set on the base class, with margins for value labels, axis text and a title. Every public
 * setter stores its value and, when AutoRefresh is on, calls Redraw. Redraw clears the base
 * drawing and re-issues all axes, grid lines, labels, points and segments through the base
 * DrawLine, DrawString and FillPie calls. Nothing is drawn until ResumeDraw sets _canDraw, and
 * Redraw also does nothing while Max is not above Min. Both start at 0, so Max must be raised
 * before Min can take a non-negative value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CustomControls.Graph.ImageDraw;

namespace CustomControls.Graph
{
    /// <summary>
    /// 函数曲线绘图控件
    /// </summary>
    public class CurveGraph : DrawBox, ICurveGraph
    {
        private string _title = string.Empty;
        private string[] _labels;
        private string _descriptionX = string.Empty;

        private Color _pointColors;
        private Color _lineColors;

        private float[] _values;
        private float _min;
        private float _max;
        private bool _showValue = true;

        /// <summary>
        /// When false, setters only store their value; the content is rebuilt on a later setter
        /// call with this on, on font or fore color changes, or on ResumeDraw.
        /// </summary>
        private bool _autoRefresh = true;
        /// <summary>
        /// A value of 0 or less means the horizontal slots follow the number of values; see the xn
        /// calculation in Redraw.
        /// </summary>
        private int _constPointCount = -1;

        /// <summary>
        /// Starts false, so every Redraw returns early until ResumeDraw sets it; SuspendDraw clears
        /// it again.
        /// </summary>
        private bool _canDraw;

        /// <summary>
        /// 构造
        /// </summary>
        public CurveGraph()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            _labels = new string[0];

            _values = new float[0];
            // The drawing range reaches 20 units left of and below the 0..100 plot square, for the
            // Y-axis numbers, X labels and description. It reaches up to 120, above the plot, for
            // the title drawn at 110. Redraw works in these units.
            base.MinX = -20;
            base.MaxX = 100 + 10 + 0;
            base.MinY = -20;
            base.MaxY = 100 + 10 + 10;

            // Returns at once, because _canDraw is still false at this point.
            this.Redraw();
        }

        /// <summary>
        /// 自动重绘<para>默认:启用</para>
        /// </summary>
        public bool AutoRefresh
        {
            get
            {
                return _autoRefresh;
            }
            set
            {
                // Turning it on redraws immediately, so changes made while it was off show up.
                _autoRefresh = value;
                if (value) this.Redraw();
            }
        }
        /// <summary>
        /// 数据K线点的数量分配<para>默认等于数据长度,当设置时必须给出大于0的正整数,否则将作为默认处理</para>
        /// </summary>
        public int ConstPointCount
        {
            get
            {
                return _constPointCount;
            }
            set
            {
                // Redraws only on an actual change; 0 or negative falls back to the value count.
                if (_constPointCount != value)
                {
                    _constPointCount = value;
                    if (_autoRefresh) this.Redraw();
                }
            }
        }

        /// <summary>
        /// 绘图区域横坐标最大值
        /// </summary>
        [Browsable(false)]
        public override float MaxX
        {
            get
            {
                return base.MaxX;
            }
            set
            {
                if (_autoRefresh) this.Redraw();
            }
        }
        /// <summary>
        /// 绘图区域横坐标最小值
        /// </summary>
        [Browsable(false)]
        public override float MinX
        {
            get
            {
                return base.MinX;
            }
            set
            {
                if (_autoRefresh) this.Redraw();
            }
        }
        /// <summary>
        /// 绘图区域纵坐标最小值
        /// </summary>
        [Browsable(false)]
        public override float MinY
        {
            get
            {
                return base.MinY;
            }
            set
            {
                if (_autoRefresh) this.Redraw();
            }
        }
        /// <summary>
        /// 绘图区域纵坐标最大值
        /// </summary>
        [Browsable(false)]
        public override float MaxY
        {
            get
            {
                return base.MaxY;
            }
            set
            {
                if (_autoRefresh) this.Redraw();
            }
        }

        /// <summary>
        /// 标题<para>默认空字符串</para>
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                if (_autoRefresh) this.Redraw();
            }
        }
        /// <summary>
        /// 标签文字<para>要求标签数量等于数据序列的长度,如果不同,则以Values长度为主,去除长出部分</para>
        /// </summary>
        public string[] Labels
        {
            get
            {
                return _labels;
            }
            set
            {
                _labels = value;
                if (_autoRefresh) this.Redraw();
            }
        }
        /// <summary>
        /// 横坐标对应数据说明<para>默认空字符串</para>
        /// </summary>
        public string DescriptionX
        {
            get
            {
                return _descriptionX;
            }
            set
            {
                _descriptionX = value;
                if (_autoRefresh) this.Redraw();
            }
        }
        /// <summary>
        /// 节点颜色
        /// </summary>
        public Color PointColor
        {
            get
            {
                return _pointColors;
            }
            set
            {
                _pointColors = value;
                if (_autoRefresh) this.Redraw();
            }
        }
        /// <summary>
        /// 连接线颜色
        /// </summary>
        public Color LineColor
        {
            get
            {
                return _lineColors;
            }
            set
            {
                _lineColors = value;
                if (_autoRefresh) this.Redraw();
            }
        }
        /// <summary>
        /// 数据序列<para>将依据数据序列中数据从左至右排序,不包含NaN,NegativeInfinity,PositiveInfinity三种数据</para>
        /// </summary>
        public float[] Values
        {
            get
            {
                return _values;
            }
            set
            {
                // A null array is accepted. An array holding any NaN or infinity is rejected as a
                // whole, which keeps the previous values and skips the redraw. The array is kept
                // by reference, so later edits to its elements show on the next redraw.
                if (value != null)
                    foreach (float f in value) if (float.IsNaN(f) || f == float.NegativeInfinity || f == float.PositiveInfinity) return;
                _values = value;
                if (_autoRefresh) this.Redraw();
            }
        }
        /// <summary>
        /// 纵坐标最小值<para>默认0</para>
        /// </summary>
        public float Min
        {
            get
            {
                return _min;
            }
            set
            {
                // Non-finite values, and values that are not below Max, are ignored without
                // notice.
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value)) return;
                if (value >= _max) return;
                _min = value;
                if (_autoRefresh) this.Redraw();
            }
        }
        /// <summary>
        /// 纵坐标最大值
        /// </summary>
        public float Max
        {
            get
            {
                return _max;
            }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value)) return;
                // Ignored unless strictly above Min, which keeps Max - Min positive for the
                // scaling in Redraw.
                if (value <= _min) return;
                _max = value;
                if (_autoRefresh) this.Redraw();
            }
        }
        /// <summary>
        /// 是否显示数据值<para>默认启用</para>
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
                if (_autoRefresh) this.Redraw();
            }
        }
        


        /// <summary>
        /// 暂停重绘
        /// </summary>
        public override void SuspendDraw()
        {
            _canDraw = false;
            base.SuspendDraw();
        }
        /// <summary>
        /// 恢复重绘
        /// </summary>
        public override void ResumeDraw()
        {
            // The content is rebuilt before the base resume call, and that happens whether or not
            // AutoRefresh is on.
            _canDraw = true;
            this.Redraw();
            base.ResumeDraw();
        }

        /// <summary>
        /// 处理字体变化值
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            // Labels and numbers are drawn with this.Font, so the content is rebuilt with the new
            // font.
            if (_autoRefresh) this.Redraw();
            base.OnFontChanged(e);
        }
        /// <summary>
        /// 处理前景色变更
        /// </summary>
        protected override void OnForeColorChanged(EventArgs e)
        {
            if (_autoRefresh) this.Redraw();
            base.OnForeColorChanged(e);
        }

        private void Redraw()
        {
            // Returns before Clear, so the previous content stays while drawing is suspended or
            // the range is invalid.
            if (_canDraw == false) return;
            if (_max <= _min) return;
            this.Clear();

            // X axis along the bottom of the plot square.
            DrawLine(Color.Black, 1, 0, 0, 0 + 100, 0);

            // Each point takes two units of width xn, and n points share 2n + 1 such units across
            // 100. Example: 4 values give xn = 100 / 9 ≈ 11.11. With ConstPointCount 10, xn = 100
            // / 21 ≈ 4.76, which packs the 4 points to the left. With no values and no positive
            // count, xn stays 100.
            float xn = 100f;
            if (_constPointCount <= 0)
            {
                if (_values != null)
                {
                    if (_values.Length > 0)
                    { xn = 100f / (((float)_values.Length * 2f) + 1); }
                    else
                    { xn = 100f; }
                }
                else
                { xn = 100f; }
            }
            else
            {
                if (_values != null)
                { xn = 100f / (((float)Math.Max(_constPointCount, _values.Length) * 2) + 1); }
                else
                { xn = 100f / (((float)_constPointCount * 2) + 1); }
            }

            if (this._values != null)
            {
                for (int i = 0; i < _values.Length; i++)
                {
                    // Label i sits under point i: its box starts at xn * (2i + 0.5) and is 2 * xn
                    // wide, so its middle lands on xn * (2i + 1.5). Labels beyond the value count
                    // are skipped, and so are values that have no label.
                    if (_labels != null && i < _labels.Length) DrawString(_labels[i], this.Font, this.ForeColor, (float)((xn * (i * 2 + 0.5))), -10, xn * 2, 10);
                }
            }
            DrawString(_descriptionX, this.Font, this.ForeColor, -20, -20, 130, 10);

            DrawLine(Color.Black, 1, 0, 0, 0, 0 + 100);
            // Eleven grid lines at 0, 10 … 100 carry evenly spaced values from Min to Max.
            // Example: Min 0 and Max 50 give l = 5 and the labels 0.000, 5.000 … 50.000. Numbers
            // above 9999 use E3 notation.
            float l = (_max - _min) / 10;
            for (int i = 0; i < 11; i++)
            {
                DrawLine(Color.Black, 1, 0, i * 10, 0 + 100, i * 10);
                if (_min + i * l > 9999f)
                { DrawString((_min + i * l).ToString("E3"), this.Font, this.ForeColor, -20, (float)(i * 10 - 5), 20, 10); }
                else
                { DrawString((_min + i * l).ToString("F3"), this.Font, this.ForeColor, -20, (float)(i * 10 - 5), 20, 10); }
            }
            DrawString(_title, this.Font, this.ForeColor, -20, 0 + 110, 130, 10);

            // With null values only the axes and texts remain; an empty array reaches the loop
            // below, which then runs zero times.
            if (_values == null) return;
            // A single value has no segment, so it is drawn alone at the first point position, xn
            // * 1.5.
            if (_values.Length == 1)
            {
                float xx = (float)(xn * 1.5);
                // Scales into the plot square, with Min mapping to 0 and Max to 100, and clamps
                // anything outside. Example: Min 0, Max 50 and value 30 give 60; value 80 gives
                // 160, which is clamped to 100.
                float yy = (_values[0] - this._min) / (this._max - this._min) * 100f;
                if (yy > 100f) yy = 100f;
                if (yy < 0f) yy = 0f;
                // A 2-by-3 ellipse centred on the point.
                this.FillPie(_pointColors, xx - 1, yy - 1.5f, 2, 3, 0, 360);

                if (_showValue)
                {
                    // Value text goes in a 2 * xn wide box centred on the point horizontally and
                    // starting at y + 2.
                    if (_values[0] > 9999f)
                    { DrawString(_values[0].ToString("E3"), this.Font, this.ForeColor, xx - xn, yy + 2f, xn * 2, 10); }
                    else
                    { DrawString(_values[0].ToString("F3"), this.Font, this.ForeColor, xx - xn, yy + 2f, xn * 2, 10); }
                }
            }
            else
                for (int i = 0; i < _values.Length - 1; i++)
                {
                    // Each pass draws the segment from point i to point i + 1 with both end points
                    // and their values. Interior points and their text are therefore drawn twice,
                    // once by each adjacent segment.
                    float x1 = (float)(xn * (i * 2 + 1.5));
                    float y1 = (_values[i] - this._min) / (this._max - this._min) * 100f;
                    float x2 = (float)(xn * ((i + 1) * 2 + 1.5));
                    float y2 = (_values[i + 1] - this._min) / (this._max - this._min) * 100f;
                    if (y1 > 100f) y1 = 100f;
                    if (y2 > 100f) y2 = 100f;
                    if (y1 < 0f) y1 = 0f;
                    if (y2 < 0f) y2 = 0f;

                    DrawLine(this.LineColor, 2f, x1, y1, x2, y2);

                    this.FillPie(_pointColors, x1 - 1, y1 - 1.5f, 2, 3, 0, 360);
                    this.FillPie(_pointColors, x2 - 1, y2 - 1.5f, 2, 3, 0, 360);

                    if (_showValue)
                    {
                        if (_values[i] > 9999f)
                        { DrawString(_values[i].ToString("E3"), this.Font, this.ForeColor, x1 - xn, y1 + 2f, xn * 2, 10); }
                        else
                        { DrawString(_values[i].ToString("F3"), this.Font, this.ForeColor, x1 - xn, y1 + 2f, xn * 2, 10); }
                        if (_values[i + 1] > 9999f)
                        { DrawString(_values[i + 1].ToString("E3"), this.Font, this.ForeColor, x2 - xn, y2 + 2f, xn * 2, 10); }
                        else
                        { DrawString(_values[i + 1].ToString("F3"), this.Font, this.ForeColor, x2 - xn, y2 + 2f, xn * 2, 10); }
                    }
                }
        }
    }
}
