/*
 * Draws several X/Y curves as a stacked pseudo-3D picture on a DrawBox surface: an X axis, a Y
 * axis and a gray depth plane, with each curve shifted diagonally back along that plane. Property
 * setters store their value and, while AutoRefresh is on, call Redraw, which clears the surface
 * and issues every drawing call again from the stored fields. Nothing is drawn until ResumeDraw
 * sets _canDraw, and SuspendDraw clears it again. Curve points are sorted by X when assigned, so
 * each curve's segments join its points in X order. The axis value ranges only set the tick
 * labels.
 */
using System.Drawing;
using System.Windows.Forms;
using CustomControls.Graph.ImageDraw;
using System;
using System.Collections;
using System.ComponentModel;

namespace CustomControls.Graph
{
    /// <summary>
    /// DefaultProperty makes Data the property the designer's property grid selects first.
    /// </summary>
    [DefaultProperty("Data")]
    public class MultiCurveGraph : DrawBox, IMultiCurveGraph
    {
        public MultiCurveGraph()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // The base window runs from -20 to 125 in X and from -20 to 140 in Y. This leaves room
            // around the 100-by-100 axes for tick labels, the depth plane reaching 115 by 30, and
            // the title at 130.
            base.MinX = -20;
            base.MaxX = 125;
            base.MinY = -20;
            base.MaxY = 140;
            // _canDraw is still false here, so this call returns at once; the first picture
            // appears on ResumeDraw.
            Redraw();
        }

        #region Attributes

        private CurveData[] _data;
        /// <summary>
        /// The four value bounds start at 0 and feed only the axis tick labels; curve points are
        /// plotted at their own coordinates in drawing units.
        /// </summary>
        private float _minXValue;
        private float _maxXValue;
        private float _minYValue;
        private float _maxYValue;
        /// <summary>
        /// Stays false from construction until ResumeDraw; while false, Redraw does nothing,
        /// whatever AutoRefresh says.
        /// </summary>
        private bool _canDraw;
        private string _title = string.Empty;
        private string _descriptionX = string.Empty;
        private string _descriptionZ = string.Empty;
        private bool _autoRefresh = true;

        #endregion

        #region properties

        public bool AutoRefresh
        {
            get { return _autoRefresh; }
            set
            {
                _autoRefresh = value;
                // Turning refresh back on redraws at once, so changes made while it was off become
                // visible.
                if (value)
                {
                    Redraw();
                }
            }
        }

