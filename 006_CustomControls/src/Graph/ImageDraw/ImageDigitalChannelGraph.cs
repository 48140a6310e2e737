/*
 * Draws two level readings, the adjacent-channel value and the QAM value, as bars along a shared
 * dB scale whose tick labels show each level in dBmV and, 60 higher, in dBuV. Every setter stores
 * its value and, while AutoRefresh is on, calls Redraw, which clears the image and repaints
 * everything from the fields. Redraw does nothing until ResumeDraw has set the drawing flag, so
 * callers pair SuspendDraw with ResumeDraw around batches of changes. Each reading has an inner
 * pass range (Min/Max) and a wider outer range (AnotherMin/AnotherMax), and the setters keep the
 * outer range enclosing the inner one. A bar is colored normal inside the inner range; when the
 * outer range is shown, it is colored warning inside only the outer range, and failed otherwise.
 */
namespace CustomControls.Graph.ImageDraw
{
    using System.Drawing;

    /// <summary> 
    /// Digital Channel Graph.
    /// </summary>
    public class ImageDigitalChannelGraph : ImageDrawBox, IDigitalChannelGraph
    {
        #region Private Variables
        /// <summary>
        /// Current readings; each bar runs from the vertical axis out to this X value.
        /// </summary>
        private float _qam = 0;
        private float _adj = 0;

        /// <summary>
        /// Inner pass range of each reading, drawn as a location rectangle and used to choose the
        /// normal color.
        /// </summary>
        private float _minqam = 0;
        private float _minadj = 0;
        private float _maxqam = 0;
        private float _maxadj = 0;

        /// <summary>
        /// Outer range: the setters keep each another-min at or below its min and each another-max
        /// at or above its max, so the outer rectangle encloses the inner one.
        /// </summary>
        private float _anotherminqam = 0;
        private float _anotherminadj = 0;
        private float _anothermaxqam = 0;
        private float _anothermaxadj = 0;

        /// <summary>
        /// Hiding a reading drops both its bar and its caption.
        /// </summary>
        private bool _qamvisible = true;
        private bool _adjvisible = true;

        /// <summary>
        /// Hiding only the location drops the range rectangles and paints the bar in the normal
        /// color whatever its value.
        /// </summary>
        private bool _qamlocationvisible = true;
        private bool _adjlocationvisible = true;

        /// <summary>
        /// When false, changes are stored but not painted until AutoRefresh is set true again or
        /// ResumeDraw runs.
        /// </summary>
        private bool _autorefresh = true;

        /// <summary>
        /// Bar fill colors for the normal, warning and failed states, then outline colors for the
        /// inner and outer range rectangles.
        /// </summary>
        private Color _normalcolor = Color.FromArgb(102, 153, 255);
        private Color _warningcolor = Color.Gold;
        private Color _failedcolor = Color.Red;
        private Color _locationcolor = Color.Black;
        private Color _anotherlocationcolor = Color.Red;

        /// <summary>
        /// Captions written inside the QAM bar and the adjacent-channel bar respectively.
        /// </summary>
        private string _caption = "QAM";
        private string _caption1 = "Adj Channel";

        private bool _showanotherlocation = false;

        /// <summary>
        /// Starts false, so nothing is painted, not even by the constructor's Redraw, until
        /// ResumeDraw is called.
        /// </summary>
        private bool _candraw = false;
        #endregion

        #region Interface Functions
        /// <summary>
        /// Digital Channel ctor.
        /// </summary>
        public ImageDigitalChannelGraph(Image img)
            : base(img)
        {
            // The X values go through this class's overrides, whose Redraw returns at once because
            // drawing is still suspended; Y is set on the base directly. With X from -20 to 40,
            // the scale shows ticks from -15 to +30 dBmV.
            this.MinX = -20;
            this.MaxX = 40;
            base.MaxY = 70;
            base.MinY = 0;
            this.Redraw();
        }

