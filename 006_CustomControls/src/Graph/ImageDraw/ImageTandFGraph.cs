/*
 * Draws a horizontal stacked-percentage chart onto an Image using drawing calls inherited from
 * ImageDrawBox, with up to three rows: eight frame-size buckets, four traffic types, and three
 * frame categories. Each row's shares are floats from 0 to 1. Their setters reject any value that
 * would push a row's total past 1 by more than a small tolerance. Accepted changes repaint the
 * chart through Redraw when AutoRefresh is on. Redraw rebuilds the whole picture from the fields,
 * but only after ResumeDraw has set the drawing flag, because that flag starts out false.
 */
using System.Drawing;

namespace CustomControls.Graph.ImageDraw
{
    /// <summary>
    /// Implements ITandFGraph on top of ImageDrawBox. Every setter in the class ends in the private
    /// Redraw, which clears and repaints all rows rather than updating one segment. Each change
    /// therefore costs a full repaint unless AutoRefresh is off or drawing is suspended.
    /// </summary>
    public class ImageTandFGraph : ImageDrawBox,ITandFGraph
    {

        /// <summary>
        /// _test, _vlan and _nontest are the Frames row shares. Their setters keep each one
        /// non-negative and keep their sum at most 1.00001. Redraw multiplies them by 100 to turn
        /// them into positions on the 0 to 100 percent axis.
        /// </summary>
        private float _test;
        private float _vlan;
        private float _nontest;
        /// <summary>
        /// Traffic Type row shares. Each is non-negative and their sum is at most 1.00001. Redraw
        /// lays them out left to right in the order unicast, broadcast, multicast, pause.
        /// </summary>
        private float _unicast;
        private float _broadcast;
        private float _multicast;
        private float _pause;
        /// <summary>
        /// The eight frame-size bucket shares, from the smallest frames to the largest. They are
        /// bounded together, so one setter's limit depends on the other seven current values.
        /// </summary>
        private float _down64;
        private float _f64t127;
        private float _f128t255;
        private float _f256t511;
        private float _f512t1023;
        private float _f1024t1279;
        private float _f1280t1518;
        private float _up1518;
        /// <summary>
        /// Segment colours, one per share. Redraw passes each as both the first and second colour
        /// of its segment's DrawCuboid call. Until assigned, each holds the default Color value.
        /// </summary>
        private Color _testcolor;
        private Color _vlancolor;
        private Color _nontestcolor;
        private Color _unicastcolor;
        private Color _broadcastcolor;
        private Color _multicastcolor;
        private Color _pausecolor;
        private Color _down64color;
        private Color _f64t127color;
        private Color _f128t255color;
        private Color _f256t511color;
        private Color _f512t1023color;
        private Color _f1024t1279color;
        private Color _f1280t1518color;
        private Color _up1518color;
        /// <summary>
        /// Defaults to false, so the Redraw call in the constructor and any setter call before
        /// ResumeDraw draw nothing. Only ResumeDraw sets it to true, and SuspendDraw clears it
        /// again.
        /// </summary>
        private bool _candraw;
        /// <summary>
        /// When true, value, colour, label and font setters repaint at once. The Show* setters
        /// repaint whatever this flag holds.
        /// </summary>
        private bool _autorefresh = true;
        private Color _forecolor;
        /// <summary>
        /// All three rows start visible. Hiding one makes the remaining rows taller, because Redraw
        /// divides a fixed 60 units of height among the visible rows.
        /// </summary>
        private bool _showframesize = true;
        private bool _showtraffictype = true;
        private bool _showframes = true;

        /// <summary>
        /// Traffic-type labels: type1 is Pause through type4 Unicast. Redraw places them in the
        /// reverse of that numbering, so Unicast's label sits at the left.
        /// </summary>
        private string _type1Str = "Pause";
        private string _type2Str = "Multicast";
        private string _type3Str = "Broadcast";
        private string _type4Str = "Unicast";
        /// <summary>
        /// Labels for the frame-size buckets, in the same smallest-to-largest order as the segments
        /// they are drawn over.
        /// </summary>
        private string _size1Str = "<64B";
        private string _size2Str = "64-127B";
        private string _size3Str = "128-255B";
        private string _size4Str = "256-511B";
        private string _size5Str = "512-1023B";
        private string _size6Str = "1024-1279B";
        private string _size7Str = "1280-1518B";
        private string _size8Str = ">1518B";