        [Browsable(false)]
        public override float MaxX
        {
            get { return base.MaxX; }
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
            get { return base.MinX; }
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
            get { return base.MinY; }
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
            get { return base.MaxY; }
            set
            {
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }

        public string DescriptionX
        {
            get { return _descriptionX; }
            set
            {
                _descriptionX = value;
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }

        public string DescriptionZ
        {
            get { return _descriptionZ; }
            set
            {
                _descriptionZ = value;
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Each curve's point array is sorted by X in place, so the caller's arrays are reordered
        /// too. A curve whose Data is null is left as it is.
        /// </summary>
        public CurveData[] Data
        {
            get { return _data; }
            set
            {
                _data = value;
                if (_data != null)
                {
                    // PointFCmp orders by X only, and Array.Sort is not stable, so points sharing
                    // an X may end up in any order.
                    for (int i = 0; i < _data.Length; i++)
                    {
                        if (_data[i].Data != null)
                        {
                            Array.Sort(_data[i].Data, new PointFCmp());
                        }
                    }
                }
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }

        public float MinXValue
        {
            get { return _minXValue; }
            set
            {
                // Non-finite values are ignored silently. A new minimum is kept only if it is
                // strictly below the current maximum. With both starting at 0, setting MinXValue =
                // 10 first is dropped, so set MaxXValue = 100 before MinXValue = 10.
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                {
                    return;
                }

                if (value < _maxXValue)
                {
                    _minXValue = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        public float MaxXValue
        {
            get { return _maxXValue; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                {
                    return;
                }

                // Mirror rule: a new maximum must be strictly above the current minimum, so no
                // setter leaves the two equal.
                if (value > _minXValue)
                {
                    _maxXValue = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

		public float MinYValue
		{
		    get
		    {
		        return _minYValue;
		    }
		    set
		    {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                {
                    return;
                }

                // Same ordering rule as the X bounds: set the upper bound first when raising the
                // range above 0.
                if (value < _maxYValue)
                {
                    _minYValue = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
		    }
		}

		public float MaxYValue
		{
		    get
		    {
		        return _maxYValue;
		    }
		    set
		    {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                {
                    return;
                }

                if (value > _minYValue)
                {
                    _maxYValue = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
		    }
		}
        #endregion

        #region Methodes

        public override void SuspendDraw()
        {
            _canDraw = false;
            base.SuspendDraw();
        }

        public override void ResumeDraw()
        {
            // _canDraw must be set before Redraw, which would otherwise return without drawing.
            _canDraw = true;
            Redraw();
            base.ResumeDraw();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            // Tick labels, descriptions and curve labels all use Font, so all of them are drawn
            // again.
            if (_autoRefresh)
            {
                Redraw();
            }
            base.OnFontChanged(e);
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            // Every text element is drawn in ForeColor, so all of it must be redrawn.
            if (_autoRefresh)
            {
                Redraw();
            }
            base.OnForeColorChanged(e);
        }

        private void Redraw()
        {
            if (!_canDraw)
            {
                return;
            }

            // Redraw rebuilds the whole picture from the fields, starting from a cleared surface.
            Clear();
            DrawLine(Color.Black, 1, 0, 0, 100, 0);  // Xaxis
            //Range of x axis
            int i;
            // Five intervals give six labels 20 units apart along the 100-unit axis. For a range
            // of 0..50, step is 10, and labels 0, 10, ..., 50 sit at x = -8, 12, ..., 92, each 16
            // units wide.
            float step = (_maxXValue - _minXValue) / 5;
            for (i = 0; i <= 5; i++)
            {
                // Only values above 9999 switch to exponent form; large negative values stay in
                // fixed three-decimal form.
                if (_minXValue + i * step > 9999)
                {
                    DrawString(((float)(_minXValue + i * step)).ToString("E3"), Font,
                        ForeColor, i * 20 - 8, -10, 16, 10);
                }
                else
                {
                    DrawString(((float)(_minXValue + i * step)).ToString("F3"), Font,
                        ForeColor, i * 20 - 8, -10, 16, 10);
                }
            }
            DrawString(_descriptionX, Font, ForeColor, -20, -20, 145, 10);


            //zaxis
            var zaxis = new[]
            { 
                new PointF(0, 0), 
                new PointF(15, 30),
                new PointF(115, 30),
                new PointF(100, 0)
            };
            // The depth plane is the X axis slid by (15, 30). Curves are later shifted along that
            // same 1:2 slope, so they lie inside it.
            FillPolygon(Color.LightGray, zaxis);
            DrawPolygon(Color.Black, 1, zaxis);
            DrawString(_descriptionZ, Font, ForeColor, 95, 30, 30, 10);

            // Yaxis
            DrawLine(Color.Black, 1, 0, 0, 0, 100);
            //Range of Y axis
            step = (_maxYValue - _minYValue) / 10;
            // Ten intervals give eleven labels every 10 units starting at y = -5, in a 20-wide
            // column left of the axis.
            for (i = 0; i <= 10; i++)
            {
                if (_minYValue + i * step > 9999)
                {
                    DrawString(((float)(_minYValue + i * step)).ToString("E3"), Font,
                        ForeColor, -20, i * 10 - 5, 20, 10);
                }
                else
                {
                    DrawString(((float)(_minYValue + i * step)).ToString("F3"), Font,
                        ForeColor, -20, i * 10 - 5, 20, 10);
                }
            }

            //Title
            DrawString(_title, Font, ForeColor, -20, 130, 140, 10);

            if (_data != null && _data.Length > 0)
            {
                int j;
                // With n curves, step = 15 / (n + 1), and curve i shifts by ((i + 1) * step, 2 *
                // (i + 1) * step). The largest shift, 15n/(n+1), stays within the plane's 15-by-30
                // depth. For two curves, step is 5 and the shifts are (5, 10) and (10, 20).
                step = 15f / (_data.Length + 1f);
                // Even-indexed labels start at x = 100 + step * i and odd ones 10 units further
                // left, staggering neighbouring labels. The y position step * (2i - 1) puts label
                // 0 at -step.
                for (i = 0; i < _data.Length; i += 2)
                {
                    DrawString(_data[i].Label, Font, ForeColor, 100 + step * i, step * (i * 2 - 1), 10, step * 5);
                }
                for (i = 1; i < _data.Length; i += 2)
                {
                    DrawString(_data[i].Label, Font, ForeColor, 90 + step * i, step * (i * 2 - 1), 10, step * 5);
                }

                // Curves are drawn from last to first, so curve 0, with the smallest shift, is
                // drawn last and covers the others where they overlap.
                for (i = _data.Length - 1; i >= 0; --i)
                {
                    // A curve with a null or empty point array gets neither a baseline nor dots,
                    // though its label is still drawn above.
                    if (_data[i].Data != null && _data[i].Data.Length > 0)
                    {
                        DrawLine(Color.Black, 1, (i + 1) * step, (i + 1) * 2 * step, 100 + (i + 1) * step,
                            (i + 1) * 2 * step);
                        // Each pass draws segment j to j+1 and a dot on point j. After the loop, j
                        // is the last index, so the fill below marks the final point. A
                        // single-point curve skips the loop and gets only that dot at j = 0.
                        for (j = 0; j < _data[i].Data.Length - 1; j++)
                        {
                            DrawLine(_data[i].LineColors, 2, (_data[i].Data[j].X + (i + 1) * step),
                                (_data[i].Data[j].Y + (i + 1) * 2 * step), (_data[i].Data[j + 1].X + (i + 1) * step),
                                (_data[i].Data[j + 1].Y + (i + 1) * 2 * step));
                            // The dot is a full 360-degree pie 1 wide and 2 tall, centred on the
                            // point by the -0.5 and -1 offsets.
                            FillPie(_data[i].PointColors, (_data[i].Data[j].X + (i + 1) * step) - 0.5f,
                                (_data[i].Data[j].Y + (i + 1) * 2 * step) - 1, 1, 2, 0, 360);
                        }
                        FillPie(_data[i].PointColors, (_data[i].Data[j].X + (i + 1) * step) - 0.5f,
                            (_data[i].Data[j].Y + (i + 1) * 2 * step) - 1, 1, 2, 0, 360);
                    }
                }
            }
    }
        #endregion

        #region Classes
        private class PointFCmp : IComparer 
        {
            /// <summary>
            /// The casts throw InvalidCastException for any argument that is not a boxed PointF;
            /// equal X values compare as 0 whatever their Y.
            /// </summary>
            public int Compare(object x, object y)
            {
                PointF p1 = (PointF)x;
                PointF p2 = (PointF)y;
                if (p1.X > p2.X)
                {
                    return 1;
                }
                if (p1.X == p2.X)
                {
                    return 0;
                }
                return -1;
            }

        }
        #endregion
    }

    /// <summary>
    /// Holds one curve: its points in drawing units, the dot fill colour, the segment colour, and
    /// the label drawn near the right end of its baseline.
    /// </summary>
    public struct CurveData
    {
        public PointF[] Data;
        public Color PointColors;
        public Color LineColors;
        public string Label;

        public CurveData(PointF[] data, Color pointColors, Color lineColors, string label)
        {
            PointColors = pointColors;
            LineColors = lineColors;
            Data = data;
            Label = label;
        }
    }
}
