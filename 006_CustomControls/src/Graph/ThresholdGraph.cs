/*
 * Draws a horizontal bar chart of named measurements against their accepted ranges on a DrawBox
 * canvas. Redraw lays out a value axis with six labelled ticks and then one row per Threshold.
 * Each row has an outline for the Min to Max band, an optional wider tolerance outline, and a
 * filled bar whose length is the value and whose color shows whether it lies inside the band,
 * inside the tolerance, or outside. ToGraphPoint maps every value onto a fixed 0 to 100 drawing
 * width, clamped to MinValue..MaxValue. Setters repaint when AutoRefresh is on, but nothing is
 * painted until ResumeDraw sets _canDraw.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

#pragma warning disable 1591

namespace CustomControls.Graph
{
	public class ThresholdGraph : DrawBox
	{
		/// <summary>
		/// One chart row: Value is the measurement, Min and Max bound the accepted band, and
		/// Tolerance widens that band by the same amount on both sides for the warning color.
		/// </summary>
		public struct Threshold
		{
			public string Name;

			public float Value;

			public float Min;

			public float Max;

            public float Tolerance;

			/// <summary>
			/// When false, no outlines are drawn and the bar is always drawn in NormalColor.
			/// </summary>
			public bool ThresholdVisible;

            public bool ToleranceVisible;
		}

        /// <summary>
        /// When null or empty, Redraw paints only the axes and tick labels.
        /// </summary>
        private Threshold[] _thresholds;

        private bool _canDraw;

        /// <summary>
        /// Together with _maxValue, this bounds the axis. Their setters keep min &lt;= max by
        /// ignoring any value that would invert them.
        /// </summary>
        private float _minValue;

        private bool _autoRefresh = true;

        private Color _normalColor = Color.FromArgb(102, 153, 255);

        private Color _warningColor = Color.Gold;

        private Color _failedColor = Color.Red;

        private Color _thresholdColor = Color.Black;

        private Color _toleranceColor = Color.Red;

        private float _maxValue = 100;

		public ThresholdGraph()
        {
            SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);
            // Pads the 0 to 100 drawing area by 5 units on each horizontal side, 20 units on the
            // negative Y side where tick labels go, and 10 on the positive side.
            base.MinX = -5;
            base.MaxX = 105;
            base.MaxY = 110;
            base.MinY = -20;
            // Returns without painting because _canDraw is still false; the first visible paint
            // comes from ResumeDraw.
            this.Redraw();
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
                if (value)
                {
                    Redraw();
                }
            }
        }

        public override float MaxX
        {
            get
            {
                return base.MaxX;
            }
            // Like the other range overrides here, the value is discarded and only a repaint is
            // requested.
            set
            {
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }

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

        public Color NormalColor
        {
            get
            {
                return _normalColor;
            }
            set
            {
                if (_normalColor.ToArgb() != value.ToArgb())
                {
                    _normalColor = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        public Color WarningColor
        {
            get
            {
                return _warningColor;
            }
            set
            {
                if (_warningColor.ToArgb() != value.ToArgb())
                {
                    _warningColor = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        public Color FailedColor
        {
            get
            {
                return _failedColor;
            }
            set
            {
                if (_failedColor.ToArgb() != value.ToArgb())
                {
                    _failedColor = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        public Color ThresholdColor
        {
            get
            {
                return _thresholdColor;
            }
            set
            {
                if (_thresholdColor.ToArgb() != value.ToArgb())
                {
                    _thresholdColor = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        public Color ToleranceColor
        {
            get
            {
                return _toleranceColor;
            }
            set
            {
                if (_toleranceColor.ToArgb() != value.ToArgb())
                {
                    _toleranceColor = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        public float MaxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                // An out-of-order value is dropped silently. To move from 0..100 to 200..300, set
                // MaxValue first, or MinValue = 200 is ignored.
                if (value < _minValue)
                {
                    return;
                }

                if (_maxValue != value)
                {
                    _maxValue = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        public float MinValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                if (value > _maxValue)
                {
                    return;
                }

                if (_minValue != value)
                {
                    _minValue = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        public Threshold[] Values
        {
            get
            {
                return _thresholds;
            }
            set
            {
                _thresholds = value;
                if (_autoRefresh)
                {
                    Redraw();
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
            Redraw();
			base.ResumeDraw();
		}

        /// <summary>
        /// Tick and row labels are drawn with this.Font, so a font change needs a repaint.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            if (_autoRefresh)
            {
                Redraw();
            }
            base.OnFontChanged(e);
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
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

            this.Clear();

            // Value axis along y = 0 from 0 to 100; a second line up the x = 0 side is drawn after
            // the ticks.
            DrawLine(Color.Black, 1, 0, 0, 100, 0);

            // Five equal steps give six ticks, including both ends: MinValue 0 and MaxValue 50
            // give ticks at 0, 10, 20, 30, 40 and 50.
            float part = (_maxValue - _minValue) / 5;
            for (int i = 0; i < 6; i++)
            {
                float t = _minValue + i * part;
                DrawLine(Color.Black, 1, ToGraphPoint(t), -3, ToGraphPoint(t), 3);
                // Very large or very small non-zero magnitudes switch to exponent format to keep
                // labels short, so 12345 shows as 1.23E+004. Zero and 0.5 use two fixed decimals.
                if (t > 9999 || t < -9999 || (t > 0 && t < 0.01) || (t < 0 && t > -0.01))
                {
                    DrawString((_minValue + i * part).ToString("E2"), this.Font, Color.Black, ToGraphPoint(t) - 9, -20, 18, 20);
                }
                else
                {
                    DrawString((_minValue + i * part).ToString("F2"), this.Font, Color.Black, ToGraphPoint(t) - 9, -20, 18, 20);
                }
            }
            DrawLine(Color.Black, 1, 0, 0, 0, 100);

            if (_thresholds == null)
            {
                return;
            }
            if (_thresholds.Length == 0)
            {
                return;
            }

            // Splits 80 units of height among the rows, five everyone units per row: 4 thresholds
            // give everyone = 4, so each outline is 16 units tall in a 20-unit slot starting at y
            // = 10.
            float everyone = 80f / (_thresholds.Length)/5;
            int cc = 0;
            // Iterating backwards puts the last threshold in slot cc = 0, nearest y = 10, and the
            // first threshold in the highest slot.
            for (int i = _thresholds.Length - 1; i >= 0; i--)
            {
                if (_thresholds[i].ThresholdVisible)
                {
                    if (_thresholds[i].ToleranceVisible)
                    {
                        // The tolerance outline spans Min - Tolerance to Max + Tolerance, both
                        // clamped by ToGraphPoint, so a band reaching past the axis is cut off at
                        // its ends.
                        DrawRectangle(_toleranceColor, 1.5f, ToGraphPoint(_thresholds[i].Min - _thresholds[i].Tolerance), 10 + everyone * 5 * cc,
                                                             ToGraphPoint(_thresholds[i].Max + _thresholds[i].Tolerance) - ToGraphPoint(_thresholds[i].Min - _thresholds[i].Tolerance), everyone * 4);
                    }
                    DrawRectangle(_thresholdColor, 1.5f, ToGraphPoint(_thresholds[i].Min), 10 + everyone * 5 * cc,
                                                         ToGraphPoint(_thresholds[i].Max) - ToGraphPoint(_thresholds[i].Min), everyone * 4);

                    // Band bounds are inclusive, so a Value equal to Min or Max counts as normal.
                    if (_thresholds[i].Value >= _thresholds[i].Min && _thresholds[i].Value <= _thresholds[i].Max)
                    {
                        // Bars use factors 5.2 and 3.8 instead of 5 and 4. For cc = 1 and everyone
                        // = 4, the bar runs from y = 30.8 for 15.2 units, inside the outline from
                        // 30 to 46.
                        FillRectangle(this._normalColor, 0, 10 + everyone * 5.2f * cc, ToGraphPoint(_thresholds[i].Value), everyone * 3.8f);
                    }
                    else
                    {
                        // Without a visible tolerance, any value outside the band is drawn as
                        // failed, even one within Tolerance of it.
                        if (_thresholds[i].ToleranceVisible)
                        {
                            if (_thresholds[i].Value >= _thresholds[i].Min - _thresholds[i].Tolerance && _thresholds[i].Value <= _thresholds[i].Max + _thresholds[i].Tolerance)
                            {
                                FillRectangle(this._warningColor, 0, 10 + everyone * 5.2f * cc, ToGraphPoint(_thresholds[i].Value), everyone * 3.8f);
                            }
                            else
                            {
                                FillRectangle(this._failedColor, 0, 10 + everyone * 5.2f * cc, ToGraphPoint(_thresholds[i].Value), everyone * 3.8f);
                            }
                        }
                        else
                        {
                            FillRectangle(this._failedColor, 0, 10 + everyone * 5.2f * cc, ToGraphPoint(_thresholds[i].Value), everyone * 3.8f);
                        }
                    }
                }
                else
                {
                    FillRectangle(this._normalColor, 0, 10 + everyone * 5.2f * cc, ToGraphPoint(_thresholds[i].Value), everyone * 3.8f);
                }
                // The name is drawn inside the bar's own box, so its space shrinks with the bar; a
                // value at MinValue gives the label a width of 0.
                DrawString(_thresholds[i].Name, this.Font, Color.Black, 0, 10 + everyone * 5.2f * cc, ToGraphPoint(_thresholds[i].Value), everyone * 3.8f);
                cc++;
            }
        }

        /// <summary>
        /// Clamps first, so off-scale values draw as full or empty bars. With MinValue 0 and
        /// MaxValue 200, a value of 50 maps to 25 and 300 maps to 100.
        /// </summary>
        private float ToGraphPoint(float value)
        {
            if (value > _maxValue)
            {
                value = _maxValue;
            }
            else if (value < _minValue)
            {
                value = _minValue;
            }
            // MinValue equal to MaxValue, which both setters allow, leaves no span, so every value maps to 0.
            if (_maxValue == _minValue)
            {
                return 0;
            }
            return ((value - _minValue) / (_maxValue - _minValue)) * 100;
        }
	}
}

#pragma warning restore 1591