        /// <summary>
        /// Shared by every label, including the fixed row captions and the percent marks under the
        /// axis.
        /// </summary>
        private Font _font = SystemFonts.DefaultFont;

        /// <summary>
        /// Sets the drawing range to x from -20 to 130 and y from -10 to 80. Redraw places row
        /// captions at x -20, percent labels at y -8, bars from x 0 to 100, and rows starting at y
        /// 10, all within this range.
        /// </summary>
        public ImageTandFGraph(Image img): base(img)
        {
            base.MinX = -20;
            base.MinY = -10;
            base.MaxX = 130;
            base.MaxY = 80;
            // Returns at once here, because _candraw is still false. The first visible picture
            // appears only after ResumeDraw.
            Redraw();
        }

        /// <summary>
        /// Setting this to true repaints once. A caller can therefore turn it off, assign many
        /// values without repeated repaints, and turn it back on to show them all. Setting it to
        /// false leaves the current picture as it is.
        /// </summary>
        public bool AutoRefresh
        {
            get { return _autorefresh; }
            set
            {
                _autorefresh = value;
                if (value == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Hidden from the designer's property grid. The getter reports the base range, which the
        /// constructor set. A set triggers a repaint only when AutoRefresh is on.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override float MaxX
        {
            get { return base.MaxX; }
            set
            {
                if (_autorefresh == true)
                    Redraw();
            }
        }


        [System.ComponentModel.Browsable(false)]
        public override float MinX
        {
            get { return base.MinX; }
            set
            {
                if (_autorefresh == true)
                    Redraw();
            }

        }

        [System.ComponentModel.Browsable(false)]
        public override float MinY
        {
            get { return base.MinY; }
            set
            {
                if (_autorefresh == true)
                    Redraw();
            }
        }

        [System.ComponentModel.Browsable(false)]
        public override float MaxY
        {
            get { return base.MaxY; }
            set
            {
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Share of frames in the largest size bucket, drawn as the rightmost frame-size segment.
        /// Like every share setter, it ignores a rejected value silently: the field keeps its old
        /// value and no repaint happens.
        /// </summary>
        [System.ComponentModel.Category("FrameSize")]
        public float Up1518
        {
            get { return _up1518; }
            set
            {
                // NaN and either infinity are dropped without error. IsInfinity alone already
                // catches both infinities.
                if (float.IsInfinity(value) ||
           float.IsNaN(value) ||
           float.IsNegativeInfinity(value) ||
           float.IsPositiveInfinity(value))
                    return;
                // Negative shares are dropped, so a segment's length is never negative.
                if (value < 0)
                    return;
                // The eight buckets may total at most 1.00001; the small extra lets float rounding
                // pass. For example, if the other seven total 0.9, a value of 0.1 is kept (the
                // limit is about 0.10001) and 0.15 is ignored. Since each setter checks against
                // the current values of the others, moving share between buckets only works if one
                // is lowered before another is raised.
                if (value > 1.00001 - _f1024t1279 - _f1280t1518 - _f128t255 - _f256t511 - _f512t1023 - _f64t127 - _down64)
                    return;
                // Stored only after all three checks pass.
                _up1518 = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Second-largest bucket. It uses the same rules as Up1518, with Up1518 counted among the
        /// other seven.
        /// </summary>
        [System.ComponentModel.Category("FrameSize")]
        public float F1280T1518
        {
            get { return _f1280t1518; }
            set
            {
                if (float.IsInfinity(value) ||
           float.IsNaN(value) ||
           float.IsNegativeInfinity(value) ||
           float.IsPositiveInfinity(value))
                    return;
                if (value < 0)
                    return;
                // Limit is 1.00001 minus the other seven buckets as they stand at the moment of
                // the call.
                if (value > 1.00001 - _f1024t1279 - _up1518 - _f128t255 - _f256t511 - _f512t1023 - _f64t127 - _down64)
                    return;
                _f1280t1518 = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Same validation and silent rejection as the other frame-size shares.
        /// </summary>
        [System.ComponentModel.Category("FrameSize")]
        public float F1024T1279
        {
            get { return _f1024t1279; }
            set
            {
                if (float.IsInfinity(value) ||
                float.IsNaN(value) ||
                float.IsNegativeInfinity(value) ||
                float.IsPositiveInfinity(value))
                    return;
                if (value < 0)
                    return;
                if (value > 1.00001 - _up1518 - _f1280t1518 - _f128t255 - _f256t511 - _f512t1023 - _f64t127 - _down64)
                    return;
                _f1024t1279 = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Fifth bucket from the left. Its validation matches the other buckets.
        /// </summary>
        [System.ComponentModel.Category("FrameSize")]
        public float F512T1023
        {
            get { return _f512t1023; }
            set
            {
                if (float.IsInfinity(value) ||
                float.IsNaN(value) ||
                float.IsNegativeInfinity(value) ||
                float.IsPositiveInfinity(value))
                    return;
                if (value < 0)
                    return;
                if (value > 1.00001 - _f1024t1279 - _f1280t1518 - _f128t255 - _f256t511 - _up1518 - _f64t127 - _down64)
                    return;
                _f512t1023 = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Fourth bucket from the left. Its validation matches the other buckets.
        /// </summary>
        [System.ComponentModel.Category("FrameSize")]
        public float F256T511
        {
            get { return _f256t511; }
            set
            {
                if (float.IsInfinity(value) ||
                float.IsNaN(value) ||
                float.IsNegativeInfinity(value) ||
                float.IsPositiveInfinity(value))
                    return;
                if (value < 0)
                    return;
                if (value > 1.00001 - _f1024t1279 - _f1280t1518 - _f128t255 - _up1518 - _f512t1023 - _f64t127 - _down64)
                    return;
                _f256t511 = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Third bucket from the left. Its validation matches the other buckets.
        /// </summary>
        [System.ComponentModel.Category("FrameSize")]
        public float F128T255
        {
            get { return _f128t255; }
            set
            {
                if (float.IsInfinity(value) ||
                float.IsNaN(value) ||
                float.IsNegativeInfinity(value) ||
                float.IsPositiveInfinity(value))
                    return;
                if (value < 0)
                    return;
                if (value > 1.00001 - _f1024t1279 - _f1280t1518 - _up1518 - _f256t511 - _f512t1023 - _f64t127 - _down64)
                    return;
                _f128t255 = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Second bucket from the left. Its validation matches the other buckets.
        /// </summary>
        [System.ComponentModel.Category("FrameSize")]
        public float F64T127
        {
            get { return _f64t127; }
            set
            {
                if (float.IsInfinity(value) ||
                float.IsNaN(value) ||
                float.IsNegativeInfinity(value) ||
                float.IsPositiveInfinity(value))
                    return;
                if (value < 0)
                    return;
                if (value > 1.00001 - _f1024t1279 - _f1280t1518 - _f128t255 - _f256t511 - _f512t1023 - _up1518 - _down64)
                    return;
                _f64t127 = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Leftmost frame-size bucket. Its segment starts at x 0 and its label box has a fixed
        /// height of 10.
        /// </summary>
        [System.ComponentModel.Category("FrameSize")]
        public float Down64
        {
            get { return _down64; }
            set
            {
                if (float.IsInfinity(value) ||
                float.IsNaN(value) ||
                float.IsNegativeInfinity(value) ||
                float.IsPositiveInfinity(value))
                    return;
                if (value < 0)
                    return;
                if (value > 1.00001 - _f1024t1279 - _f1280t1518 - _f128t255 - _f256t511 - _f512t1023 - _f64t127 - _up1518)
                    return;
                _down64 = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Colour setters accept any value without checks and repaint when AutoRefresh is on.
        /// </summary>
        [System.ComponentModel.Category("FrameSize")]
        public Color Up1518Color
        {
            get { return _up1518color; }
            set
            {
                _up1518color = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        [System.ComponentModel.Category("FrameSize")]
        public Color F1280T1518Color
        {
            get { return _f1280t1518color; }
            set
            {
                _f1280t1518color = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        [System.ComponentModel.Category("FrameSize")]
        public Color F1024T1279Color
        {
            get { return _f1024t1279color; }
            set
            {
                _f1024t1279color = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        [System.ComponentModel.Category("FrameSize")]
        public Color F512T1023Color
        {
            get { return _f512t1023color; }
            set
            {
                _f512t1023color = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        [System.ComponentModel.Category("FrameSize")]
        public Color F256T511Color
        {
            get { return _f256t511color; }
            set
            {
                _f256t511color = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        [System.ComponentModel.Category("FrameSize")]
        public Color F128T255Color
        {
            get { return _f128t255color; }
            set
            {
                _f128t255color = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        [System.ComponentModel.Category("FrameSize")]
        public Color F64T127Color
        {
            get { return _f64t127color; }
            set
            {
                _f64t127color = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Colour of the leftmost frame-size segment.
        /// </summary>
        [System.ComponentModel.Category("FrameSize")]
        public Color Down64Color
        {
            get { return _down64color; }
            set
            {
                _down64color = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Pause is the rightmost Traffic Type segment. Its start is 100 times the sum of unicast,
        /// broadcast and multicast.
        /// </summary>
        [System.ComponentModel.Category("TafficType")]
        public float Pause
        {
            get { return _pause; }
            set
            {
                if (float.IsInfinity(value) ||
                float.IsNaN(value) ||
                float.IsNegativeInfinity(value) ||
                float.IsPositiveInfinity(value))
                    return;
                if (value < 0)
                    return;
                // Written as 1 minus the others plus 0.00001, which gives the same 1.00001 bound
                // as the frame-size buckets. For example, with unicast 0.7, broadcast 0.2 and
                // multicast 0.1, the limit is 0.00001, so Pause can only be set to about 0 until
                // another share is lowered.
                if (value > 1 - _multicast - _broadcast - _unicast + 0.00001)
                    return;
                _pause = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Third traffic segment from the left. The same non-finite, negative and total checks
        /// apply.
        /// </summary>
        [System.ComponentModel.Category("TafficType")]
        public float Multicast
        {
            get { return _multicast; }
            set
            {
                if (float.IsInfinity(value) ||
                float.IsNaN(value) ||
                float.IsNegativeInfinity(value) ||
                float.IsPositiveInfinity(value))
                    return;
                if (value < 0)
                    return;
                if (value > 1 - _pause - _broadcast - _unicast + 0.00001)
                    return;
                _multicast = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Second traffic segment from the left. The same checks apply.
        /// </summary>
        [System.ComponentModel.Category("TafficType")]
        public float Broadcast
        {
            get { return _broadcast; }
            set
            {
                if (float.IsInfinity(value) ||
                float.IsNaN(value) ||
                float.IsNegativeInfinity(value) ||
                float.IsPositiveInfinity(value))
                    return;
                if (value < 0)
                    return;
                if (value > 1 - _multicast - _pause - _unicast + 0.00001)
                    return;
                _broadcast = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Leftmost traffic segment, starting at x 0. The same checks apply.
        /// </summary>
        [System.ComponentModel.Category("TafficType")]
        public float Unicast
        {
            get { return _unicast; }
            set
            {
                if (float.IsInfinity(value) ||
                float.IsNaN(value) ||
                float.IsNegativeInfinity(value) ||
                float.IsPositiveInfinity(value))
                    return;
                if (value < 0)
                    return;
                if (value > 1 - _multicast - _broadcast - _pause + 0.00001)
                    return;
                _unicast = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Traffic-type segment colours. They follow the same repaint rule as the frame-size
        /// colours.
        /// </summary>
        [System.ComponentModel.Category("TafficType")]
        public Color PauseColor
        {
            get { return _pausecolor; }
            set
            {
                _pausecolor = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        [System.ComponentModel.Category("TafficType")]
        public Color MulticastColor
        {
            get { return _multicastcolor; }
            set
            {
                _multicastcolor = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        [System.ComponentModel.Category("TafficType")]
        public Color BroadcastColor
        {
            get { return _broadcastcolor; }
            set
            {
                _broadcastcolor = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        [System.ComponentModel.Category("TafficType")]
        public Color UnicastColor
        {
            get { return _unicastcolor; }
            set
            {
                _unicastcolor = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Rightmost Frames segment. Its start is 100 times the sum of _test and _vlan.
        /// </summary>
        [System.ComponentModel.Category("Frames")]
        public float NonTest
        {
            get { return _nontest; }
            set
            {
                if (float.IsInfinity(value) ||
                float.IsNaN(value) ||
                float.IsNegativeInfinity(value) ||
                float.IsPositiveInfinity(value))
                    return;
                if (value < 0)
                    return;
                // For example, with _vlan 0.25 and _test 0.5, the largest accepted value is about
                // 0.25001, and anything larger is ignored.
                if (value > 1 - _vlan - _test + 0.00001)
                    return;
                _nontest = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Middle Frames segment, starting at 100 times _test.
        /// </summary>
        [System.ComponentModel.Category("Frames")]
        public float VLAN
        {
            get { return _vlan; }
            set
            {
                if (float.IsInfinity(value) ||
                float.IsNaN(value) ||
                float.IsNegativeInfinity(value) ||
                float.IsPositiveInfinity(value))
                    return;
                if (value < 0)
                    return;
                if (value > 1 - _test - _nontest + 0.00001)
                    return;
                _vlan = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Leftmost Frames segment, starting at x 0.
        /// </summary>
        [System.ComponentModel.Category("Frames")]
        public float Test
        {
            get { return _test; }
            set
            {
                if (float.IsInfinity(value) ||
                float.IsNaN(value) ||
                float.IsNegativeInfinity(value) ||
                float.IsPositiveInfinity(value))
                    return;
                if (value < 0)
                    return;
                if (value > 1 - _nontest - _vlan + 0.00001)
                    return;
                _test = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Frames segment colours. They follow the same repaint rule as the other colour setters.
        /// </summary>
        [System.ComponentModel.Category("Frames")]
        public Color NonTestColor
        {
            get { return _nontestcolor; }
            set
            {
                _nontestcolor = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        [System.ComponentModel.Category("Frames")]
        public Color VLANColor
        {
            get { return _vlancolor; }
            set
            {
                _vlancolor = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        [System.ComponentModel.Category("Frames")]
        public Color TestColor
        {
            get { return _testcolor; }
            set
            {
                _testcolor = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Unlike the other setters, this repaints even when AutoRefresh is off. Only a false
        /// _candraw stops it. The row count it changes also changes the height of every other row.
        /// </summary>
        public bool ShowFramesType
        {
            get { return _showframes; }
            set
            {
                _showframes = value;
                Redraw();
            }
        }

        /// <summary>
        /// Toggles the Traffic Type row. It repaints immediately whatever AutoRefresh holds.
        /// </summary>
        public bool ShowTrafficType
        {
            get { return _showtraffictype; }
            set
            {
                _showtraffictype = value;
                Redraw();
            }
        }

        /// <summary>
        /// Toggles the frame-size row, which is drawn first when shown. It repaints immediately
        /// whatever AutoRefresh holds.
        /// </summary>
        public bool ShowFramesSize
        {
            get { return _showframesize; }
            set
            {
                _showframesize = value;
                Redraw();
            }
        }

        /// <summary>
        /// Label of the Pause segment, stored in _type1Str. Assigning the same text again skips
        /// both the store and the repaint.
        /// </summary>
        public string PauseString
        {
            get { return _type1Str; }
            set
            {
                if (_type1Str != value)
                {
                    _type1Str = value;
                    if (_autorefresh == true)
                        Redraw();
                }
            }
        }

        /// <summary>
        /// Label of the Multicast segment, stored in _type2Str.
        /// </summary>
        public string MulticastString
        {
            get { return _type2Str; }
            set
            {
                if (_type2Str != value)
                {
                    _type2Str = value;
                    if (_autorefresh == true)
                        Redraw();
                }
            }
        }

        /// <summary>
        /// Label of the Broadcast segment, stored in _type3Str.
        /// </summary>
        public string BroadcastString
        {
            get { return _type3Str; }
            set
            {
                if (_type3Str != value)
                {
                    _type3Str = value;
                    if (_autorefresh == true)
                        Redraw();
                }
            }
        }

        /// <summary>
        /// Label of the Unicast segment, stored in _type4Str, which is drawn leftmost.
        /// </summary>
        public string UnicastString
        {
            get { return _type4Str; }
            set
            {
                if (_type4Str != value)
                {
                    _type4Str = value;
                    if (_autorefresh == true)
                        Redraw();
                }
            }
        }

        /// <summary>
        /// Label of the leftmost frame-size bucket. Like the other label setters, it repaints only
        /// when the text actually changes.
        /// </summary>
        public string Size1String
        {
            get { return _size1Str; }
            set
            {
                if (_size1Str != value)
                {
                    _size1Str = value;
                    if (_autorefresh == true)
                        Redraw();
                }
            }
        }

        /// <summary>
        /// Labels for the second through eighth buckets follow in order. Each one's setter works
        /// like this one.
        /// </summary>
        public string Size2String
        {
            get { return _size2Str; }
            set
            {
                if (_size2Str != value)
                {
                    _size2Str = value;
                    if (_autorefresh == true)
                        Redraw();
                }
            }
        }

        public string Size3String
        {
            get { return _size3Str; }
            set
            {
                if (_size3Str != value)
                {
                    _size3Str = value;
                    if (_autorefresh == true)
                        Redraw();
                }
            }
        }

        public string Size4String
        {
            get { return _size4Str; }
            set
            {
                if (_size4Str != value)
                {
                    _size4Str = value;
                    if (_autorefresh == true)
                        Redraw();
                }
            }
        }

        public string Size5String
        {
            get { return _size5Str; }
            set
            {
                if (_size5Str != value)
                {
                    _size5Str = value;
                    if (_autorefresh == true)
                        Redraw();
                }
            }
        }

        public string Size6String
        {
            get { return _size6Str; }
            set
            {
                if (_size6Str != value)
                {
                    _size6Str = value;
                    if (_autorefresh == true)
                        Redraw();
                }
            }
        }

        public string Size7String
        {
            get { return _size7Str; }
            set
            {
                if (_size7Str != value)
                {
                    _size7Str = value;
                    if (_autorefresh == true)
                        Redraw();
                }
            }
        }

        /// <summary>
        /// Label of the rightmost bucket, drawn over the Up1518 segment.
        /// </summary>
        public string Size8String
        {
            get { return _size8Str; }
            set
            {
                if (_size8Str != value)
                {
                    _size8Str = value;
                    if (_autorefresh == true)
                        Redraw();
                }
            }
        }

        /// <summary>
        /// Replaces the font for every label on the next repaint. A repaint happens now only if
        /// AutoRefresh is on.
        /// </summary>
        public Font Font
        {
            get { return _font; }
            set
            {
                _font = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Text colour of every label drawn by Redraw. It holds the default Color value until
        /// assigned.
        /// </summary>
        public Color ForeColor
        {
            get { return _forecolor; }
            set
            {
                _forecolor = value;
                if (_autorefresh == true)
                    Redraw();
            }
        }

        /// <summary>
        /// Clears the flag before the base call, so setter calls made during the suspension return
        /// from Redraw without drawing.
        /// </summary>
        public override void SuspendDraw()
        {
            _candraw = false;
            base.SuspendDraw();
        }

        /// <summary>
        /// The flag must be set before Redraw, which otherwise returns at once. All changes made
        /// while suspended then appear in a single repaint before the base resume runs.
        /// </summary>
        public override void ResumeDraw()
        {
            _candraw = true;
            Redraw();
            base.ResumeDraw();
        }

        /// <summary>
        /// Rebuilds the whole chart from the fields: clear, axis and percent marks, a background
        /// block, then each visible row. Rows are stacked from y 10 in the fixed order frame size,
        /// traffic type, frames. A row's segments are laid end to end from x 0, each one its share
        /// times 100 long.
        /// </summary>
        private void Redraw()
        {
            if (_candraw == false)
                return;

            // Wipes the previous picture, so nothing from the last repaint survives, including
            // rows that are now hidden.
            Clear();
            //x
            DrawLine(Color.Black, 1F, 0F, 0F, 100F, 0F);
            //y
            DrawLine(Color.Black, 1F, 0F, 0F, 0F, -1F);
            // Tick lines at 50 and 100 drop from the axis to y -1 to mark half and full, alongside
            // the tick at 0.
            DrawLine(Color.Black, 1F, 50, 0F, 50F, -1);
            DrawLine(Color.Black, 1F, 100, 0F, 100F, -1);
            // Percent labels sit at y -8, under the ticks. Their boxes are 20, 25 and 30 wide and
            // start a little left of each tick, so the text lines up around it.
            DrawString("0%", Font, ForeColor, -10, -8, 20, 5);
            DrawString("50%", Font, ForeColor, 38, -8, 25, 5);
            DrawString("100%", Font, ForeColor, 85, -8, 30, 5);

            // Counts the visible rows, giving a value from 0 to 3.
            int section = 0;
            if (_showframes == true)
                section++;
            if (_showframesize == true)
                section++;
            if (_showtraffictype == true)
                section++;

            // With every row hidden, only the axis and percent labels remain.
            if (section == 0)
                return;

            // Integer division shares 60 units of height among the visible rows: 1 row gives 60, 2
            // give 30, and 3 give 20. Bars are width/2 tall. With all three rows shown, rows start
            // at y 10, 30 and 50, and each bar is 10 tall.
            int width = 60 / section;
            int yint = 10;

            // Background block in Gainsboro with black edges. Its last argument is 55 when one row
            // is shown and 70 otherwise.
            if (section == 1)
                DrawCuboid(Color.Black, Color.Gainsboro, 1, 0, 0, width / 2, 0, 55);
            else
                DrawCuboid(Color.Black, Color.Gainsboro, 1, 0, 0, width / 2, 0, 70);
            // The frame-size row, when shown, always takes the first position at y 10.
            if (_showframesize == true)
            {
                // The caption starts at x -20, to the left of the bars. The newline splits it over
                // two lines inside a box 20 wide and 12 high.
                DrawString("Frame\nSize", Font, ForeColor, -20, 10, 20, 12);
                // Each segment starts at 100 times the sum of the shares before it and is its own
                // share times 100 long. For example, Down64 0.2 and F64T127 0.3 give 0 to 20 and
                // 20 to 50, and the third segment starts at 50. If the shares sum to less than 1,
                // the bar ends before 100.
                DrawCuboid(_down64color, _down64color, 1, 0, 10, width / 2, _down64 * 100, width / 2);
                DrawCuboid(_f64t127color, _f64t127color, 1, 100 * _down64, 10, width / 2, _f64t127 * 100, width / 2);
                DrawCuboid(_f128t255color, _f128t255color, 1, 100 * (_down64 + _f64t127), 10, width / 2, _f128t255 * 100, width / 2);
                DrawCuboid(_f256t511color, _f256t511color, 1, 100 * (_down64 + _f64t127 + _f128t255), 10, width / 2, _f256t511 * 100, width / 2);
                DrawCuboid(_f512t1023color, _f512t1023color, 1, 100 * (_down64 + _f64t127 + _f128t255 + _f256t511), 10, width / 2, _f512t1023 * 100, width / 2);
                DrawCuboid(_f1024t1279color, _f1024t1279color, 1, 100 * (_down64 + _f64t127 + _f128t255 + _f256t511 + _f512t1023), 10, width / 2, _f1024t1279 * 100, width / 2);
                DrawCuboid(_f1280t1518color, _f1280t1518color, 1, 100 * (_down64 + _f64t127 + _f128t255 + _f256t511 + _f512t1023 + _f1024t1279), 10, width / 2, _f1280t1518 * 100, width / 2);
                DrawCuboid(_up1518color, _up1518color, 1, 100 * (_down64 + _f64t127 + _f128t255 + _f256t511 + _f512t1023 + _f1024t1279 + _f1280t1518), 10, width / 2, _up1518 * 100, width / 2);
                // Labels are drawn after all segments, so no segment covers them. Each label's box
                // starts and spans like its segment, so a zero share gives a label box of zero
                // width.
                DrawString(_size1Str, Font, ForeColor, 0, 10, _down64 * 100, 10);
                DrawString(_size2Str, Font, ForeColor, _down64 * 100, 10, _f64t127 * 100, width / 2);
                DrawString(_size3Str, Font, ForeColor, 100 * (_down64 + _f64t127), 10, _f128t255 * 100, width / 2);
                DrawString(_size4Str, Font, ForeColor, 100 * (_down64 + _f64t127 + _f128t255), 10, _f256t511 * 100, width / 2);
                DrawString(_size5Str, Font, ForeColor, 100 * (_down64 + _f64t127 + _f128t255 + _f256t511), 10, _f512t1023 * 100, width / 2);
                DrawString(_size6Str, Font, ForeColor, 100 * (_down64 + _f64t127 + _f128t255 + _f256t511 + _f512t1023), 10, _f1024t1279 * 100, width / 2);
                DrawString(_size7Str, Font, ForeColor, 100 * (_down64 + _f64t127 + _f128t255 + _f256t511 + _f512t1023 + _f1024t1279), 10, _f1280t1518 * 100, width / 2);
                DrawString(_size8Str, Font, ForeColor, 100 * (_down64 + _f64t127 + _f128t255 + _f256t511 + _f512t1023 + _f1024t1279 + _f1280t1518), 10, _up1518 * 100, width / 2);
                // Moves the next row down by one row's height. With three rows, traffic type then
                // starts at y 30.
                yint += width;
            }
            // Starts at y 10 when the frame-size row is hidden, and at 10 plus width otherwise.
            if (_showtraffictype == true)
            {
                DrawString("Traffic\nType", Font, ForeColor, -20, yint, 20, 12);
                // Segments run unicast, broadcast, multicast, pause from left to right. Each one's
                // start is the running sum of the shares before it, times 100.
                DrawCuboid(_unicastcolor, _unicastcolor, 1, 0, yint, width / 2, _unicast * 100, width / 2);
                DrawCuboid(_broadcastcolor, _broadcastcolor, 1, 100 * _unicast, yint, width / 2, _broadcast * 100, width / 2);
                DrawCuboid(_multicastcolor, _multicastcolor, 1, 100 * (_unicast + _broadcast), yint, width / 2, _multicast * 100, width / 2);
                DrawCuboid(_pausecolor, _pausecolor, 1, 100 * (_unicast + _broadcast + _multicast), yint, width / 2, _pause * 100, width / 2);
                // The labels come in the reverse of their field numbering: _type4Str is on the
                // left and _type1Str is on the right.
                DrawString(_type4Str, Font, ForeColor, 0, yint, _unicast * 100, width / 2);
                DrawString(_type3Str, Font, ForeColor, 100 * _unicast, yint, _broadcast * 100, width / 2);
                DrawString(_type2Str, Font, ForeColor, 100 * (_unicast + _broadcast), yint, _multicast * 100, width / 2);
                DrawString(_type1Str, Font, ForeColor, 100 * (_unicast + _broadcast + _multicast), yint, _pause * 100, width / 2);
                // Moves the position for the Frames row, which follows.
                yint += width;
            }
            // The Frames row is always last. Its y position depends on how many rows above it are
            // shown.
            if (_showframes == true)
            {
                DrawString("Frames", Font, ForeColor, -20, yint, 20, 10);
                // Segments run test, VLAN, non-test from left to right, laid out like the other
                // rows.
                DrawCuboid(_testcolor, _testcolor, 1, 0, yint, width / 2, _test * 100, width / 2);
                DrawCuboid(_vlancolor, _vlancolor, 1, 100 * _test, yint, width / 2, _vlan * 100, width / 2);
                DrawCuboid(_nontestcolor, _nontestcolor, 1, 100 * (_test + _vlan), yint, width / 2, _nontest * 100, width / 2);
                // Unlike the other rows, these three labels are fixed text with no string property
                // behind them.
                DrawString("Test", Font, ForeColor, 0, yint, _test * 100, width / 2);
                DrawString("VLAN", Font, ForeColor, 100 * _test, yint, _vlan * 100, width / 2);
                DrawString("Non-Test", Font, ForeColor, 100 * (_test + _vlan), yint, _nontest * 100, width / 2);
            }
        }
    }
}
