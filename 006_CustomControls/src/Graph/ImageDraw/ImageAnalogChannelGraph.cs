/*
 * Draws a four-row horizontal bar chart of analog channel levels (Video, Audio1, Audio2 and Adj)
 * through the drawing calls inherited from ImageDrawBox, with a two-row dBmV/dBuV scale along the
 * horizontal axis. Each channel has a current value, an inner range and an outer range. The ranges
 * are outlined around the channel's bar, and the bar colour shows which range the value falls in.
 * Every setter stores its value and, when AutoRefresh is on, calls Redraw, which clears the image
 * and repaints everything from the fields. Nothing is drawn until ResumeDraw opens the draw gate,
 * so callers must call ResumeDraw at least once after construction; SuspendDraw/ResumeDraw can
 * also batch many changes into one repaint.
 */
using System.Drawing;
using System.ComponentModel;

namespace CustomControls.Graph.ImageDraw
{
    /// <summary>
    /// Keeps all drawing state in fields and rebuilds the whole picture on each Redraw; no part of
    /// the image is updated on its own.
    /// </summary>
    public class ImageAnalogChannelGraph : ImageDrawBox, IAnalogChannelGraph
    {
        /// <summary>
        /// Current readings, one per channel; each bar is filled from the vertical axis out to the
        /// x position equal to this value.
        /// </summary>
        float _video = 0;
        float _audio1 = 0;
        float _audio2 = 0;
        float _adj = 0;

        /// <summary>
        /// Inner (min/max) and outer (anothermin/anothermax) bounds per channel. The setters keep
        /// anothermin &lt;= min and anothermax &gt;= max, so the warning band always surrounds the
        /// normal band.
        /// </summary>
        float _minvideo = 0;
        float _minaudio1 = 0;
        float _minaudio2 = 0;
        float _anotherminvideo = 0;
        float _anotherminaudio1 = 0;
        float _anotherminaudio2 = 0;
        float _minadj = 0;
        float _anotherminadj = 0;

        /// <summary>
        /// Upper bounds; a value exactly on a bound counts as inside, because Redraw tests with
        /// &gt;= and &lt;=.
        /// </summary>
        float _maxvideo = 0;
        float _maxaudio1 = 0;
        float _maxaudio2 = 0;
        float _anothermaxvideo = 0;
        float _anothermaxaudio1 = 0;
        float _anothermaxaudio2 = 0;
        float _maxadj = 0;
        float _anothermaxadj = 0;

        /// <summary>
        /// Draw gate checked first in Redraw. It starts false, so the constructor's Redraw and
        /// every setter are no-ops until ResumeDraw sets it.
        /// </summary>
        bool _candraw = false;

        /// <summary>
        /// When false, the outer ranges are neither outlined nor used for colouring, so any value
        /// outside its inner range is filled with the failed colour.
        /// </summary>
        bool _showanotherlocation = false;

        /// <summary>
        /// Row switches: a hidden channel gets no bar, no outline and no label.
        /// </summary>
        bool _videovisible = true;
        bool _audio1visible = true;
        bool _audio2visible = true;
        bool _adjvisible = true;

        /// <summary>
        /// Outline switches: with a channel's outline hidden, its bar is always filled with the
        /// normal colour, whatever its value.
        /// </summary>
        bool _videolocationvisible = true;
        bool _audio1locationvisible = true;
        bool _audio2locationvisible = true;
        bool _adjlocationvisible = true;

        /// <summary>
        /// Fill colours for inside the inner range, inside only the outer range, and outside both;
        /// the two location colours outline the inner and outer ranges.
        /// </summary>
        Color _normalcolor = Color.FromArgb(102, 153, 255);
        Color _warningcolor = Color.Gold;
        Color _failedcolor = Color.Red;
        Color _locationcolor = Color.Black;
        Color _anotherlocationcolor = Color.Red;

        /// <summary>
        /// When false, setters only store values; setting AutoRefresh back to true or calling
        /// ResumeDraw brings the picture up to date.
        /// </summary>
        bool _autorefresh = true;

