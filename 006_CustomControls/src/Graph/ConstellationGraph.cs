/*
 * Draws a square grid with a cloud of one-unit points on a DrawBox canvas, in one of two modes. In
 * the default mode, Redraw paints the grid and then the bit-packed Data matrix. In on-demand mode,
 * StartOnDemandDraw paints the grid and every stored signed-byte pair, while AddOnDemandData
 * paints only positions not seen before and keeps each array for later repaints. Most setters
 * repaint in one of two ways: in on-demand mode they call StartOnDemandDraw directly, and
 * otherwise they call Redraw only when AutoRefresh is on. Nothing is painted until ResumeDraw sets
 * _canDraw, since it starts false.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

#pragma warning disable 1591

namespace CustomControls.Graph
{
	public class ConstellationGraph : DrawBox, CustomControls.Graph.ImageDraw.IConstellationGraph
	{
        /// <summary>
        /// Only the constructor copies this into _smooth, so changing it affects controls created
        /// afterwards and not existing ones.
        /// </summary>
        public static bool Smooth = true;

		/// <summary>
		/// Bit-packed point matrix read by Redraw as _data[x][y]: each byte holds eight
		/// horizontally adjacent points of row y, most significant bit leftmost.
		/// </summary>
		private byte[][] _data;

		private int _columnsCount;

		private int _rowsCount;

		/// <summary>
		/// Starts false, so both repaint paths return early until ResumeDraw runs; SuspendDraw sets
		/// it back to false.
		/// </summary>
		private bool _canDraw;

        private bool _isOnDemand;

        /// <summary>
        /// Width and height of the point area in graph units. Grid lines span 0 to these values,
        /// and on-demand points are centred on half of them.
        /// </summary>
        private int _pointsX = 128;

        private int _pointsY = 128;

        private bool _autoRefresh = true;

        private Color _gridColor = Color.Black;

        private Color _pointColor = Color.Black;

		/// <summary>
		/// Every array passed to AddOnDemandData, kept so that StartOnDemandDraw can repaint all
		/// points after clearing. It is also the lock object guarding _existsP.
		/// </summary>
		private List<sbyte[]> _onDemandData = new List<sbyte[]>();

        /// <summary>
        /// Canvas positions already painted by AddOnDemandData, used to skip duplicates;
        /// List.Contains compares TmpPoint values by their X and Y fields.
        /// </summary>
        private List<TmpPoint> _existsP = new List<TmpPoint>();

		public ConstellationGraph()
        {
            SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);

            // Leaves a 10-unit margin on each side of the default 128 by 128 point area, giving
            // -10 to 138 on both axes.
            base.MinX = -10;
            base.MaxX = 128 + 10;
            base.MinY = -10;
            base.MaxY = 128 + 10;
            _smooth = Smooth;
        }

        [Browsable(false)]
        public override float MaxX
        {
            get
            {
                return base.MaxX;
            }
            // The assigned value is discarded and the setter only repaints when AutoRefresh is on.
            // The visible range changes only through PointsX and PointsY, which write base.MaxX
            // and base.MaxY.
            set
            {
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }

        [Browsable(false)]
        public override float MinX
        {
            get
            {
                return base.MinX;
            }
            // As with MaxX, the value is discarded and only a repaint is requested.
            set
            {
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }

        [Browsable(false)]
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

        [Browsable(false)]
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

		public byte[][] Data
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
                if (_autoRefresh)
                {
                    Redraw();
                }
			}
		}

		public int ColumnsCount
		{
			get
			{
				return _columnsCount;
			}
			set
            {
                // Zero passes this check but leaves the grid undrawn, since both repaint paths
                // return while ColumnsCount or RowsCount is 0.
                if (value < 0)
                {
                    throw (new Exception("Value must larger than zero."));
                }

                if (_columnsCount != value)
                {
                    _columnsCount = value;
                    // In on-demand mode the repaint runs even with AutoRefresh off, so the stored
                    // points are redrawn on the new grid.
                    if (_isOnDemand)
                    {
                        StartOnDemandDraw();
                    }
                    else if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
			}
		}

		public int RowsCount
		{
			get
			{
				return _rowsCount;
			}
			set
            {
                // As with ColumnsCount, zero is accepted but suppresses all drawing.
                if (value < 0)
                {
                    throw (new Exception("Value must larger than zero."));
                }

                if (_rowsCount != value)
                {
                    _rowsCount = value;
                    if (_isOnDemand)
                    {
                        StartOnDemandDraw();
                    }
                    else if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
			}
		}

        public int PointsX
        {
            get
            {
                return _pointsX;
            }
            set
            {
                if (value < 0)
                {
                    throw (new Exception("Value must larger than zero."));
                }

                if (_pointsX != value)
                {
                    _pointsX = value;
                    // Only the upper bound follows the point count. MinX stays at -10, so 256
                    // points give a range of -10 to 266 with the same 10-unit margin.
                    base.MaxX = value + 10;
                    if (_isOnDemand)
                    {
                        StartOnDemandDraw();
                    }
                    else if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        public int PointsY
        {
            get
            {
                return _pointsY;
            }
            set
            {
                if (value < 0)
                {
                    throw (new Exception("Value must larger than zero."));
                }

                if (_pointsY != value)
                {
                    _pointsY = value;
                    base.MaxY = value + 10;
                    if (_isOnDemand)
                    {
                        StartOnDemandDraw();
                    }
                    else if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        public bool AutoRefresh
        {
            get
            {
                return _autoRefresh;
            }
            set
            {
                _autoRefresh = value;
                // Turning AutoRefresh off paints nothing; turning it on repaints at once through
                // whichever path IsOnDemand selects.
                if (value)
                {
                    if (_isOnDemand)
                    {
                        StartOnDemandDraw();
                    }
                    else
                    {
                        Redraw();
                    }
                }
            }
        }

        public Color GridColor
        {
            get
            {
                return _gridColor;
            }
            set
            {
                // Compares ARGB values, so a named color and an equal unnamed one count as no
                // change.
                if (_gridColor.ToArgb() != value.ToArgb())
                {
                    _gridColor = value;
                    if (_isOnDemand)
                    {
                        StartOnDemandDraw();
                    }
                    else if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        public Color PointColor
        {
            get
            {
                return _pointColor;
            }
            set
            {
                if (_pointColor.ToArgb() != value.ToArgb())
                {
                    _pointColor = value;
                    if (_isOnDemand)
                    {
                        StartOnDemandDraw();
                    }
                    else if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        public bool IsOnDemand
        {
            get
            {
                return _isOnDemand;
            }
            set
            {
                if (_isOnDemand != value)
                {
                    _isOnDemand = value;
                    // Switching back to the bit-packed mode repaints only when AutoRefresh is on.
                    if (value)
                    {
                        StartOnDemandDraw();
                    }
                    else if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

		public override void SuspendDraw()
		{
            _canDraw = false;
            base.SuspendDraw();
		}

		public override void ResumeDraw()
		{
            _canDraw = true;
            // Repaints regardless of AutoRefresh, before calling base.ResumeDraw.
            if (_isOnDemand)
            {
                StartOnDemandDraw();
            }
            else
            {
                Redraw();
            }
            base.ResumeDraw();
		}

        public void StartOnDemandDraw()
        {
            if (!_canDraw)
            {
                return;
            }

            if (_columnsCount <= 0 || _rowsCount <= 0)
            {
                return;
            }

            this.Clear();

            // Grid cell size: 128 points over 8 columns give a line every 16 units. The <= in the
            // loop draws ColumnsCount + 1 lines, so both edges are included.
            float xTpY = (float)_pointsX / (float)_columnsCount;

            float yTpY = (float)_pointsY / (float)_rowsCount;

            for (int i = 0; i <= _columnsCount; i++)
            {
                this.DrawLine(_gridColor, 1, i * xTpY, 0, i * xTpY, _pointsY);
            }

            for (int i = 0; i <= _rowsCount; i++)
            {
                this.DrawLine(_gridColor, 1, 0, i * yTpY, _pointsX, i * yTpY);
            }

            lock (_onDemandData)
            {
                // Values are read as X,Y pairs offset by half the point area, so with 128 points
                // the pair (-3, 5) lands at (61, 69). A pair of two zeros is skipped, and an odd
                // trailing byte is ignored.
                foreach (sbyte[] bs in _onDemandData)
                {
                    for (int j = 0; j < bs.Length; j += 2)
                    {
                        if ((j + 1) < bs.Length)
                        {
                            if (bs[j] != 0 || bs[j + 1] != 0)
                            {
                                this.FillRectangle(_pointColor, bs[j] + _pointsX / 2, bs[j + 1] + _pointsY / 2, 1, 1);
                            }
                        }
                    }
                }
            }
        }

		public void AddOnDemandData(sbyte[] data)
		{
            // The lock keeps the duplicate check, the painting and the append consistent with
            // concurrent calls to StartOnDemandDraw and ClearOnDemandData.
            lock (_onDemandData)
            {
            for (int i = 0; i < data.Length; i += 2)
                     {
                         if ((i + 1) < data.Length)
                         {
                             if (data[i] != 0 || data[i + 1] != 0)
                             {
                                 // The key is built from the same offset position that is painted,
                                 // so a pair repeated in this array or an earlier one is drawn
                                 // only once.
                                 TmpPoint t = new TmpPoint((short)(data[i] + _pointsX / 2), (short)(data[i + 1] + _pointsY / 2));
                                 if (!_existsP.Contains(t))
                                 {
                                     _existsP.Add(t);
                                     this.FillRectangle(_pointColor, data[i] + _pointsX / 2, data[i + 1] + _pointsY / 2, 1, 1);
                                 }
                             }
                         }
                     }
                // The whole array is kept, duplicates included, so a later StartOnDemandDraw
                // repaints every point.
                _onDemandData.Add(data);
            }
        }

		/// <summary>
		/// Forgets the stored points and the duplicate set but leaves the canvas as painted; the
		/// next StartOnDemandDraw shows only the grid.
		/// </summary>
		public void ClearOnDemandData()
		{
			lock (_onDemandData)
			{
				_onDemandData.Clear();
                _existsP.Clear();
			}
		}

        private void Redraw()
        {
            if (!_canDraw)
            {
                return;
            }

            if (_columnsCount <= 0 || _rowsCount <= 0)
            {
                return;
            }

            this.Clear();

            float xTpY = (float)_pointsX / (float)_columnsCount;

            float yTpY = (float)_pointsY / (float)_rowsCount;

            for (int i = 0; i <= _columnsCount; i++)
            {
                this.DrawLine(_gridColor, 1, i * xTpY, 0, i * xTpY, _pointsY);
            }

            for (int i = 0; i <= _rowsCount; i++)
            {
                this.DrawLine(_gridColor, 1, 0, i * yTpY, _pointsX, i * yTpY);
            }

            if (_data == null)
            {
                return;
            }
            // Each x is one byte column covering eight points, so 128 points give x from 0 to 15.
            // A missing column, or a row shorter than PointsY, ends the whole drawing and not just
            // that column.
            for (int x = 0; x < _pointsX / 8; x++)
            {
                if (x >= _data.Length)
                {
                    return;
                }
                for (int y = 0; y < _pointsY; y++)
                {
                    if (y < _data[x].Length)
                    {
                        // BitArray indexes a byte from its least significant bit, so j = 0 is the
                        // rightmost point of the byte.
                        BitArray bits = new BitArray(new byte[] { _data[x][y] });
                        for (int j = 0; j < 8; j++)
                        {
                            if (bits[j])
                            {
                                // Bit j goes to x*8 + 6.5 - j, so for x = 1, bit 7 lands at 7.5
                                // and bit 0 at 14.5. The half-unit shifts centre each 1 by 1
                                // square on its point.
                                this.FillRectangle(_pointColor, x * 8 + 6.5f - j, y - 0.5f, 1, 1);
                            }
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }

		/// <summary>
		/// A position painted in on-demand mode; its two fields are all that its value equality
		/// compares.
		/// </summary>
		private struct TmpPoint
		{
			public short X;

			public short Y;

			public TmpPoint(short x, short y)
			{
				X = x;
				Y = y;
			}
		}
	}
}

#pragma warning restore 1591
