/*
 * Draws a horizontal bar chart of four signal levels, Video, Audio1, Audio2 and Adj Channel, on a
 * DrawBox canvas. A level scale runs along the bottom, labelled in dBmV and, 60 higher, in dBuV.
 * Each channel has a value, a normal min/max range and a wider "another" range. The setters keep
 * the wider range enclosing the normal one, and the bar colour shows whether the value lies in the
 * normal range, only in the wider one, or outside both. Each setter that changes state calls
 * Redraw when AutoRefresh is on, and Redraw rebuilds the whole picture from the fields; nothing is
 * drawn until ResumeDraw, because _canDraw starts false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CustomControls.Graph
{
    public class AnalogChannelGraph : DrawBox, ImageDraw.IAnalogChannelGraph
    {
        #region variable
        /// <summary>
        /// Shared by every instance and used for the scale labels and bar captions. Redraw uses
        /// this font rather than the control's Font.
        /// </summary>
        private static readonly Font ImageFont = new Font("Arial", 8.0f);

        /// <summary>
        /// Current level of each channel, in the same units as the horizontal axis. Redraw draws
        /// each bar from the axis at MinX + 5 out to this value.
        /// </summary>
        private float _video;
        private float _audio1;
        private float _audio2;
        private float _adj;

        /// <summary>
        /// Normal range for each channel. A value inside [min, max], bounds included, is drawn in
        /// the normal colour.
        /// </summary>
        private float _minVideo;
        private float _minAudio1;
        private float _minAudio2;

        /// <summary>
        /// Wider lower bounds, used only while ShowAnotherLocation is on. The setters keep each of
        /// them at or below its normal min, so the wider range never starts after the normal one.
        /// </summary>
        private float _anotherMinVideo;
        private float _anotherMinAudio1;
        private float _anotherMinAudio2;

        private float _minAdj;

        private float _anotherMinAdj;

        /// <summary>
        /// Normal upper bounds; each pairs with a wider upper bound that the setters keep at or
        /// above it.
        /// </summary>
        private float _maxVideo;
        private float _maxAudio1;
        private float _maxAudio2;

        /// <summary>
        /// Wider upper bounds, the mirror of the wider lower bounds: raising a normal max pushes
        /// these up, and values below the normal max are refused.
        /// </summary>
        private float _anotherMaxVideo;
        private float _anotherMaxAudio1;
        private float _anotherMaxAudio2;

        private float _maxAdj;

        private float _anotherMaxAdj;

        /// <summary>
        /// Gate checked at the top of Redraw. It starts false, so changes made before the first
        /// ResumeDraw, including those in the constructor, draw nothing. SuspendDraw clears it
        /// again.
        /// </summary>
        private bool _canDraw;

        /// <summary>
        /// Turns on the wider ranges: their outline rectangles, and the warning colour for values
        /// that miss the normal range but fall inside the wider one.
        /// </summary>
        private bool _showAnotherLocation;

        /// <summary>
        /// The Visible flags hide a channel's bar, outlines and caption entirely. The
        /// LocationVisible flags below keep the bar but drop its outlines and the range test.
        /// </summary>
        private bool _videoVisible = true;

        private bool _audio1Visible = true;

        private bool _audio2Visible = true;

        private bool _adjVisible = true;

        private bool _videoLocationVisible = true;

        private bool _audio1LocationVisible = true;

        private bool _audio2LocationVisible = true;

        private bool _adjLocationVisible = true;

        /// <summary>
        /// When false, setters only store their values; setting it back to true redraws once,
        /// showing everything changed in between.
        /// </summary>
        private bool _autoRefresh = true;

        /// <summary>
        /// Bar colours for in range, in the wider range only, and out of range. The two location
        /// colours outline the normal and wider ranges.
        /// </summary>
        private Color _normalColor = Color.FromArgb(102, 153, 255);

        private Color _warningColor = Color.Gold;

        private Color _failedColor = Color.Red;

        private Color _locationColor = Color.Black;

        private Color _anotherLocationColor = Color.Red;
        #endregion

        #region constructor
        public AnalogChannelGraph()
            : base()
        {
            // UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer make the control paint
            // itself through an off-screen buffer. ResizeRedraw repaints it on every resize.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);

            // Default scale is -20 to 40 horizontally and 0 to 70 vertically. MinX and MaxX go
            // through the overrides, which call Redraw, while the Y limits are set on the base
            // directly. Because _canDraw is still false, none of these Redraw calls draws
            // anything.
            MinX = -20.0f;
            MaxX = 40.0f;
            base.MaxY = 70.0f;
            base.MinY = 0.0f;
            Redraw();
        }
        #endregion

        #region property
        public bool AutoRefresh
        {
            get
            {
                return _autoRefresh;
            }
            set
            {
                _autoRefresh = value;
                // Only switching to true redraws; turning it off draws nothing.
                if (value == true)
                {
                    Redraw();
                }
            }
        }

        public bool ShowAnotherLocation
        {
            get
            {
                return _showAnotherLocation;
            }
            set
            {
                // Only a real change does anything, so assigning the current value never redraws.
                if (_showAnotherLocation != value)
                {
                    // When switching on, each wider range is made to enclose its normal range. A
                    // wider min above the normal min is lowered to it, and a wider max below the
                    // normal max is raised to it.
                    if (value)
                    {
                        if (_anotherMinAdj > _minAdj)
                        {
                            _anotherMinAdj = _minAdj;
                        }
                        if (_anotherMinAudio1 > _minAudio1)
                        {
                            _anotherMinAudio1 = _minAudio1;
                        }
                        if (_anotherMinAudio2 > _minAudio2)
                        {
                            _anotherMinAudio2 = _minAudio2;
                        }
                        if (_anotherMinVideo > _minVideo)
                        {
                            _anotherMinVideo = _minVideo;
                        }

                        if (_anotherMaxAdj < _maxAdj)
                        {
                            _anotherMaxAdj = _maxAdj;
                        }
                        if (_anotherMaxAudio1 < _maxAudio1)
                        {
                            _anotherMaxAudio1 = _maxAudio1;
                        }
                        if (_anotherMaxAudio2 < _maxAudio2)
                        {
                            _anotherMaxAudio2 = _maxAudio2;
                        }
                        if (_anotherMaxVideo < _maxVideo)
                        {
                            _anotherMaxVideo = _maxVideo;
                        }
                    }
                    // Stored after the widening, so the redraw that follows sees consistent
                    // ranges.
                    _showAnotherLocation = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        #region channel ===================================================
        #region value
        [Category("Video Value")]
        public float Video
        {
            get
            {
                return _video;
            }
            set
            {
                // Infinite and NaN input is ignored and the old value kept. A finite value is
                // stored and redraws only if it differs from the current one.
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                if (_video != value)
                {
                    _video = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        [Category("Audio1 Value")]
        public float Audio1
        {
            get
            {
                return _audio1;
            }
            set
            {
                // Drops non-finite input as Video does, and redraws only on an actual change.
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                if (_audio1 != value)
                {
                    _audio1 = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        [Category("Audio2 Value")]
        public float Audio2
        {
            get
            {
                return _audio2;
            }
            set
            {
                // Same rule as the other values: non-finite input is dropped, and an unchanged
                // value does not redraw.
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                if (_audio2 != value)
                {
                    _audio2 = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        [Category("Adj Channel Value")]
        public float Adj
        {
            get
            {
                return _adj;
            }
            set
            {
                // Same filtering as Video. The Adj bar is the row nearest the scale line.
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                if (_adj != value)
                {
                    _adj = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }
        #endregion
        #region max
        [Category("Video Value")]
        public float MaxVideo
        {
            get
            {
                return _maxVideo;
            }
            set
            {
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                if (_maxVideo != value)
                {
                    _maxVideo = value;
                    // Raising the normal max past the wider max drags the wider max up with it,
                    // keeping [min, max] inside the wider range. For example, MaxVideo 12 with
                    // AnotherMaxVideo 10 makes both 12. Lowering the normal max leaves the wider
                    // max alone.
                    if (_anotherMaxVideo < _maxVideo)
                    {
                        _anotherMaxVideo = _maxVideo;
                    }
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        [Category("Video Value")]
        public float AnotherMaxVideo
        {
            get
            {
                return _anotherMaxVideo;
            }
            set
            {
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                // A wider max below the normal max is refused outright rather than clamped.
                // AnotherMaxVideo 8 with MaxVideo 10 keeps the old value, while an equal value is
                // accepted.
                if (value < _maxVideo)
                {
                    return;
                }

                if (_anotherMaxVideo != value)
                {
                    _anotherMaxVideo = value;
                    // The wider range only affects the picture while ShowAnotherLocation is on, so
                    // otherwise the change is stored without a redraw.
                    if ((_showAnotherLocation == true) && (_autoRefresh == true))
                    {
                        Redraw();
                    }
                }
            }
        }

        [Category("Audio1 Value")]
        public float MaxAudio1
        {
            get
            {
                return _maxAudio1;
            }
            set
            {
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                if (_maxAudio1 != value)
                {
                    _maxAudio1 = value;
                    // Same outward push as MaxVideo, keeping AnotherMaxAudio1 at or above
                    // MaxAudio1.
                    if (_anotherMaxAudio1 < _maxAudio1)
                    {
                        _anotherMaxAudio1 = _maxAudio1;
                    }
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        [Category("Audio1 Value")]
        public float AnotherMaxAudio1
        {
            get
            {
                return _anotherMaxAudio1;
            }
            set
            {
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                // Refuses values below MaxAudio1. An equal value is accepted and gives a wider
                // range that shares this edge.
                if (value < _maxAudio1)
                {
                    return;
                }

                if (_anotherMaxAudio1 != value)
                {
                    _anotherMaxAudio1 = value;
                    if ((_showAnotherLocation == true) && (_autoRefresh == true))
                    {
                        Redraw();
                    }
                }
            }
        }

        [Category("Audio2 Value")]
        public float MaxAudio2
        {
            get
            {
                return _maxAudio2;
            }
            set
            {
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                if (_maxAudio2 != value)
                {
                    _maxAudio2 = value;
                    // Pushes the wider Audio2 max up when the normal max overtakes it.
                    if (_anotherMaxAudio2 < _maxAudio2)
                    {
                        _anotherMaxAudio2 = _maxAudio2;
                    }
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        [Category("Audio2 Value")]
        public float AnotherMaxAudio2
        {
            get
            {
                return _anotherMaxAudio2;
            }
            set
            {
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                // Values below MaxAudio2 are dropped, so the wider Audio2 range cannot end before
                // the normal one.
                if (value < _maxAudio2)
                {
                    return;
                }

                if (_anotherMaxAudio2 != value)
                {
                    _anotherMaxAudio2 = value;
                    if ((_showAnotherLocation == true) && (_autoRefresh == true))
                    {
                        Redraw();
                    }
                }
            }
        }

        [Category("Adj Channel Value")]
        public float MaxAdj
        {
            get
            {
                return _maxAdj;
            }
            set
            {
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                if (_maxAdj != value)
                {
                    _maxAdj = value;
                    // Pushes AnotherMaxAdj up to match when MaxAdj rises above it.
                    if (_anotherMaxAdj < _maxAdj)
                    {
                        _anotherMaxAdj = _maxAdj;
                    }
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        [Category("Adj Channel Value")]
        public float AnotherMaxAdj
        {
            get
            {
                return _anotherMaxAdj;
            }
            set
            {
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                // Refuses a wider Adj max below MaxAdj, and redraws only when the wider range is
                // shown.
                if (value < _maxAdj)
                {
                    return;
                }

                if (_anotherMaxAdj != value)
                {
                    _anotherMaxAdj = value;
                    if ((_showAnotherLocation == true) && (_autoRefresh == true))
                    {
                        Redraw();
                    }
                }
            }
        }
        #endregion
        #region min
        [Category("Video Value")]
        public float MinVideo
        {
            get
            {
                return _minVideo;
            }
            set
            {
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                if (_minVideo != value)
                {
                    _minVideo = value;
                    // Mirror of MaxVideo: lowering the normal min below the wider min pulls the
                    // wider min down to match. For example, MinVideo -3 with AnotherMinVideo 0
                    // makes both -3.
                    if (_anotherMinVideo > _minVideo)
                    {
                        _anotherMinVideo = _minVideo;
                    }
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        [Category("Video Value")]
        public float AnotherMinVideo
        {
            get
            {
                return _anotherMinVideo;
            }
            set
            {
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                // A wider min above the normal min is refused, keeping the wider range's left edge
                // at or before the normal one's.
                if (value > _minVideo)
                {
                    return;
                }

                if (_anotherMinVideo != value)
                {
                    _anotherMinVideo = value;
                    if ((_showAnotherLocation == true) && (_autoRefresh == true))
                    {
                        Redraw();
                    }
                }
            }
        }

        [Category("Audio1 Value")]
        public float MinAudio1
        {
            get
            {
                return _minAudio1;
            }
            set
            {
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                if (_minAudio1 != value)
                {
                    _minAudio1 = value;
                    // Pulls AnotherMinAudio1 down when MinAudio1 drops below it.
                    if (_anotherMinAudio1 > _minAudio1)
                    {
                        _anotherMinAudio1 = _minAudio1;
                    }
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        [Category("Audio1 Value")]
        public float AnotherMinAudio1
        {
            get
            {
                return _anotherMinAudio1;
            }
            set
            {
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                // Refuses values above MinAudio1. An equal value is accepted.
                if (value > _minAudio1)
                {
                    return;
                }

                if (_anotherMinAudio1 != value)
                {
                    _anotherMinAudio1 = value;
                    if ((_showAnotherLocation == true) && (_autoRefresh == true))
                    {
                        Redraw();
                    }
                }
            }
        }

        [Category("Audio2 Value")]
        public float MinAudio2
        {
            get
            {
                return _minAudio2;
            }
            set
            {
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                if (_minAudio2 != value)
                {
                    _minAudio2 = value;
                    // Pulls the wider Audio2 min down to keep it at or below MinAudio2.
                    if (_anotherMinAudio2 > _minAudio2)
                    {
                        _anotherMinAudio2 = _minAudio2;
                    }
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        [Category("Audio2 Value")]
        public float AnotherMinAudio2
        {
            get
            {
                return _anotherMinAudio2;
            }
            set
            {
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                // A wider Audio2 min above MinAudio2 is ignored.
                if (value > _minAudio2)
                {
                    return;
                }

                if (_anotherMinAudio2 != value)
                {
                    _anotherMinAudio2 = value;
                    if ((_showAnotherLocation == true) && (_autoRefresh == true))
                    {
                        Redraw();
                    }
                }
            }
        }

        [Category("Adj Channel Value")]
        public float MinAdj
        {
            get
            {
                return _minAdj;
            }
            set
            {
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                if (_minAdj != value)
                {
                    _minAdj = value;
                    // Pulls AnotherMinAdj down when MinAdj drops below it.
                    if (_anotherMinAdj > _minAdj)
                    {
                        _anotherMinAdj = _minAdj;
                    }
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        [Category("Adj Channel Value")]
        public float AnotherMinAdj
        {
            get
            {
                return _anotherMinAdj;
            }
            set
            {
                if ((float.IsInfinity(value) == true) || (float.IsNaN(value) == true) || (float.IsNegativeInfinity(value) == true) || (float.IsPositiveInfinity(value) == true))
                {
                    return;
                }

                // A wider Adj min above MinAdj is ignored; the redraw waits on both
                // ShowAnotherLocation and AutoRefresh.
                if (value > _minAdj)
                {
                    return;
                }

                if (_anotherMinAdj != value)
                {
                    _anotherMinAdj = value;
                    if ((_showAnotherLocation == true) && (_autoRefresh == true))
                    {
                        Redraw();
                    }
                }
            }
        }
        #endregion
        #region visible and location visible
        /// <summary>
        /// The axis limits are overridden only to add a redraw, since Redraw lays out the scale,
        /// tick count and bar lengths from MinX, MaxX, MinY and MaxY. There is no change check, so
        /// every assignment redraws.
        /// </summary>
        public override float MaxX
        {
            get
            {
                return base.MaxX;
            }
            set
            {
                base.MaxX = value;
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
                base.MinX = value;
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
                base.MinY = value;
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
                base.MaxY = value;
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }

        /// <summary>
        /// The visibility setters redraw on every assignment, even when the value is unchanged.
        /// </summary>
        public bool VideoVisible
        {
            get
            {
                return _videoVisible;
            }
            set
            {
                _videoVisible = value;
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }

        public bool Audio1Visible
        {
            get
            {
                return _audio1Visible;
            }
            set
            {
                _audio1Visible = value;
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }

        public bool Audio2Visible
        {
            get
            {
                return _audio2Visible;
            }
            set
            {
                _audio2Visible = value;
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }

        public bool AdjVisible
        {
            get
            {
                return _adjVisible;
            }
            set
            {
                _adjVisible = value;
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Hiding a channel's location removes its outlines and turns off its range test, so its
        /// bar is drawn in NormalColor whatever the value.
        /// </summary>
        public bool VideoLocationVisible
        {
            get
            {
                return _videoLocationVisible;
            }
            set
            {
                _videoLocationVisible = value;
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }

        public bool Audio1LocationVisible
        {
            get
            {
                return _audio1LocationVisible;
            }
            set
            {
                _audio1LocationVisible = value;
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }

        public bool Audio2LocationVisible
        {
            get
            {
                return _audio2LocationVisible;
            }
            set
            {
                _audio2LocationVisible = value;
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }

        public bool AdjLocationVisible
        {
            get
            {
                return _adjLocationVisible;
            }
            set
            {
                _adjLocationVisible = value;
                if (_autoRefresh)
                {
                    Redraw();
                }
            }
        }
        #endregion
        #region color
        public Color NormalColor
        {
            get
            {
                return _normalColor;
            }
            set
            {
                // Colours are compared by ARGB value, so assigning Color.Red over FromArgb(255, 0,
                // 0) counts as no change and does not redraw.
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

        public Color LocationColor
        {
            get
            {
                return _locationColor;
            }
            set
            {
                if (_locationColor.ToArgb() != value.ToArgb())
                {
                    _locationColor = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Outline colour for the wider ranges, used only while ShowAnotherLocation is on.
        /// </summary>
        public Color AnotherLocatoinColor
        {
            get
            {
                return _anotherLocationColor;
            }
            set
            {
                if (_anotherLocationColor.ToArgb() != value.ToArgb())
                {
                    _anotherLocationColor = value;
                    if (_autoRefresh)
                    {
                        Redraw();
                    }
                }
            }
        }
        #endregion
        #endregion
        #endregion

        #region function ===================================================
        /// <summary>
        /// Clears the gate before the base suspends, so any setter that runs in the meantime stores
        /// its value but Redraw returns at once.
        /// </summary>
        public override void SuspendDraw()
        {
            _canDraw = false;
            base.SuspendDraw();
        }

        /// <summary>
        /// Enables drawing and rebuilds the picture from the current fields before the base
        /// resumes. This makes up for every redraw skipped while suspended or before the first
        /// call.
        /// </summary>
        public override void ResumeDraw()
        {
            _canDraw = true;
            Redraw();
            base.ResumeDraw();
        }

        /// <summary>
        /// Redraws when AutoRefresh is on, then lets the base raise the event, even though Redraw
        /// itself draws with ImageFont and black.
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

        /// <summary>
        /// Rebuilds the picture from scratch. It draws the level scale and the vertical axis, then
        /// each visible channel's outlines, coloured bar and caption, from Adj, nearest MinY, to
        /// Video, furthest from it. All coordinates are in the same units as MinX..MaxX and
        /// MinY..MaxY.
        /// </summary>
        private void Redraw()
        {
            if (_canDraw == false)
            {
                return;
            }

            this.Clear();
            // The horizontal scale line sits at MinY + 10, inset 5 units from both X limits.
            this.DrawLine(Color.Black, 1.0f, MinX + 5.0f, MinY + 10.0f, MaxX - 5.0f, MinY + 10.0f);
            // Counts the 5-unit ticks across the inset scale. The cast applies to the whole span
            // before integer division, so the defaults give (int)50 / 5 = 10.
            int count = (int)(MaxX - MinX - 10.0f) / 5;

            int i;
            // Starts at MinX truncated to an integer and steps up to the next multiple of 5. C#
            // remainder keeps the sign, so -17 % 5 is -2 and the loop stops at -15. The default
            // -20 is already a multiple.
            i = (int)MinX;
            while (i % 5 != 0)
            {
                i += 1;
            }
            for (int j = 0; j < count; j++)
            {
                // Each tick sits at i + 5 + 5j and spans MinY + 8 to MinY + 12 across the scale
                // line. With the defaults the ticks fall at -15, -10, ... up to 30.
                this.DrawLine(Color.Black, 1.0f, i + 5 + j * 5.0f, MinY + 8.0f, i + 5 + j * 5.0f, MinY + 12.0f);
                // Only multiples of 10 get labels: the value on the row above and the value + 60
                // on the row below, matching the dBmV and dBuV units, since 0 dBmV is 60 dBuV. For
                // example, tick 10 is labelled +10 and +70, and tick -10 is labelled -10 and +50.
                if ((i + 5 + j * 5.0f) % 10 == 0)
                {
                    string first = (i + 5 + j * 5).ToString();
                    string second = (i + 5 + j * 5 + 60).ToString();
                    // Positive labels get a plus sign. A label starting with '-' keeps its sign,
                    // and one starting with '0', which for an integer can only be zero, stays
                    // bare, so tick 0 reads 0 over +60.
                    if ((first[0] != '-') && (first[0] != '0'))
                    {
                        first = '+' + first;
                    }
                    if ((second[0] != '-') && (second[0] != '0'))
                    {
                        second = '+' + second;
                    }
                    // Each label's box spans 5 units either side of its tick and is 5 units high,
                    // above the line from MinY + 3 and below it from MinY + 12.
                    this.DrawString(first, ImageFont, Color.Black, i + 5 + j * 5.0f - 5.0f, MinY + 3.0f, 10.0f, 5.0f);
                    this.DrawString(second, ImageFont, Color.Black, i + 5 + j * 5.0f - 5.0f, MinY + 12.0f, 10.0f, 5.0f);
                }
            }
            // The unit names sit at the right end of the scale, on the same two rows as the
            // labels.
            this.DrawString("dBmV", ImageFont, Color.Black, MaxX - 10.0f, MinY + 3.0f, 10.0f, 5.0f);
            this.DrawString("dBuV", ImageFont, Color.Black, MaxX - 10.0f, MinY + 12.0f, 10.0f, 5.0f);
            // The vertical axis runs from the scale line up to MaxY - 5, at the same x where every
            // bar starts.
            this.DrawLine(Color.Black, 1.0f, MinX + 5.0f, MinY + 10.0f, MinX + 5.0f, MaxY - 5.0f);

            // The space above the scale line, MaxY - MinY - 15, is split into 13 units of
            // secondDeltaY. Each bar is two units high (firstDeltaY) and starts at unit 1, 4, 7 or
            // 10, leaving one-unit gaps. With the defaults, 55 / 13 ≈ 4.23, so bars are about 8.46
            // high.
            float firstDeltaY = (MaxY - MinY - 15.0f) / 6.5f;
            float secondDeltaY = (MaxY - MinY - 15.0f) / 13.0f;
            if (_adjVisible == true)
            {
                if (_adjLocationVisible == true)
                {
                    if (_showAnotherLocation == true)
                    {
                        // Outlines span the range along X. They start one unit before the bar's
                        // row and are two units taller, so they frame the bar. The wider outline
                        // is drawn first, under the normal one.
                        this.DrawRectangle(_anotherLocationColor, 1.5f, _anotherMinAdj, MinY + 9.0f + secondDeltaY, _anotherMaxAdj - _anotherMinAdj, firstDeltaY + 2.0f);
                    }
                    this.DrawRectangle(_locationColor, 1.5f, _minAdj, MinY + 9.0f + secondDeltaY, _maxAdj - _minAdj, firstDeltaY + 2.0f);

                    // Inside [min, max] the bar is normal. Otherwise, with the wider range shown,
                    // a value inside [anotherMin, anotherMax] is warning and anything else failed;
                    // without the wider range any miss is failed. Bounds are inclusive, so with
                    // range 0..10 and wider range -5..15, Adj 10 is normal, 12 is warning and 20
                    // is failed.
                    if ((_adj >= _minAdj) && (_adj <= _maxAdj))
                    {
                        // The bar runs from the vertical axis at MinX + 5 to the value, so its
                        // width is value - MinX - 5. With MinX -20, a value of 10 gives a width of
                        // 25.
                        this.FillRectangle(_normalColor, MinX + 5.0f, MinY + 10.0f + secondDeltaY, _adj - MinX - 5.0f, firstDeltaY);
                    }
                    else if (_showAnotherLocation == true)
                    {
                        if ((_adj >= _anotherMinAdj) && (_adj <= _anotherMaxAdj))
                        {
                            this.FillRectangle(_warningColor, MinX + 5.0f, MinY + 10.0f + secondDeltaY, _adj - MinX - 5.0f, firstDeltaY);
                        }
                        else
                        {
                            this.FillRectangle(_failedColor, MinX + 5.0f, MinY + 10.0f + secondDeltaY, _adj - MinX - 5.0f, firstDeltaY);
                        }
                    }
                    else
                    {
                        this.FillRectangle(_failedColor, MinX + 5.0f, MinY + 10.0f + secondDeltaY, _adj - MinX - 5.0f, firstDeltaY);
                    }
                }
                else
                {
                    // With outlines hidden there is no range test, so the bar is always the normal
                    // colour.
                    this.FillRectangle(_normalColor, MinX + 5.0f, MinY + 10.0f + secondDeltaY, _adj - MinX - 5.0f, firstDeltaY);
                }
                // The caption shares the bar's rectangle, so its box width follows the channel's
                // value.
                this.DrawString("Adj Channel", ImageFont, Color.Black, MinX + 5.0f, MinY + 10.0f + secondDeltaY, _adj - MinX - 5.0f, firstDeltaY);
            }

            // Audio2 repeats the Adj pattern three secondDeltaY units higher, at unit 4.
            if (_audio2Visible == true)
            {
                if (_audio2LocationVisible == true)
                {
                    if (_showAnotherLocation == true)
                    {
                        this.DrawRectangle(_anotherLocationColor, 1.5f, _anotherMinAudio2, MinY + 9.0f + 4.0f * secondDeltaY, _anotherMaxAudio2 - _anotherMinAudio2, firstDeltaY + 2.0f);
                    }
                    this.DrawRectangle(_locationColor, 1.5f, _minAudio2, MinY + 9.0f + 4.0f * secondDeltaY, _maxAudio2 - _minAudio2, firstDeltaY + 2.0f);

                    if ((_audio2 >= _minAudio2) && (_audio2 <= _maxAudio2))
                    {
                        this.FillRectangle(_normalColor, MinX + 5.0f, MinY + 10.0f + 4.0f * secondDeltaY, _audio2 - MinX - 5.0f, firstDeltaY);
                    }
                    else if (_showAnotherLocation == true)
                    {
                        if ((_audio2 >= _anotherMinAudio2) && (_audio2 <= _anotherMaxAudio2))
                        {
                            this.FillRectangle(_warningColor, MinX + 5.0f, MinY + 10.0f + 4.0f * secondDeltaY, _audio2 - MinX - 5.0f, firstDeltaY);
                        }
                        else
                        {
                            this.FillRectangle(_failedColor, MinX + 5.0f, MinY + 10.0f + 4.0f * secondDeltaY, _audio2 - MinX - 5.0f, firstDeltaY);
                        }
                    }
                    else
                    {
                        this.FillRectangle(_failedColor, MinX + 5.0f, MinY + 10.0f + 4.0f * secondDeltaY, _audio2 - MinX - 5.0f, firstDeltaY);
                    }
                }
                else
                {
                    this.FillRectangle(_normalColor, MinX + 5.0f, MinY + 10.0f + 4.0f * secondDeltaY, _audio2 - MinX - 5.0f, firstDeltaY);
                }
                this.DrawString("Audio2", ImageFont, Color.Black, MinX + 5.0f, MinY + 10.0f + 4.0f * secondDeltaY, _audio2 - MinX - 5.0f, firstDeltaY);
            }

            // Audio1 uses the same pattern at unit 7.
            if (_audio1Visible == true)
            {
                if (_audio1LocationVisible == true)
                {
                    if (_showAnotherLocation == true)
                    {
                        this.DrawRectangle(_anotherLocationColor, 1.5f, _anotherMinAudio1, MinY + 9.0f + 7.0f * secondDeltaY, _anotherMaxAudio1 - _anotherMinAudio1, firstDeltaY + 2.0f);
                    }
                    this.DrawRectangle(_locationColor, 1.5f, _minAudio1, MinY + 9.0f + 7.0f * secondDeltaY, _maxAudio1 - _minAudio1, firstDeltaY + 2.0f);

                    if ((_audio1 >= _minAudio1) && (_audio1 <= _maxAudio1))
                    {
                        this.FillRectangle(_normalColor, MinX + 5.0f, MinY + 10.0f + 7.0f * secondDeltaY, _audio1 - MinX - 5.0f, firstDeltaY);
                    }
                    else if (_showAnotherLocation == true)
                    {
                        if ((_audio1 >= _anotherMinAudio1) && (_audio1 <= _anotherMaxAudio1))
                        {
                            this.FillRectangle(_warningColor, MinX + 5.0f, MinY + 10.0f + 7.0f * secondDeltaY, _audio1 - MinX - 5.0f, firstDeltaY);
                        }
                        else
                        {
                            this.FillRectangle(_failedColor, MinX + 5.0f, MinY + 10.0f + 7.0f * secondDeltaY, _audio1 - MinX - 5.0f, firstDeltaY);
                        }
                    }
                    else
                    {
                        this.FillRectangle(_failedColor, MinX + 5.0f, MinY + 10.0f + 7.0f * secondDeltaY, _audio1 - MinX - 5.0f, firstDeltaY);
                    }
                }
                else
                {
                    this.FillRectangle(_normalColor, MinX + 5.0f, MinY + 10.0f + 7.0f * secondDeltaY, _audio1 - MinX - 5.0f, firstDeltaY);
                }
                this.DrawString("Audio1", ImageFont, Color.Black, MinX + 5.0f, MinY + 10.0f + 7.0f * secondDeltaY, _audio1 - MinX - 5.0f, firstDeltaY);
            }

            // Video is the last row, at unit 10. With the defaults its bar spans from about 52.3
            // to 60.8, below the axis end at 65.
            if (_videoVisible == true)
            {
                if (_videoLocationVisible == true)
                {
                    if (_showAnotherLocation == true)
                    {
                        this.DrawRectangle(_anotherLocationColor, 1.5f, _anotherMinVideo, MinY + 9.0f + 10.0f * secondDeltaY, _anotherMaxVideo - _anotherMinVideo, firstDeltaY + 2.0f);
                    }
                    this.DrawRectangle(_locationColor, 1.5f, _minVideo, MinY + 9.0f + 10.0f * secondDeltaY, _maxVideo - _minVideo, firstDeltaY + 2.0f);

                    if ((_video >= _minVideo) && (_video <= _maxVideo))
                    {
                        this.FillRectangle(_normalColor, MinX + 5.0f, MinY + 10.0f + 10.0f * secondDeltaY, _video - MinX - 5.0f, firstDeltaY);
                    }
                    else if (_showAnotherLocation == true)
                    {
                        if ((_video >= _anotherMinVideo) && (_video <= _anotherMaxVideo))
                        {
                            this.FillRectangle(_warningColor, MinX + 5.0f, MinY + 10.0f + 10.0f * secondDeltaY, _video - MinX - 5.0f, firstDeltaY);
                        }
                        else
                        {
                            this.FillRectangle(_failedColor, MinX + 5.0f, MinY + 10.0f + 10.0f * secondDeltaY, _video - MinX - 5.0f, firstDeltaY);
                        }
                    }
                    else
                    {
                        this.FillRectangle(_failedColor, MinX + 5.0f, MinY + 10.0f + 10.0f * secondDeltaY, _video - MinX - 5.0f, firstDeltaY);
                    }
                }
                else
                {
                    this.FillRectangle(_normalColor, MinX + 5.0f, MinY + 10.0f + 10.0f * secondDeltaY, _video - MinX - 5.0f, firstDeltaY);
                }
                this.DrawString("Video", ImageFont, Color.Black, MinX + 5.0f, MinY + 10.0f + 10.0f * secondDeltaY, _video - MinX - 5.0f, firstDeltaY);
            }
        }
        #endregion
    }
}
