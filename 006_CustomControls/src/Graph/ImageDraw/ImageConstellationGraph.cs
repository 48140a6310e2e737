/*
 * Draws a constellation-style scatter picture on an ImageDrawBox: a grid of ColumnsCount by
 * RowsCount cells spanning PointsX by PointsY units, plus points from one of two sources. In
 * bitmap mode Redraw unpacks the Data byte columns into one-unit squares. When IsOnDemand is true,
 * StartOnDemandDraw replays stored signed (x, y) offset pairs about the centre, and
 * AddOnDemandData paints new pairs at once. Nothing is painted until ResumeDraw sets _candraw, and
 * both draw paths skip all drawing while either count is zero. Most setters repaint through the
 * path the mode selects; Redraw is reached only when AutoRefresh is on.
 */
namespace CustomControls.Graph.ImageDraw
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    /// <summary>
    /// 模拟星座盘
    /// </summary>
    public class ImageConstellationGraph : ImageDrawBox,IConstellationGraph
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="img">底图</param>
        public ImageConstellationGraph(Image img) : base(img)
        {
            // The constructor writes the base range directly, because the overrides below discard
            // assigned values; this leaves a 10-unit margin around the 0 to 128 area that matches
            // the default PointsX and PointsY.
            base.MinX = -10;
            base.MaxX = 128 + 10;
            base.MinY = -10;
            base.MaxY = 128 + 10;
        }
        /// <summary>
        /// X轴最大值，在构造中设定数值
        /// </summary>
        [Browsable(false)]
        public override float MaxX
        {
            get
            {
                return base.MaxX;
            }
            // The assigned value is ignored and the range stays as the constructor or PointsX set
            // it; the setter only triggers Redraw, whatever the mode, when AutoRefresh is on.
            set
            {
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// X轴最小值，在构造中设定数值
        /// </summary>
        [Browsable(false)]
        public override float MinX
        {
            get
            {
                return base.MinX;
            }
            // Same as MaxX: the value is discarded and MinX stays -10.
            set
            {
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// Y轴最小值，在构造中设定数值
        /// </summary>
        [Browsable(false)]
        public override float MinY
        {
            get
            {
                return base.MinY;
            }
            // The value is discarded; MinY stays -10.
            set
            {
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// Y轴最大值，在构造中设定数值
        /// </summary>
        [Browsable(false)]
        public override float MaxY
        {
            get
            {
                return base.MaxY;
            }
            // The value is discarded; only PointsY moves this bound after construction.
            set
            {
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// 数据
        /// </summary>
        public byte[][] Data
        {
            get { return _data; }
            // Unlike the grid and colour setters, this one does not check IsOnDemand and always
            // goes through Redraw when AutoRefresh is on.
            set { 
                _data=value;
                if (_autorefresh == true)
                    Redraw();
            }
        }
        /// <summary>
        /// 列数
        /// </summary>
        public int ColumnsCount
        {
            get { return _columnscount; }
            set {
                // Zero passes this check, but both draw methods then return before they clear or
                // paint anything.
                if (value < 0)
                    throw new Exception("Value must larger than zero.");
                // Assigning the current value does nothing. In on-demand mode the repaint happens
                // even when AutoRefresh is off.
                if (_columnscount != value)
                {
                    _columnscount = value;
                    if (_isondemand == true)
                        StartOnDemandDraw();
                    else
                    {
                        if (_autorefresh == true)
                            Redraw();
                    }
                }
            }
        }
        /// <summary>
        /// 行数
        /// </summary>
        public int RowsCount
        {
            get { return _rowscount; }
            set {
                // Same rules as ColumnsCount: zero is accepted but blocks drawing, and an
                // unchanged value does not repaint.
                if (value < 0)
                    throw new Exception("Value must larger than zero.");
                if (_rowscount != value)
                {
                    _rowscount = value;
                    if (_isondemand == true)
                        StartOnDemandDraw();
                    else
                    {
                        if (_autorefresh == true)
                            Redraw();
                    }
                }
            }
        }
        /// <summary>
        /// X坐标
        /// </summary>
        public int PointsX
        {
            get { return _pointsX; }
            set {
                if (value < 0)
                    throw new Exception("Value must larger than zero.");
                if (_pointsX != value)
                {
                    _pointsX = value;
                    // Writes the base bound directly, since the MaxX override ignores assignments;
                    // MinX stays -10. Example: PointsX 200 gives an X range of -10 to 210.
                    base.MaxX = value + 10;
                    if (_isondemand == true)
                    {
                       StartOnDemandDraw();
                    }
                    else
                    {
                        if (_autorefresh == true)
                            Redraw();
                    }
                }
            }
        }
        /// <summary>
        /// Y坐标
        /// </summary>
        public int PointsY
        {
            get { return _pointsY; }
            set {
                if (value < 0)
                    throw new Exception("Value must larger than zero.");
                if (_pointsY != value)
                {
                    _pointsY = value;
                    // Keeps the same 10-unit margin above the data area as PointsX does on the
                    // right.
                    base.MaxY = value + 10;
                    if (_isondemand == true)
                    {
                        StartOnDemandDraw();
                    }
                    else
                    {
                        if (_autorefresh == true)
                            Redraw();
                    }
                }
            }
        }
        /// <summary>
        /// 自动刷新
        /// </summary>
        public bool AutoRefresh
        {
            get { return _autorefresh; }
            set { 
                _autorefresh=value;
                // Turning this on repaints at once through the current mode. Turning it off only
                // stops later setters from calling Redraw; on-demand repaints from other setters
                // still happen.
                if(value==true && _isondemand==true)
                    StartOnDemandDraw();
                else if(value==true)
                    Redraw();
            }
        }
        /// <summary>
        /// 网格颜色
        /// </summary>
        public Color GridColor
        {
            get { return _gridcolor; }
            set { 
                // Colours are compared by ARGB value, so replacing a named colour with an equal
                // FromArgb colour does not repaint.
                if(_gridcolor.ToArgb()!=value.ToArgb())
                {
                    _gridcolor=value;
                    if (_isondemand == true)
                    {
                        StartOnDemandDraw();
                    }
                    else
                    {
                        if (_autorefresh == true)
                            Redraw();
                    }
                }
            }
        }
        /// <summary>
        /// 点颜色
        /// </summary>
        public Color PointColor
        {
            get { return _pointcolor; }
            set
            {
                if (_pointcolor.ToArgb() != value.ToArgb())
                {
                    _pointcolor = value;
                    if (_isondemand == true)
                    {
                        StartOnDemandDraw();
                    }
                    else
                    {
                        if (_autorefresh == true)
                            Redraw();
                    }
                }
            }
        }
        /// <summary>
        /// 是否需求显示
        /// </summary>
        public bool IsOnDemand
        {
            get { return _isondemand; }
            set
            {
                // Switching mode repaints from the other source: on shows the stored on-demand
                // pairs, and off shows the Data bitmap if AutoRefresh allows.
                if (_isondemand != value)
                {
                    _isondemand = value;
                    if (value == true)
                        StartOnDemandDraw();
                    else
                    {
                        if (_autorefresh == true)
                            Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// 禁止刷新
        /// </summary>
        public override void SuspendDraw()
        {
            // _candraw is cleared first, so Redraw and StartOnDemandDraw return early while
            // drawing is suspended.
            _candraw = false;
            base.SuspendDraw();
        }
        /// <summary>
        /// 开始刷新
        /// </summary>
        public override void ResumeDraw()
        {
            // The flag must be set before repainting, or both draw methods would return at once;
            // the picture is rebuilt before the base resume call.
            _candraw = true;
            if (_isondemand)
            {
                StartOnDemandDraw();
            }
            else
            {
                Redraw();                
            }
            base.ResumeDraw();
        }

        /// <summary>
        /// 开始自定义绘图 
        /// </summary>
        public void StartOnDemandDraw()
        {
            // Rebuilds the whole picture from every stored array. Points repeated across arrays
            // are painted again here, unlike in AddOnDemandData, which skips points already in
            // _existsp.
            if (_candraw == false)
                return;
            if (_columnscount <= 0 || _rowscount <= 0)
                return;
            Clear();
            // Cell size in units. The loops run to the count inclusive, so the outer border is
            // drawn too. Example: PointsX 128 with 4 columns gives w = 32 and vertical lines at 0,
            // 32, 64, 96 and 128.
            float w = (float)_pointsX / (float)_columnscount;
            float h = (float)_pointsY / (float)_rowscount;
            for (int x = 0; x <= _columnscount; x++)
                DrawLine(_gridcolor, 1, x * w, 0, x * w, _pointsY);
            for (int y = 0; y <= _rowscount; y++)
                DrawLine(_gridcolor, 1, 0, y * h, _pointsX, y * h);  
            // The list stays locked while it is enumerated, so AddOnDemandData or
            // ClearOnDemandData on another thread cannot change it mid-loop.
            lock (_ondemanddata)
            {
                foreach (sbyte[] data in _ondemanddata)
                {
                    // Bytes are read as (x, y) pairs. A trailing odd byte is ignored, and a (0, 0)
                    // pair is skipped, so the exact centre is never plotted.
                    for (int i = 0; i < data.Length; i += 2)
                    {
                        if (i + 1 < data.Length)
                        {
                            // Offsets are relative to the integer halves of PointsX and PointsY.
                            // Example: pair (-10, 20) with both at 128 paints the unit square at
                            // (54, 84).
                            if (data[i] != 0 || data[i + 1] != 0)
                                FillRectangle(_pointcolor, data[i] + _pointsX / 2, data[i + 1] + _pointsY / 2, 1, 1);
                        }
                    }                        
                }
            }        
        }

        /// <summary>
        /// 添加自定义数据
        /// </summary>
        /// <param name="data">数据</param>
        public void AddOnDemandData(sbyte[] data)
        {
            // Paints each new point immediately instead of redrawing everything, then keeps the
            // array for later replays. It checks neither _candraw nor IsOnDemand.
            for (int i = 0; i < data.Length; i += 2)
            {
                if (i + 1 < data.Length)
                {
                    if (data[i] != 0 || data[i + 1] != 0)
                    {
                        // The key is the absolute position cast to short. List.Contains compares
                        // the struct field by field, so a point already drawn from this or an
                        // earlier array is not painted twice; each check is a linear search over
                        // every point seen so far.
                        TmpPoint tp = new TmpPoint((short)(data[i] + _pointsX / 2), (short)(data[i + 1] + _pointsY / 2));
                        lock (_ondemanddata)
                        {
                            if (_existsp.Contains(tp) == false)
                            {
                                _existsp.Add(tp);
                                FillRectangle(_pointcolor, data[i] + _pointsX / 2, data[i + 1] + _pointsY / 2, 1, 1);
                            }
                        }
                    }
                }
            }            
            // The list update and the _existsp checks above both use the same lock.
            lock (_ondemanddata)
            {
                // The array reference itself is stored, so later changes the caller makes to it
                // appear in the next replay.
                _ondemanddata.Add(data);
            }  
        }
        /// <summary>
        /// 清理自定义数据
        /// </summary>
        public void ClearOnDemandData()
        {
            // Empties both lists under the same lock but does not repaint, so points already drawn
            // stay visible until the next StartOnDemandDraw or Redraw rebuilds the picture.
            lock (_ondemanddata)
            {
                _ondemanddata.Clear();
                _existsp.Clear();
            }
        }
        /// <summary>
        /// Bitmap mode: draws the same grid as StartOnDemandDraw, then unpacks Data column by
        /// column.
        /// </summary>
        private void Redraw()
        {
            if (_candraw == false)
                return;
            if (_columnscount <= 0 || _rowscount <= 0)
                return;
            Clear();
            float w = (float)_pointsX / (float)_columnscount;
            float h = (float)_pointsY / (float)_rowscount;
            for (int x = 0; x <= _columnscount; x++)
                DrawLine(_gridcolor, 1, x * w, 0, x * w, _pointsY);
            for (int y = 0; y <= _rowscount; y++)
                DrawLine(_gridcolor, 1, 0, y * h, _pointsX, y * h);
            if (_data == null)
                return;
            else
            {
                // Each outer index is a byte column 8 units wide and each inner index is a row, so
                // with PointsX 128 only 16 columns are read. A missing column, or a row shorter
                // than PointsY, ends the whole method, not just that column.
                for (int x = 0; x < _pointsX / 8; x++)
                {
                    if (x >= _data.Length)
                        return;
                    for (int y = 0; y < _pointsY; y++)
                    {
                        if (y < _data[x].Length)
                        {
                            // BitArray indexes bits from the least significant one, and 6.5 - i
                            // puts bit 7 on the left. Example: byte 0x80 in column 1 fills the
                            // square centred on x 8, while bit 0 would be centred on x 15; y - 0.5
                            // centres the square on its row.
                            BitArray ba = new BitArray(new byte[] { _data[x][y] });
                            for (int i = 0; i < 8; i++)
                            {
                                if (ba[i])
                                    FillRectangle(_pointcolor, x * 8 + 6.5f - i, y - 0.5f, 1, 1);
                            }
                        }
                        else
                            return;
                    }
                }
            }
        }
        byte[][] _data = null;
        int _columnscount = 0;
        int _rowscount = 0;
        /// <summary>
        /// The default of 128 matches the constructor's upper bound of 138.
        /// </summary>
        int _pointsX = 128;
        int _pointsY=128;
        bool _isondemand = false;
        bool _autorefresh = true;
        /// <summary>
        /// False until ResumeDraw, so nothing is painted right after construction.
        /// </summary>
        bool _candraw = false;
        Color _gridcolor = Color.Black;
        Color _pointcolor = Color.Black;
        /// <summary>
        /// Also serves as the lock object guarding both this list and _existsp.
        /// </summary>
        List<SByte[]> _ondemanddata = new List<sbyte[]>();
        /// <summary>
        /// A value type, so _existsp.Contains matches on equal X and Y.
        /// </summary>
        struct TmpPoint
        {
            public TmpPoint(short x, short y)
            {
                X = x;
                Y = y;
            }
            public short X;
            public short Y;
        }
        /// <summary>
        /// Absolute positions already painted by AddOnDemandData; only ClearOnDemandData empties
        /// it.
        /// </summary>
        List<TmpPoint> _existsp = new List<TmpPoint>();
    }
}