        /// <summary>
        /// The default X range of -20..40 gives ten scale ticks from -15 to +30 (see Redraw).
        /// </summary>
        public ImageAnalogChannelGraph(Image img)
            : base(img)
        {
            // These go through the overridden setters, which call Redraw; that returns at once
            // because _candraw is still false.
            MinX = -20;
            MaxX = 40;
            // Y runs from 0 to 70: the first 10 units hold the scale and its labels, the last 5
            // are margin, and the 55 between hold the four bars.
            base.MaxY = 70;
            base.MinY = 0;
            this.Redraw();
        }

        /// <summary>
        /// Controls whether setters repaint at once; even when it is on, nothing appears while the
        /// draw gate is closed.
        /// </summary>
        public bool AutoRefresh
        {
            get
            {
                return _autorefresh;
            }
            set
            {
                // Turning it on repaints immediately so changes made while it was off appear;
                // turning it off repaints nothing.
                _autorefresh = value;
                if (value)
                    this.Redraw();
            }
        }

        /// <summary>
        /// Shows each outer range as a second outline and turns on the warning colour for values
        /// between the two ranges.
        /// </summary>
        public bool ShowAnotherLocation
        {
            get
            {
                return _showanotherlocation;
            }
            set
            {
                // Only a real change re-clamps and repaints.
                if (_showanotherlocation != value)
                {
                    if (value)
                    {
                        // Before the outer ranges become visible, each is widened where needed to
                        // contain its inner range; e.g. min 5 with anothermin 8 leaves anothermin
                        // at 5.
                        if (_anotherminadj > _minadj)
                            _anotherminadj = _minadj;
                        if (_anotherminaudio1 > _minaudio1)
                            _anotherminaudio1 = _minaudio1;
                        if (_anotherminaudio2 > _minaudio2)
                            _anotherminaudio2 = _minaudio2;
                        if (_anotherminvideo > _minvideo)
                            _anotherminvideo = _minvideo;

                        if (_anothermaxadj < _maxadj)
                            _anothermaxadj = _maxadj;
                        if (_anothermaxaudio1 < _maxaudio1)
                            _anothermaxaudio1 = _maxaudio1;
                        if (_anothermaxaudio2 < _maxaudio2)
                            _anothermaxaudio2 = _maxaudio2;
                        if (_anothermaxvideo < _maxvideo)
                            _anothermaxvideo = _maxvideo;
                    }
                    // The flag changes both the outlines and the bar colours, so a repaint follows
                    // whenever auto refresh is on.
                    _showanotherlocation = value;
                    if (_autorefresh)
                        this.Redraw();
                }
            }
        }

