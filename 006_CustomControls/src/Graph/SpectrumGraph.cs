/*
 * Draws one or more spectrum series in a WinForms panel using two off-screen bitmaps. PaintBG
 * renders the background fill, axes, ticks and labels into `_backgroundBmp`. DrawData copies that
 * image into `_dataBmp`, then draws each visible series, the peak and minimum markers, and the two
 * axis lines on top. `_dataBmp` is what the control shows, as its stretched BackgroundImage.
 * Property setters call Redraw(true) to rebuild both layers or Redraw(false) to redraw only the
 * data layer; nothing is drawn until ResumeDraw sets `_canDraw`, and OnResize must first have
 * allocated the bitmaps. Data2Point and its variants map data values to pixels, and Point2Data
 * maps pixels back to data values. A right-click menu, enabled by the static CanChangeColor, opens
 * a colour dialog whose choices are applied in one batch while drawing is suspended.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using CustomControls.Graph.ImageDraw;
using CustomControls.Graph.Forms;

namespace CustomControls.Graph {
	/// <summary>
	/// Zedgraph imitate.
	/// </summary>
	[DefaultProperty("Data")]
	public class SpectrumGraph : Panel,ISpectrumGraph {
        // 坐标轴标签（LabelX、LabelY）被设置时额外占用的像素
        public const int SPACE_OF_X_LABEL = 15;// X轴标签占用的像素
        public const int SPACE_OF_Y_LABEL = 15;// Y轴标签占用的像素
		/// <summary>
		/// Step in data units between Y ticks, used only when the static AdvanceCoordinate is
		/// false; for example 10 with a Y range of 0..50 gives ticks at 0, 10, 20, 30, 40 and 50.
		/// </summary>
		private int _YScale = 10;
        /// <summary>
        /// Lock object held by DrawData while it walks `_data`, draws each series and searches for
        /// the peak and minimum.
        /// </summary>
        private object _objData = new object();
		#region  私有成员

		private string _labelX = string.Empty;
		private string _labelY = string.Empty;

		private bool _showXCoordinate = true;
		private bool _showYCoordinate = true;

		/// <summary>
		/// Image the control displays and the Image property returns: a copy of `_backgroundBmp`
		/// with the series drawn over it. OnResize disposes it and creates a new one at client
		/// size.
		/// </summary>
		private Bitmap _dataBmp;
		/// <summary>
		/// Cached axes layer, repainted only by PaintBG on Redraw(true). DrawData starts every
		/// frame by copying it, so a data-only redraw never repeats the axis layout work.
		/// </summary>
		private Bitmap _backgroundBmp;
		private Color _backColor2;
		/// <summary>
		/// These also fill the first three spectrum slots of the colour menu when no series
		/// supplies a colour for that slot.
		/// </summary>
		private readonly Color[] _defaultSpetrumColors = new Color[] { Color.Gold, Color.Red, Color.Aqua };	// 当没有颜色绘制时使用的颜色
        /// <summary>
        /// 平滑当前绘制
        /// </summary>
        private bool _smoothCurrent = true;
        private Color _coordinateAreaColor=Color.Transparent;
        /// <summary>
        /// 是否绘制坐标系
        /// </summary>
        private bool _drawCoordinate=true;
        /// <summary>
        /// A negative value switches every tick label to grouped integers ("N0"). It also makes
        /// PaintBG recompute `_yCoordinateSpace` from the width of the largest Y value.
        /// </summary>
        private int _significantDigits = 1;// 坐标数值显示的有效位数
        private Color _coordinateColor;
		private Color _assistantLineColor;//坐标辅助线色
		private float _maxX;   //X轴最大值
		private float _minX;    //X轴最小值  

		private float _maxY;   //y轴最大值
		private float _minY;    //y轴最小值
        /// <summary>
        /// Pixel width of the margin left of the Y axis where tick labels go. The setter enforces
        /// at least 25, but PaintBG overwrites the field whenever `_significantDigits` is negative.
        /// </summary>
        private int _yCoordinateSpace = 25;
		/// <summary>
		/// Series to draw, stored by reference. Changes made later to its elements appear at the
		/// next redraw.
		/// </summary>
		private SpectrumData[] _data = null;
		private AssistantLine _assistantLine = AssistantLine.None;

		/// <summary>
		/// False from construction until ResumeDraw runs, so every setter that calls Redraw draws
		/// nothing before then. SuspendDraw sets it back to false.
		/// </summary>
		private bool _canDraw = false;
		private bool _multiBackcolor = false;
		#endregion

		/// <summary>
		/// 找到峰值时触发
		/// </summary>
		public event PeakMinFoundEventHandler OnPeakFound;
		/// <summary>
		/// 找到极小值时触发
		/// </summary>
		public event PeakMinFoundEventHandler OnMinFound;
		/// <summary>
		/// 通过菜单修改颜色后触发
		/// </summary>
		public event ColorChangedHandler OnColorChanged;

		#region  构造函数

		/// <summary>
		/// 波谱图
		/// </summary>
		public SpectrumGraph()
		{
			// Builds the right-click colour menu before the paint styles are set.
			InitializeComponent();
			// The control paints nothing itself. What appears on screen is `_dataBmp`, shown
			// through BackgroundImage with Stretch layout, and double buffering keeps repaints of
			// that image smooth.
			SetStyle(ControlStyles.UserPaint | 
					 ControlStyles.ResizeRedraw |
					 ControlStyles.SupportsTransparentBackColor |
					 ControlStyles.AllPaintingInWmPaint,//any time the control is redrawnthe background does not need to be erased
					 true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer,true);
			// A size change raises OnResize, which allocates both bitmaps. Its Redraw call returns
			// at once because `_canDraw` is still false.
			this.Size = new Size(100, 100);
			//实现背景图的缩放
			base.BackgroundImageLayout = ImageLayout.Stretch;
			_coordinateColor = Color.Black;
			_assistantLineColor = Color.Gray;

			_assistantLine = AssistantLine.None;
		}
        /// <summary>
        /// 是否绘制坐标系
        /// </summary>
        public bool DrawCoordinate
        {
            get { return _drawCoordinate; }
            set
            {
                // Only a real change triggers a repaint. When the flag is false, PaintBG stops
                // after filling the background, and DrawData still draws its own left and bottom
                // axis lines.
                if (_drawCoordinate != value)
                {
                    _drawCoordinate = value;
                    Redraw(true);
                }
            }
        }
        /// <summary>
        /// 是否绘制坐标区
        /// </summary>
        public bool CoordinateAreaColorEnabled
        {
            // When enabled, PaintBG fills four bands around the plot area (left, bottom, right and
            // top) with CoordinateAreaColor.
            get { return _coordinateAreaColorEnabled; }
            set
            {
                if (_coordinateAreaColorEnabled != value)
                {
                    _coordinateAreaColorEnabled = value;
                    Redraw(true);
                }
            }
        }
        /// <summary>
        /// 坐标区颜色
        /// </summary>
        public Color CoordinateAreaColor
        {
            get { return _coordinateAreaColor; }
            set
            {
                // Colours are compared by ARGB value, so setting a named colour equal to the
                // current one does not cause a redraw.
                if (_coordinateAreaColor.ToArgb() != value.ToArgb())
                {
                    _coordinateAreaColor = value;
                    Redraw(true);
                }
            }
        }

        /// <summary>
        /// 坐标系绘制方式
        /// </summary>
        public CoordinateType CoordinateType
        {
            // Normal draws linear ticks. Log treats axis values as base-10 exponents and labels
            // each tick with ten to that power.
            get { return _coordinateType; }
            set
            {
                if (_coordinateType != value)
                {
                    _coordinateType = value;
                    Redraw(true);
                }
            }
        }
        /// <summary>
        /// 绘制数据时是否平滑
        /// </summary>
        public bool SmoothCurrent
        {
            // DrawData antialiases curves only when both this flag and the static Smooth are true.
            get { return _smoothCurrent; }
            set
            {
                if (_smoothCurrent != value)
                {
                    _smoothCurrent = value;
                    Redraw(true);
                }
            }
        }
        #endregion

		#region  属性
        /// <summary>
        /// When greater than zero, ContinuousCuboid bars are plot width divided by this count. At
        /// zero, DrawData divides by the total number of points in all visible series instead.
        /// </summary>
        private int _lenOfContinuousCuboid = 0;		///< 二维色带图连续长度
        /// <summary>
		/// 二维色带图连续长度
		/// </summary>
		public int CountOfContinuousCuboid {
			get {
				return _lenOfContinuousCuboid;
			}
			set {
				if (_lenOfContinuousCuboid != value) {
					_lenOfContinuousCuboid = value;
					// Bar width only affects the data layer, so the axes are not repainted.
					Redraw(false);
				}
			}
		}
        private bool _showPeak = false;	///< 绘制峰值
        /// <summary>
        /// 绘制峰值开关
        /// </summary>
        public bool ShowPeak {
            get {
                return _showPeak;
            }
            set {
                if (_showPeak != value) {
                    _showPeak = value;
                    Redraw(false);
                }
            }
        }
		private bool _showMin;	///< 绘制极小值
		/// <summary>
		/// 绘制极小值开关
		/// </summary>
		public bool ShowMin {
			get {
				return _showMin;
			}
			set {
				if (_showMin != value) {
					_showMin = value;
					Redraw(false);
				}
			}
		}
		/// <summary>
		/// When set, X tick labels become `_xStartTime` plus seconds derived from the tick value
		/// and `_xSecondPerStep`, both set through SetTimeFormatForXCoordinate.
		/// </summary>
		private bool _showDatetimeInX = false;//x轴时间
		/// <summary>
		/// 显示时间做为X坐标
		/// </summary>
		public bool ShowDateTimeInX {
			get {
				return _showDatetimeInX;
			}
			set {
				if (_showDatetimeInX != value) {
					_showDatetimeInX = value;
					Redraw(true);
				}
			}
		}
         /// <summary>
         /// Number of spectrum colour slots the colour dialog lists after the four fixed colours.
         /// Changing it does not trigger a redraw.
         /// </summary>
         private int _spectrumColorCount = 0;//颜色菜单中列出的频谱颜色数
        /// <summary>
        /// 颜色菜单中列出的频谱颜色数
        /// </summary>
        public int SpectrumColorCount
        {
            get { return _spectrumColorCount; }
            set { _spectrumColorCount = value; }
        }
		private DateTime _xStartTime;//x轴的起始时间
		private int _xSecondPerStep;	///< X轴上每个单位对应的秒数

		/// <summary>
		/// 显示的背景图像，始终为绘制结果
		/// </summary>
		public override Image BackgroundImage {
			// Returns whatever base holds, which OnResize sets to `_dataBmp`.
			get {
				return base.BackgroundImage;
			}
			set {
				// The assigned value is ignored and `_dataBmp` is always installed, so callers
				// cannot replace the drawn image. OnResize relies on this assignment to install
				// each new bitmap.
				base.BackgroundImage = _dataBmp;
			}
		}

		/// <summary>
		/// 背景图像布局
		/// </summary>
		[Browsable(false)]
		public override ImageLayout BackgroundImageLayout {
			get {
				return base.BackgroundImageLayout;
			}
			// Empty setter: the layout set in the constructor (Stretch) can never change.
			set {
			}
		}

		//坐标系颜色
		public Color CoordinateColor
		{
			get
			{
				return _coordinateColor;
			}
			set
			{
				if(_coordinateColor.ToArgb()!=value.ToArgb())
				{
					_coordinateColor=value;
					Redraw(true);
				}
			}
		}
		
		//辅助线颜色
		public Color AssistantLineColor
		{
			get
			{
				return _assistantLineColor;
			}
			set
			{
				if(_assistantLineColor.ToArgb()!=value.ToArgb())
				{
					_assistantLineColor=value;
					Redraw(true);
				}
			}
		}
        /// <summary>
        /// Bottom colour of the vertical gradient PaintBG uses when MultiBackColor is true;
        /// BackColor is the top colour.
        /// </summary>
        public Color BackColor2//第二背景颜色
		{
			get
			{
				return _backColor2;
			}
			set
			{
				if(_backColor2.ToArgb()!=value.ToArgb())
				{
					_backColor2=value;
					Redraw(true);
				}
			}
		}
        public bool MultiBackColor//双色背景
		{
			get
			{
				return _multiBackcolor;
			}
			set
			{
				if(_multiBackcolor!=value)
				{
					_multiBackcolor=value;
					Redraw(true);
				}
			}
		}

        /// <summary>
        /// 波谱坐标X轴最大值
        /// </summary>
        public float MaxX
        {
            get
            {
                return _maxX;
            }
            set
            {
                
                // Only an upper clamp of 1073741824 is applied. The setter does not check MaxX
                // against MinX, and PaintBG and DrawData skip drawing while MinX >= MaxX.
                if (value != _maxX)
                {
                    _maxX = value;
                    if (_maxX > 1073741824)
                    {
                        _maxX = 1073741824;
                    }
                    Redraw(true);
                }
            }
        }
		/// <summary>
		/// 波谱坐标X轴最小值
		/// </summary>
		public float MinX {
			get {
				return _minX;
			}
			set {
				if (value != _minX) {
					_minX = value;
					if (_minX > 1073741824) {
						_minX = 1073741824;
					}
                    // MinX is clamped to ±1073741824. Setting MinX and MaxX separately causes two
                    // redraws, whereas SetX updates both with one redraw.
                    if (_minX < -1073741824) {
                        _minX = -1073741824;
                    }
					Redraw(true);
				}
			}
		}
		/// <summary>
		/// 波谱坐标Y轴最大值
		/// </summary>
		public float MaxY {
			get {
				return _maxY;
			}
			set {
				if (_maxY != value) {
					_maxY = value;
					if (_maxY > 1073741824) {
						_maxY = 1073741824;
					}
					Redraw(true);
				}
			}
		}
		/// <summary>
		/// 波谱坐标Y轴最小值
		/// </summary>
		public float MinY {
			get {
				return _minY;
			}
			set {
				if (_minY != value) {
					_minY = value;
					if (_minY > 1073741824) {
						_minY = 1073741824;
					}
                    if (_minY < -1073741824)
                    {
                        _minY = -1073741824;
                    }
					Redraw(true);
				}
			}
		}
		/// <summary>
		/// Y轴刻度间距（非高级坐标模式下使用）
		/// </summary>
		public int YScale {
			get {
				return _YScale;
			}
			// Used only by the non-advanced Normal layout. The advanced layout chooses its own Y
			// step from nBase.
			set {
				if (_YScale != value) {
					_YScale = value;
					Redraw(true);
				}
			}
		}

		/// <summary>
		/// 绘图数据
		/// </summary>
		public SpectrumData[] Data {
			get {
				return _data;
			}
			set {
				// No equality check, so every assignment, even the same array, redraws the data
				// layer.
				_data = value;
				Redraw(false);
			}
		}

		/// <summary>
		/// 波谱图
		/// </summary>
		public Image Image {
			// Returns the live `_dataBmp`. OnResize disposes this object and replaces it with a
			// new bitmap.
			get {
				return _dataBmp;
			}
		}

		/// <summary>
		/// 辅助线
		/// </summary>
		public AssistantLine AssistantLine {
			get {
				return _assistantLine;
			}
			// Always triggers a full redraw, even when the value is unchanged.
			set {
				_assistantLine = value;
				Redraw(true);
			}
		}

		/// <summary>
		/// X坐标标签
		/// </summary>
		public string LabelX {
			get {
				return _labelX;
			}
			set {
				// Null is ignored and the previous label is kept. An empty string removes the
				// label together with the 15-pixel margin reserved for it.
				if (value == null) {
					return;
				}
				if (_labelX != value) {
					_labelX = value;
					Redraw(true);
				}
			}
		}

		/// <summary>
		/// Y坐标标签
		/// </summary>
		public string LabelY {
			get {
				return _labelY;
			}
			set {
				if (value == null) {
					return;
				}
				if (_labelY != value) {
					_labelY = value;
					Redraw(true);
				}
			}
		}

		/// <summary>
		/// X坐标轴数值       
		/// </summary>
		public bool ShowXCoordinate {
			get {
				return _showXCoordinate;
			}
			set {
				if (_showXCoordinate != value) {
					_showXCoordinate = value;
					Redraw(true);
				}
			}
		}

		/// <summary>
		/// Y坐标轴数值
		/// </summary>
		public bool ShowYCoordinate {
			get {
				return _showYCoordinate;
			}
			set {
				if (_showYCoordinate != value) {
					_showYCoordinate = value;
					Redraw(true);
				}
			}
		}

		/// <summary>
		/// When true, DrawData converts points with Data2PointSimple, which drops points closer
		/// than one pixel and compresses vertical runs. SimplePoint series use
		/// Data2PointSimple4Point instead.
		/// </summary>
		private bool _simpleDraw = false;	///< 采用简易绘制模式

		/// <summary>
		/// 采用简易绘制模式			
		/// </summary>
		public bool SimpleDraw {
			get {
				return _simpleDraw;
			}
			set {
				if (_simpleDraw != value) {
					_simpleDraw = value;
					Redraw(false);
				}
			}
		}

		/// <summary>
		/// Static, so it applies to every SpectrumGraph instance, and OnMouseUp checks it before
		/// showing the menu.
		/// </summary>
		private static bool _canChangeColor = false;	///< 是否允许通过右键菜单修改颜色

		/// <summary>
		/// 是否允许通过右键菜单修改颜色
		/// </summary>
		public static bool CanChangeColor {
			get {
				return _canChangeColor;
			}
			set {
				_canChangeColor = value;
			}
		}

		/// <summary>
		/// Static and shared by all instances. It antialiases the axes layer and, together with
		/// SmoothCurrent, the data layer.
		/// </summary>
		private static bool _smooth = true;	///< 绘制过程中平滑所有图素

		/// <summary>
		/// 绘制过程中平滑所有图素								
		/// </summary>
		public static bool Smooth {
			get {
				return _smooth;
			}
			set {
				_smooth = value;
			}
		}
		/// <summary>
		/// Static. True picks tick steps from nBase so that labels fit; false draws eleven evenly
		/// spaced X ticks and uses YScale for Y.
		/// </summary>
		private static bool _advanceCoordinate = true;
		/// <summary>
		/// Active advance coordinate
		/// </summary>
		public static bool AdvanceCoordinate {
			get {
				return _advanceCoordinate;
			}
			set {
				_advanceCoordinate = value;
			}
		}

		/// <summary>
		/// 坐标数值的有效位数，小于0时按千分位整数显示
		/// </summary>
		public int SignificantDigits {
			get {
				return _significantDigits;
			}
			set {
				if (_significantDigits != value) {
					_significantDigits = value;
					Redraw(true);
				}
			}
		}

		/// <summary>
		/// Y轴坐标区宽度（像素），最小为25
		/// </summary>
		public int YCoordinateSpace {
			get {
				return _yCoordinateSpace;
			}
			set {
				// Values below 25 are raised to 25 before the comparison, so setting 10 when the
				// field already holds 25 does nothing.
				if (value < 25) {
					value = 25;
				}
				if (_yCoordinateSpace != value) {
					_yCoordinateSpace = value;
					Redraw(true);
				}
			}
		}
        /// <summary>
        /// Defaults to the enum's zero value and is read by the switch in PaintBG.
        /// </summary>
        private CoordinateType _coordinateType;//坐标系绘制方式

        private bool _coordinateAreaColorEnabled;

       
		#endregion

		#region  重载事件

		/// <summary>
		/// Fore colour, back colour and font all feed PaintBG, so each change rebuilds both layers.
		/// </summary>
		protected override void OnForeColorChanged(EventArgs e) {
			Redraw(true);
			base.OnForeColorChanged(e);
		}

		protected override void OnBackColorChanged(EventArgs e) {
			Redraw(true);
			base.OnBackColorChanged(e);
		}

		protected override void OnFontChanged(EventArgs e) {
			Redraw(true);
			base.OnFontChanged(e);
		}

		protected override void OnResize(EventArgs e) {
			// A zero-sized client area, for example when the form is minimised, is skipped because
			// a Bitmap needs a positive width and height.
			if (this.ClientSize.Width > 0 && this.ClientSize.Height > 0) {
				// 重建画布
				if (_dataBmp != null) {
					// The old bitmaps are disposed before being replaced, so each resize releases
					// the previous GDI+ images.
					_dataBmp.Dispose();
				}
				_dataBmp = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
				if (_backgroundBmp != null) {
					_backgroundBmp.Dispose();
				}
				_backgroundBmp = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
				// Goes through the overridden setter, which installs the new `_dataBmp`.
				this.BackgroundImage = _dataBmp;
				// 重绘曲线
				Redraw(true);
			}
			base.OnResize(e);
		}

		#endregion

		#region  绘制图像

		/// <summary>
		///  绘制基本框架,坐标系
		/// </summary>
		protected void PaintBG() {
			// Guards used by both layers: nothing is drawn while drawing is suspended, or while a
			// range is empty or inverted, which would make the pixel-per-unit divisions below
			// divide by zero or go negative.
			if (!_canDraw) {
				return;
			}
			if (_minX >= _maxX || _minY >= _maxY) {
				return;
			}

			double _minDrawX = _minX;
			double _maxDrawX = _maxX;
			double _minDrawY = _minY;
			double _maxDrawY = _maxY;

			float btmHeight = (float)_backgroundBmp.Height;
			float btmWidth = (float)_backgroundBmp.Width;

			// In this method spaceX is the left margin reserved for the Y label and spaceY is the
			// bottom margin reserved for the X label. Each is 15 pixels when its label is set and
			// 0 otherwise.
			float spaceX = (_labelY.Length > 0 ? SPACE_OF_Y_LABEL : 0);
			float spaceY = (_labelX.Length > 0 ? SPACE_OF_X_LABEL : 0);
			using (Graphics gBG = Graphics.FromImage(_backgroundBmp)) {
				if (_smooth) {	///< 绘制过程中平滑所有图素
					gBG.SmoothingMode = SmoothingMode.AntiAlias;
				}

				// SourceOver blends the axes and text onto the filled background.
				gBG.CompositingMode = CompositingMode.SourceOver;
				// 背景颜色
				if (_multiBackcolor) {
					// The gradient rectangle extends one pixel past every edge of the bitmap so
					// the fill covers the border pixels too.
					using (LinearGradientBrush BackLGBrush = new LinearGradientBrush(new Rectangle(-1, -1, _backgroundBmp.Width + 2, _backgroundBmp.Height + 2), BackColor, BackColor2, LinearGradientMode.Vertical)) {
						gBG.FillRectangle(BackLGBrush, new Rectangle(-1, -1, _backgroundBmp.Width + 2, _backgroundBmp.Height + 2));
					}
				}
				else {
					// A transparent BackColor is replaced with black on the bitmap.
					if (BackColor.ToArgb() != Color.Transparent.ToArgb()) {
						gBG.Clear(BackColor);
					}
					else {
						gBG.Clear(Color.Black);	
					}
				}
				// Returns after filling the background, leaving no ticks or labels. DrawData still
				// draws the left and bottom axis lines itself.
				if (!_drawCoordinate)//不绘制坐标系
				{
					return;
				}

				// Margin width comes from the grouped integer of MaxY plus one extra digit,
				// measured in the 7pt font, plus 2 pixels. For example, MaxY 12345 is measured as
				// "12,3459" in an en-US culture.
				if (_significantDigits < 0)
				{
					using (Font f = new Font(Font.Name, 7, FontStyle.Regular))
					{
						_yCoordinateSpace = (int)(gBG.MeasureString(((int)_maxDrawY).ToString("N0") + "9", f).Width) + 2;
					}
				}
				//绘制坐标区域
				if (_coordinateAreaColorEnabled)
				{
					// Bands: the left one spans the full height with the Y-label margin; the
					// bottom one is 15 pixels plus the X-label margin high; the right one is 25
					// pixels wide; the top one is 15 pixels high. The plot area is what remains
					// between them.
					using (SolidBrush sb = new SolidBrush(_coordinateAreaColor))
					using (Pen p = new Pen(_coordinateAreaColor))
					{
						//左、下、右、上四个矩形
						gBG.DrawRectangle(p, 0, 0, _yCoordinateSpace + spaceX, btmHeight);
						gBG.FillRectangle(sb, 0, 0, _yCoordinateSpace + spaceX, btmHeight);
						gBG.DrawRectangle(p, _yCoordinateSpace + spaceX, btmHeight - SPACE_OF_X_LABEL - spaceY, btmWidth - _yCoordinateSpace - 25 - spaceX, SPACE_OF_X_LABEL + spaceY);
						gBG.FillRectangle(sb, _yCoordinateSpace + spaceX, btmHeight - SPACE_OF_X_LABEL - spaceY, btmWidth - _yCoordinateSpace - 25 - spaceX, SPACE_OF_X_LABEL + spaceY);
						gBG.DrawRectangle(p, btmWidth - 25,0 , 25, btmHeight);
						gBG.FillRectangle(sb, btmWidth - 25,0 , 25, btmHeight);
						gBG.DrawRectangle(p, _yCoordinateSpace + spaceX, 0, btmWidth - _yCoordinateSpace - 25 - spaceX, SPACE_OF_Y_LABEL);
						gBG.FillRectangle(sb, _yCoordinateSpace + spaceX, 0, btmWidth - _yCoordinateSpace - 25 - spaceX, SPACE_OF_Y_LABEL);

					}

				}
                
				// The bitmap is too small for a plot area (narrower than the margin plus 25, or
				// under 30 pixels high), so only the background fill is kept.
				if (_backgroundBmp.Width < _yCoordinateSpace + 25 || _backgroundBmp.Height < 30) {
					return;
				}

				// draw axis
				using (Pen coordinatePen = new Pen(_coordinateColor)) {
					using (Brush brush = new SolidBrush(this.ForeColor)) {
						using (Font font = new Font(Font.Name, 7, FontStyle.Regular)) {
							using (Font smallFont = new Font(Font.Name, 6, FontStyle.Regular)) {
								// The pen is reused for ticks and assistant lines. Each dashed
								// section sets it back to solid, in the axis colour, before the
								// next tick.
								switch (_coordinateType) {
									case CoordinateType.Normal:
										//draw x axis gidline, according to specified _maxDrawX and _minDrawX.
										if (_advanceCoordinate) {
											// count of X labels
											int countX;//X轴上可完整显示的标签数量
											// countX is how many labels of a representative width
											// fit across the plot. For example, a 400-pixel plot
											// and a 20-pixel sample label give 20.
											if (_significantDigits < 0) {
												countX = (int)((btmWidth - _yCoordinateSpace - 25 - spaceX) / gBG.MeasureString(((int)_maxDrawX).ToString("N0") + "9", font).Width);
											}
											else if (_maxDrawX < 10000) {
												countX = (int)((btmWidth - _yCoordinateSpace - 25 - spaceX) / gBG.MeasureString(_maxDrawX.ToString() + "9", font).Width);
											}
											else if (_significantDigits > 1) {
												countX = (int)((btmWidth - _yCoordinateSpace - 25 - spaceX) / gBG.MeasureString("9.9E9".PadLeft(_significantDigits + 4, '9'), font).Width);
											}
											else {
												countX = (int)((btmWidth - _yCoordinateSpace - 25 - spaceX) / gBG.MeasureString("9.9E9", font).Width);
											}
											// nBase runs 1, 2, 5, 10, 20, 50 and so on, and the
											// first step that yields fewer than countX intervals
											// wins. For a range of 0..1000 with countX 20, 50
											// gives exactly 20, which is not fewer, so 100 is
											// chosen. If no step fits, the last one stays.
											int stepX = 1;//刻度间距
											foreach (int t in nBase) {
												stepX = t;
												if ((_maxDrawX - _minDrawX) / t < countX) {
													break;
												}
											}

											float x;
											// The loop starts one step below the truncated minimum
											// index so negative minima are covered, and ticks
											// below the minimum are then skipped. For example, min
											// -250 with step 100 gives (int)-2.5 - 1 = -3, so -300
											// is skipped and -200 is the first tick drawn.
											for (int i = (int)(_minDrawX / stepX) - 1; stepX * i <= _maxDrawX; i++) {

												// The tick pixel runs from the left axis (margin
												// plus Y-label space) to 25 pixels before the right
												// edge; the offset is truncated to an int. For
												// example, with axis at 40, width 400 and range
												// 0..1000, tick 500 lands at 240.
												if (stepX * i >= _minDrawX) {
													// 横坐标在背景图上的点
													x = spaceX + _yCoordinateSpace + (int)((stepX * i - _minDrawX) * (btmWidth - _yCoordinateSpace - 25 - spaceX) / (_maxDrawX - _minDrawX));

													// 横坐标辅助线
													if (_assistantLine == AssistantLine.AssistantLineY || _assistantLine == AssistantLine.AssistantLineXY) {
														// The shared pen is switched to a dashed line in the
														// assistant colour, then switched back after the
														// grid line, so the tick below it is drawn solid in
														// the axis colour.
														coordinatePen.DashStyle = DashStyle.Dash;
														coordinatePen.DashCap = DashCap.Round;
														coordinatePen.Color = _assistantLineColor;
														gBG.DrawLine(coordinatePen, x, 10, x, btmHeight - SPACE_OF_X_LABEL - spaceY);
														coordinatePen.DashStyle = DashStyle.Solid;
														coordinatePen.Color = _coordinateColor;
													}
													// The tick runs 5 pixels down from the bottom axis,
													// and the label is drawn under it.
													gBG.DrawLine(coordinatePen, x, btmHeight - SPACE_OF_X_LABEL - spaceY, x, btmHeight - 10 - spaceY);

													if (_showXCoordinate) {
														string _xString;
														// In time mode the label is `_xStartTime` plus (tick
														// value × `_xSecondPerStep`) seconds, formatted with
														// the current culture.
														if (_showDatetimeInX) {
															//坐标处理采用Time
															_xString = _xStartTime.AddSeconds(stepX * i * _xSecondPerStep).ToString();
														}
														else {
															int vV = stepX * i;
															// Negative significant digits give grouped integers.
															// Values of 10000 or more, or -1000 or less, use
															// exponent format shortened by ConvertE; for
															// example, 20000 with one digit gives "2.0E+004",
															// then "2.0E4".
															if (_significantDigits < 0) {
																_xString = vV.ToString("N0");
															}
															else if (vV >= 10000 || vV <= -1000) {
																_xString = vV.ToString("E" + _significantDigits.ToString());
																_xString = ConvertE(_xString);
															}
															else {
																_xString = vV.ToString();
															}
														}
														// Centres the label horizontally on the tick.
														gBG.DrawString(_xString, font, brush, x + 1 - gBG.MeasureString(_xString, font).Width / 2, btmHeight - 10 - spaceY);
													}
												}
											}
											//draw x axis label.

											if (_labelX.Length > 0) {
												// The X label is centred in the strip of height
												// spaceY at the very bottom of the bitmap.
												using (StringFormat sf = new StringFormat(StringFormatFlags.LineLimit)) {
													sf.Alignment = StringAlignment.Center;
													sf.LineAlignment = StringAlignment.Center;
													gBG.DrawString(_labelX, Font, brush, new RectangleF(0, btmHeight - spaceY, btmWidth, spaceY), sf);
												}
											}

                                            // draw y axis gridline, according to specified _maxDrawY and _minDrawY.
											countX = (int)((btmHeight - 30 - spaceY) / gBG.MeasureString("1", font).Height) + 1;
											// The row count is the number of 7pt text lines that
											// fit in the plot height, plus one. The Y step is then
											// chosen from nBase with the same first-fit rule as X.
											stepX = 1;
											foreach (int t in nBase) {
												stepX = t;
												if ((_maxDrawY - _minDrawY) / t < countX) {
													break;
												}
											}

											float y;
											for (int i = (int)(_minDrawY / stepX) - 1; stepX * i <= _maxDrawY; i++) {

												if (stepX * i >= _minDrawY) {
													// Y is inverted: MinY sits on the bottom axis at
													// height-15-spaceY and MaxY sits 15 pixels from the
													// top, because the plot height is height-30-spaceY.
													y = btmHeight - SPACE_OF_X_LABEL - spaceY - (int)((stepX * i - _minDrawY) * (btmHeight - 30 - spaceY) / (_maxDrawY - _minDrawY));

													if (_assistantLine == AssistantLine.AssistantLineX || _assistantLine == AssistantLine.AssistantLineXY) {
														coordinatePen.DashStyle = DashStyle.Dash;
														coordinatePen.DashCap = DashCap.Round;
														coordinatePen.Color = _assistantLineColor;
														gBG.DrawLine(coordinatePen, _yCoordinateSpace + spaceX, y, btmWidth - 20, y);
														coordinatePen.DashStyle = DashStyle.Solid;
														coordinatePen.Color = _coordinateColor;
													}
													// The Y tick runs 5 pixels left of the axis. Labels
													// are right-aligned to the axis with their bottom
													// one pixel below the tick.
													gBG.DrawLine(coordinatePen, _yCoordinateSpace - 5 + spaceX, y, _yCoordinateSpace + spaceX, y);
													//刻度值显示
													if (_showYCoordinate) {
														int drawValue = stepX * i;
														if (_significantDigits < 0) {
															string sFormat = drawValue.ToString("N0");
															// Each label is right-aligned to the axis and raised
															// by its own height, so it sits just above its tick
															// line.
															gBG.DrawString(sFormat, font, brush, spaceX + _yCoordinateSpace - gBG.MeasureString(sFormat, font).Width, y - gBG.MeasureString(sFormat, font).Height + 1);
														}
														else if (drawValue >= 10000) {
															//支持大数据			            
															string _yString = drawValue.ToString("E" + _significantDigits.ToString());
															_yString = ConvertE(_yString);
															// Large positive values in exponent form are centred
															// in the margin rather than right-aligned.
															gBG.DrawString(_yString, font, brush, spaceX + (_yCoordinateSpace - gBG.MeasureString(_yString, font).Width) / 2, y - gBG.MeasureString(_yString, font).Height + 1);
														}
														else if (drawValue <= -1000) {
															string _yString = drawValue.ToString("E" + _significantDigits.ToString());
															_yString = ConvertE(_yString);
															// Values of -1000 or less are drawn in the smaller
															// 6pt font, right-aligned.
															gBG.DrawString(_yString, smallFont, brush, spaceX + _yCoordinateSpace - gBG.MeasureString(_yString, smallFont).Width, y - gBG.MeasureString(_yString, smallFont).Height + 1);
														}
														else {
															string _yString = drawValue.ToString();
															gBG.DrawString(_yString, font, brush, spaceX + _yCoordinateSpace - gBG.MeasureString(_yString, font).Width, y - gBG.MeasureString(_yString, font).Height + 1);
														}
													}
												}
											}
											//draw y axis label.
											if (_labelY.Length > 0) {
												// The Y label is drawn vertically in the left strip
												// of width spaceX.
												using (StringFormat sf = new StringFormat(StringFormatFlags.LineLimit | StringFormatFlags.DirectionRightToLeft | StringFormatFlags.DirectionVertical)) {
													sf.Alignment = StringAlignment.Center;
													sf.LineAlignment = StringAlignment.Center;
													gBG.DrawString(_labelY, Font, brush, new RectangleF(0, 0, spaceX, btmHeight), sf);
												}
											}

										}
										else {
											// Non-advanced layout: eleven X ticks at tenths of the
											// plot width, labelled with one decimal. For example,
											// range 0..50 gives 0.0, 5.0, …, 50.0.
											double _xDelta = (btmWidth - _yCoordinateSpace - 25 - spaceX) / 10;
											double _xStepValue = (_maxX - _minX) / 10;
											for (int i = 0; i < 11; i++) {
												//横坐标
												float x = (float)(spaceX + _yCoordinateSpace + _xDelta * i);

												//横坐标辅助线
												if (_assistantLine == AssistantLine.AssistantLineY || _assistantLine == AssistantLine.AssistantLineXY) {
													coordinatePen.DashStyle = DashStyle.Dash;
													coordinatePen.DashCap = DashCap.Round;
													coordinatePen.Color = _assistantLineColor;
													gBG.DrawLine(coordinatePen, x, 10, x, btmHeight - SPACE_OF_X_LABEL - spaceY);
													coordinatePen.DashStyle = DashStyle.Solid;
													coordinatePen.Color = _coordinateColor;
												}
												gBG.DrawLine(coordinatePen, x, btmHeight - SPACE_OF_X_LABEL - spaceY, x, btmHeight - 10 - spaceY);

												//横坐标刻度值
												if (_showXCoordinate) {
													string _xString;
													if (_showDatetimeInX) {	//坐标处理采用Time
														_xString = _xStartTime.AddSeconds(_minX + i * _xStepValue * _xSecondPerStep).ToString();
													}
													else {
														_xString = (_minX + i * _xStepValue).ToString("F1");
													}
													gBG.DrawString(_xString, font, brush, x + 1 - gBG.MeasureString(_xString, font).Width / 2, btmHeight - 10 - spaceY);
												}
											}
											//draw y axis gridline.

											int stepX = _YScale;
											// Y ticks here step by `_YScale` and use the same
											// start-below-minimum loop as the advanced layout.
											for (int i = (int)(_minDrawY / stepX) - 1; stepX * i <= _maxDrawY; i++) {

												if (stepX * i >= _minDrawY) {
													// 纵坐标在背景图上的点
													float y = btmHeight - SPACE_OF_X_LABEL - spaceY - (int)((stepX * i - _minDrawY) * (btmHeight - 30 - spaceY) / (_maxDrawY - _minDrawY));

													// 纵坐标辅助线
													if (_assistantLine == AssistantLine.AssistantLineX || _assistantLine == AssistantLine.AssistantLineXY) {
														coordinatePen.DashStyle = DashStyle.Dash;
														coordinatePen.DashCap = DashCap.Round;
														coordinatePen.Color = _assistantLineColor;
														gBG.DrawLine(coordinatePen, _yCoordinateSpace + spaceX, y, btmWidth - 20, y);
														coordinatePen.DashStyle = DashStyle.Solid;
														coordinatePen.Color = _coordinateColor;
													}
													gBG.DrawLine(coordinatePen, _yCoordinateSpace - 5 + spaceX, y, _yCoordinateSpace + spaceX, y);
													if (_showYCoordinate) {
														int drawValue = stepX * i;
														if (_significantDigits < 0) {
															string sFormat = drawValue.ToString("N0");
															gBG.DrawString(sFormat, font, brush, spaceX + _yCoordinateSpace - gBG.MeasureString(sFormat, font).Width, y - gBG.MeasureString(sFormat, font).Height + 1);
														}
														else if (drawValue >= 10000) {
															//支持大数据			            
															string _yString = drawValue.ToString("E" + _significantDigits.ToString());
															_yString = ConvertE(_yString);
															gBG.DrawString(_yString, font, brush, spaceX + _yCoordinateSpace - gBG.MeasureString(_yString, font).Width, y - gBG.MeasureString(_yString, font).Height + 1);
														}
														else if (drawValue <= -1000) {
															string _yString = drawValue.ToString("E" + _significantDigits.ToString());
															_yString = ConvertE(_yString);
															gBG.DrawString(_yString, smallFont, brush, spaceX + _yCoordinateSpace - gBG.MeasureString(_yString, smallFont).Width, y - gBG.MeasureString(_yString, smallFont).Height + 1);
														}
														else {
															string _yString = drawValue.ToString();
															gBG.DrawString(_yString, font, brush, spaceX + _yCoordinateSpace - gBG.MeasureString(_yString, font).Width, y - gBG.MeasureString(_yString, font).Height + 1);
														}
													}
												}
											}
											//draw y axis label.
											if (_labelY.Length > 0) {
												using (StringFormat sf = new StringFormat(StringFormatFlags.LineLimit | StringFormatFlags.DirectionRightToLeft | StringFormatFlags.DirectionVertical)) {
													sf.Alignment = StringAlignment.Center;
													sf.LineAlignment = StringAlignment.Center;
													gBG.DrawString(_labelY, Font, brush, new RectangleF(0, 0, spaceX, btmHeight), sf);
												}
											}

										}

										break;
									// Log axes: tick values are exponents stepped by a LogBase
									// power of ten, and each label is 10 raised to the tick value.
									// For example, tick 3 is labelled 1000 in exponent form.
									case CoordinateType.Log: {
										//draw x axis gidline, according to specified _maxDrawX and _minDrawX.
										int countX;
										// Same label-count estimate as the linear layout, but
										// without the branch for negative significant digits.
										if (_maxDrawX < 10000) {
											countX = (int)((btmWidth - _yCoordinateSpace - 25 - spaceX) / gBG.MeasureString(_maxDrawX.ToString() + "9", font).Width);
										}
										else {
											countX = (int)((btmWidth - _yCoordinateSpace - 25 - spaceX) / gBG.MeasureString("9.9E9", font).Width);
										}
										int StepX = 1;
										foreach (int t in LogBase) {
											StepX = t;
											if ((_maxDrawX - _minDrawX) / t < countX) {
												break;
											}
										}
										// step is the pixel width of one StepX interval. Minor
										// ticks sit at log10(2) … log10(9) of it; for a 100-pixel
										// interval that is about 30.1, 47.7, …, 95.4 pixels after
										// the major tick.
										double step = StepX * (btmWidth - _yCoordinateSpace - 25 - spaceX) / (_maxDrawX - _minDrawX);
										float x;

										for (int i = (int)(_minDrawX / StepX) - 1; StepX * i <= _maxDrawX; i++) {

											if (StepX * i >= _minDrawX) {
												x = spaceX + _yCoordinateSpace + (int)((StepX * i - _minDrawX) * (btmWidth - _yCoordinateSpace - 25 - spaceX) / (_maxDrawX - _minDrawX));

												if (_assistantLine == AssistantLine.AssistantLineY || _assistantLine == AssistantLine.AssistantLineXY) {
													coordinatePen.DashStyle = DashStyle.Dash;
													coordinatePen.DashCap = DashCap.Round;
													coordinatePen.Color = _assistantLineColor;
													gBG.DrawLine(coordinatePen, x, 10, x, btmHeight - SPACE_OF_X_LABEL - spaceY);
													coordinatePen.DashStyle = DashStyle.Dot;
													for (int j = 0; j < LogAddBase.Length; j++) {

														float lx = (float)(x + step * LogAddBase[j]);
														// Minor lines past 25 pixels before the right edge
														// of the control are not drawn.
														if (lx <= Width - 25) {
															gBG.DrawLine(coordinatePen, lx, 10, lx, btmHeight - SPACE_OF_X_LABEL - spaceY);
														}
													}

													coordinatePen.DashStyle = DashStyle.Solid;
													coordinatePen.Color = _coordinateColor;
												}
												gBG.DrawLine(coordinatePen, x, btmHeight - SPACE_OF_X_LABEL - spaceY, x, btmHeight - 10 - spaceY);
												for (int j = 0; j < LogAddBase.Length; j++) {

													float lx = (float)(x + step * LogAddBase[j]);
													if (lx <= Width - 25) {
														gBG.DrawLine(coordinatePen, lx, btmHeight - SPACE_OF_X_LABEL - spaceY, lx, btmHeight - 10 - spaceY);
													}
												}

												// Minor ticks are drawn after every major tick, even
												// when the interval beyond it extends past the plot,
												// and the bound check stops them at the edge.
												if (_showXCoordinate) {
													//对数坐标刻度值
													double v = Math.Pow(10, (double)(StepX * i));
													string _xString;
													if (_significantDigits < 0) {
														_xString = v.ToString("N0");
													}
													else if (v >= 10000 || v > -1000) {
														_xString = v.ToString("E" + _significantDigits.ToString());
														_xString = ConvertE(_xString);
													}
													else {
														_xString = v.ToString();
													}
													gBG.DrawString(_xString, font, brush, x + 1 - gBG.MeasureString(_xString, font).Width / 2, btmHeight - 10 - spaceY);
												}
											}
											else {
												// For the interval that starts below the minimum, no
												// major tick is drawn. Only the minor ticks that
												// land inside the plot are drawn, so the partial
												// first interval still shows its subdivisions.
												x = spaceX + _yCoordinateSpace + (int)((StepX * i - _minDrawX) * (btmWidth - _yCoordinateSpace - 25 - spaceX) / (_maxDrawX - _minDrawX));
												if (_assistantLine == AssistantLine.AssistantLineY || _assistantLine == AssistantLine.AssistantLineXY) {
													coordinatePen.DashStyle = DashStyle.Dash;
													coordinatePen.DashCap = DashCap.Round;
													coordinatePen.Color = _assistantLineColor;
													coordinatePen.DashStyle = DashStyle.Dot;
													for (int j = 0; j < LogAddBase.Length; j++) {

														float lx = (float)(x + step * LogAddBase[j]);
														if (lx <= Width - 25 && lx >= spaceX + _yCoordinateSpace) {
															gBG.DrawLine(coordinatePen, lx, 10, lx, btmHeight - SPACE_OF_X_LABEL - spaceY);
														}
													}

													coordinatePen.DashStyle = DashStyle.Solid;
													coordinatePen.Color = _coordinateColor;
												}
												for (int j = 0; j < LogAddBase.Length; j++) {

													float lx = (float)(x + step * LogAddBase[j]);
													if (lx <= Width - 25 && lx >= spaceX + _yCoordinateSpace) {
														gBG.DrawLine(coordinatePen, lx, btmHeight - SPACE_OF_X_LABEL - spaceY, lx, btmHeight - 10 - spaceY);
													}
												}
											}

										}
										//draw x axis label.

										if (_labelX.Length > 0) {
											using (StringFormat sf = new StringFormat(StringFormatFlags.LineLimit)) {
												sf.Alignment = StringAlignment.Center;
												sf.LineAlignment = StringAlignment.Center;
												gBG.DrawString(_labelX, Font, brush, new RectangleF(0, btmHeight - spaceY, btmWidth, spaceY), sf);
											}
										}

										//draw y axis gidline, according to specified _maxDrawY and _minDrawY.
										int countY = (int)((btmHeight - 30 - spaceY) / gBG.MeasureString("1", font).Height) + 1;
										int StepY = 1;
										foreach (int t in LogBase) {
											StepY = t;
											if ((_maxDrawY - _minDrawY) / t < countY) {
												break;
											}
										}
										// stepY is the pixel height of one StepY interval. Minor
										// lines are placed upward from each major line using the
										// LogAddBase fractions.
										double stepY = StepY * (btmHeight - 30 - spaceY) / (_maxDrawY - _minDrawY);
										float y;

										for (int i = (int)(_minDrawY / StepY) - 1; StepY * i <= _maxDrawY; i++) {

											if (StepY * i >= _minDrawY) {
												y = btmHeight - SPACE_OF_X_LABEL - spaceY - (int)((StepY * i - _minDrawY) * (btmHeight - 30 - spaceY) / (_maxDrawY - _minDrawY));

												if (_assistantLine == AssistantLine.AssistantLineX || _assistantLine == AssistantLine.AssistantLineXY) {
													coordinatePen.DashStyle = DashStyle.Dash;
													coordinatePen.DashCap = DashCap.Round;
													coordinatePen.Color = _assistantLineColor;
													gBG.DrawLine(coordinatePen, _yCoordinateSpace + spaceX, y, btmWidth - 20, y);
													coordinatePen.DashStyle = DashStyle.Dot;
													for (int j = 0; j < LogAddBase.Length; j++) {

														// Minor lines above 15 pixels from the top are
														// dropped, keeping them inside the plot area.
														float ly = (float)(y - stepY * LogAddBase[j]);
														if (ly >= 15) {
															gBG.DrawLine(coordinatePen, _yCoordinateSpace + spaceX, ly, btmWidth - 20, ly);
														}
													}

													coordinatePen.DashStyle = DashStyle.Solid;
													coordinatePen.Color = _coordinateColor;
												}
												gBG.DrawLine(coordinatePen, _yCoordinateSpace - 5 + spaceX, y, _yCoordinateSpace + spaceX, y);
												for (int j = 0; j < LogAddBase.Length; j++) {

													float ly = (float)(y - stepY * LogAddBase[j]);
													if (ly >= 15) {
														gBG.DrawLine(coordinatePen, _yCoordinateSpace - 5 + spaceX, ly, _yCoordinateSpace + spaceX, ly);
													}
												}

												if (_showYCoordinate) {
													double v = Math.Pow(10, (double)(StepY * i));
													if (_significantDigits < 0) {
														string _yString = v.ToString("N0");
														gBG.DrawString(_yString, font, brush, spaceX + _yCoordinateSpace - gBG.MeasureString(_yString, font).Width, y - gBG.MeasureString(_yString, font).Height + 1);
													}
													else if (v >= 10000) {
														//支持大数据
														string _yString = v.ToString("E" + _significantDigits.ToString());
														_yString = ConvertE(_yString);
														gBG.DrawString(_yString, font, brush, spaceX + _yCoordinateSpace - gBG.MeasureString(_yString, font).Width, y - gBG.MeasureString(_yString, font).Height + 1);
													}
													else if (v <= -1000) {
														string _yString = v.ToString("E" + _significantDigits.ToString());
														_yString = ConvertE(_yString);
														gBG.DrawString(_yString, smallFont, brush, spaceX + _yCoordinateSpace - gBG.MeasureString(_yString, smallFont).Width, y - gBG.MeasureString(_yString, smallFont).Height + 1);
													}
													else {
														string _yString = v.ToString();
														gBG.DrawString(_yString, font, brush, spaceX + _yCoordinateSpace - gBG.MeasureString(_yString, font).Width, y - gBG.MeasureString(_yString, font).Height + 1);
													}
												}
											}
											else {
												// For the interval below the minimum, only the minor
												// ticks that fall between the top margin and the
												// bottom axis are drawn.
												y = btmHeight - 15 - spaceY - (int)((StepY * i - _minDrawY) * (btmHeight - 30 - spaceY) / (_maxDrawY - _minDrawY));
												if (_assistantLine == AssistantLine.AssistantLineX || _assistantLine == AssistantLine.AssistantLineXY) {
													coordinatePen.DashStyle = DashStyle.Dash;
													coordinatePen.DashCap = DashCap.Round;
													coordinatePen.Color = _assistantLineColor;

													coordinatePen.DashStyle = DashStyle.Dot;
													for (int j = 0; j < LogAddBase.Length; j++) {

														float ly = (float)(y - stepY * LogAddBase[j]);
														if (ly >= 15 && ly <= btmHeight - 15 - spaceY) {
															gBG.DrawLine(coordinatePen, _yCoordinateSpace + spaceX, ly, btmWidth - 20, ly);
														}
													}

													coordinatePen.DashStyle = DashStyle.Solid;
													coordinatePen.Color = _coordinateColor;
												}
												for (int j = 0; j < LogAddBase.Length; j++) {

													float ly = (float)(y - stepY * LogAddBase[j]);
													if (ly >= 15 && ly <= btmHeight - 15 - spaceY) {
														gBG.DrawLine(coordinatePen, _yCoordinateSpace - 5 + spaceX, ly, _yCoordinateSpace + spaceX, ly);
													}
												}
											}
										}
										//draw y axis label.
										if (_labelY.Length > 0) {
											using (StringFormat sf = new StringFormat(StringFormatFlags.LineLimit | StringFormatFlags.DirectionRightToLeft | StringFormatFlags.DirectionVertical)) {
												sf.Alignment = StringAlignment.Center;
												sf.LineAlignment = StringAlignment.Center;
												gBG.DrawString(_labelY, Font, brush, new RectangleF(0, 0, spaceX, btmHeight), sf);
											}
										}
										break;
									}
								}

							}
						}

						//draw leftline
						gBG.DrawLine(coordinatePen, _yCoordinateSpace + spaceX, 10, _yCoordinateSpace + spaceX, btmHeight - SPACE_OF_X_LABEL - spaceY);
						//draw bottomline.
						gBG.DrawLine(coordinatePen, _yCoordinateSpace + spaceX, btmHeight - SPACE_OF_X_LABEL - spaceY, btmWidth - 20, btmHeight - SPACE_OF_X_LABEL - spaceY);
					}
				}
			}
		}

		/// <summary>
		/// Shortens a .NET exponent string: trailing zeros of the mantissa are removed, a bare
		/// decimal point gets one zero back, and the exponent loses its '+' sign and leading zeros.
		/// The input must contain "E".
		/// </summary>
		private string ConvertE(string s) {
			// 1.2300000E+004 -> 1.23E4
			// 2.4300000E-008 -> 2.43E-8
			string p1 = s.Substring(0, s.IndexOf("E"));
			p1 = p1.TrimEnd(new char[] { '0' });
			string p2 = s.Substring(s.IndexOf("E") + 1);
			if (p2.StartsWith("-")) {
				p2 = "-" + p2.Substring(1).TrimStart(new char[] { '0' });
			}
			else if (p2.StartsWith("+")) {
				p2 = p2.Substring(1).TrimStart(new char[] { '0' });
			}
			else {
				p2 = p2.TrimStart(new char[] { '0' });
			}
			// Handles "1.0000E+004": trimming leaves "1.", which becomes "1.0", so the result is
			// "1.0E4".
			if (p1.EndsWith(".")) {
				p1 += "0";
			}
			return p1 + "E" + p2;
		}

		/// <summary>
		/// 绘制数据（曲线）
		/// </summary>
		protected void DrawData() {
			// Uses the same guards as PaintBG, so a suspended control or an empty range leaves the
			// bitmap unchanged.
			if (!_canDraw) {
				return;
			}
			if (_minX >= _maxX || _minY >= _maxY) {
				return;
			}

			// Here spaceX depends on the X label and is used as the bottom margin, and spaceY
			// depends on the Y label and is used as the left margin; this is the reverse of the
			// naming in PaintBG.
			float spaceX = (_labelX.Length > 0 ? SPACE_OF_X_LABEL : 0);
			float spaceY = (_labelY.Length > 0 ? SPACE_OF_Y_LABEL : 0);
			using (Graphics gCvs = Graphics.FromImage(_dataBmp))	///< 数据画布
			{
				// SourceCopy makes the background copy replace every pixel, alpha included, so the
				// previous frame's curves disappear. Later fills also replace pixels instead of
				// blending with them.
				gCvs.CompositingMode = CompositingMode.SourceCopy;//复制源，覆盖该区域的色彩

				if (_smoothCurrent && _smooth) {	///< 绘制过程中平滑所有图素
					gCvs.SmoothingMode = SmoothingMode.AntiAlias;
				}

				// When the bitmap is too small for a plot area, only the background is copied and
				// no series are drawn.
				if (_backgroundBmp.Width < _yCoordinateSpace + 25 || _backgroundBmp.Height < 30) {
					gCvs.DrawImage(_backgroundBmp, 0, 0);
					return;
				}

				using (SolidBrush sBrush = new SolidBrush(Color.Black))	///< 笔刷
				using (Pen pen = new Pen(Color.Black))	///< 画笔
				{
					try {
						// Copying the background first is what lets Redraw(false) skip PaintBG.
						gCvs.DrawImage(_backgroundBmp, 0, 0);
						if (_data == null) {
							return;
						}
						float barHeight = 0;
						float barWidth = 0;
						// 画图
						lock (_objData) {

							// Series are drawn in array order, so later ones cover earlier ones.
							// Invisible series and series with no points are skipped.
							foreach (SpectrumData data in _data) {
								if (!data.Visible) {
									continue;
								}
								if (data.Data == null || data.Data.Length <= 0) {
									continue;
								}

								barHeight = 0;
								barWidth = 0;
								// The brush and pen are reset to black before each series, so a
								// series without colours is drawn in black.
								sBrush.Color = Color.Black;
								pen.Color = Color.Black;

								PointF[] points;
								// SimplePoint in simple mode uses the scatter conversion, which
								// adds no baseline points. Every other case gets a point list with
								// a baseline point at each end.
								if (_simpleDraw) {
									if (data.Style == SpectrumStyles.SimplePoint) {
										points = Data2PointSimple4Point(data.Data);
									}
									else {
										points = Data2PointSimple(data.Data);
									}
								}
								else {
									points = Data2Point(data.Data);
								}

								// Null means no point fell inside the X range and the data did not
								// have points on both sides of it.
								if (points != null) {
									switch (data.Style) {
										case SpectrumStyles.SimplePoint:
											// Colours cycle starting from the second entry: with
											// [A, B, C] the points get B, C, A, B, and so on. A
											// single colour is always returned as is, and a null
											// or empty array gives black.
											SetCuboidColor(data.Colors);
											for (int i = 0; i < points.Length; i++) {
												sBrush.Color = GetCuboidColor();										
												gCvs.FillPie(sBrush, points[i].X - data.LineWidth / 2f, points[i].Y - data.LineWidth / 2f, data.LineWidth, data.LineWidth, 0f, 360f);
											}

											break;
										case SpectrumStyles.Point:
											SetCuboidColor(data.Colors);
											// Indices start at 1 and stop one before the end to
											// skip the two baseline points that the conversion
											// adds.
											for (int i = 1; i < points.Length - 1; i++) {											
												sBrush.Color = GetCuboidColor();													
												gCvs.FillPie(sBrush, points[i].X - data.LineWidth / 2f, points[i].Y - data.LineWidth / 2f, data.LineWidth, data.LineWidth, 0f, 360f);
											}

											break;
										case SpectrumStyles.RectanglePoint:
											SetCuboidColor(data.Colors);
											for (int i = 1; i < points.Length - 1; i++) {
												sBrush.Color = GetCuboidColor();													
												gCvs.FillRectangle(sBrush, points[i].X - data.LineWidth / 2f, points[i].Y - data.LineWidth / 2f, data.LineWidth, data.LineWidth);
											}

											break;
										case SpectrumStyles.Line:
											pen.Width = data.LineWidth;
											if (data.Colors != null && data.Colors.Length > 0) {
												sBrush.Color = data.Colors[0];
												pen.Color = data.Colors[0];
											}
											// The line leaves out the two baseline points so it
											// does not drop vertically to the axis at its ends.
											if (points.Length > 2) {
												PointF[] rps = new PointF[points.Length - 2];
												Array.Copy(points, 1, rps, 0, rps.Length);
												gCvs.DrawLines(pen, rps);
											}
											else {
												gCvs.DrawLines(pen, points);
											}

											break;
										case SpectrumStyles.Fill:
											pen.Width = data.LineWidth;
											if (data.Colors != null && data.Colors.Length > 0) {
												sBrush.Color = data.Colors[0];
												pen.Color = data.Colors[0];
											}
											// The polygon is closed through the baseline points,
											// so the area between the curve and the bottom axis is
											// filled.
											gCvs.DrawPolygon(pen, points);
											gCvs.FillPolygon(sBrush, points);
											break;
										case SpectrumStyles.Cuboid:
											SetCuboidColor(data.Colors);
											// Bar pitch is the plot width divided by the point
											// count or by the X range, whichever is larger; each
											// bar is 80% of the pitch, centred on its point. For
											// example, with a 400-pixel plot, range 0..10 and 5
											// points, the pitch is 40 pixels and the bars are 32
											// pixels wide.
											if (points.Length > _maxX - _minX) {
												barWidth = (float)(_dataBmp.Width - _yCoordinateSpace - 25 - spaceY) / points.Length;
											}
											else {
												barWidth = (float)(_dataBmp.Width - _yCoordinateSpace - 25 - spaceY) / (_maxX - _minX);
											}
											for (int i = 1; i < points.Length - 1; i++) {
												sBrush.Color = GetCuboidColor();
												// Each bar extends from its point down to the bottom
												// axis.
												barHeight = _dataBmp.Height - SPACE_OF_X_LABEL - spaceX - points[i].Y;
												gCvs.FillRectangle(sBrush, points[i].X - barWidth / 2 * 0.8f, points[i].Y, barWidth * 0.8f, barHeight);
											}
											break;
										case SpectrumStyles.ContinuousCuboid:
											SetCuboidColor(data.Colors);
											if (_lenOfContinuousCuboid > 0) {
												barWidth = (float)(_dataBmp.Width - _yCoordinateSpace - 25 - spaceY) / _lenOfContinuousCuboid;
											}
											else {
												// The total counts points of every visible series
												// with data, so series drawn side by side share the
												// plot width.
												int denominator = 0;	///< 分母
												foreach (SpectrumData sd in _data) {
													if (sd.Visible && sd.Data != null) {
														denominator += sd.Data.Length;
													}
												}
												barWidth = (float)(_dataBmp.Width - _yCoordinateSpace - 25 - spaceY) / denominator;
											}
											// Bars take 90% of the pitch but are never narrower
											// than 1 pixel.
											barWidth *= 0.9f;
											if (barWidth < 1) {
												barWidth = 1;
											}
											for (int i = 1; i < points.Length - 1; i++) {
												sBrush.Color = GetCuboidColor();
												barHeight = _dataBmp.Height - SPACE_OF_X_LABEL - spaceX - points[i].Y;
												gCvs.FillRectangle(sBrush, points[i].X - barWidth / 2, points[i].Y, barWidth, barHeight);
											}
											break;

									}
								}
							}
							// 找峰值
							if (_showPeak) {
								// The peak is searched across all searchable, visible series. A
								// gold triangle 10 pixels wide and 10 high is drawn above it with
								// its tip on the point, and OnPeakFound fires with the data
								// coordinates on every DrawData call.
								PointF? maxPt = SearchPeakPoint(_data);
								if (maxPt != null) {
									PointF sPoint = Data2Point((PointF)maxPt);
									gCvs.FillPolygon(Brushes.Gold, new PointF[] { sPoint, new PointF(sPoint.X - PeakMinOffset, sPoint.Y - 2 * PeakMinOffset), new PointF(sPoint.X + PeakMinOffset, sPoint.Y - 2 * PeakMinOffset) });
									if (OnPeakFound != null) {
										OnPeakFound(this, (PointF)maxPt);
									}
								}
							}
							// 找极小值
							if (_showMin) {
								// Mirrors the peak: an aqua triangle is drawn below the lowest
								// point, and OnMinFound fires on every redraw.
								PointF? maxPt = SearchMinPoint(_data);
								if (maxPt != null) {
									PointF sPoint = Data2Point((PointF)maxPt);
									gCvs.FillPolygon(Brushes.Aqua, new PointF[] { sPoint, new PointF(sPoint.X - PeakMinOffset, sPoint.Y + 2 * PeakMinOffset), new PointF(sPoint.X + PeakMinOffset, sPoint.Y + 2 * PeakMinOffset) });
									if (OnMinFound != null) {
										OnMinFound(this, (PointF)maxPt);
									}
								}
							}

							// 坐标轴线
							using (Pen coordinatePen = new Pen(_coordinateColor)) {
								//draw leftline
								gCvs.DrawLine(coordinatePen, _yCoordinateSpace + spaceY, 10, _yCoordinateSpace + spaceY, _dataBmp.Height - SPACE_OF_X_LABEL - spaceX);
								//draw bottomline.
								gCvs.DrawLine(coordinatePen, _yCoordinateSpace + spaceY, _dataBmp.Height - SPACE_OF_X_LABEL - spaceX, _dataBmp.Width - 20, _dataBmp.Height - SPACE_OF_X_LABEL - spaceX);
							}
						}
					}
					catch {
						// Any exception ends drawing silently. The bitmap keeps what was drawn so
						// far, and Redraw still invalidates the control.
						return;
					}
					finally {
						sBrush.Dispose();
						pen.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Returns the first point with the smallest Y among series that are both searchable and
		/// visible, or null when there is none. Because the comparison is strict, ties keep the
		/// earliest point, and NaN values never win.
		/// </summary>
		private PointF? SearchMinPoint(SpectrumData[] datas) {
			PointF? pos = null;

			float t = float.MaxValue;
			foreach (SpectrumData data in datas) {
				if (!data.CanSearch || !data.Visible) {
					continue;
				}
				if (data.Data == null || data.Data.Length <= 0) {
					continue;
				}

				foreach (PointF p in data.Data) {
					if (p.Y < t) {
						pos = p;
						t = p.Y;
					}
				}
			}
			return pos;
		}
		/// <summary>
		/// Mirror of SearchMinPoint: returns the first point with the largest Y, or null.
		/// </summary>
		private PointF? SearchPeakPoint(SpectrumData[] datas) {
			PointF? pos = null;

			float t = float.MinValue;
			foreach (SpectrumData sdata in datas) {
				if (!sdata.CanSearch || !sdata.Visible) {
					continue;
				}
				if (sdata.Data == null || sdata.Data.Length <= 0) {
					continue;
				}

				foreach (PointF p in sdata.Data) {
					if (p.Y > t) {
						pos = p;
						t = p.Y;
					}
				}
			}

			return pos;
		}
		/// <summary>
		/// Same mapping and edge handling as Data2Point, but it drops near-duplicate pixels and
		/// thins vertical runs, so dense data produces fewer segments. Returns null for empty
		/// input.
		/// </summary>
		private PointF[] Data2PointSimple(PointF[] data) {
			if (data.Length < 1) {
				return null;
			}

			int spaceX = (_labelX.Length > 0 ? 15 : 0);
			int spaceY = (_labelY.Length > 0 ? 15 : 0);
			// Plot height in pixels and pixels per data unit. For example, a 245-pixel bitmap
			// without an X label gives 215, and a Y range of 0..100 gives 2.15 pixels per unit.
			int height = _dataBmp.Height - 30 - spaceX;
			float stepy = height / (_maxY - _minY);
			int width = _dataBmp.Width - _yCoordinateSpace - 25 - spaceY;
			float stepx = width / (_maxX - _minX);

			List<PointF> points = new List<PointF>();
			// leftmax and rightmin track the outside points nearest each edge, so the curve can be
			// clipped at the plot boundary by interpolation.
			bool leftoutside = false;
			bool rightoutside = false;
			PointF leftmax = new PointF(float.MinValue, 0);
			PointF rightmin = new PointF(float.MaxValue, 0);
			PointF? last = null;
			for (int i = 0; i < data.Length; i++) {
				//在里面的点
				if (data[i].X >= _minX && data[i].X <= _maxX) {
					PointF p = new PointF();
					p.X = spaceY + _yCoordinateSpace + (data[i].X - _minX) * stepx;
					// Y is clamped: values above MaxY go to the top of the plot (15 pixels) and
					// values below MinY go to the bottom axis.
					if (data[i].Y > _maxY) {
						p.Y = height + 15 - (_maxY - _minY) * stepy;
					}
					else if (data[i].Y < _minY) {
						p.Y = height + 15;
					}
					else {
						p.Y = height + 15 - (data[i].Y - _minY) * stepy;
					}

					// A point within one pixel of the last kept point on both axes is skipped. The
					// comparison uses input order, before sorting.
					if (last == null) {
						points.Add(p);
						last = p;
					}
					else {
						if (Math.Abs(p.X - last.GetValueOrDefault().X) < 1 && Math.Abs(p.Y - last.GetValueOrDefault().Y) < 1) {
							continue;
						}
						else {
							points.Add(p);
							last = p;
						}
					}
				}
				//不在里面的点，记录离边界最近的点
				else if (data[i].X < _minX) {
					// Among points left of MinX, the one with the largest X, the closest to the
					// edge, is kept.
					if (data[i].X > leftmax.X) {
						leftmax = data[i];
						leftoutside = true;
					}
				}
				else if (data[i].X > _maxX) {
					if (data[i].X < rightmin.X) {
						rightmin = data[i];
						rightoutside = true;
					}
				}
			}
			//处理左边界
			if (leftoutside) {
				// The outside point is converted with the same mapping, so its pixel X falls
				// outside the plot area.
				PointF p = new PointF();
				p.X = spaceY + _yCoordinateSpace + (leftmax.X - _minX) * stepx;
				if (leftmax.Y > _maxY) {
					p.Y = height + 15 - (_maxY - _minY) * stepy;
				}
				else if (leftmax.Y < _minY) {
					p.Y = height + 15;
				}
				else {
					p.Y = height + 15 - (leftmax.Y - _minY) * stepy;
				}
				leftmax = p;
			}
			//处理右边界
			if (rightoutside) {
				PointF p = new PointF();
				p.X = spaceY + _yCoordinateSpace + (rightmin.X - _minX) * stepx;
				if (rightmin.Y > _maxY) {
					p.Y = height + 15 - (_maxY - _minY) * stepy;
				}
				else if (rightmin.Y < _minY) {
					p.Y = height + 15;
				}
				else {
					p.Y = height + 15 - (rightmin.Y - _minY) * stepy;
				}
				rightmin = p;
			}
			//结果集大于0
			if (points.Count > 0) {
				// Sorting by X makes the result independent of input order for the edge and
				// baseline steps below.
				points.Sort(new MyPointCmp());
				//左边界边线计算
				if (leftoutside) {
					// The left edge point lies on the line from the outside point to the first
					// in-range point, at the left axis.
					PointF p = new PointF();
					p.X = spaceY + _yCoordinateSpace;
					p.Y = (points[0].Y - leftmax.Y) * (p.X - leftmax.X) / (points[0].X - leftmax.X) + leftmax.Y;
					points.Insert(0, p);
				}
				//右边界边线计算
				if (rightoutside) {
					PointF p = new PointF();
					p.X = _dataBmp.Width - 25;
					p.Y = (points[points.Count - 1].Y - rightmin.Y) * (p.X - rightmin.X) / (points[points.Count - 1].X - rightmin.X) + rightmin.Y;
					points.Add(p);
				}

				//加地平线
				points.Insert(0, new PointF(points[0].X, height + 15));
				// The baseline points drop to the bottom axis at both ends; they close Fill
				// polygons and are what Line and the point styles skip.
				points.Add(new PointF(points[points.Count - 1].X, height + 15));

				//处理巨峰问题
				List<PointF> rs = new List<PointF>();
				// At least three points exist here (one in-range point plus two baseline points),
				// so seeding with three is always valid.
				rs.Add(points[0]);
				rs.Add(points[1]);
				rs.Add(points[2]);
				for (int i = 3; i < points.Count; i++) {
					PointF p = points[i];
					// A point within one pixel of X of the last kept point is not always added. A
					// column keeps at most three points, and when it is already full, the extreme
					// Y values are stretched to cover the new point instead.
					if (Math.Abs(p.X - rs[rs.Count - 1].X) <= 1) {
						//在双竖线上
						if (Math.Abs(rs[rs.Count - 1].X - rs[rs.Count - 2].X) <= 1) {
							//在双竖线上
							if (Math.Abs(rs[rs.Count - 2].X - rs[rs.Count - 3].X) <= 1) {
								//看是否当前峰值并且不平缓
								if (rs[rs.Count - 1].Y < rs[rs.Count - 2].Y) {

									// The last segment goes upward, so the new point either raises
									// the top or lowers the bottom, and only by at least one
									// pixel.
									if (rs[rs.Count - 1].Y - points[i].Y >= 1) {
										rs[rs.Count - 1] = new PointF(rs[rs.Count - 1].X, points[i].Y);
									}
									else if (points[i].Y - rs[rs.Count - 2].Y >= 1) {
										rs[rs.Count - 2] = new PointF(rs[rs.Count - 2].X, points[i].Y);
									}
								}
								else {
									if (rs[rs.Count - 2].Y - points[i].Y >= 1) {
										rs[rs.Count - 2] = new PointF(rs[rs.Count - 2].X, points[i].Y);
									}
									else if (points[i].Y - rs[rs.Count - 1].Y >= 1) {
										rs[rs.Count - 1] = new PointF(rs[rs.Count - 1].X, points[i].Y);
									}
								}
							}
							else {
								//与上一个谷值比
								if (rs[rs.Count - 1].Y < rs[rs.Count - 2].Y) {
									// With two points in the column, a third is added only if it
									// goes beyond the second-to-last point by at least one pixel
									// in the opposite direction.
									if (points[i].Y - rs[rs.Count - 2].Y >= 1) {
										rs.Add(points[i]);
									}
								}
								else {
									if (rs[rs.Count - 2].Y - points[i].Y >= 1) {
										rs.Add(points[i]);
									}
								}
							}
						}
						else {
							rs.Add(points[i]);
						}
					}
					//不重复的情况
					else {
						rs.Add(points[i]);
					}
				}

				return rs.ToArray();
			}
			//没有记录点的情况
			else {
				// With no in-range points, a line is drawn only when data exists on both sides of
				// the plot: it joins the two nearest outside points and is cut at the plot edges.
				if (leftoutside) {
					if (rightoutside) {
						// k is the pixel slope between the two outside points, and each edge Y is
						// extrapolated from it.
						float k = (rightmin.Y - leftmax.Y) / (rightmin.X - leftmax.X);

						PointF p1 = new PointF();
						p1.X = spaceY + _yCoordinateSpace;
						p1.Y = (p1.X - leftmax.X) * k + leftmax.Y;
						points.Add(p1);
						p1 = new PointF();
						p1.X = _dataBmp.Width - 25;
						p1.Y = rightmin.Y - (rightmin.X - p1.X) * k;
						points.Add(p1);

						//加地平线
						points.Insert(0, new PointF(points[0].X, height + 15));
						points.Add(new PointF(points[points.Count - 1].X, height + 15));

						return points.ToArray();
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Scatter conversion: points outside the X range are dropped, Y is clamped, and the first
		/// point landing on each integer pixel is kept. There is no sorting and no baseline, so
		/// every returned point is drawn.
		/// </summary>
		private PointF[] Data2PointSimple4Point(PointF[] data) {
			if (data.Length < 1) {
				return null;
			}

			int spaceX = (_labelX.Length > 0 ? 15 : 0);
			int spaceY = (_labelY.Length > 0 ? 15 : 0);
			int height = _dataBmp.Height - 30 - spaceX;
			float stepy = height / (_maxY - _minY);
			int width = _dataBmp.Width - _yCoordinateSpace - 25 - spaceY;
			float stepx = width / (_maxX - _minX);

			List<PointF> points = new List<PointF>();

			// Maps each integer pixel column to the pixel rows already used in it.
			Dictionary<int, List<int>> dic = new Dictionary<int, List<int>>();
			for (int i = 0; i < data.Length; i++) {
				if (data[i].X >= _minX && data[i].X <= _maxX) {
					PointF p = new PointF();
					p.X = spaceY + _yCoordinateSpace + (data[i].X - _minX) * stepx;
					if (data[i].Y > _maxY) {
						p.Y = height + 15 - (_maxY - _minY) * stepy;
					}
					else if (data[i].Y < _minY) {
						p.Y = height + 15;
					}
					else {
						p.Y = height + 15 - (data[i].Y - _minY) * stepy;
					}

					int pX, pY;
					pX = (int)p.X;
					pY = (int)p.Y;
					List<int> pYs;
					if (dic.TryGetValue(pX, out pYs)) {
						if (!pYs.Contains(pY)) {
							pYs.Add(pY);
							points.Add(p);
						}
					}
					else {
						pYs = new List<int>();
						pYs.Add(pY);
						dic[pX] = pYs;
						points.Add(p);
					}
				}
			}
			return points.ToArray();
		}
		private Color[] _cuboidcolors = null;
		private int _cuboidcolorindex = -1;
		/// <summary>
		/// Resets the cycle. Because GetCuboidColor increments before reading, the first colour
		/// returned is the array's second entry when there is more than one.
		/// </summary>
		private void SetCuboidColor(Color[] colors) {
			_cuboidcolors = colors;
			_cuboidcolorindex = 0;
		}
		/// <summary>
		/// Cycles through `_cuboidcolors`, wrapping to index 0 after the last entry.
		/// </summary>
		private Color GetCuboidColor() {
			if (_cuboidcolors == null) {
				return Color.Black;
			}
			if (_cuboidcolors.Length == 0) {
				return Color.Black;
			}
			if (_cuboidcolorindex < _cuboidcolors.Length - 1) {
				_cuboidcolorindex++;
				return _cuboidcolors[_cuboidcolorindex];
			}
			else {
				_cuboidcolorindex = 0;
				return _cuboidcolors[_cuboidcolorindex];
			}
		}
		/// <summary>
		/// 重绘坐标和数据
		/// </summary>
		/// <param name="paintBackground"></param>
		private void Redraw(bool paintBackground) {
			// PaintBG must run before DrawData because DrawData copies `_backgroundBmp`.
			// Invalidate then repaints the control from `_dataBmp`.
			if (!_canDraw) {
				return;
			}
			if (paintBackground) {
				PaintBG();
			}
			DrawData();
			Invalidate();
		}


		#endregion

		/// <summary>
		/// The axes are redrawn only if time labels are currently shown; otherwise the values are
		/// stored for later.
		/// </summary>
		public void SetTimeFormatForXCoordinate(DateTime start, int secondPerStep) {
			_xStartTime = start;
			_xSecondPerStep = secondPerStep;
			if (_showDatetimeInX) {
				Redraw(true);
			}
		}

		/// <summary>
		/// 暂停绘制
		/// </summary>
		public virtual void SuspendDraw() {
			// Stops Redraw from doing anything until ResumeDraw, so several property changes can
			// be made without repainting each time.
			_canDraw = false;
		}

		/// <summary>
		/// 恢复绘制并重绘
		/// </summary>
		public virtual void ResumeDraw() {
			// Re-enables drawing and rebuilds both layers once.
			_canDraw = true;
			Redraw(true);
		}
		/// <summary>
		/// 数据转换成坐标
		/// </summary>
		public PointF[] Data2Point(PointF[] data) {
			// Output order: baseline at the first X, an optional left edge point, the in-range
			// points sorted by X, an optional right edge point, then a baseline at the last X.
			// Returns null for empty input.
			if (data.Length < 1) {
				return null;
			}

			int spaceX = (_labelX.Length > 0 ? 15 : 0);
			int spaceY = (_labelY.Length > 0 ? 15 : 0);
			// In this mapping spaceX depends on the X label and reduces the height, while spaceY
			// depends on the Y label and shifts the left axis.
			int height = _dataBmp.Height - 30 - spaceX;
			float stepy = height / (_maxY - _minY);
			int width = _dataBmp.Width - _yCoordinateSpace - 25 - spaceY;
			float stepx = width / (_maxX - _minX);

			List<PointF> points = new List<PointF>();
			bool leftoutside = false;
			bool rightoutside = false;
			PointF leftmax = new PointF(float.MinValue, 0);
			PointF rightmin = new PointF(float.MaxValue, 0);
			for (int i = 0; i < data.Length; i++) {
				//在里面的点
				if (data[i].X >= _minX && data[i].X <= _maxX) {
					PointF p = new PointF();
					// Example: axis at 40, width 400 and range 0..100 give 4 pixels per unit, so X
					// 25 maps to 140.
					p.X = spaceY + _yCoordinateSpace + (data[i].X - _minX) * stepx;
					if (data[i].Y > _maxY) {
						p.Y = height + 15 - (_maxY - _minY) * stepy;
					}
					else if (data[i].Y < _minY) {
						p.Y = height + 15;
					}
					else {
						p.Y = height + 15 - (data[i].Y - _minY) * stepy;
					}
					points.Add(p);
				}
				//不在里面的点，记录离边界最近的点
				else if (data[i].X < _minX) {
					if (data[i].X > leftmax.X) {
						leftmax = data[i];
						leftoutside = true;
					}
				}
				else if (data[i].X > _maxX) {
					if (data[i].X < rightmin.X) {
						rightmin = data[i];
						rightoutside = true;
					}
				}
			}
			//处理左边界
			if (leftoutside) {
				PointF p = new PointF();
				p.X = spaceY + _yCoordinateSpace + (leftmax.X - _minX) * stepx;
				if (leftmax.Y > _maxY) {
					p.Y = height + 15 - (_maxY - _minY) * stepy;
				}
				else if (leftmax.Y < _minY) {
					p.Y = height + 15;
				}
				else {
					p.Y = height + 15 - (leftmax.Y - _minY) * stepy;
				}
				leftmax = p;
			}
			//处理右边界
			if (rightoutside) {
				PointF p = new PointF();
				p.X = spaceY + _yCoordinateSpace + (rightmin.X - _minX) * stepx;
				if (rightmin.Y > _maxY) {
					p.Y = height + 15 - (_maxY - _minY) * stepy;
				}
				else if (rightmin.Y < _minY) {
					p.Y = height + 15;
				}
				else {
					p.Y = height + 15 - (rightmin.Y - _minY) * stepy;
				}
				rightmin = p;
			}
			//结果集大于0
			if (points.Count > 0) {
				points.Sort(new MyPointCmp());
				//左边界边线计算
				if (leftoutside) {
					PointF p = new PointF();
					p.X = spaceY + _yCoordinateSpace;
					// Interpolation example: outside point at (20, 100), first point at (60, 60)
					// and left axis at 40 give Y = -40 × 20 / 40 + 100 = 80.
					p.Y = (points[0].Y - leftmax.Y) * (p.X - leftmax.X) / (points[0].X - leftmax.X) + leftmax.Y;
					points.Insert(0, p);
				}
				//右边界边线计算
				if (rightoutside) {
					PointF p = new PointF();
					// The right edge is fixed 25 pixels before the bitmap width, matching the
					// right margin of the axes.
					p.X = _dataBmp.Width - 25;
					p.Y = (points[points.Count - 1].Y - rightmin.Y) * (p.X - rightmin.X) / (points[points.Count - 1].X - rightmin.X) + rightmin.Y;
					points.Add(p);
				}

				//加地平线
				points.Insert(0, new PointF(points[0].X, height + 15));
				points.Add(new PointF(points[points.Count - 1].X, height + 15));

				return points.ToArray();
			}
			//没有记录点的情况
			else {
				if (leftoutside) {
					if (rightoutside) {
						float k = (rightmin.Y - leftmax.Y) / (rightmin.X - leftmax.X);
						PointF p1 = new PointF();
						p1.X = spaceY + _yCoordinateSpace;
						p1.Y = (p1.X - leftmax.X) * k + leftmax.Y;
						points.Add(p1);
						p1 = new PointF();
						p1.X = _dataBmp.Width - 25;
						p1.Y = rightmin.Y - (rightmin.X - p1.X) * k;
						points.Add(p1);

						//加地平线
						points.Insert(0, new PointF(points[0].X, height + 15));
						points.Add(new PointF(points[points.Count - 1].X, height + 15));

						return points.ToArray();
					}
				}
			}
			return null;


		}
		/// <summary>
		/// 数据转换成坐标
		/// </summary>
		public PointF Data2Point(PointF data) {
			// Maps a single point with Y clamped but X unclamped. DrawData uses it to place the
			// peak and minimum markers.
			int spaceX = (_labelX.Length > 0 ? 15 : 0);
			int spaceY = (_labelY.Length > 0 ? 15 : 0);
			int height = _dataBmp.Height - 30 - spaceX;
			float stepy = height / (_maxY - _minY);
			int width = _dataBmp.Width - _yCoordinateSpace - 25 - spaceY;
			float stepx = width / (_maxX - _minX);

			PointF point = new PointF();
			point.X = spaceY + _yCoordinateSpace + (data.X - _minX) * stepx;
			if (data.Y > _maxY) {
				point.Y = height + 15 - (_maxY - _minY) * stepy;
			}
			else if (data.Y < _minY) {
				point.Y = height + 15;
			}
			else {
				point.Y = height + 15 - (data.Y - _minY) * stepy;
			}
			return point;
		}

		/// <summary>
		/// 坐标转换成数据
		/// </summary>
		public PointF[] Point2Data(PointF[] points) {
			// Inverse of Data2Point without clamping, so pixels outside the plot give values
			// outside the axis ranges. Returns null for an empty array.
			if (points.Length < 1) {
				return null;
			}

			int spaceX = (_labelX.Length > 0 ? 15 : 0);
			int spaceY = (_labelY.Length > 0 ? 15 : 0);
			int height = _dataBmp.Height - 30 - spaceX;
			float stepy = (_maxY - _minY) / height;
			int width = _dataBmp.Width - _yCoordinateSpace - 25 - spaceY;
			float stepx = (_maxX - _minX) / width;

			List<PointF> data = new List<PointF>();

			for (int i = 0; i < points.Length; i++) {
				PointF p = new PointF();
				p.X = _minX + (points[i].X - spaceY - _yCoordinateSpace) * stepx;
				// Uses the control's Height. The bottom axis (Height-15-spaceX) maps to MinY, and
				// 15 pixels from the top maps to MaxY.
				p.Y = _minY + (Height - spaceX - 15 - points[i].Y) * stepy;
				data.Add(p);
			}

			if (data.Count > 0) {
				return data.ToArray();
			}
			return null;
		}
		/// <summary>
		/// 坐标转换成数据
		/// </summary>
		public PointF Point2Data(PointF point) {
			int spaceX = (_labelX.Length > 0 ? 15 : 0);
			int spaceY = (_labelY.Length > 0 ? 15 : 0);
			int height = _dataBmp.Height - 30 - spaceX;
			float stepy = (_maxY - _minY) / height;
			int width = _dataBmp.Width - _yCoordinateSpace - 25 - spaceY;
			float stepx = (_maxX - _minX) / width;

			PointF p = new PointF();
			p.X = _minX + (point.X - spaceY - _yCoordinateSpace) * stepx;
			p.Y = _minY + (Height - spaceX - 15 - point.Y) * stepy;
			return p;
		}

		/// <summary>
		/// 返回对应点的各个数据组中最接近的值
		/// 若没有对应的值点返回点值为(NaN, NaN)
		/// </summary>
		public PointF[] GetDataFromX(float x) {
			// Returns one entry per series in `_data`, invisible ones included. Each entry is the
			// nearer point of the first neighbouring pair that brackets x, or (NaN, NaN) when no
			// pair brackets it. The search assumes X ascends within each series.
			if (_data == null) {
				return null;
			}

			List<PointF> points = new List<PointF>();
			bool b;
			foreach (SpectrumData data in _data) {
				if (data.Data == null) {
					points.Add(new PointF(float.NaN, float.NaN));
					continue;
				}

				b = false;
				for (int i = 0; i < data.Data.Length - 1; i++) {
					//在里面的点
					if (data.Data[i].X <= x && data.Data[i + 1].X >= x) {
						// On an exact tie the lower-index point is chosen, because the comparison
						// is strict.
						if (x - data.Data[i].X > data.Data[i + 1].X - x) {
							points.Add(data.Data[i + 1]);
						}
						else {
							points.Add(data.Data[i]);
						}
						b = true;
						break;
					}
				}
				// Series with a single point, or with x outside their span, also get NaN.
				if (!b) {
					points.Add(new PointF(float.NaN, float.NaN));
				}
			}

			return points.ToArray();
		}
		/// <summary>
		/// 设置指定频谱的可视性
		/// </summary>
		public void SetDataVisible(int[] indexs, bool visible) {
			if (_data == null || indexs == null) {
				return;
			}
			foreach (int indx in indexs) {
				// Indices at or beyond the array length are ignored.
				if (indx < _data.Length) {
					_data[indx].Visible = visible;
				}
			}
			Redraw(false);
		}

		/// <summary>
		/// 设置指定频谱的颜色
		/// </summary>
		public void SetDataColors(int[] indexs, Color[] colors) {
			if (_data == null || indexs == null || colors == null) {
				return;
			}
			foreach (int indx in indexs) {
				if (indx < _data.Length) {
					// The same colours array object is assigned to every listed series.
					_data[indx].Colors = colors;
				}
			}
			Redraw(false);
		}
		/// <summary>
		/// 按索引设置频谱的颜色
		/// </summary>
		/// <param name="colors"></param>
		public void SetDataColors(Dictionary<int, Color[]> colors) {
			if (_data == null || colors == null) {
				return;
			}
			foreach (int indx in colors.Keys) {
				if (indx < _data.Length) {
					_data[indx].Colors = colors[indx];
				}
			}
			Redraw(false);
		}
		/// <summary>
		/// 设置波谱的X轴的MIN和MAX值 
		/// </summary>
		/// <param name="min"></param>
		/// <param name="max"></param>
		public void SetX(float min, float max) {
			// Sets both limits and redraws once. MinX gets the two-sided clamp and MaxX only the
			// upper one, as in the property setters.
			if (max != _maxX || min != _minX) {
				_maxX = max;
				if (_maxX > 1073741824) {
					_maxX = 1073741824;
				}
				_minX = min;
				if (_minX > 1073741824) {
					_minX = 1073741824;
				}
				if (_minX < -1073741824) {
					_minX = -1073741824;
				}
				Redraw(true);
			}
		}
		/// <summary>
		/// 设置波谱的Y轴的MIN和MAX值 
		/// </summary>
		/// <param name="min"></param>
		/// <param name="max"></param>
		public void SetY(float min, float max) {
			// Y counterpart of SetX, with the same clamping and a single redraw.
			if (_maxY != max || _minY != min) {
				_maxY = max;
				if (_maxY > 1073741824) {
					_maxY = 1073741824;
				}
				_minY = min;
				if (_minY > 1073741824) {
					_minY = 1073741824;
				}
				if (_minY < -1073741824) {
					_minY = -1073741824;
				}
				Redraw(true);
			}
		}

		#region  不同语言的显示

		/// <summary>
		/// 改变颜色菜单项上的字符
		/// </summary>
		public static string ColorMenuText = "Change Colors";
		/// <summary>
		/// Captions for the colour dialog, passed to FrmChangeColor before each opening. Static, so
		/// one assignment changes the text for every instance.
		/// </summary>
		public static string Color1 = "Background";
		public static string Color2 = "Background 2";
		public static string Color3 = "Font";
		public static string Color4 = "GridLines";
		public static string Color5 = "Spectrum 1";
		public static string Color6 = "Spectrum 2";
		public static string Color7 = "Spectrum 3";
		/// <summary>
		/// The '&amp;' marks the following letter as the button's keyboard mnemonic.
		/// </summary>
		public static string OK = "&OK";
		public static string Default = "&Default";
		public static string Cancel = "&Cancel";

		#endregion

		/// <summary>
		/// 设置颜色对话框的缺省颜色
		/// </summary>
		/// <param name="colors"></param>
		public static void SetDefaultColors(Color[] colors) {
			// Forwards to the dialog class, so the defaults apply to every colour dialog opened
			// afterwards.
			FrmChangeColor.SetDefaultColors(colors);
		}

        #region 组件生成代码

        /// <summary>
        /// The context menu is not attached to the control's ContextMenuStrip property; OnMouseUp
        /// shows it explicitly.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cmsChangeColors;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripMenuItem changeColorsToolStripMenuItem;
		
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            cmsChangeColors = new System.Windows.Forms.ContextMenuStrip(components);
            changeColorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            cmsChangeColors.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmsChangeColors
            // 
            cmsChangeColors.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            changeColorsToolStripMenuItem});
            cmsChangeColors.Name = "cmsChangeColors";
            cmsChangeColors.Size = new System.Drawing.Size(149, 26);
            cmsChangeColors.Opening += new System.ComponentModel.CancelEventHandler(cmsChangeColors_Opening);
            // 
            // changeColorsToolStripMenuItem
            // 
            changeColorsToolStripMenuItem.Name = "changeColorsToolStripMenuItem";
            changeColorsToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            changeColorsToolStripMenuItem.Text = "Change &Colors";
            changeColorsToolStripMenuItem.Click += new System.EventHandler(changeColorsToolStripMenuItem_Click);
            cmsChangeColors.ResumeLayout(false);
            this.ResumeLayout(false);

        }


		#endregion
        /// <summary>
        /// Dialog colours: slot 0 is BackColor, 1 is BackColor2, 2 is ForeColor, 3 is the grid
        /// colour, and 4 onward are SpectrumColorCount spectrum slots.
        /// </summary>
        private void changeColorsToolStripMenuItem_Click(object sender, EventArgs e) {
			FrmChangeColor.SetControlText(Color1, Color2, Color3, Color4, Color5, Color6, Color7, OK, Cancel, Default);
            FrmChangeColor fcc = new FrmChangeColor();
			fcc.Text = ColorMenuText;
			List<Color> lcolors = new List<Color>();
			lcolors.Add(this.BackColor);
			lcolors.Add(BackColor2);
			lcolors.Add(this.ForeColor);
			lcolors.Add(AssistantLineColor);
			// pos walks the series, skipping those with null Colors and taking Colors[0]; slots
			// left over after the series run out take defaults, then black. For example, with
			// series colours [null, X, Y] and a count of 3 the slots become X, Y, Aqua.
			int pos = 0;
			for (int i = 0; i < _spectrumColorCount; i++) {
				if (_data != null) {
					if (pos < _data.Length) {
						while (pos < _data.Length && _data[pos].Colors == null) {
							pos++;
						}
						if (pos < _data.Length) {
							lcolors.Add(_data[pos].Colors[0]);
						}
						else if (i < _defaultSpetrumColors.Length) {
							lcolors.Add(_defaultSpetrumColors[i]);
						}
						else {
							lcolors.Add(Color.Black);
						}
					}
					else if (i < _defaultSpetrumColors.Length) {
						lcolors.Add(_defaultSpetrumColors[i]);
					}
					else {
						lcolors.Add(Color.Black);
					}
				}
				else if (i < _defaultSpetrumColors.Length) {
					lcolors.Add(_defaultSpetrumColors[i]);
				}
				else {
					lcolors.Add(Color.Black);
				}
				pos++;
			}
			fcc.Colors = lcolors.ToArray();
			// Nothing changes unless the dialog returns OK.
			if (fcc.ShowDialog(this) == DialogResult.OK) {
                Color[] numcolors = fcc.Colors;
				// Suspending drawing stops each of the following setters from repainting.
				// ResumeDraw then performs a single full redraw.
				SuspendDraw();
                this.BackColor = numcolors[0];
                BackColor2 = numcolors[1];
                this.ForeColor = numcolors[2];
                AssistantLineColor = numcolors[3];
				// The axis colour is set from the same dialog slot as the grid lines.
				CoordinateColor = numcolors[3];
                int i = 4;
				// Series colours from index 4 are assigned in order, one per series. A series with
				// no colours is skipped, as it was when the slots were filled.
				if (i < numcolors.Length && _data != null) {
					for (int j = 0; j < _data.Length; j++) {
						if (i >= numcolors.Length) {
							break;
						}
						if (_data[j].Colors != null) {
                            // Each colourable series gets a single-element array, which replaces
                            // any multi-colour cycle it had.
                            _data[j].Colors = new Color[] { numcolors[i] };
							i++;
						}
					}
				}
				ResumeDraw();
				// The event receives the spectrum slot colours (index 4 onward), including slots
				// that matched no series.
				lcolors.Clear();
                for (int j = 4; j < numcolors.Length; j++)
                {
					lcolors.Add(numcolors[j]);
				}
				if (OnColorChanged != null) {
					OnColorChanged(this ,lcolors.ToArray());
				}
			}
		}

		/// <summary>
		/// Refreshes the menu text from the static ColorMenuText each time the menu opens, so a
		/// text change made at runtime takes effect.
		/// </summary>
		private void cmsChangeColors_Opening(object sender, CancelEventArgs e) {
			changeColorsToolStripMenuItem.Text = ColorMenuText;
		}

		/// <summary>
		/// 鼠标UP触发的事件
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e) {
			// The menu appears at the cursor on right-button release, and only while the static
			// CanChangeColor is true.
			if (_canChangeColor && e.Button == MouseButtons.Right) {
				this.cmsChangeColors.Show(this, e.X, e.Y);
			}
			base.OnMouseUp(e);
		}

		/// <summary>
		/// 释放资源。
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}

			// The flag prevents the bitmaps from being disposed a second time if Dispose is called
			// again.
			if (!_isDisposed) {
				if (_dataBmp != null) {
					_dataBmp.Dispose();
				}
				if (_backgroundBmp != null) {
					_backgroundBmp.Dispose();
				}
			}
			_isDisposed = true;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Half the width of each marker triangle; the triangle is twice this value tall.
		/// </summary>
		private static readonly int PeakMinOffset = 5;///< 峰值与极小值标记的尺寸
		/// <summary>
		/// 波谱坐标基数
		/// </summary>
		private static readonly int[] nBase = new int[]{1, 2, 5, 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000,
                                                           20000, 50000, 100000, 200000, 500000,  1000000, 2000000, 5000000,
                                                           10000000, 20000000, 50000000, 100000000, 200000000, 500000000};
		/// <summary>
		/// 对数坐标基数
		/// </summary>
        private static readonly int[] LogBase = new int[] { 1, 10, 100, 1000, 10000, 100000, 1000000, 10000000, 100000000 };
		bool _isDisposed = false;
        /// <summary>
        /// 对数坐标扩展基数
        /// </summary>
        private static readonly double[] LogAddBase = new double[] { Math.Log10(2), Math.Log10(3), Math.Log10(4), Math.Log10(5), Math.Log10(6), Math.Log10(7), Math.Log10(8), Math.Log10(9) };
        /// <summary>
        /// Orders points by X only. Points with equal X compare as equal, and List.Sort is not
        /// stable, so their relative order can change.
        /// </summary>
        private class MyPointCmp : IComparer<PointF> {
			#region IComparer<PointF> 成员

			public int Compare(PointF x, PointF y) {
				if (x.X > y.X) {
					return 1;
				}
				else if (x.X == y.X) {
					return 0;
				}
				else {
					return -1;
				}
			}

			#endregion
		}
    }
}
