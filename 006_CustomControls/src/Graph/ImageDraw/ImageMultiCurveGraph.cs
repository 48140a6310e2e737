/*
 * Renders several curves as a pseudo-3D chart onto an image, using the drawing primitives
 * inherited from ImageDrawBox in a world space of -20..125 by -20..140. Each setter stores its
 * value and, while AutoRefresh is on, calls Redraw. Redraw clears the picture and rebuilds the
 * axes, tick labels, a shaded depth plane and every curve. Nothing appears until ResumeDraw is
 * called, because drawing starts disabled and the constructor's Redraw returns early. Curves are
 * shifted diagonally along the depth plane by their index, and their points are kept sorted by X
 * so each curve is joined left to right.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CustomControls.Graph.ImageDraw;

namespace CustomControls.Graph.ImageDraw
{
    public class ImageMultiCurveGraph : ImageDrawBox, IMultiCurveGraph
    {
        private string _title = string.Empty;
        private string _descriptionX = string.Empty;
        private string _descriptionZ = string.Empty;
        /// <summary>
        /// Curves to plot; when null or empty, only the axes, plane and text are drawn.
        /// </summary>
        private CurveData[] _data;

        /// <summary>
        /// These set only the axis label values, which Redraw uses for tick text and not to place
        /// points. Both pairs start at 0, so for a positive range the max must be set first:
        /// MinXValue = 10 is ignored while MaxXValue is still 0.
        /// </summary>
        private float _minxvalue;
        private float _maxxvalue;
        private float _minyvalue;
        private float _maxyvalue;

        private bool _autorefresh = true;
        /// <summary>
        /// Starts false, so the constructor's Redraw and every setter draw nothing until ResumeDraw
        /// sets it.
        /// </summary>
        private bool _candraw;
        private Font _font = SystemFonts.DefaultFont;
        /// <summary>
        /// Keeps the default Color until assigned and is used for all text.
        /// </summary>
        private Color _forecolor;

        /// <summary>
        /// The world range leaves margins for the axis labels at -20 and the title at 130. The
        /// Redraw call here has no effect yet, because drawing is still disabled.
        /// </summary>
        public ImageMultiCurveGraph(Image img) : base(img)
        {
            base.MinX = -20f;
            base.MaxX = 125f;

            base.MinY = -20f;
            base.MaxY = 140f;

            Redraw();
        }

        /// <summary>
        /// Turning this on redraws at once. Turning it off only stops setters from redrawing, so
        /// changes accumulate until it is switched back on or ResumeDraw runs.
        /// </summary>
        public bool AutoRefresh
        {
            get { return _autorefresh; }
            set
            {
                _autorefresh = value;
                if (value)
                {
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Hidden from the property grid; a set only triggers a redraw while AutoRefresh is on.
        /// </summary>
        [Browsable(false)]
        public override float MaxX
        {
            get { return (base.MaxX); }
            set
            {
                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        [Browsable(false)]
        public override float MinX
        {
            get { return (base.MinX); }
            set
            {
                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        [Browsable(false)]
        public override float MinY
        {
            get { return (base.MinY); }
            set
            {
                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        [Browsable(false)]
        public override float MaxY
        {
            get { return (base.MaxY); }
            set
            {
                if (_autorefresh)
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
                if (_autorefresh)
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
                if (_autorefresh)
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
                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Each curve's point array is sorted by X in place, so the caller's arrays are reordered.
        /// Curves whose point array is null are skipped here and again in Redraw.
        /// </summary>
        public CurveData[] Data
        {
            get { return (_data); }
            set
            {
                _data = value;
                if (_data != null)
                {
                    for (int i = 0; i < _data.Length; i++)
                    {
                        if (_data[i].Data != null)
                        {
                            Array.Sort(_data[i].Data, new PointFCmp());
                        }
                    }
                }
                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        public float MinXValue
        {
            get { return _minxvalue; }
            set
            {
                // IsInfinity already covers both infinities, so together with the NaN check any
                // non-finite value is rejected and the old value is kept.
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                {
                    return;
                }
                // Rejects any value that would make the range empty or inverted; the min must stay
                // strictly below the max.
                if (value >= _maxxvalue)
                {
                    return;
                }
                _minxvalue = value;

                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        public float MaxXValue
        {
            get { return _maxxvalue; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                {
                    return;
                }
                // Counterpart of MinXValue: a value at or below the current minimum is ignored
                // without notice.
                if (value <= _minxvalue)
                {
                    return;
                }
                _maxxvalue = value;

                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        public float MinYValue
        {
            get { return _minyvalue; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                {
                    return;
                }
                // Same rule for Y: the new minimum must stay strictly below MaxYValue.
                if (value >= _maxyvalue)
                {
                    return;
                }
                _minyvalue = value;

                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        public float MaxYValue
        {
            get { return _maxyvalue; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                {
                    return;
                }
                // The new maximum must stay strictly above MinYValue, so raise MaxYValue first
                // when moving the range upward from 0.
                if (value <= _minyvalue)
                {
                    return;
                }
                _maxyvalue = value;

                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        public Font Font
        {
            get { return _font; }
            set
            {
                _font = value;
                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        public Color ForeColor
        {
            get { return _forecolor; }
            set
            {
                _forecolor = value;
                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Disables drawing, so later setters leave the image unchanged until ResumeDraw.
        /// </summary>
        public override void SuspendDraw()
        {
            _candraw = false;
            base.SuspendDraw();
        }

        /// <summary>
        /// Re-enables drawing and rebuilds the picture once before the base call, so changes made
        /// while suspended cost a single redraw.
        /// </summary>
        public override void ResumeDraw()
        {
            _candraw = true;
            Redraw();
            base.ResumeDraw();
        }

        /// <summary>
        /// Rebuilds the whole chart on each call. Later primitives paint over earlier ones, so the
        /// order is fixed: X axis and ticks, depth plane, Y axis and ticks, title, curve labels,
        /// then the curves.
        /// </summary>
        private void Redraw()
        {
            int j, k;
            float s, u;
            PointF[] polygon;

            if (!_candraw)
            {
                return;
            }

            // Wipes the previous picture so that removed curves or changed labels leave nothing
            // behind.
            Clear();

            //x
            DrawLine(Color.Black, 1, 0, 0, 100, 0);

            // Five intervals give six X labels, one every 20 world units along the 100-unit axis.
            // With MinXValue 0 and MaxXValue 50, u is 10, and the labels read 0.000, 10.000 ...
            // 50.000 at x 0, 20 ... 100. Each 16-wide box starts 8 units left of its tick, so it
            // is centred under it.
            u = (_maxxvalue - _minxvalue)/5;
            for (j = 0; j < 6; j++)
            {
                if (_minxvalue + j*u > 9999)
                {
                    s = (float) (_minxvalue + j*u);
                    DrawString(s.ToString("F3"), Font, ForeColor, j*20 - 8, -10, 16, 10);
                }
                else
                {
                    s = (float) (_minxvalue + j*u);
                    DrawString(s.ToString("F3"), Font, ForeColor, j*20 - 8, -10, 16, 10);
                }
            }

            // Sits below the tick labels and spans almost the full world width.
            DrawString(_descriptionX, Font, ForeColor, -20, -20, 145, 10);

            //z
            polygon = new PointF[]
            {
                new PointF(0, 0),
                new PointF(15, 30),
                new PointF(115, 30),
                new PointF(100, 0)
            };
            // The parallelogram rises 30 units over a 15-unit run, the same 2:1 slope used to
            // offset each curve, so every curve baseline lies on this plane. It is filled before
            // it is outlined so the edge stays visible.
            FillPolygon(Color.LightGray, polygon);
            DrawPolygon(Color.Black, 1, polygon);
            // Placed at the plane's far edge, where the depth direction ends.
            DrawString(_descriptionZ, Font, ForeColor, 95, 30, 30, 10);

            DrawLine(Color.Black, 1, 0, 0, 0, 100);
            // Ten intervals give eleven Y labels, one every 10 world units up to 100. Values above
            // 9999 use exponential notation (E3) so they fit the 20-unit box left of the axis.
            u = (_maxyvalue - _minyvalue)/10;
            for (j = 0; j < 11; j++)
            {
                if (_minyvalue + j*u > 9999)
                {
                    DrawString(
                        ((float) (_minyvalue + j*u)).ToString("E3"), Font, ForeColor, -20, j*10 - 5, 20, 10);
                }
                else
                {
                    DrawString(
                        ((float) (_minyvalue + j*u)).ToString("F3"), Font, ForeColor, -20, j*10 - 5, 20, 10);
                }
            }

            // Sits at the top of the world range, above both the 100-unit Y axis and the depth
            // plane.
            DrawString(_title, Font, ForeColor, -20, 130, 140, 10);

            if (_data != null)
            {
                if (_data.Length > 0)
                {
                    // Spreads the curves over the plane's 15-unit run: curve j moves right by
                    // (j+1)*u and up by twice that. With 2 curves u is 5, giving offsets (5,10)
                    // and (10,20). The largest offset, n*15/(n+1), is always below 15, so every
                    // curve stays on the plane.
                    u = 15.0f/(_data.Length + 1);
                    // Labels go to the right of the plane at height u*(2j-1), with even and odd
                    // indices drawn in separate passes 10 units apart horizontally. With u = 5,
                    // label 0 lands at (100,-5) and label 1 at (95,5).
                    for (j = 0; j < _data.Length; j += 2)
                    {
                        DrawString(_data[j].Label, Font, ForeColor, 100 + u*j, u*(j*2 - 1), 10, u*5);
                    }
                    for (j = 1; j < _data.Length; j += 2)
                    {
                        DrawString(_data[j].Label, Font, ForeColor, 90 + u*j, u*(j*2 - 1), 10, u*5);
                    }

                    // Runs from the last curve to the first, so curves with smaller offsets are
                    // painted over those further along the plane.
                    for (j = _data.Length - 1; j >= 0; j--)
                    {
                        if (_data[j].Data != null)
                        {
                            if (_data[j].Data.Length > 0)
                            {
                                // Draws this curve's baseline across the full 100-unit axis at its
                                // depth offset, and only when the curve has points.
                                DrawLine(
                                    Color.Black, 1, (j + 1)*u, (j + 1)*2*u, 100 + (j + 1)*u, (j + 1)*2*u);
                                // Point coordinates are used directly as world units plus the
                                // curve offset; MinXValue..MaxXValue change only the labels. A
                                // one-point curve runs no iterations and gets just the marker
                                // below.
                                for (k = 0; k < _data[j].Data.Length - 1; k++)
                                {
                                    DrawLine(_data[j].LineColors, 2,
                                             _data[j].Data[k].X + (j + 1)*u,
                                             _data[j].Data[k].Y + (j + 1)*2*u,
                                             _data[j].Data[k + 1].X + (j + 1)*u,
                                             _data[j].Data[k + 1].Y + (j + 1)*2*u);

                                    // Marker for each point but the last, which is marked after
                                    // the loop. The 1x2 size in world units appears round because
                                    // the Y scale is compressed.
                                    FillPie(_data[j].PointColors,
                                            _data[j].Data[k].X + (j + 1)*u - 0.5f,
                                            _data[j].Data[k].Y + (j + 1)*2*u - 1,
                                            1, 2, 0, 360);
                                }
                                // After the loop k equals Length - 1, so this marks the last
                                // point; for a one-point curve k is 0.
                                FillPie(_data[j].PointColors,
                                        _data[j].Data[k].X + (j + 1)*u - 0.5f,
                                        _data[j].Data[k].Y + (j + 1)*2*u - 1,
                                        1, 2, 0, 360);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Orders PointF values by X only, and points with equal X compare as equal. Array.Sort is
        /// not stable, so the relative order of such points may change.
        /// </summary>
        private class PointFCmp : IComparer
        {
            public int Compare(object x, object y)
            {
                // Unboxing throws InvalidCastException for anything other than a boxed PointF.
                PointF p1 = (PointF) x;
                PointF p2 = (PointF) y;
                if (p1.X > p2.X)
                {
                    return (1);
                }
                if (p1.X == p2.X)
                {
                    return (0);
                }
                return (-1);
            }
        }
    }
}