        /// <summary> 
        /// Auto Refresh.
        /// </summary>
        public bool AutoRefresh
        {
            get { return _autorefresh; }
            set
            {
                // The flag is stored even when no repaint follows. Turning it on repaints at once
                // to show changes made while it was off.
                _autorefresh = value;
                if (value)
                {
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Show ShowAnotherLocation.
        /// </summary>
        public bool ShowAnotherLocation
        {
            get { return this._showanotherlocation; }
            set
            {
                if (this._showanotherlocation != value)
                {
                    // On enabling, the outer limits are widened to enclose the inner range before
                    // it is first drawn; disabling leaves them as they are.
                    if (value)
                    {
                        if (_anotherminqam > _minqam)
                        {
                            _anotherminqam = _minqam;
                        }
                        if (_anotherminadj > _minadj)
                        {
                            _anotherminadj = _minadj;
                        }
                        if (_anothermaxadj < _maxadj)
                        {
                            _anothermaxadj = _maxadj;
                        }
                        if (_anothermaxqam < _maxqam)
                        {
                            _anothermaxqam = _maxqam;
                        }
                    }
                    this._showanotherlocation = value;
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// QAM value.
        /// </summary>
        [System.ComponentModel.Category("QAM Value")]
        public float QAM
        {
            get { return this._qam; }
            set
            {
                // Non-finite input is ignored and the previous value is kept.
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }
                // An unchanged value skips the repaint.
                if (this._qam != value)
                {
                    this._qam = value;
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Adj Channel value.
        /// </summary>
        [System.ComponentModel.Category("Adj Channel Value")]
        public float Adj
        {
            get { return this._adj; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }
                if (this._adj != value)
                {
                    this._adj = value;
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// QAM max valid value.
        /// </summary>
        [System.ComponentModel.Category("QAM Value")]
        public float MaxQAM
        {
            get { return this._maxqam; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }
                if (this._maxqam != value)
                {
                    this._maxqam = value;
                    // Raising the max past the outer max drags the outer max up with it; for
                    // example, changing MaxQAM from 10 to 12 while AnotherMaxQAM is 11 leaves both
                    // at 12.
                    if (this._anothermaxqam < this._maxqam)
                    {
                        this._anothermaxqam = this._maxqam;
                    }
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }



        /// <summary>
        /// QAM another max valid value.
        /// </summary>
        [System.ComponentModel.Category("QAM Value")]
        public float AnotherMaxQAM
        {
            get { return this._anothermaxqam; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }
                // Values below MaxQAM are dropped silently, so the outer range can never lie
                // inside the inner one.
                if (value < _maxqam)
                {
                    return;
                }
                if (this._anothermaxqam != value)
                {
                    this._anothermaxqam = value;
                    // The outer rectangle is drawn only while ShowAnotherLocation is on; otherwise
                    // the value is stored without a repaint.
                    if (_showanotherlocation)
                    {
                        if(_autorefresh){
                        this.Redraw();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Adj Channel max valid value.
        /// </summary>
        [System.ComponentModel.Category("Adj Channel Value")]
        public float MaxAdj
        {
            get { return this._maxadj; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }
                if (this._maxadj != value)
                {
                    this._maxadj = value;
                    // Same drag-along as MaxQAM: the outer adjacent-channel max never stays below
                    // the inner max.
                    if (this._anothermaxadj < this._maxadj)
                    {
                        this._anothermaxadj = this._maxadj;
                    }
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Adj another max valid value.
        /// </summary>
        [System.ComponentModel.Category("QAM Value")]
        public float AnotherMaxAdj
        {
            get { return this._anothermaxadj; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }
                // Values below MaxAdj are dropped so the outer adjacent range keeps enclosing the
                // inner one.
                if (value < _maxadj)
                {
                    return;
                }
                if (this._anothermaxadj != value)
                {
                    this._anothermaxadj = value;
                    if (_showanotherlocation)
                    {
                        if(_autorefresh){
                        this.Redraw();
                        }
                    }
                }
            }
        }



        /// <summary>
        /// QAM min valid value.
        /// </summary>
        [System.ComponentModel.Category("QAM Value")]
        public float MinQAM
        {
            get { return this._minqam; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }
                if (this._minqam != value)
                {
                    this._minqam = value;
                    // Lowering the min below the outer min drags it down; for example, changing
                    // MinQAM from 5 to 3 while AnotherMinQAM is 4 leaves both at 3.
                    if (this._anotherminqam > this._minqam)
                    {
                        this._anotherminqam = this._minqam;
                    }
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }



        /// <summary>
        /// QAM another min valid value.
        /// </summary>
        [System.ComponentModel.Category("QAM Value")]
        public float AnotherMinQAM
        {
            get { return this._anotherminqam; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }
                // Values above MinQAM are dropped, keeping the outer lower limit at or below the
                // inner one.
                if (value > _minqam)
                {
                    return;
                }
                if (this._anotherminqam != value)
                {
                    this._anotherminqam = value;
                    if (_showanotherlocation)
                    {
                        if(_autorefresh){
                        this.Redraw();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Adj Channel min valid value.
        /// </summary>
        [System.ComponentModel.Category("Adj Channel Value")]
        public float MinAdj
        {
            get { return this._minadj; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }
                if (this._minadj != value)
                {
                    this._minadj = value;
                    // Same drag-down as MinQAM, for the adjacent-channel limits.
                    if (this._anotherminadj > this._minadj)
                    {
                        this._anotherminadj = this._minadj;
                    }
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Adj another min valid value.
        /// </summary>
        [System.ComponentModel.Category("QAM Value")]
        public float AnotherMinAdj
        {
            get { return this._anotherminadj; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }
                // Values above MinAdj are dropped, keeping the outer lower limit at or below the
                // inner one.
                if (value > _minadj)
                {
                    return;
                }
                if (this._anotherminadj != value)
                {
                    this._anotherminadj = value;
                    if (_showanotherlocation)
                    {
                        if(_autorefresh){
                        this.Redraw();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// maxX
        /// </summary>
        public override float MaxX
        {
            get { return base.MaxX; }
            set
            {
                // The X range feeds every position in Redraw, so changing it rebuilds the scale
                // and every bar length.
                base.MaxX = value;
                if(_autorefresh){
                this.Redraw();
                }
            }
        }

        /// <summary>
        /// minX
        /// </summary>
        public override float MinX
        {
            get { return base.MinX; }
            set
            {
                base.MinX = value;
                if (_autorefresh)
                {
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// minY
        /// </summary>
        public override float MinY
        {
            get { return base.MinY; }
            set
            {
                base.MinY = value;
                if (_autorefresh)
                {
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// maxY
        /// </summary>
        public override float MaxY
        {
            get { return base.MaxY; }
            set
            {
                base.MaxY = value;
                if (_autorefresh)
                {
                    this.Redraw();
                }
            }
        }


        /// <summary>
        /// QAMVisible
        /// </summary>
        public bool QAMVisible
        {
            get { return this._qamvisible; }
            set
            {
                this._qamvisible = value;
                if(_autorefresh){
                this.Redraw();
                }
            }
        }

        /// <summary>
        /// AdjVisible
        /// </summary>
        public bool AdjVisible
        {
            get { return this._adjvisible; }
            set
            {
                this._adjvisible = value;
                if(_autorefresh){
                this.Redraw();
                }
            }
        }

        /// <summary>
        /// QAMLocationVisible
        /// </summary>
        public bool QAMLocationVisible
        {
            get { return this._qamlocationvisible; }
            set
            {
                this._qamlocationvisible = value;
                if(_autorefresh){
                this.Redraw();
                }
            }
        }

        /// <summary>
        /// AdjLocation
        /// </summary>
        public bool AdjLocationVisible
        {
            get { return this._adjlocationvisible; }
            set
            {
                this._adjlocationvisible = value;
                if(_autorefresh){
                this.Redraw();
                }
            }
        }

        /// <summary>
        /// Give the normal color.
        /// </summary>
        public Color NormalColor
        {
            get { return this._normalcolor; }
            set
            {
                // Colors are compared by ARGB value, so Color.Red and Color.FromArgb(255, 0, 0)
                // count as equal and cause no repaint.
                if (this._normalcolor.ToArgb() != value.ToArgb())
                {
                    this._normalcolor = value;
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Give the warning color.
        /// </summary>
        public Color WarningColor
        {
            get { return this._warningcolor; }
            set
            {
                if (this._warningcolor.ToArgb() != value.ToArgb())
                {
                    this._warningcolor = value;
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Give the failed color.
        /// </summary>
        public Color FailedColor
        {
            get { return this._failedcolor; }
            set
            {
                if (this._failedcolor.ToArgb() != value.ToArgb())
                {
                    this._failedcolor = value;
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Give the location color.
        /// </summary>
        public Color LocationColor
        {
            get { return this._locationcolor; }
            set
            {
                if (this._locationcolor.ToArgb() != value.ToArgb())
                {
                    this._locationcolor = value;
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }



        /// <summary>
        /// Give the another location color.
        /// </summary>
        public Color AnotherLocatoinColor
        {
            get { return this._anotherlocationcolor; }
            set
            {
                if (this._anotherlocationcolor.ToArgb() != value.ToArgb())
                {
                    this._anotherlocationcolor = value;
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }



        /// <summary>
        /// ShowCaption
        /// </summary>
        public string Caption
        {
            get { return this._caption; }
            set
            {
                // A null caption is ignored and the old text is kept.
                if (value != null)
                {
                    if (this._caption != value)
                    {
                        this._caption = value;
                        if(_autorefresh){
                        this.Redraw();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ShowAdjCaption
        /// </summary>
        public string Caption1
        {
            get { return this._caption1; }
            set
            {
                if (value != null)
                {
                    if (this._caption1 != value)
                    {
                        this._caption1 = value;
                        if(_autorefresh){
                        this.Redraw();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Suspend Drawing, must be cooperated with ResumeDraw() fuction.
        /// </summary>
        public override void SuspendDraw()
        {
            // The flag is cleared before the base call, so any Redraw triggered while drawing is
            // suspended returns without painting.
            this._candraw = false;
            base.SuspendDraw();
        }

        /// <summary>
        /// Resume Drawing and Regenerate new Graph.
        /// </summary>
        public override void ResumeDraw()
        {
            // The flag must be set before Redraw, or Redraw would return at once; the base resume
            // runs only after the image has been rebuilt.
            _candraw = true;
            Redraw();
            base.ResumeDraw();
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Rebuilds the whole image from the fields: the horizontal scale with its two label rows,
        /// the vertical axis, then the adjacent-channel bar and, further along Y and four times as
        /// tall, the QAM bar. While drawing is suspended it returns without clearing.
        /// </summary>
        private void Redraw()
        {
            if (!this._candraw)
            {
                return;
            }

            // The horizontal axis lies at MinY + 10, inset 5 units from each side.
            this.Clear();
            this.DrawLine(Color.Black, 1, this.MinX + 5, this.MinY + 10, this.MaxX - 5, this.MinY + 10);
            // The cast applies before the division, so this is the truncated span divided by 5;
            // with the default range, 60 - 10 = 50 gives 10 ticks.
            int linecount = (int)(this.MaxX - this.MinX - 10) / 5;
            Font digitfont = new Font("Arial", 8);
            // Rounds the left edge up to a multiple of 5 so ticks land on round values. C# % keeps
            // the sign, so -22 steps through -21 to -20.
            int minx = (int)this.MinX;
            while (minx % 5 != 0)
            {
                minx++;
            }

            for (int i = 0; i < linecount; i++)
            {
                // Tick i sits at minx + 5 + 5i and crosses the axis from MinY + 8 to MinY + 12.
                this.DrawLine(Color.Black, 1, minx + 5 + i * 5, this.MinY + 8, minx + 5 + i * 5, this.MinY + 12);

                // Only every second tick, on multiples of 10, gets labels.
                if ((minx + 5 + i * 5) % 10 == 0)
                {
                    // y is the dBmV level and x the same level in dBuV, 60 higher; at the tick for
                    // 10 they read "+10" and "+70".
                    string x = (minx + 5 + i * 5 + 60).ToString();
                    string y = (minx + 5 + i * 5).ToString();

                    // Positive labels get a leading "+"; zero and negatives are unchanged, so 0
                    // prints as "0" and -10 as "-10".
                    if (y[0] != '-' && y[0] != '0')
                    {
                        y = "+" + y;
                    }
                    if (x[0] != '-' && x[0] != '0')
                    {
                        x = "+" + x;
                    }
                    // The dBmV row is drawn at MinY + 3 and the dBuV row at MinY + 12, each in a
                    // 10-wide box starting 5 left of the tick so the text centers on it.
                    this.DrawString(y, digitfont, Color.Black, minx + 5 + i * 5 - 5, this.MinY + 3, 10, 5);
                    this.DrawString(x, digitfont, Color.Black, minx + 5 + i * 5 - 5, this.MinY + 12, 10, 5);
                }
            }



            // The unit names sit at the right end of the matching label rows.
            this.DrawString("dBmV", digitfont, Color.Black, this.MaxX - 10, this.MinY + 3, 10, 5);
            this.DrawString("dBuV", digitfont, Color.Black, this.MaxX - 10, this.MinY + 12, 10, 5);

            // The vertical axis at MinX + 5 is where every bar starts.
            this.DrawLine(Color.Black, 1, this.MinX + 5, this.MinY + 10, this.MinX + 5, this.MaxY - 5);

            // The height above the axis, less a 15-unit margin, is split into 13 units (disy2),
            // with disy being two of them. The adjacent bar fills units 1 to 3 and the QAM bar
            // units 4 to 12; with Y from 0 to 70 each unit is 55 / 13 ≈ 4.23.
            float disy = (this.MaxY - this.MinY - 15) / 6.5f;
            float disy2 = (this.MaxY - this.MinY - 15) / 13f;

            if (this._adjvisible)
            {
                if (this._adjlocationvisible)
                {
                    if (this._showanotherlocation)
                    {
                        // The outer rectangle is drawn first so the inner one lies over it. Both
                        // start 1 unit below the bar, are 2 units taller, and span from min to max
                        // along X.
                        this.DrawRectangle(this._anotherlocationcolor, 1.5f, this._anotherminadj, this.MinY + 9 + disy2, this._anothermaxadj - this._anotherminadj, disy + 2);
                    }
                    this.DrawRectangle(this._locationcolor, 1.5f, this._minadj, this.MinY + 9 + disy2, this._maxadj - this._minadj, disy + 2);


                    // Inside the inner range the bar is normal. Outside it, the bar is warning if
                    // the outer range is shown and contains the value, and failed otherwise; with
                    // min -5, max 5 and outer -10..10, a reading of 7 is warning and 12 is failed.
                    if (this._adj >= this._minadj && this._adj <= this._maxadj)
                    {
                        // The bar runs from the vertical axis to the value, so its width is value
                        // - (MinX + 5).
                        this.FillRectangle(this._normalcolor, this.MinX + 5, this.MinY + 10 + disy2, this._adj - this.MinX - 5, disy);
                    }
                    else if (this._showanotherlocation)
                    {
                        if (this._adj >= this._anotherminadj && this._adj <= this._anothermaxadj)
                        {
                            this.FillRectangle(this._warningcolor, this.MinX + 5, this.MinY + 10 + disy2, this._adj - this.MinX - 5, disy);
                        }
                        else
                        {
                            this.FillRectangle(this._failedcolor, this.MinX + 5, this.MinY + 10 + disy2, this._adj - this.MinX - 5, disy);
                        }
                    }
                    else
                    {
                        this.FillRectangle(this._failedcolor, this.MinX + 5, this.MinY + 10 + disy2, this._adj - this.MinX - 5, disy);
                    }
                }
                else
                {
                    // With location display off, no range check is made.
                    this.FillRectangle(this._normalcolor, this.MinX + 5, this.MinY + 10 + disy2, this._adj - this.MinX - 5, disy);
                }

                // The caption uses the same box as the bar, so the space for the text grows with
                // the value.
                this.DrawString(this._caption1, digitfont, Color.Black, this.MinX + 5, this.MinY + 10 + disy2, this._adj - this.MinX - 5, disy);
            }


            // The QAM bar follows the same rules, starting 4 units up with four times the height.
            if (this._qamvisible)
            {
                if (this._qamlocationvisible)
                {
                    if (this._showanotherlocation)
                    {
                        this.DrawRectangle(this._anotherlocationcolor, 1.5f, this._anotherminqam, this.MinY + 9 + 4 * disy2, this._anothermaxqam - this._anotherminqam, 4 * disy + 2);
                    }
                    this.DrawRectangle(this._locationcolor, 1.5f, this._minqam, this.MinY + 9 + 4 * disy2, this._maxqam - this._minqam, 4 * disy + 2);

                    if (this._qam >= this._minqam && this._qam <= this._maxqam)
                    {
                        this.FillRectangle(this._normalcolor, this.MinX + 5, this.MinY + 10 + 4 * disy2, this._qam - this.MinX - 5, 4 * disy);
                    }
                    else if (this._showanotherlocation)
                    {
                        if (this._qam >= this._anotherminqam && this._qam <= this._anothermaxqam)
                        {
                            this.FillRectangle(this._warningcolor, this.MinX + 5, this.MinY + 10 + 4 * disy2, this._qam - this.MinX - 5, 4 * disy);
                        }
                        else
                        {
                            this.FillRectangle(this._failedcolor, this.MinX + 5, this.MinY + 10 + 4 * disy2, this._qam - this.MinX - 5, 4 * disy);
                        }
                    }
                    else
                    {
                        this.FillRectangle(this._failedcolor, this.MinX + 5, this.MinY + 10 + 4 * disy2, this._qam - this.MinX - 5, 4 * disy);
                    }
                }
                else
                {
                    this.FillRectangle(this._normalcolor, this.MinX + 5, this.MinY + 10 + 4 * disy2, this._qam - this.MinX - 5, 4 * disy);
                }

                this.DrawString(this._caption, digitfont, Color.Black, this.MinX + 5, this.MinY + 10 + 4 * disy2, this._qam - this.MinX - 5, 4 * disy);
            }
        }
        #endregion
    }
}
