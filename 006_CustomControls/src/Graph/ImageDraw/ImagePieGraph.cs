/*
 * Draws a half-circle dial gauge onto an image: a coloured semicircle with seven tick marks 30
 * degrees apart and a needle at an angle proportional to Value's place between Min and Max. A hub,
 * an outline, a caption and end labels complete the dial. As in the other graphs, setters redraw
 * under AutoRefresh, and drawing stays disabled until ResumeDraw. Redraw builds the dial in layers
 * and relies on later shapes painting over earlier ones.
 */
using System;
using System.Drawing;

namespace CustomControls.Graph.ImageDraw
{
    public class ImagePieGraph : ImageDrawBox, IPieGraph
    {
        private string _caption;
        private string _minlabel;
        private string _maxlabel;
        private float _min;
        private float _max;
        private float _value;
        private Color _piecolor;
        private Color _pointercolor;

        private bool _autorefresh = true;
        /// <summary>
        /// Gates Redraw and stays false until ResumeDraw.
        /// </summary>
        private bool _candraw;
        private Font _font = SystemFonts.DefaultFont;
        private Color _forecolor;

        /// <summary>
        /// Defaults put the range at 0..100 and the needle at 50, pointing straight up. The world
        /// range -5..105 by -10..60 fits the 100-wide dial plus label margins. The Redraw call here
        /// does nothing, because drawing is still disabled.
        /// </summary>
        public ImagePieGraph(Image img) : base(img)
        {
            _caption = "Rate";
            _max = 100;
            _maxlabel = "Max";
            _min = 0;
            _minlabel = "Min";
            _value = 50;
            _piecolor = Color.LimeGreen;
            _pointercolor = Color.Red;

            base.MinX = -5;
            base.MinY = -10;
            base.MaxX = 105;
            base.MaxY = 60;

            Redraw();
        }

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

        public string Caption
        {
            get { return _caption; }
            set
            {
                _caption = value;
                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        public string MinLabel
        {
            get { return _minlabel; }
            set
            {
                _minlabel = value;
                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        public string MaxLabel
        {
            get { return _maxlabel; }
            set
            {
                _maxlabel = value;
                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Ignores non-finite values and any value not strictly below Max.
        /// </summary>
        public float Min
        {
            get { return _min; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                {
                    return;
                }
                if (value >= _max)
                {
                    return;
                }
                _min = value;

                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Ignores non-finite values and any value not strictly above Min. With the defaults, Max =
        /// -10 is ignored until Min is lowered first.
        /// </summary>
        public float Max
        {
            get { return _max; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                {
                    return;
                }
                if (value <= _min)
                {
                    return;
                }
                _max = value;

                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Clamped into Min..Max when assigned; with the defaults, Value = -5 is stored as 0.
        /// </summary>
        public float Value
        {
            get { return _value; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                {
                    return;
                }
                _value = value;
                if (_value > _max)
                {
                    _value = _max;
                }
                if (_value < _min)
                {
                    _value = _min;
                }

                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        public Color PieColor
        {
            get { return _piecolor; }
            set
            {
                _piecolor = value;
                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        public Color PointerColor
        {
            get { return _pointercolor; }
            set
            {
                _pointercolor = value;
                if (_autorefresh)
                {
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Hidden from the property grid; a set only triggers a redraw while AutoRefresh is on.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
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

        [System.ComponentModel.Browsable(false)]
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

        [System.ComponentModel.Browsable(false)]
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

        [System.ComponentModel.Browsable(false)]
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

        public override void SuspendDraw()
        {
            _candraw = false;
            base.SuspendDraw();
        }

        /// <summary>
        /// Enables drawing and draws once before the base call.
        /// </summary>
        public override void ResumeDraw()
        {
            _candraw = true;
            Redraw();
            base.ResumeDraw();
        }

        /// <summary>
        /// Layer order matters: outer semicircle, tick lines, an inner semicircle that hides the
        /// inner part of the ticks, the needle, the hub, then the outer outline on top.
        /// </summary>
        private void Redraw()
        {
            if (!_candraw)
            {
                return;
            }

            Clear();

            // The caption spans the top of the dial. The end labels sit below the left and right
            // ends, where the needle points at Min and Max.
            DrawString(_caption, Font, ForeColor, 0, 50, 100, 10);
            DrawString(_minlabel, Font, ForeColor, -5, -10, 30, 10);
            DrawString(_maxlabel, Font, ForeColor, 75, -10, 30, 10);

            // The bounding square (0,-50)-(100,50) gives a radius-50 circle centred at (50,0), and
            // the 0..180 sweep fills half of it.
            FillPie(_piecolor, 0, -50, 100, 100, 0, 180);
            // Each tick runs from the pivot (50,15) to the outer arc. Up to 90 degrees cos is
            // non-negative, so the end is (50 - 50cos i, 50 sin i): i = 0 gives (0,0), 30 gives
            // about (6.7,25), and 90 gives (50,50).
            for (int i = 0; i <= 90; i += 30)
            {
                DrawLine(ForeColor, 1, 50, 15, 50 - 50*
                                               Math.Abs((float) Math.Cos(Math.PI*i/180)),
                         50*(float) Math.Sin(Math.PI*i/180));
            }
            // Past 90 degrees cos is negative, so 50 + 50|cos i| also equals 50 - 50cos i: 120
            // gives about (75,43.3) and 180 gives (100,0). Together the two loops place seven
            // ticks from the left end to the right end.
            for (int i = 120; i <= 180; i += 30)
            {
                DrawLine(ForeColor, 1, 50, 15, 50 + 50*
                                               Math.Abs((float) Math.Cos(Math.PI*i/180)),
                         50*(float) Math.Sin(Math.PI*i/180));
            }
            // This radius-40 semicircle shares the outer centre and paints over the tick lines
            // inside radius 40, which includes the pivot at (50,15). Only short marks in the outer
            // 10-unit ring remain.
            FillPie(_piecolor, 10, -40, 80, 80, 0, 180);

            // Maps Value linearly onto 0..180 degrees: Value 25 in 0..100 gives 45, and Value 50
            // gives 90. The clamp below keeps the needle on the half-circle even if the fraction
            // leaves 0..1.
            double a = ((_value - _min)/(_max - _min))*180;
            if (a < 0)
            {
                a = 0;
            }
            if (a > 180)
            {
                a = 180;
            }

            // Uses the same split as the ticks, so either branch ends at (50 - 50cos a, 50 sin a).
            // At a = 45 the needle points to about (14.6,35.4); at 90 it points straight up to
            // (50,50).
            if (a <= 90)
            {
                DrawLine(_pointercolor, 2, 50, 15, 50 - 50*
                                                   Math.Abs((float) Math.Cos(Math.PI*a/180)),
                         50*(float) Math.Sin(Math.PI*a/180));
            }
            else
            {
                DrawLine(_pointercolor, 2, 50, 15, 50 + 50*
                                                   Math.Abs((float) Math.Cos(Math.PI*a/180)),
                         50*(float) Math.Sin(Math.PI*a/180));
            }
            // A small disc near the pivot covers the point where the ticks and needle meet.
            FillPie(ForeColor, 48, 13, 5, 5, 0, 360);
            // The outline is drawn last so the dial edge stays on top of the fill and the needle.
            DrawPie(ForeColor, 1, 0, -50, 100, 100, 0, 180);
        }
    }
}
