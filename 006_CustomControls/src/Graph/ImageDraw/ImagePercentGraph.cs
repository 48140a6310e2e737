/*
 * Draws a vertical bar gauge onto an image: an outlined 20 by 60 rectangle is filled from its base
 * in proportion to where Value falls between Min and Max. The Min and Max labels sit at the two
 * ends. Setters store their value and redraw while AutoRefresh is on, but nothing appears until
 * ResumeDraw enables drawing.
 */
using System.Drawing;

namespace CustomControls.Graph.ImageDraw
{
    public class ImagePercentGraph : ImageDrawBox, IPercentGraph
    {
        private string _minlabel;
        private string _maxlabel;
        private float _min;
        private float _max;
        private float _value;
        private Color _percentcolor;

        private bool _autorefresh = true;
        /// <summary>
        /// False until ResumeDraw, and it gates every Redraw.
        /// </summary>
        private bool _candraw;
        private Font _font = SystemFonts.DefaultFont;
        private Color _forecolor;

        /// <summary>
        /// Defaults give a 0..100 range at value 0, with a 10-unit world margin around the bar for
        /// labels. The Redraw call does nothing, because drawing starts disabled.
        /// </summary>
        public ImagePercentGraph(Image img) : base(img)
        {
            _max = 100;
            _maxlabel = "Max";
            _min = 0;
            _minlabel = "Min";
            _value = 0;
            _percentcolor = Color.LimeGreen;

            base.MinX = -10;
            base.MinY = -10;
            base.MaxX = 30;
            base.MaxY = 70;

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
        /// Non-finite values and values at or above Max are ignored. With the default Max of 100,
        /// setting Min to 150 has no effect until Max is raised first.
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
        /// Mirrors Min: values at or below Min are ignored, so moving the range below 0 means
        /// setting Min first.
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
        /// Non-finite input is ignored, and anything else is clamped into Min..Max when assigned;
        /// with the defaults, 130 is stored as 100.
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

        public Color PercentColor
        {
            get { return _percentcolor; }
            set
            {
                _percentcolor = value;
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

        /// <summary>
        /// Disables drawing until ResumeDraw, so setters leave the image as it is.
        /// </summary>
        public override void SuspendDraw()
        {
            _candraw = false;
            base.SuspendDraw();
        }

        /// <summary>
        /// Enables drawing and draws once before the base call, so changes made while suspended
        /// appear together.
        /// </summary>
        public override void ResumeDraw()
        {
            _candraw = true;
            Redraw();
            base.ResumeDraw();
        }

        /// <summary>
        /// Rebuilds everything on each call, so no trace of an earlier level remains.
        /// </summary>
        private void Redraw()
        {
            if (!_candraw)
            {
                return;
            }

            Clear();

            // The Min label occupies the margin below the bar's base at 0, and the Max label sits
            // just past its top at 60.
            DrawString(_minlabel, Font, ForeColor, -10, -10, 40, 10);
            DrawString(_maxlabel, Font, ForeColor, -10, 60, 40, 10);

            DrawRectangle(ForeColor, 1, 0, 0, 20, 60);

            // Fill height is the value's fraction of the range times the bar's 60 units. Value 25
            // in 0..100 gives 0.25 * 60 = 15, and Value equal to Min gives zero height. The
            // setters keep Min strictly below Max, so the divisor is always positive.
            FillRectangle(_percentcolor, 0, 0, 20, (((_value - _min)/(_max - _min))*60));
        }
    }
}
