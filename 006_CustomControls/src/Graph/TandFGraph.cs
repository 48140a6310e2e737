/*
 * Draws a horizontal stacked-bar chart onto the DrawBox canvas it inherits, with up to three rows
 * of fractions: eight frame-size buckets, four traffic kinds and three frame kinds. Each fraction
 * setter checks the value against the rest of its group, so a row's sum stays at most about 1. It
 * then stores the value and calls Redraw when AutoRefresh is on; color and label setters follow
 * the same store-then-redraw path. Redraw clears the canvas, draws a 0–100 percent axis and splits
 * a fixed vertical band among the visible rows. It lays each row's segments end to end by adding
 * up the fractions before them and multiplying by 100. Nothing is drawn until ResumeDraw sets
 * _canDraw, so callers set values first and then call ResumeDraw; SuspendDraw turns drawing off
 * again.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using CustomControls.Graph.ImageDraw;
#endregion

namespace CustomControls.Graph
{
    /// <summary>
    /// Implements ITandFGraph by keeping every value in the private fields below. Those values
    /// become pixels only when Redraw reads them all and rebuilds the picture.
    /// </summary>
    public class TandFGraph : DrawBox, ITandFGraph
    {
        #region Variables Declaration
        /// <summary>
        /// Fractions for the Frames row, each from 0 to 1. The Test, VLAN and NonTest setters keep
        /// their sum at or below 1.00001.
        /// </summary>
        private float _test;
        private float _vlan;
        private float _nonTest;

        /// <summary>
        /// Fractions for the traffic-type row. Redraw stacks them left to right as unicast,
        /// broadcast, multicast, then pause.
        /// </summary>
        private float _uniCast;
        private float _broadCast;
        private float _multiCast;
        private float _pause;

        /// <summary>
        /// The eight frame-size fractions, stacked left to right in this field order. Their setters
        /// keep the total at or below 1.00001.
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
        /// Segment colors, passed to DrawCuboid as both of its color arguments. Until assigned they
        /// hold default(Color), which is Color.Empty.
        /// </summary>
        private Color _testColor;
        private Color _vlanColor;
        private Color _nonTestColor;

        private Color _uniCastColor;
        private Color _broadCastColor;
        private Color _multiCastColor;
        private Color _pauseColor;

        private Color _down64Color;
        private Color _f64t127Color;
        private Color _f128t255Color;
        private Color _f256t511Color;
        private Color _f512t1023Color;
        private Color _f1024t1279Color;
        private Color _f1280t1518Color;
        private Color _up1518Color;

        /// <summary>
        /// Gate checked first by Redraw. It starts false, so the constructor's Redraw call and
        /// every setter draw nothing until ResumeDraw sets it to true.
        /// </summary>
        private bool _canDraw = false;
        /// <summary>
        /// When true, most setters and the font and fore-color handlers call Redraw right after
        /// changing state. The three Show properties redraw regardless of this flag.
        /// </summary>
        private bool _autoRefresh = true;
        /// <summary>
        /// The number of these flags that are true decides how many rows Redraw draws and how tall
        /// each one is.
        /// </summary>
        private bool _showFrameSize = true;
        private bool _showTrafficType = true;
        private bool _showFrames = true;
        /// <summary>
        /// Traffic labels are numbered opposite to the drawing order: _type4Str is written over the
        /// leftmost (unicast) segment and _type1Str over the rightmost (pause) one.
        /// </summary>
        private string _type1Str = "Pause";
        private string _type2Str = "Multicast";
        private string _type3Str = "Broadcast";
        private string _type4Str = "Unicast";
        /// <summary>
        /// Labels for the eight frame-size segments, in the same left-to-right order as the
        /// fraction fields.
        /// </summary>
        private string _size1Str = "<64B";
        private string _size2Str = "64-127B";
        private string _size3Str = "128-255B";
        private string _size4Str = "256-511B";
        private string _size5Str = "512-1023B";
        private string _size6Str = "1024-1279B";
        private string _size7Str = "1280-1518B";
        private string _size8Str = ">1518B";
        #endregion

        public TandFGraph()
		{
			// Double buffering, and painting only inside WM_PAINT, avoid flicker when Redraw
			// repaints the whole chart. ResizeRedraw makes the control repaint when it is resized.
			SetStyle( ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw
				| ControlStyles.SupportsTransparentBackColor
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer, true);

			// These values are assigned through base, which calls DrawBox's implementation
			// directly rather than the overrides in this class. The x range from -20 to 130 leaves
			// room for the row titles drawn at x = -20 and for the "100%" label, which reaches x =
			// 115. The y range from -10 to 80 leaves room for the percent labels drawn at y = -8.
			base.MinX = -20;
			base.MinY = -10;
			base.MaxX = 130;
			base.MaxY = 80;

            // _canDraw is still false at this point, so this returns without drawing anything.
            Redraw();
		}

        #region Public Properties

        /// <summary>
		/// Sets or get a value indicating whether the graph is drawn automatically.
		/// </summary>
		public bool AutoRefresh
		{
			get
			{
				return this._autoRefresh;
			}
			
			// Turning AutoRefresh on redraws at once, so changes made while it was off become
			// visible. Turning it off draws nothing.
			set
			{
				this._autoRefresh = value;

				if (value)
				{
					this.Redraw();
				}
			}
		}
        #endregion

        #region Properties override
        /// <summary>
        /// Hidden from the property grid. The getter reads the range held by DrawBox, which the
        /// constructor sets to 130.
        /// </summary>
        [Browsable(false)]
        public override float MaxX
		{
			get
			{
				return base.MaxX;
			}
			
			set
			{
                if (this._autoRefresh)
				{
					this.Redraw();
				}
			}
		}

        /// <summary>
        /// Hidden from the property grid. The getter returns DrawBox's left edge, which the
        /// constructor sets to -20 so the row titles fit.
        /// </summary>
        [Browsable(false)]
        public override float MinX
		{
			get
			{
				return base.MinX;
			}
			
			set
			{
                if (this._autoRefresh)
				{
					this.Redraw();
				}
			}
		}

        /// <summary>
        /// Hidden from the property grid. The getter returns DrawBox's lower edge, which the
        /// constructor sets to -10 so the percent labels at y = -8 fit.
        /// </summary>
        [Browsable(false)]
        public override float MinY
		{
			get
			{
				return base.MinY;
			}
			
			set
			{
                if (this._autoRefresh)
				{
					this.Redraw();
				}
			}
		}

        /// <summary>
        /// Hidden from the property grid. The getter returns DrawBox's upper edge, which the
        /// constructor sets to 80.
        /// </summary>
        [Browsable(false)]
        public override float MaxY
		{
			get
			{
				return base.MaxY;
			}
			
			set
			{
                if (this._autoRefresh)
				{
					this.Redraw();
				}
			}
		}
        #endregion

        #region Frame Size

        #region Frame Size

        #region Percentages
        /// <summary>
        /// Fraction of frames above 1518 bytes, drawn as the last frame-size segment. Its start is
        /// 100 times the sum of the other seven buckets.
        /// </summary>
        [Category("FrameSize")]
        public float Up1518
        {
            get
            {
                return this._up1518;
            }
            
            set
            {
                // NaN and both infinities are dropped silently. The property keeps its old value
                // and the caller gets no exception.
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }

                // Negative values are dropped the same silent way.
                if (value < 0)
                {
                    return;
                }

                // The new value may use only what the other seven buckets leave of 1, plus 0.00001
                // of slack for float rounding. For example, if the others sum to 0.6, then 0.40001
                // is accepted and 0.5 is ignored. Each setter checks against the current values of
                // the others. To move share between buckets, lower one bucket before raising
                // another, or the raise may be rejected.
                if (value > 1.00001 - this._f1024t1279 - this._f1280t1518 - this._f128t255 - this._f256t511 - this._f512t1023 - this._f64t127 - this._down64)
                {
                    return;
                }

                this._up1518 = value;
                
                // The value is stored even when AutoRefresh is off. It is picked up by the next
                // Redraw.
                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        /// <summary>
        /// Seventh frame-size segment, drawn just left of Up1518. It uses the same rejection rules,
        /// checked against the other seven buckets.
        /// </summary>
        [Category("FrameSize")]
        public float F1280T1518
        {
            get
            {
                return this._f1280t1518;
            }
            
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }

                if (value < 0)
                {
                    return;
                }

                // Example: with every other bucket at 0.125 (sum 0.875), the limit is 0.12501, so
                // 0.125 fits and 0.13 is ignored.
                if (value > 1.00001 - this._f1024t1279 - this._up1518 - this._f128t255 - this._f256t511 - this._f512t1023 - this._f64t127 - this._down64)
                {
                    return;
                }

                this._f1280t1518 = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        /// <summary>
        /// Sixth segment. It starts at 100 times the sum of the five smaller buckets.
        /// </summary>
        [Category("FrameSize")]
        public float F1024T1279
        {
            get
            {
                return this._f1024t1279;
            }
            
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }

                if (value < 0)
                {
                    return;
                }

                if (value > 1.00001 - this._up1518 - this._f1280t1518 - this._f128t255 - this._f256t511 - this._f512t1023 - this._f64t127 - this._down64)
                {
                    return;
                }

                this._f1024t1279 = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        /// <summary>
        /// Fifth segment. It starts at 100 times the sum of Down64, F64T127, F128T255 and F256T511.
        /// </summary>
        [Category("FrameSize")]
        public float F512T1023
        {
            get
            {
                return this._f512t1023;
            }
            
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }

                if (value < 0)
                {
                    return;
                }

                if (value > 1.00001 - this._f1024t1279 - this._f1280t1518 - this._f128t255 - this._f256t511 - this._up1518 - this._f64t127 - this._down64)
                {
                    return;
                }

                this._f512t1023 = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        /// <summary>
        /// Fourth segment. It starts at 100 times the sum of Down64, F64T127 and F128T255.
        /// </summary>
        [Category("FrameSize")]
        public float F256T511
        {
            get
            {
                return this._f256t511;
            }
            
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }

                if (value < 0)
                {
                    return;
                }

                if (value > 1.00001 - this._f1024t1279 - this._f1280t1518 - this._f128t255 - this._up1518 - this._f512t1023 - this._f64t127 - this._down64)
                {
                    return;
                }

                this._f256t511 = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        /// <summary>
        /// Third segment. With Down64 at 0.1 and F64T127 at 0.25, it starts at x = 35.
        /// </summary>
        [Category("FrameSize")]
        public float F128T255
        {
            get
            {
                return this._f128t255;
            }
            
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }

                if (value < 0)
                {
                    return;
                }

                if (value > 1.00001 - this._f1024t1279 - this._f1280t1518 - this._up1518 - this._f256t511 - this._f512t1023 - this._f64t127 - this._down64)
                {
                    return;
                }

                this._f128t255 = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        /// <summary>
        /// Second segment. It starts where Down64 ends, at 100 × Down64.
        /// </summary>
        [Category("FrameSize")]
        public float F64T127
        {
            get
            {
                return this._f64t127;
            }
            
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }

                if (value < 0)
                {
                    return;
                }

                if (value > 1.00001 - this._f1024t1279 - this._f1280t1518 - this._f128t255 - this._f256t511 - this._f512t1023 - this._up1518 - this._down64)
                {
                    return;
                }

                this._f64t127 = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        /// <summary>
        /// First segment, starting at x = 0. Its width of 100 × Down64 also pushes every later
        /// frame-size segment to the right.
        /// </summary>
        [Category("FrameSize")]
        public float Down64
        {
            get
            {
                return this._down64;
            }
            
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }

                if (value < 0)
                {
                    return;
                }

                // Like the others, this limit counts all seven other buckets. A full distribution
                // can therefore only be loaded in an order where each new value fits in what is
                // still free.
                if (value > 1.00001 - this._f1024t1279 - this._f1280t1518 - this._f128t255 - this._f256t511 - this._f512t1023 - this._f64t127 - this._up1518)
                {
                    return;
                }

                this._down64 = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        #endregion

        #region Colors
        /// <summary>
        /// Color of the rightmost frame-size segment. The setter redraws only when AutoRefresh is
        /// on.
        /// </summary>
        [Category("FrameSize")]
        public Color Up1518Color
        {
            get
            {
                return this._up1518Color;
            }
            
            set
            {
                this._up1518Color = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        [Category("FrameSize")]
        public Color F1280T1518Color
        {
            get
            {
                return this._f1280t1518Color;
            }
            
            set
            {
                this._f1280t1518Color = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        [Category("FrameSize")]
        public Color F1024T1279Color
        {
            get
            {
                return this._f1024t1279Color;
            }
            
            set
            {
                this._f1024t1279Color = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        /// <summary>
        /// Color of the fifth frame-size segment. The other color setters in this group follow the
        /// same store-then-redraw path.
        /// </summary>
        [Category("FrameSize")]
        public Color F512T1023Color
        {
            get
            {
                return this._f512t1023Color;
            }
            
            set
            {
                this._f512t1023Color = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        [Category("FrameSize")]
        public Color F256T511Color
        {
            get
            {
                return this._f256t511Color;
            }
            
            set
            {
                this._f256t511Color = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        [Category("FrameSize")]
        public Color F128T255Color
        {
            get
            {
                return this._f128t255Color;
            }
            
            set
            {
                this._f128t255Color = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        [Category("FrameSize")]
        public Color F64T127Color
        {
            get
            {
                return this._f64t127Color;
            }
            
            set
            {
                this._f64t127Color = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        /// <summary>
        /// Color of the leftmost frame-size segment, the one starting at x = 0.
        /// </summary>
        [Category("FrameSize")]
        public Color Down64Color
        {
            get
            {
                return this._down64Color;
            }
            
            set
            {
                this._down64Color = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        #endregion
        #endregion
        #endregion

        #region Traffic Type

        #region Percentages
        /// <summary>
        /// Rightmost traffic segment. It starts at 100 times the sum of unicast, broadcast and
        /// multicast.
        /// </summary>
        [Category("TafficType")]
        public float Pause
        {
            get
            {
                return this._pause;
            }
            
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }

                if (value < 0)
                {
                    return;
                }

                // Here the slack is added after subtracting, which gives the same limit as the
                // frame-size setters. For example, with unicast 0.7, broadcast 0.2 and multicast
                // 0, the most Pause accepts is 0.10001.
                if (value > 1 - this._multiCast - this._broadCast - this._uniCast + 0.00001)
                {
                    return;
                }

                this._pause = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        /// <summary>
        /// Third traffic segment. It starts at 100 times the sum of unicast and broadcast.
        /// </summary>
        [Category("TafficType")]
        public float Multicast
        {
            get
            {
                return this._multiCast;
            }
            
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }

                if (value < 0)
                {
                    return;
                }

                if (value > 1 - this._pause - this._broadCast - this._uniCast + 0.00001)
                {
                    return;
                }

                this._multiCast = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        /// <summary>
        /// Second traffic segment. It starts at 100 × Unicast.
        /// </summary>
        [Category("TafficType")]
        public float Broadcast
        {
            get
            {
                return this._broadCast;
            }
            
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }

                if (value < 0)
                {
                    return;
                }

                if (value > 1 - this._multiCast - this._pause - this._uniCast + 0.00001)
                {
                    return;
                }

                this._broadCast = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        /// <summary>
        /// Leftmost traffic segment, starting at x = 0. Raising it is rejected once the other three
        /// already fill the budget, so lower them first.
        /// </summary>
        [Category("TafficType")]
        public float Unicast
        {
            get
            {
                return this._uniCast;
            }
            
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }

                if (value < 0)
                {
                    return;
                }

                if (value > 1 - this._multiCast - this._broadCast - this._pause + 0.00001)
                {
                    return;
                }

                this._uniCast = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        #endregion

        #region Colors
        /// <summary>
        /// Fill of the rightmost traffic segment. The next three color properties work the same way
        /// for multicast, broadcast and unicast.
        /// </summary>
        [Category("TafficType")]
        public Color PauseColor
        {
            get
            {
                return this._pauseColor;
            }
            
            set
            {
                this._pauseColor = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        [Category("TafficType")]
        public Color MulticastColor
        {
            get
            {
                return this._multiCastColor;
            }
            
            set
            {
                this._multiCastColor = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        [Category("TafficType")]
        public Color BroadcastColor
        {
            get
            {
                return this._broadCastColor;
            }
            
            set
            {
                this._broadCastColor = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        [Category("TafficType")]
        public Color UnicastColor
        {
            get
            {
                return this._uniCastColor;
            }
            
            set
            {
                this._uniCastColor = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        #endregion
        #endregion

        #region Frames

        #region Percentages
        /// <summary>
        /// Rightmost segment of the Frames row. It starts at 100 times the sum of Test and VLAN.
        /// </summary>
        [Category("Frames")]
        public float NonTest
        {
            get
            {
                return this._nonTest;
            }
            
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }

                if (value < 0)
                {
                    return;
                }

                // For example, with VLAN 0.3 and Test 0.5, the limit is 0.20001. A value of 0.25
                // is ignored and the property keeps its previous value.
                if (value > 1 - this._vlan - this._test + 0.00001)
                {
                    return;
                }

                this._nonTest = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        /// <summary>
        /// Middle segment of the Frames row. It starts at 100 × Test.
        /// </summary>
        [Category("Frames")]
        public float VLAN
        {
            get
            {
                return this._vlan;
            }
            
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }

                if (value < 0)
                {
                    return;
                }

                if (value > 1 - this._test - this._nonTest + 0.00001)
                {
                    return;
                }

                this._vlan = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        /// <summary>
        /// Leftmost segment of the Frames row, starting at x = 0.
        /// </summary>
        [Category("Frames")]
        public float Test
        {
            get
            {
                return this._test;
            }
            
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }

                if (value < 0)
                {
                    return;
                }

                if (value > 1 - this._nonTest - this._vlan + 0.00001)
                {
                    return;
                }

                this._test = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        #endregion

        #region Colors
        /// <summary>
        /// Colors for the Frames row. They work like the other color setters.
        /// </summary>
        [Category("Frames")]
        public Color NonTestColor
        {
            get
            {
                return this._nonTestColor;
            }
            
            set
            {
                this._nonTestColor = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        [Category("Frames")]
        public Color VLANColor
        {
            get
            {
                return this._vlanColor;
            }
            
            set
            {
                this._vlanColor = value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        [Category("Frames")]
        public Color TestColor
        {
            get
            {
                return this._testColor;
            }
            
            set
            {
                this._testColor =value;

                if (this._autoRefresh)
	            {
                    this.Redraw();
	            }
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Shows or hides the Frames row. Unlike most setters it calls Redraw regardless of
        /// AutoRefresh, though Redraw still returns early while _canDraw is false. Changing the row
        /// count also changes every row's height.
        /// </summary>
        public bool ShowFramesType
        {
            get
            {
                return _showFrames;
            }

            set
            {
                _showFrames = value;

                Redraw();
            }
        }

        /// <summary>
        /// Shows or hides the traffic-type row. It redraws the same way as ShowFramesType.
        /// </summary>
        public bool ShowTrafficType
        {
            get
            {
                return _showTrafficType;
            }

            set
            {
                _showTrafficType = value;

                Redraw();
            }
        }

        /// <summary>
        /// Shows or hides the frame-size row. When visible, that row is always the first, drawn at
        /// y = 10.
        /// </summary>
        public bool ShowFramesSize
        {
            get
            {
                return _showFrameSize;
            }

            set
            {
                _showFrameSize = value;

                Redraw();
            }
        }

        /// <summary>
        /// Label over the rightmost (pause) traffic segment.
        /// </summary>
        public string PauseString
        {
            get
            {
                return this._type1Str;
            }

            set
            {
                // The label is compared before assigning, so setting the same text again causes no
                // redraw. Null is stored like any other value.
                if (this._type1Str != value)
                {
                    this._type1Str = value;

                    if (this._autoRefresh)
                    {
                        this.Redraw();
                    }
                }
                
            }
        }

        /// <summary>
        /// Label over the third (multicast) traffic segment.
        /// </summary>
        public string MulticastString
        {
            get
            {
                return this._type2Str;
            }

            set
            {
                if (this._type2Str != value)
                {
                    this._type2Str = value;

                    if (this._autoRefresh)
                    {
                        this.Redraw();
                    }
                }
            
            }
        }

        /// <summary>
        /// Label over the second (broadcast) traffic segment.
        /// </summary>
        public string BroadcastString
        {
            get
            {
                return this._type3Str;
            }

            set
            {
                if (this._type3Str != value)
                {
                    this._type3Str = value;

                    if (this._autoRefresh)
                    {
                        this.Redraw();
                    }
                }
            
            }
        }

        /// <summary>
        /// Label over the leftmost (unicast) traffic segment.
        /// </summary>
        public string UnicastString
        {
            get
            {
                return this._type4Str;
            }

            set
            {
                if (this._type4Str != value)
                {
                    this._type4Str = value;

                    if (this._autoRefresh)
                    {
                        this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Label over the first frame-size segment. Its text box is 100 × Down64 wide.
        /// </summary>
        public string Size1String
        {
            get
            {
                return this._size1Str;
            }

            set
            {
                if (this._size1Str != value)
                {
                    this._size1Str = value;

                    if (this._autoRefresh)
                    {
                        this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Label over the second frame-size segment.
        /// </summary>
        public string Size2String
        {
            get
            {
                return this._size2Str;
            }

            set
            {
                if (this._size2Str != value)
                {
                    this._size2Str = value;

                    if (this._autoRefresh)
                    {
                        this.Redraw();
                    }
                }
                
            }
        }

        /// <summary>
        /// Label over the third frame-size segment.
        /// </summary>
        public string Size3String
        {
            get
            {
                return this._size3Str;
            }

            set
            {
                if (this._size3Str != value)
                {
                    this._size3Str = value;

                    if (this._autoRefresh)
                    {
                        this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Label over the fourth frame-size segment.
        /// </summary>
        public string Size4String
        {
            get
            {
                return this._size4Str;
            }

            set
            {
                if (this._size4Str != value)
                {
                    this._size4Str = value;

                    if (this._autoRefresh)
                    {
                        this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Label over the fifth frame-size segment.
        /// </summary>
        public string Size5String
        {
            get
            {
                return this._size5Str;
            }

            set
            {
                if (this._size5Str != value)
                {
                    this._size5Str = value;

                    if (this._autoRefresh)
                    {
                        this.Redraw();
                    }
                }

            }
        }

        /// <summary>
        /// Label over the sixth frame-size segment.
        /// </summary>
        public string Size6String
        {
            get
            {
                return this._size6Str;
            }

            set
            {
                if (this._size6Str != value)
                {
                    this._size6Str = value;

                    if (this._autoRefresh)
                    {
                        this.Redraw();
                    }
                }

            }
        }

        /// <summary>
        /// Label over the seventh frame-size segment.
        /// </summary>
        public string Size7String
        {
            get
            {
                return this._size7Str;
            }

            set
            {
                if (this._size7Str != value)
                {
                    this._size7Str = value;

                    if (this._autoRefresh)
                    {
                        this.Redraw();
                    }
                }

            }
        }

        /// <summary>
        /// Label over the last frame-size segment, which starts after the other seven buckets.
        /// </summary>
        public string Size8String
        {
            get
            {
                return this._size8Str;
            }

            set
            {
                if (this._size8Str != value)
                {
                    this._size8Str = value;

                    if (this._autoRefresh)
                    {
                        this.Redraw();
                    }
                }

            }
        }

        /// <summary>
        /// Stops drawing until the next ResumeDraw.
        /// </summary>
        public override void SuspendDraw()
        {
            // Cleared before handing on to DrawBox. From here on, setters store their values but
            // Redraw returns at once.
            this._canDraw = false;
            base.SuspendDraw();
        }

        public override void ResumeDraw()
        {
            // Must be set before Redraw, because Redraw returns immediately while the flag is
            // false. The chart is rebuilt from the current fields before base.ResumeDraw runs.
            this._canDraw = true;
            this.Redraw();
            base.ResumeDraw();
        }

        /// <summary>
        /// Every label and the axis text use Font, so the chart is rebuilt before the base method
        /// raises FontChanged.
        /// </summary>
        protected override void OnFontChanged(System.EventArgs e)
        {
            if (this._autoRefresh)
            {
                this.Redraw();
            }

            base.OnFontChanged(e);
        }

        /// <summary>
        /// All text is drawn in ForeColor, so a color change needs a rebuild. Bars and axis lines
        /// do not use ForeColor.
        /// </summary>
        protected override void OnForeColorChanged(System.EventArgs e)
        {
            if (this._autoRefresh)
            {
                this.Redraw();
            }

            base.OnForeColorChanged(e);
        }

        #region Private Methods
        /// <summary>
        /// Rebuilds the whole chart from the fields on every call. Every setter, the font and
        /// fore-color handlers and ResumeDraw all lead here.
        /// </summary>
        private void Redraw()
        {
            // Drawing is skipped entirely until ResumeDraw has run.
            if (!this._canDraw)
            {
                return;
            }

            // Each call starts from an empty canvas, so segments for shrunk fractions or hidden
            // rows are not carried over.
            this.Clear();
            
            /* Axis */
            this.DrawLine(Color.Black, 1, 0, 0, 100, 0);
            // Tick marks at 0, 50 and 100 drop from the axis down to y = -1. They mark the percent
            // scale, on which a fraction f maps to x = 100f.
            this.DrawLine(Color.Black, 1, 0, 0, 0, -1);
            this.DrawLine(Color.Black, 1, 50, 0, 50, -1);
            this.DrawLine(Color.Black, 1, 100, 0, 100, -1);
            // Percent labels sit below the axis at y = -8, inside the space left by MinY = -10.
            this.DrawString("0%", this.Font, this.ForeColor, -10, -8, 20, 5);
            this.DrawString("50%", this.Font, this.ForeColor, 38, -8, 25, 5);
            this.DrawString("100%", this.Font, this.ForeColor, 85, -8, 30, 5);

            // Counts the visible rows. The vertical space per row is shared among them.
            int rows = 0;

            if (this._showFrames)
            {
                rows++;
            }

            if (this._showFrameSize)
            {
                rows++;
            }

            if (this._showTrafficType)
            {
                rows++;
            }

            // With every row hidden, only the axis is drawn. The grey backdrop is skipped as well.
            if (rows == 0)
            {
                return;
            }

            // Integer division: 1 row gives 60, 2 rows give 30 and 3 rows give 20. Bars and most
            // labels pass vMargin / 2 (30, 15 or 10) for their size arguments.
            int vMargin = 60 / rows;


            // Y position of the first visible row. Each drawn row advances it by vMargin.
            int row = 10;

            // The grey backdrop is drawn before any bar. Its last argument is 55 for a single row
            // and 70 otherwise.
            if (rows == 1)
            {
                this.DrawCuboid(Color.Black, Color.Gainsboro, 1, 0, 0, vMargin / 2, 0, 55);
            }
            else
            {
                this.DrawCuboid(Color.Black, Color.Gainsboro, 1, 0, 0, vMargin / 2, 0, 70);
            }

            // This row is always drawn first, so the hard-coded y of 10 matches the starting value
            // of row.
            if (this._showFrameSize)
            {
                this.DrawString("Frame\nSize", this.Font, this.ForeColor, -20, 10, 20, 12);
                // Each segment starts where the previous ones end, at 100 times the sum of the
                // earlier fractions, and spans 100 times its own fraction. A fraction of 0
                // therefore gives a zero-width segment in its place.
                this.DrawCuboid(this._down64Color, this._down64Color, 1, 0, 10, vMargin / 2, 100 * this._down64, vMargin / 2);
                this.DrawCuboid(this._f64t127Color, this._f64t127Color, 1, 100 * this._down64, 10, vMargin / 2, 100 * this._f64t127, vMargin / 2);
                this.DrawCuboid(this._f128t255Color, this._f128t255Color, 1, 100 * (this._down64 + this._f64t127),
                        10, vMargin / 2, 100 * this._f128t255, vMargin / 2);
                this.DrawCuboid(this._f256t511Color, this._f256t511Color, 1, 100 * (this._down64 + this._f64t127 
                        + this._f128t255), 10, vMargin / 2, 100 * this._f256t511, vMargin / 2);
                this.DrawCuboid(this._f512t1023Color, this._f512t1023Color, 1, 100 * (this._down64 + this._f64t127 
                        + this._f128t255 + this._f256t511), 10, vMargin / 2, 100 * this._f512t1023, vMargin / 2);
                this.DrawCuboid(this._f1024t1279Color, this._f1024t1279Color, 1, 100 * (this._down64 + this._f64t127 
                        + this._f128t255 + this._f256t511 + this._f512t1023), 10, vMargin / 2, 100 * this._f1024t1279, vMargin / 2);
                this.DrawCuboid(this._f1280t1518Color, this._f1280t1518Color, 1, 100 * (this._down64 + this._f64t127 
                        + this._f128t255 + this._f256t511 + this._f512t1023 + this._f1024t1279)
                        , 10, vMargin / 2, 100 * this._f1280t1518, vMargin / 2);
                this.DrawCuboid(this._up1518Color, this._up1518Color, 1, 100 * (this._down64 + this._f64t127 
                        + this._f128t255 + this._f256t511 + this._f512t1023 + this._f1024t1279 + this._f1280t1518),
                        10, vMargin / 2, 100 * this._up1518, vMargin / 2);
                // Labels are drawn after all eight bars. Each label's box starts and spans exactly
                // like its segment, so it lines up with the bar beneath it.
                this.DrawString(this._size1Str, this.Font, this.ForeColor, 
                        0, 10, 100 * this._down64, 10);
                this.DrawString(this._size2Str, this.Font, this.ForeColor,
                        100 * this._down64, 10, 100 * this._f64t127, vMargin / 2);
                this.DrawString(this._size3Str, this.Font, this.ForeColor,
                        100 * (this._down64 + this._f64t127), 10, 100 * this._f128t255, vMargin / 2);
                this.DrawString(this._size4Str, this.Font, this.ForeColor,
                        100 * (this._down64 + this._f64t127 + this._f128t255), 10, 100 * this._f256t511, vMargin / 2);
                this.DrawString(this._size5Str, this.Font, this.ForeColor,
                        100 * (this._down64 + this._f64t127 + this._f128t255 
                        + this._f256t511), 10, 100 * this._f512t1023, vMargin / 2);
                this.DrawString(this._size6Str, this.Font, this.ForeColor,
                        100 * (this._down64 + this._f64t127 + this._f128t255 
                        + this._f256t511 + this._f512t1023), 10, 100 * this._f1024t1279, vMargin / 2);
                this.DrawString(this._size7Str, this.Font, this.ForeColor,
                        100 * (this._down64 + this._f64t127 + this._f128t255 
                        + this._f256t511 + this._f512t1023 + this._f1024t1279), 10, 100 * this._f1280t1518, vMargin / 2);
                this.DrawString(this._size8Str, this.Font, this.ForeColor,
                        100 * (this._down64 + this._f64t127 + this._f128t255
                        + this._f256t511 + this._f512t1023 + this._f1024t1279 + this._f1280t1518), 10, 100 * this._up1518, vMargin / 2);

                // Moves down one row. With all three rows shown, the rows land at y = 10, 30 and
                // 50; with two rows, at 10 and 40.
                row = row + vMargin;
            }

            // This row is drawn second when frame size is shown, and first otherwise.
            if (this._showTrafficType)
            {
                this.DrawString("Traffic\nType", this.Font, this.ForeColor, -20, row, 20, 12);
                // The stacking order is unicast, broadcast, multicast, pause. Each start adds up
                // the fractions drawn before it.
                this.DrawCuboid(this._uniCastColor, this._uniCastColor, 1, 0, row, vMargin / 2, 100 * this._uniCast, vMargin / 2);
                this.DrawCuboid(this._broadCastColor, this._broadCastColor, 1, 100 * this._uniCast, row, vMargin / 2, 100 * this._broadCast, vMargin / 2);
                this.DrawCuboid(this._multiCastColor, this._multiCastColor, 1, 100 * (this._uniCast + this._broadCast)
                    , row, vMargin / 2, 100 * this._multiCast, vMargin / 2);
                this.DrawCuboid(this._pauseColor, this._pauseColor, 1, 100 * (this._uniCast + this._broadCast + this._multiCast)
                    , row, vMargin / 2, 100 * this._pause, vMargin / 2);
                // The labels are numbered in reverse of the stacking order, so _type4Str goes over
                // unicast and _type1Str over pause.
                this.DrawString(this._type4Str, this.Font, this.ForeColor, 0, row, 100 * this._uniCast, vMargin / 2);
                this.DrawString(this._type3Str, this.Font, this.ForeColor, 100 * this._uniCast, row, 100 * this._broadCast, vMargin / 2);
                this.DrawString(this._type2Str, this.Font, this.ForeColor, 100 * (this._uniCast + this._broadCast),
                    row, 100 * this._multiCast, vMargin / 2);
                this.DrawString(this._type1Str, this.Font, this.ForeColor, 100 * (this._uniCast + this._broadCast + this._multiCast), row, 100 * this._pause, vMargin / 2);
                // Moves down one row for the Frames row.
                row = row + vMargin;
            }
            // Always drawn last, at whatever y the earlier visible rows have left in row.
            if (this._showFrames)
            {
                this.DrawString("Frames", this.Font, this.ForeColor, -20, row, 20, 10);
                this.DrawCuboid(this._testColor, this._testColor, 1, 0, row, vMargin / 2, 100 * this._test, vMargin / 2);
                this.DrawCuboid(this._vlanColor, this._vlanColor, 1, 100 * this._test, row, vMargin / 2, 100 * this._vlan, vMargin / 2);
                this.DrawCuboid(this._nonTestColor, this._nonTestColor, 1, 100 * (this._test + this._vlan), row, vMargin / 2, 100 * this._nonTest, vMargin / 2);
                // These three labels are fixed text. Unlike the other rows, no property changes
                // them.
                this.DrawString("Test", this.Font, this.ForeColor, 0, row, 100 * this._test, vMargin / 2);
                this.DrawString("VLAN", this.Font, this.ForeColor, 100 * this._test, row, 100 * this._vlan, vMargin / 2);
                this.DrawString("Non-Test", this.Font, this.ForeColor, 100 * (this._test + this._vlan), row, 100 * this._nonTest, vMargin / 2);
            }
        }

        #endregion
    }
}