        /// <summary>
        /// The Category attribute groups each channel's value and range properties under one
        /// heading in a property grid.
        /// </summary>
        [CategoryAttribute("Video Value")]
        public float Video
        {
            get
            {
                return _video;
            }
            set
            {
                // NaN and infinite values are dropped silently and the old value kept, so the bar
                // width computed in Redraw stays finite.
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                // Assigning the current value again skips the repaint.
                if (_video != value)
                {
                    _video = value;
                    if (_autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute("Audio1 Value")]
        public float Audio1
        {
            get
            {
                return _audio1;
            }
            set
            {
                // Same finite-value filter as Video.
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                if (_audio1 != value)
                {
                    _audio1 = value;
                    if (_autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute("Audio2 Value")]
        public float Audio2
        {
            get
            {
                return _audio2;
            }
            set
            {
                // Same finite-value filter as Video.
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                if (_audio2 != value)
                {
                    _audio2 = value;
                    if (_autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute("Adj Channel Value")]
        public float Adj
        {
            get
            {
                return _adj;
            }
            set
            {
                // Same finite-value filter as Video.
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                if (_adj != value)
                {
                    _adj = value;
                    if (_autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute(("Video Value"))]
        public float MaxVideo
        {
            get
            {
                return _maxvideo;
            }
            set
            {
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                if (_maxvideo != value)
                {
                    _maxvideo = value;
                    // Raising the inner maximum above the outer one drags the outer maximum up
                    // with it, e.g. max 12 with anothermax 10 gives anothermax 12; lowering it
                    // leaves the outer maximum where it is.
                    if (_anothermaxvideo < _maxvideo)
                        _anothermaxvideo = _maxvideo;

                    if (_autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute(("Video Value"))]
        public float AnotherMaxVideo
        {
            get
            {
                return _anothermaxvideo;
            }
            set
            {
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                // A value below the inner maximum is ignored rather than clamped, so the outer
                // range cannot shrink inside the inner one; to lower both, set MaxVideo first.
                if (value < _maxvideo)
                    return;

                if (_anothermaxvideo != value)
                {
                    _anothermaxvideo = value;
                    // The outer range is only drawn while ShowAnotherLocation is on, so otherwise
                    // the repaint is skipped.
                    if (_showanotherlocation && _autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute("Audio1 Value")]
        public float MaxAudio1
        {
            get
            {
                return _maxaudio1;
            }
            set
            {
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                if (_maxaudio1 != value)
                {
                    _maxaudio1 = value;
                    // Keeps the outer maximum at or above the inner one, as in MaxVideo.
                    if (_anothermaxaudio1 < _maxaudio1)
                        _anothermaxaudio1 = _maxaudio1;
                    if (_autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute("Audio1 Value")]
        public float AnotherMaxAudio1
        {
            get
            {
                return _anothermaxaudio1;
            }
            set
            {
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                // Values under the inner maximum are ignored, as in AnotherMaxVideo.
                if (value < _maxaudio1)
                    return;

                if (_anothermaxaudio1 != value)
                {
                    _anothermaxaudio1 = value;
                    // Repaints only when the outer range is shown.
                    if (_showanotherlocation && _autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute("Audio2 Value")]
        public float MaxAudio2
        {
            get
            {
                return _maxaudio2;
            }
            set
            {
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                if (_maxaudio2 != value)
                {
                    _maxaudio2 = value;
                    // Keeps the outer maximum at or above the inner one, as in MaxVideo.
                    if (_anothermaxaudio2 < _maxaudio2)
                        _anothermaxaudio2 = _maxaudio2;
                    if (_autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute("Audio2 Value")]
        public float AnotherMaxAudio2
        {
            get
            {
                return _anothermaxaudio2;
            }
            set
            {
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                // Values under the inner maximum are ignored, as in AnotherMaxVideo.
                if (value < _maxaudio2)
                    return;

                if (_anothermaxaudio2 != value)
                {
                    _anothermaxaudio2 = value;
                    if (_showanotherlocation && _autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute("Adj Channel Value")]
        public float MaxAdj
        {
            get
            {
                return _maxadj;
            }
            set
            {
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                if (_maxadj != value)
                {
                    _maxadj = value;
                    // Keeps the outer maximum at or above the inner one, as in MaxVideo.
                    if (_anothermaxadj < _maxadj)
                        _anothermaxadj = _maxadj;
                    if (_autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute("Adj Channel Value")]
        public float AnotherMaxAdj
        {
            get
            {
                return _anothermaxadj;
            }
            set
            {
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                // Values under the inner maximum are ignored, as in AnotherMaxVideo.
                if (value < _maxadj)
                    return;

                if (_anothermaxadj != value)
                {
                    _anothermaxadj = value;
                    if (_showanotherlocation && _autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute("Video Value")]
        public float MinVideo
        {
            get
            {
                return _minvideo;
            }
            set
            {
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                if (_minvideo != value)
                {
                    _minvideo = value;
                    // Mirror of MaxVideo: lowering the inner minimum below the outer one drags the
                    // outer minimum down, e.g. min -3 with anothermin 0 gives anothermin -3.
                    if (_anotherminvideo > _minvideo)
                        _anotherminvideo = _minvideo;

                    if (_autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute("Video Value")]
        public float AnotherMinVideo
        {
            get
            {
                return _anotherminvideo;
            }
            set
            {
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                // A value above the inner minimum is ignored; to raise both minimums, set MinVideo
                // first and then this one.
                if (value > _minvideo)
                    return;

                if (_anotherminvideo != value)
                {
                    _anotherminvideo = value;
                    // Repaints only when the outer range is shown.
                    if (_showanotherlocation && _autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute("Audio1 Value")]
        public float MinAudio1
        {
            get
            {
                return _minaudio1;
            }
            set
            {
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                if (_minaudio1 != value)
                {
                    _minaudio1 = value;
                    // Keeps the outer minimum at or below the inner one, as in MinVideo.
                    if (_anotherminaudio1 > _minaudio1)
                        _anotherminaudio1 = _minaudio1;
                    if (_autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute("Audio1 Value")]
        public float AnotherMinAudio1
        {
            get
            {
                return _anotherminaudio1;
            }
            set
            {
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                // Values above the inner minimum are ignored, as in AnotherMinVideo.
                if (value > _minaudio1)
                    return;

                if (_anotherminaudio1 != value)
                {
                    _anotherminaudio1 = value;
                    if (_showanotherlocation && _autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute("Audio2 Value")]
        public float MinAudio2
        {
            get
            {
                return _minaudio2;
            }
            set
            {
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                if (_minaudio2 != value)
                {
                    _minaudio2 = value;
                    // Keeps the outer minimum at or below the inner one, as in MinVideo.
                    if (_anotherminaudio2 > _minaudio2)
                        _anotherminaudio2 = _minaudio2;
                    if (_autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute("Audio2 Value")]
        public float AnotherMinAudio2
        {
            get
            {
                return _anotherminaudio2;
            }
            set
            {
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                // Values above the inner minimum are ignored, as in AnotherMinVideo.
                if (value > _minaudio2)
                    return;

                if (_anotherminaudio2 != value)
                {
                    _anotherminaudio2 = value;
                    if (_showanotherlocation && _autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute("Adj Channel Value")]
        public float MinAdj
        {
            get
            {
                return _minadj;
            }
            set
            {
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                if (_minadj != value)
                {
                    _minadj = value;
                    // Keeps the outer minimum at or below the inner one, as in MinVideo.
                    if (_anotherminadj > _minadj)
                        _anotherminadj = _minadj;
                    if (_autorefresh)
                        this.Redraw();
                }
            }
        }

        [CategoryAttribute("Adj Channel Value")]
        public float AnotherMinAdj
        {
            get
            {
                return _anotherminadj;
            }
            set
            {
                if (float.IsInfinity(value) ||
                    float.IsNaN(value) ||
                    float.IsNegativeInfinity(value) ||
                    float.IsPositiveInfinity(value))
                    return;

                // Values above the inner minimum are ignored, as in AnotherMinVideo.
                if (value > _minadj)
                    return;

                if (_anotherminadj != value)
                {
                    _anotherminadj = value;
                    if (_showanotherlocation && _autorefresh)
                        this.Redraw();
                }
            }
        }

        public override float MaxX
        {
            get
            {
                return base.MaxX;
            }
            set
            {
                // The base stores the bound; the repaint then rebuilds the scale, because the tick
                // count, tick positions and axis ends all come from MinX and MaxX.
                base.MaxX = value;
                if (_autorefresh)
                    this.Redraw();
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
                // A new MinX moves the vertical axis and the start of every bar, so the whole
                // picture is redrawn.
                base.MinX = value;
                if (_autorefresh)
                    this.Redraw();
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
                // MinY and MaxY fix the axis height, row positions and bar heights in Redraw, so a
                // change needs a full repaint.
                base.MinY = value;
                if (_autorefresh)
                    this.Redraw();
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
                if (_autorefresh)
                    this.Redraw();
            }
        }

        public bool VideoVisible
        {
            get
            {
                return _videovisible;
            }
            set
            {
                // There is no change check here: every assignment repaints when auto refresh is
                // on.
                _videovisible = value;
                if (_autorefresh)
                    this.Redraw();
            }
        }

        public bool Audio1Visible
        {
            get
            {
                return _audio1visible;
            }
            set
            {
                _audio1visible = value;
                if (_autorefresh)
                    this.Redraw();
            }
        }

        public bool Audio2Visible
        {
            get
            {
                return _audio2visible;
            }
            set
            {
                _audio2visible = value;
                if (_autorefresh)
                    this.Redraw();
            }
        }

        public bool AdjVisible
        {
            get
            {
                return _adjvisible;
            }
            set
            {
                _adjvisible = value;
                if (_autorefresh)
                    this.Redraw();
            }
        }

        public bool VideoLocationVisible
        {
            get
            {
                return _videolocationvisible;
            }
            set
            {
                // Like the row switches, every assignment repaints when auto refresh is on.
                _videolocationvisible = value;
                if (_autorefresh)
                    this.Redraw();
            }
        }

        public bool Audio1LocationVisible
        {
            get
            {
                return _audio1locationvisible;
            }
            set
            {
                _audio1locationvisible = value;
                if (_autorefresh)
                    this.Redraw();
            }
        }

        public bool Audio2LocationVisible
        {
            get
            {
                return _audio2locationvisible;
            }
            set
            {
                _audio2locationvisible = value;
                if (_autorefresh)
                    this.Redraw();
            }
        }

        public bool AdjLocationVisible
        {
            get
            {
                return _adjlocationvisible;
            }
            set
            {
                _adjlocationvisible = value;
                if (_autorefresh)
                    this.Redraw();
            }
        }

        /// <summary>
        /// Fill for a bar whose value lies inside its inner range, or for any bar whose outline is
        /// hidden.
        /// </summary>
        public Color NormalColor
        {
            get
            {
                return _normalcolor;
            }
            set
            {
                // Compared by ToArgb so a named colour and an identical ARGB value count as equal
                // and skip the repaint; Color's own equality also compares names.
                if (_normalcolor.ToArgb() != value.ToArgb())
                {
                    _normalcolor = value;
                    if (_autorefresh)
                        this.Redraw();
                }
            }
        }

        /// <summary>
        /// Fill when the value is outside the inner range but inside the outer range, used only
        /// while ShowAnotherLocation is on.
        /// </summary>
        public Color WarningColor
        {
            get
            {
                return _warningcolor;
            }
            set
            {
                if (_warningcolor.ToArgb() != value.ToArgb())
                {
                    _warningcolor = value;
                    if (_autorefresh)
                        this.Redraw();
                }
            }
        }

        /// <summary>
        /// Fill for values outside every range that is shown.
        /// </summary>
        public Color FailedColor
        {
            get
            {
                return _failedcolor;
            }
            set
            {
                if (_failedcolor.ToArgb() != value.ToArgb())
                {
                    _failedcolor = value;
                    if (_autorefresh)
                        this.Redraw();
                }
            }
        }

        /// <summary>
        /// Outline colour of each inner range.
        /// </summary>
        public Color LocationColor
        { 
            get
            {
                return _locationcolor;
            }
            set
            {
                if (_locationcolor.ToArgb() != value.ToArgb())
                {
                    _locationcolor = value;
                    if (_autorefresh)
                        this.Redraw();
                }
            }
        }

        /// <summary>
        /// Outline colour of each outer range; it is only seen while ShowAnotherLocation is on.
        /// </summary>
        public Color AnotherLocatoinColor
        { 
            get
            {
                return _anotherlocationcolor;
            }
            set
            {
                if (_anotherlocationcolor.ToArgb() != value.ToArgb())
                {
                    _anotherlocationcolor = value;
                    if (_autorefresh)
                        this.Redraw();
                }
            }
        }

        public override void SuspendDraw()
        {
            // The gate is closed before the base call, so any setter run while suspended only
            // stores its value.
            _candraw = false;
            base.SuspendDraw();
        }

        public override void ResumeDraw()
        {
            // The gate must be open before Redraw, which returns at once while it is closed; all
            // values set while suspended are drawn in this single pass, before base.ResumeDraw
            // runs.
            _candraw = true;
            this.Redraw();
            base.ResumeDraw();
        }

        /// <summary>
        /// Rebuilds the whole picture from the fields: clear, horizontal scale with ticks and two
        /// label rows, vertical axis, then the Adj, Audio2, Audio1 and Video rows at growing Y
        /// offsets from the scale.
        /// </summary>
        private void Redraw()
        {
            if (!_candraw)
                return;

            // Clearing first lets each call fully replace the previous picture, so bars from
            // earlier values never remain.
            this.Clear();
            // Horizontal axis at MinY + 10, inset 5 units from each X edge; the strip between MinY
            // and this line holds the label rows.
            this.DrawLine(Color.Black, 1, MinX + 5, MinY + 10, MaxX - 5, MinY + 10);

            // Number of 5-unit ticks: the span minus both 5-unit insets, cast to int, then
            // integer-divided by 5, e.g. -20..40 gives 50 / 5. A span of 10 or less gives no
            // ticks.
            int count = (int)(MaxX - MinX - 10) / 5;
            Font f = new Font("Arial", 8);
            // Truncate MinX, then step up to the next multiple of 5 so ticks land on round values;
            // -18.7 truncates to -18 and steps to -15. C# % keeps the sign of a negative number,
            // but the test is only != 0, so this still works.
            int beginValue = (int)MinX;
            for (; beginValue % 5 != 0; beginValue++)
            { }
            // Tick i sits at beginValue + 5 + 5i, one step past the rounded start, so with a MinX
            // that is a multiple of 5 the first tick does not land on the vertical axis at MinX +
            // 5.
            for (int i = 0; i < count; i++)
            {
                // Each tick crosses the axis, running from MinY + 8 to MinY + 12.
                this.DrawLine(Color.Black, 1, beginValue + 5 + i * 5, MinY + 8, beginValue + 5 + i * 5, MinY + 12);
                // Only multiples of 10 get labels; the other multiples of 5 get a bare tick.
                if ((beginValue + 5 + i * 5) % 10 == 0)
                {
                    string v1 = (beginValue + 5 + i * 5).ToString();
                    // The second row is the first plus 60, the fixed offset between the dBmV row
                    // and the dBuV row named at the right end; a tick at -10 is labelled -10 and
                    // +50.
                    string v2 = (beginValue + 5 + i * 5 + 60).ToString();
                    // Positive labels get a plus sign while zero and negatives keep their text; 20
                    // becomes +20 and 0 stays 0.
                    if (v1[0] != '-' && v1[0] != '0')
                        v1 = "+" + v1;

                    if (v2[0] != '-' && v2[0] != '0')
                        v2 = "+" + v2;

                    // Each label box is 10 units wide and starts 5 units before its tick, centring
                    // it on the tick; the two rows sit at MinY + 3 and MinY + 12, on either side
                    // of the axis.
                    this.DrawString(v1, f, Color.Black, (float)(beginValue + 5 + i * 5 - 5), MinY + 3, 10, 5);
                    this.DrawString(v2, f, Color.Black, (float)(beginValue + 5 + i * 5 - 5), MinY + 12, 10, 5);
                }
            }
            // Unit names go in the last 10 X units, on the same two rows as the labels.
            this.DrawString("dBmV", f, Color.Black, MaxX - 10, MinY + 3, 10, 5);
            this.DrawString("dBuV", f, Color.Black, MaxX - 10, MinY + 12, 10, 5);
            // Vertical axis at MinX + 5, running from the scale line to 5 units short of MaxY;
            // every bar starts from it.
            this.DrawLine(Color.Black, 1, MinX + 5, MinY + 10, MinX + 5, MaxY - 5);

            // The bar area is the Y span minus 15 units of scale and margin; space, 2/13 of it, is
            // the bar height. With 0..70 the area is 55, so space is about 8.46.
            float space = (MaxY - MinY - 15 ) / 6.5f;
            // showline is 1/13 of the bar area, about 4.23 here. Rows start 1, 4, 7 and 10
            // showline units past the axis, so each 2-unit bar is followed by a 1-unit gap and the
            // last bar ends at unit 12 of 13.
            float showline = (MaxY - MinY - 15) / 13;
            // Adj row, one showline unit past the scale.
            if (_adjvisible)
            {
                // With the outline hidden (the else branch), the bar is always the normal colour.
                // In every branch the fill starts at the vertical axis with width value - MinX -
                // 5, so its far end lands at x = value.
                if (_adjlocationvisible)
                {
                    // The outer outline is drawn first so the inner one lies on top where they
                    // overlap. Outlines start one unit before the bar row and are space + 2 high,
                    // framing the bar by one unit on each side.
                    if (_showanotherlocation)
                        this.DrawRectangle(_anotherlocationcolor, 1.5F, _anotherminadj, MinY + 9 + showline, _anothermaxadj - _anotherminadj, space + 2);
                    this.DrawRectangle(_locationcolor, 1.5F, _minadj, MinY + 9 + showline, _maxadj - _minadj, space + 2);

                    // Inside [min, max] gives the normal colour. Otherwise, with the outer range
                    // shown and the value inside it, the warning colour; anything else gets the
                    // failed colour. With min 0, max 10, anothermin -5, anothermax 15: 12 is
                    // warning and 20 is failed, and 12 is failed when ShowAnotherLocation is off.
                    if (_adj >= _minadj && _adj <= _maxadj)
                        this.FillRectangle(_normalcolor, MinX + 5, MinY + 10 + showline, _adj - MinX - 5, space);
                    else
                        if (_showanotherlocation)
                            if (_adj >= _anotherminadj && _adj <= _anothermaxadj)
                                this.FillRectangle(_warningcolor, MinX + 5, MinY + 10 + showline, _adj - MinX - 5, space);
                            else
                                this.FillRectangle(_failedcolor, MinX + 5, MinY + 10 + showline, _adj - MinX - 5, space);
                        else
                            this.FillRectangle(_failedcolor, MinX + 5, MinY + 10 + showline, _adj - MinX - 5, space);
                }
                else
                    this.FillRectangle(_normalcolor, MinX + 5, MinY + 10 + showline, _adj - MinX - 5, space);
                // The name is drawn in the bar's own rectangle, so its text box is exactly as wide
                // as the bar.
                this.DrawString("Adj Channel", f, Color.Black, MinX + 5, MinY + 10 + showline, _adj - MinX - 5, space);
            }
            // Audio2 row, four showline units past the scale; it takes the same steps as Adj.
            if (_audio2visible)
            {
                if (_audio2locationvisible)
                {
                    if (_showanotherlocation)
                        this.DrawRectangle(_anotherlocationcolor, 1.5F, _anotherminaudio2, MinY + 9 + showline * 4, _anothermaxaudio2 - _anotherminaudio2, space + 2);
                    this.DrawRectangle(_locationcolor, 1.5F, _minaudio2, MinY + 9 + showline * 4, _maxaudio2 - _minaudio2, space + 2);

                    if (_audio2 >= _minaudio2 && _audio2 <= _maxaudio2)
                        this.FillRectangle(_normalcolor, MinX + 5, MinY + 10 + showline * 4, _audio2 - MinX - 5, space);
                    else
                        if (_showanotherlocation)
                            if (_audio2 >= _anotherminaudio2 && _audio2 <= _anothermaxaudio2)
                                this.FillRectangle(_warningcolor, MinX + 5, MinY + 10 + showline * 4, _audio2 - MinX - 5, space);
                            else
                                this.FillRectangle(_failedcolor, MinX + 5, MinY + 10 + showline * 4, _audio2 - MinX - 5, space);
                        else
                            this.FillRectangle(_failedcolor, MinX + 5, MinY + 10 + showline * 4, _audio2 - MinX - 5, space);
                }
                else
                    this.FillRectangle(_normalcolor, MinX + 5, MinY + 10 + showline * 4, _audio2 - MinX - 5, space);
                // Label in the bar's rectangle, as for Adj.
                this.DrawString("Audio2", f, Color.Black, MinX + 5, MinY + 10 + showline * 4, _audio2 - MinX - 5, space);
            }
            // Audio1 row, seven showline units past the scale, with the same outline and colour
            // rules.
            if (_audio1visible)
            {
                if (_audio1locationvisible)
                {
                    if (_showanotherlocation)
                        this.DrawRectangle(_anotherlocationcolor, 1.5F, _anotherminaudio1, MinY + 9 + showline * 7, _anothermaxaudio1 - _anotherminaudio1, space + 2);
                    this.DrawRectangle(_locationcolor, 1.5F, _minaudio1, MinY + 9 + showline * 7, _maxaudio1 - _minaudio1, space + 2);

                    if (_audio1 >= _minaudio1 && _audio1 <= _maxaudio1)
                        this.FillRectangle(_normalcolor, MinX + 5, MinY + 10 + showline * 7, _audio1 - MinX - 5, space);
                    else
                        if (_showanotherlocation)
                            if (_audio1 >= _anotherminaudio1 && _audio1 <= _anothermaxaudio1)
                                this.FillRectangle(_warningcolor, MinX + 5, MinY + 10 + showline * 7, _audio1 - MinX - 5, space);
                            else
                                this.FillRectangle(_failedcolor, MinX + 5, MinY + 10 + showline * 7, _audio1 - MinX - 5, space);
                        else
                            this.FillRectangle(_failedcolor, MinX + 5, MinY + 10 + showline * 7, _audio1 - MinX - 5, space);
                }
                else
                    this.FillRectangle(_normalcolor, MinX + 5, MinY + 10 + showline * 7, _audio1 - MinX - 5, space);
                this.DrawString("Audio1", f, Color.Black, MinX + 5, MinY + 10 + showline * 7, _audio1 - MinX - 5, space);
            }
            // Video row, ten showline units past the scale, the farthest from it and the last
            // drawn.
            if (_videovisible)
            {
                if (_videolocationvisible)
                {
                    if (_showanotherlocation)
                        this.DrawRectangle(_anotherlocationcolor, 1.5F, _anotherminvideo, MinY + 9 + showline * 10, _anothermaxvideo - _anotherminvideo, space + 2);
                    this.DrawRectangle(_locationcolor, 1.5F, _minvideo, MinY + 9 + showline * 10, _maxvideo - _minvideo, space + 2);

                    if (_video >= _minvideo && _video <= _maxvideo)
                        this.FillRectangle(_normalcolor, MinX + 5, MinY + 10 + showline * 10, _video - MinX - 5, space);
                    else
                        if (_showanotherlocation)
                            if (_video >= _anotherminvideo && _video <= _anothermaxvideo)
                                this.FillRectangle(_warningcolor, MinX + 5, MinY + 10 + showline * 10, _video - MinX - 5, space);
                            else
                                this.FillRectangle(_failedcolor, MinX + 5, MinY + 10 + showline * 10, _video - MinX - 5, space);
                        else
                            this.FillRectangle(_failedcolor, MinX + 5, MinY + 10 + showline * 10, _video - MinX - 5, space);
                }
                else
                    this.FillRectangle(_normalcolor, MinX + 5, MinY + 10 + showline * 10, _video - MinX - 5, space);
                // Label in the bar's rectangle, as for the other rows.
                this.DrawString("Video", f, Color.Black, MinX + 5, MinY + 10 + showline * 10, _video - MinX - 5, space);
            }
        }
    }
}
