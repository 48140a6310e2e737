/*
 * Holds one plotted series as a value: the point array, colours, SpectrumStyles style, line width,
 * visibility, and whether the series takes part in extreme-value searches. Arrays are stored by
 * reference, so Data and Colors hand back the same arrays the caller passed in.
 */
namespace CustomControls.Graph
{
    /// <summary>
    /// 频谱数据
    /// </summary>
    public struct SpectrumData
    {
        /// <summary>
        /// A default(SpectrumData) has null arrays, zero line width, and Visible and CanSearch both
        /// false.
        /// </summary>
        private System.Drawing.PointF[] _data;
        private System.Drawing.Color[] _colors;
        private SpectrumStyles _style;
        private float _lineWidth;
        private bool _visible;
        private bool _canSearch;

        /// <summary>
        /// Sets line width to 1 and CanSearch to true; the next overload keeps CanSearch true.
        /// </summary>
        public SpectrumData(System.Drawing.PointF[] data, System.Drawing.Color[] colors, SpectrumStyles style, bool visible)
        {
            _colors = colors;
            _style = style;
            _data = data;
            _lineWidth = 1;
            _visible = visible;
            _canSearch = true;
        }

        public SpectrumData(System.Drawing.PointF[] data, System.Drawing.Color[] colors, SpectrumStyles style, float lineWidth, bool visible)
        {
            _colors = colors;
            _style = style;
            _data = data;
            _lineWidth = lineWidth;
            _visible = visible;
            _canSearch = true;
        }

        public SpectrumData(System.Drawing.PointF[] data, System.Drawing.Color[] colors, SpectrumStyles style, float lineWidth, bool visible, bool canSearch)
        {
            _colors = colors;
            _style = style;
            _data = data;
            _lineWidth = lineWidth;
            _visible = visible;
            _canSearch = canSearch;
        }

        /// <summary>
        /// 坐标点集合
        /// </summary>
        public System.Drawing.PointF[] Data
        {
            get
            {
                return _data;
            }
        }

        /// <summary>
        /// 颜色
        /// </summary>
        public System.Drawing.Color[] Colors
        {
            get
            {
                return _colors;
            }
            internal set
            {
                _colors = value;
            }
        }

        /// <summary>
        /// 风格
        /// </summary>
        public SpectrumStyles Style
        {
            get
            {
                return _style;
            }
        }

        /// <summary>
        /// 线宽
        /// </summary>
        public float LineWidth
        {
            get
            {
                return _lineWidth;
            }
            // Because this is a struct, setting LineWidth on a copy, such as one read from a list
            // indexer, does not change the stored value; the changed copy must be written back.
            set
            {
                _lineWidth = value;
            }
        }

        /// <summary>
        /// 可见性
        /// </summary>
        public bool Visible
        {
            get
            {
                return _visible;
            }
            internal set
            {
                _visible = value;
            }
        }

        /// <summary>
        /// （不受强制数据点数影响）是否可搜索出最值
        /// </summary>
        public bool CanSearch
        {
            get
            {
                return _canSearch;
            }
            internal set
            {
                _canSearch = value;
            }
        }
    }
}
