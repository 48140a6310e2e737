/*
 * Wraps a SpectrumGraph in a user control and lays four draggable marker buttons over it: two
 * vertical markers that pick X values and two horizontal markers that pick Y values. Marker values
 * and pixel positions are kept in step by two mappings. The SetMark methods turn a value into a
 * clamped position, and the mouse-move handlers turn a dragged position back into a value; both
 * use the graph's current range, size and label margins. Changing the range, the labels or the
 * size reruns the positioning, and the arrow keys nudge the last hovered marker. When exactly
 * three data series are loaded, the peak and valley of the first and third series are joined by a
 * line, both on screen and on the exported image.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CustomControls.Graph
{
	[DefaultProperty("MarkX")]
	[DefaultEvent("MarkMove")]
    public class ScanGraph : UserControl
	{
		/// <summary>
		/// True only between a mouse press and the release on a vertical marker; ibtMark_MouseMove
		/// ignores movement at any other time.
		/// </summary>
		bool _moveAble;
        /// <summary>
        /// Mouse X inside the button at the press. The button moves with the pointer, so later
        /// MouseMove X values stay relative to the button, and e.X minus this grab point is the
        /// step to apply. It is not updated during the drag.
        /// </summary>
        int _startX;
        /// <summary>
        /// Picks which vertical marker the Left and Right keys move: 1 means ibtMark1, and any
        /// other value means ibtMark2. It is set on mouse enter.
        /// </summary>
        byte _lastSelectedMarkX = 1;
        /// <summary>
        /// Same role as _moveAble, but for the horizontal markers, so vertical and horizontal drags
        /// are tracked separately.
        /// </summary>
        bool _moveAbleY;
        int _startY;
        /// <summary>
        /// Picks which horizontal marker Up and Down move: 4 or 5. Any other value makes those keys
        /// do nothing.
        /// </summary>
        byte _lastSelectedMarkY = 4;
        /// <summary>
        /// Marker values in data units, not pixels. The SetMark methods keep them inside MinX..MaxX
        /// or MinY..MaxY.
        /// </summary>
        float _mark1X;
        float _mark2X;
        float _mark4Y;
        float _mark5Y;
        /// <summary>
        /// Horizontal markers start hidden and vertical ones start shown. A marker is shown only
        /// when both its own flag and its group flag are true.
        /// </summary>
        bool _showHMarkers;
        bool _showP2V = true;
        bool _showVMarkers = true;
        bool _mark1Visible = true;
        bool _mark2Visible;
        bool _mark4Visible;
        bool _mark5Visible;

        private System.ComponentModel.IContainer components;
        private SpectrumGraph spectrumGraph;
        private ImageButton ibtMark1;
        private ImageButton ibtMark2;
        private ImageButton ibtMark5;
        private ImageButton ibtMark4;

        public ScanGraph()
        {
            // The region paths below are built after this call because they read the button sizes
            // that InitializeComponent sets.
            InitializeComponent();

            // Clips ibtMark1 to a tab 18 pixels wide across rows -1..12. The tab narrows through a
            // short slope at rows 12..14 into a line between x 8 and 9 that runs down to the
            // button's height, so only the tab and the line are drawn and react to the mouse.
            // Starting at -1 puts the top and left edges inside the region.
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddLine(-1, -1, 17, -1);
                path.AddLine(17, -1, 17, 12);
                path.AddLine(17, 12, 11, 12);
                path.AddLine(11, 12, 9, 14);
                path.AddLine(9, 14, 9, ibtMark1.Height);
                path.AddLine(9, ibtMark1.Height, 8, ibtMark1.Height);
                path.AddLine(8, ibtMark1.Height, 8, 14);
                path.AddLine(8, 14, 6, 12);
                path.AddLine(6, 12, -1, 12);
                path.AddLine(-1, 12, -1, -1);
                ibtMark1.Region = new Region(path);
            }
            // Same shape for ibtMark2, sized from its own height.
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddLine(-1, -1, 17, -1);
                path.AddLine(17, -1, 17, 12);
                path.AddLine(17, 12, 11, 12);
                path.AddLine(11, 12, 9, 14);
                path.AddLine(9, 14, 9, ibtMark2.Height);
                path.AddLine(9, ibtMark2.Height, 8, ibtMark2.Height);
                path.AddLine(8, ibtMark2.Height, 8, 14);
                path.AddLine(8, 14, 6, 12);
                path.AddLine(6, 12, -1, 12);
                path.AddLine(-1, 12, -1, -1);
                ibtMark2.Region = new Region(path);
            }
            // Clips ibtMark4 to a horizontal line between y 8 and 9. The line runs from the left
            // edge to 18 pixels before the right edge, then widens into a 15-pixel-wide tab
            // spanning rows 1..16 at the right end.
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddLine(-1, 8, ibtMark4.Width - 18, 8);
                path.AddLine(ibtMark4.Width - 18, 8, ibtMark4.Width - 15, 5);
                path.AddLine(ibtMark4.Width - 15, 5, ibtMark4.Width - 15, 1);
                path.AddLine(ibtMark4.Width - 15, 1, ibtMark4.Width, 1);
                path.AddLine(ibtMark4.Width, 1, ibtMark4.Width, 16);
                path.AddLine(ibtMark4.Width, 16, ibtMark4.Width - 15, 16);
                path.AddLine(ibtMark4.Width - 15, 16, ibtMark4.Width - 15, 11);
                path.AddLine(ibtMark4.Width - 15, 11, ibtMark4.Width - 17, 9);
                path.AddLine(ibtMark4.Width - 17, 9, -1, 9);
                path.AddLine(-1, 9, -1, 8);
                ibtMark4.Region = new Region(path);
            }
            // Same shape for ibtMark5, sized from its own width.
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddLine(-1, 8, ibtMark5.Width - 18, 8);
                path.AddLine(ibtMark5.Width - 18, 8, ibtMark5.Width - 15, 5);
                path.AddLine(ibtMark5.Width - 15, 5, ibtMark5.Width - 15, 1);
                path.AddLine(ibtMark5.Width - 15, 1, ibtMark5.Width, 1);
                path.AddLine(ibtMark5.Width, 1, ibtMark5.Width, 16);
                path.AddLine(ibtMark5.Width, 16, ibtMark5.Width - 15, 16);
                path.AddLine(ibtMark5.Width - 15, 16, ibtMark5.Width - 15, 11);
                path.AddLine(ibtMark5.Width - 15, 11, ibtMark5.Width - 17, 9);
                path.AddLine(ibtMark5.Width - 17, 9, -1, 9);
                path.AddLine(-1, 9, -1, 8);
                ibtMark5.Region = new Region(path);
            }
        }

        #region methods
        /// <summary>
        /// Passes the new range to the inner graph, then repositions both vertical markers.
        /// SetMark1 and SetMark2 move a value that is now outside the range onto the nearest end
        /// and raise that marker's move event.
        /// </summary>
        public void SetX(int min, int max)
        {
            this.spectrumGraph.SetX(min, max);
            SetMark1(_mark1X);
            SetMark2(_mark2X);
        }
        /// <summary>
        /// Y counterpart of SetX, repositioning markers 4 and 5 after the inner graph takes the new
        /// range.
        /// </summary>
        public void SetY(int min, int max)
        {
            this.spectrumGraph.SetY(min, max);
            SetMark4(_mark4Y);
            SetMark5(_mark5Y);
        }
        #endregion

        #region properties

        /// <summary>
        /// Changing the range directly on this inner graph skips the marker repositioning that the
        /// MinX..MaxY setters here perform.
        /// </summary>
        public SpectrumGraph CoreGraph
        {
            get { return spectrumGraph; }
        }
        /// <summary>
        /// Assigning Data does not move the markers. The peak-to-valley points are read from it
        /// again at each paint or Image call.
        /// </summary>
        public SpectrumData[] Data
        {
            get { return spectrumGraph.Data; }
            set { spectrumGraph.Data = value; }
        }
        /// <summary>
        /// Exposed as int, which truncates the inner graph's float range.
        /// </summary>
        public int MinX
        {
            get { return (int)spectrumGraph.MinX; }
            set
            {
                // A value that would meet or pass MaxX is dropped without notice, keeping the
                // inner graph's MinX below its MaxX. Example: with MaxX 100, setting MinX to 100
                // leaves MinX unchanged.
                if (value >= spectrumGraph.MaxX) return;
                spectrumGraph.MinX = value;
                // The pixel mapping depends on the range, so the markers are repositioned and
                // clamped after every accepted change.
                SetMark1(_mark1X);
                SetMark2(_mark2X);
            }
        }
        public int MaxX
        {
            get { return (int)spectrumGraph.MaxX; }
            set
            {
                // Mirrors the MinX guard: values at or below MinX are ignored.
                if (value <= spectrumGraph.MinX) return;
                spectrumGraph.MaxX = value;
                SetMark1(_mark1X);
                SetMark2(_mark2X);
            }
        }
        public int MinY
        {
            get { return (int)spectrumGraph.MinY; }
            set
            {
                // Same guard and repositioning for the Y range, moving markers 4 and 5.
                if (value >= spectrumGraph.MaxY) return;
                spectrumGraph.MinY = value;
                SetMark4(_mark4Y);
                SetMark5(_mark5Y);
            }
        }
        public int MaxY
        {
            get { return (int)spectrumGraph.MaxY; }
            set
            {
                if (value <= spectrumGraph.MinY) return;
                spectrumGraph.MaxY = value;
                SetMark4(_mark4Y);
                SetMark5(_mark5Y);
            }
        }

        public float Mark1X
        {
            get { return _mark1X; }
            set
            {
                // Out-of-range values are ignored here rather than clamped, even though SetMark1
                // itself would clamp them.
                if (value < MinX || value > MaxX) return;
                SetMark1(value);
            }
        }
        public float Mark2X
        {
            get { return _mark2X; }
            set
            {
                // Same bounds check as Mark1X.
                if (value < MinX || value > MaxX) return;
                SetMark2(value);
            }
        }
        public float Mark4Y
        {
            get { return _mark4Y; }
            // There is no range check here; SetMark4 clamps instead. Example: 50 with a range of
            // -30..30 stores 30 and puts the marker at the top.
            set { SetMark4(value); }
        }
        public float Mark5Y
        {
            get { return _mark5Y; }
            set { SetMark5(value); }
        }

        /// <summary>
        /// Group switch for markers 1 and 2. Each button is visible only when this flag and its own
        /// MarkNVisible flag are both true.
        /// </summary>
        public bool ShowVerticalMarkers
        {
            get { return _showVMarkers; }
            set
            {
                _showVMarkers = value;
                ibtMark1.Visible = _mark1Visible && _showVMarkers;
                ibtMark2.Visible = _mark2Visible && _showVMarkers;
            }
        }
        /// <summary>
        /// Group switch for markers 4 and 5, combined with their own flags in the same way.
        /// </summary>
        public bool ShowHorizontalMarkers
        {
            get { return _showHMarkers; }
            set
            {
                _showHMarkers = value;
                ibtMark4.Visible = _mark4Visible && _showHMarkers;
                ibtMark5.Visible = _mark5Visible && _showHMarkers;
            }
        }

        /// <summary>
        /// With the peak-to-valley option on, returns a new bitmap copied from the graph image with
        /// red lines drawn on it; the caller owns this bitmap. With the option off, returns the
        /// inner graph's own Image object.
        /// </summary>
        public Image Image
        {
            get
            {
                if (_showP2V)
                {
                    Bitmap img = new Bitmap(spectrumGraph.Image);
                    PointF vMax = GetMaxVedioPoint();
                    PointF vMin = GetMinVedioPoint();
                    PointF qMax = GetMaxQAMPoint();
                    PointF qMin = GetMinQAMPoint();
                    using (Graphics g = Graphics.FromImage(img))
                    {
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        // float.MinValue in any coordinate is the "no point" result of the Get
                        // methods, for example when Data is null, does not hold exactly three
                        // series, or the series is empty. No line is drawn in that case.
                        if (vMax.X != float.MinValue && vMin.X != float.MinValue && vMax.Y != float.MinValue && vMin.Y != float.MinValue)
                        {
                            PointF[] points = new PointF[] { vMax, vMin };
                            // Data2Point converts data coordinates to pixel positions on the
                            // graph. A null result skips the line.
                            points = spectrumGraph.Data2Point(points);
                            if (points != null)
                                g.DrawLine(Pens.Red, points[1], points[2]);
                        }
                        // Same line for the third series.
                        if (qMax.X != float.MinValue && qMin.X != float.MinValue && qMax.Y != float.MinValue && qMin.Y != float.MinValue)
                        {
                            PointF[] points = new PointF[] { qMax, qMin };
                            points = spectrumGraph.Data2Point(points);
                            if (points != null)
                                g.DrawLine(Pens.Red, points[1], points[2]);
                        }
                    }
                    return img;
                }
                return spectrumGraph.Image;
            }
        }
        public AssistantLine AssistantLine
        {
            get { return spectrumGraph.AssistantLine; }
            set
            {
                spectrumGraph.AssistantLine = value;
            }
        }

        /// <summary>
        /// Axis labels take space from the plot area. A real change therefore reruns the resize
        /// layout, which resizes the markers, rebuilds their regions and repositions them. Null is
        /// ignored, and an equal value skips the relayout.
        /// </summary>
        public string LabelX
        {
            get { return spectrumGraph.LabelX; }
            set
            {
                if (value == null) return;

                if (spectrumGraph.LabelX != value)
                {
                    spectrumGraph.LabelX = value;
                    spectrumGraph_Resize(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Same for the Y label, which shifts the left margin by 15 pixels.
        /// </summary>
        public string LabelY
        {
            get { return spectrumGraph.LabelY; }
            set
            {
                if (value == null) return;

                if (spectrumGraph.LabelY != value)
                {
                    spectrumGraph.LabelY = value;
                    spectrumGraph_Resize(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Stores the flag and applies it together with ShowVerticalMarkers.
        /// </summary>
        public bool Mark1Visible
        {
            get { return this._mark1Visible; }
            set
            {
                _mark1Visible = value;
                ibtMark1.Visible = _mark1Visible && _showVMarkers;
            }
        }
        public bool Mark2Visible
        {
            get { return this._mark2Visible; }
            set
            {
                _mark2Visible = value;
                ibtMark2.Visible = _mark2Visible && _showVMarkers;
            }
        }
        /// <summary>
        /// Stores the flag and applies it together with ShowHorizontalMarkers.
        /// </summary>
        public bool Mark4Visible
        {
            get { return this._mark4Visible; }
            set
            {
                _mark4Visible = value;
                ibtMark4.Visible = _mark4Visible && _showHMarkers;
            }
        }
        public bool Mark5Visible
        {
            get { return this._mark5Visible; }
            set
            {
                _mark5Visible = value;
                ibtMark5.Visible = _mark5Visible && _showHMarkers;
            }
        }
        /// <summary>
        /// Invalidate requests a repaint so the lines are added or dropped under the new setting.
        /// </summary>
        public bool ShowPeak2Valley
        {
            get { return this._showP2V; }
            set
            {
                _showP2V = value;
                this.Invalidate();
            }
        }
        public bool ShowXCoordinate
        {
            get { return spectrumGraph.ShowXCoordinate; }
            set { spectrumGraph.ShowXCoordinate = value; }
        }

        #endregion

        #region spectrumGraph

        /// <summary>
        /// Handles the inner graph's Paint event and adds black peak-to-valley lines on screen for
        /// the first and third series. The Image property draws the same lines in red on its copy.
        /// </summary>
        private void spectrumGraph_Paint(object sender, PaintEventArgs e)
        {
            if (!_showP2V)
                return;

            PointF vMax = GetMaxVedioPoint();
            PointF vMin = GetMinVedioPoint();
            PointF qMax = GetMaxQAMPoint();
            PointF qMin = GetMinQAMPoint();
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // Skips the line when either point is the float.MinValue "no point" result.
            if (vMax.X != float.MinValue && vMin.X != float.MinValue && vMax.Y != float.MinValue && vMin.Y != float.MinValue)
            {
                PointF[] points = new PointF[] { vMax, vMin };
                points = spectrumGraph.Data2Point(points);
                if (points != null)
                    e.Graphics.DrawLine(Pens.Black, points[1], points[2]);
            }
            if (qMax.X != float.MinValue && qMin.X != float.MinValue && qMax.Y != float.MinValue && qMin.Y != float.MinValue)
            {
                PointF[] points = new PointF[] { qMax, qMin };
                points = spectrumGraph.Data2Point(points);
                if (points != null)
                    e.Graphics.DrawLine(Pens.Black, points[1], points[2]);
            }
        }

        #endregion

        #region về Mark
        /// <summary> Bắt sự kiện MouseDown khi click chuột vào Mark
        /// <list type="table">
        ///		<item>
        ///			<term> _moveAble </term>
        ///			<description> cho phép Mark di chuyển về hai phía </description>
        ///		</item>
        ///		<item>
        ///			<term> _startX </term>
        ///			<description> vị trí chuột khi bắt đầu di chuyển </description>
        ///		</item>
        ///	</list>
        /// </summary>
        private void ibtMark_MouseDown(object sender, MouseEventArgs e)
        {
            // BringToFront keeps the dragged marker above the other marker buttons while it moves.
            ImageButton ibt = (ImageButton)sender;
            ibt.BringToFront();
            this._moveAble = true;
            // e.X is relative to the button; see _startX.
            this._startX = e.X;
        }
        /// <summary>	Bắt sự kiện chuột di chuyển khi nhấn giữ </summary>
        private void ibtMark_MouseMove(object sender, MouseEventArgs e)
        {
            if (!this._moveAble) return;

            ImageButton ibt = (ImageButton)sender;
            // A Y-axis label adds 15 pixels to the left margin.
            int left = spectrumGraph.LabelY.Length > 0 ? 15 : 0;
            // The local MinX and MaxX are pixel limits for the button's Left and hide the
            // data-range properties, which are reached through this. The (Width-1)/2 term centres
            // the marker's line on the plot edge: a 17-pixel button gives 8, so without a label
            // Left runs from 17 to Width-33.
            int MinX = left + 25 - (ibt.Width - 1) / 2;
            int MaxX = spectrumGraph.Width - 25 - (ibt.Width - 1) / 2;
            // The step is clamped so the marker stops at the plot edges instead of leaving them.
            int moveX = e.X - this._startX;
            if (ibt.Left + moveX < MinX)
                ibt.Left = MinX;
            else if (ibt.Left + moveX > MaxX)
                ibt.Left = MaxX;
            else ibt.Left += moveX;

            // The last character of the button name, "1" or "2" from the designer, picks which
            // value to update. A button whose name ends otherwise moves without changing any
            // value.
            switch (ibt.Name.Substring(ibt.Name.Length - 1, 1))
            {
                case "1":
                    // Pixel-to-value mapping, the inverse of SetMark1. Example: Width 510, no
                    // label, range 2..100 gives a 460-pixel track, so Left 17 gives 2, Left 247
                    // gives 230/460*98+2 = 51, and Left 477 gives 100. The event is raised on
                    // every mouse move during a drag.
                    this._mark1X = (float)(ibt.Left - MinX) / (float)(spectrumGraph.Width - 50 - left) * (this.MaxX - this.MinX) + this.MinX;
                    if (this._mark1move != null) this._mark1move(this, EventArgs.Empty);
                    break;
                case "2":
                    this._mark2X = (float)(ibt.Left - MinX) / (float)(spectrumGraph.Width - 50 - left) * (this.MaxX - this.MinX) + this.MinX;
                    if (this._mark2move != null) this._mark2move(this, EventArgs.Empty);
                    break;
            }
        }
        /// <summary> Bắt sự kiện chuột thả ra khi kết thúc di chuyển</summary>
        private void ibtMark_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends a drag; later MouseMove calls are ignored until another press.
            this._moveAble = false;
        }

        /// <summary> Bắt sự kiện chuột rê tới Mark
        /// <list type="table">
        ///		<item>
        ///			<term> _lastSelectedMark </term>
        ///			<description> Ghi lại Mark được chọn lần cuối </description>
        ///		</item>
        ///	</list>
        /// </summary>
        private void ibtMark_MouseEnter(object sender, EventArgs e)
        {
            // Any vertical marker other than ibtMark1 is treated as mark 2, both for the key
            // target and for the Enter events.
            if (sender == ibtMark1)
            {
                this._lastSelectedMarkX = 1;
                if (this._mark1enter != null) this._mark1enter(this, EventArgs.Empty);
            }
            else
            {
                this._lastSelectedMarkX = 2;
                if (this._mark2enter != null) this._mark2enter(this, EventArgs.Empty);
            }
        }
        /// <summary> Bắt sự kiện chuột rời khỏi của Mark </summary>
        private void ibtMark_MouseLeave(object sender, EventArgs e)
        {
            // Leaving does not change the key target, so the arrow keys keep moving the last
            // hovered marker after the pointer leaves it.
            if (sender == ibtMark1)
            { if (this._mark1leave != null) this._mark1leave(this, EventArgs.Empty); }
            else { if (this._mark2leave != null) this._mark2leave(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Hovering makes marker 5 the target of Up and Down.
        /// </summary>
        private void ibtMark5_MouseEnter(object sender, EventArgs e)
        {
            this._lastSelectedMarkY = 5;
            // The horizontal markers' Enter and Leave events pass null as the EventArgs, so
            // handlers must not read it.
            if (this._mark5enter != null) this._mark5enter(this, null);
        }
        private void ibtMark5_MouseLeave(object sender, EventArgs e)
        {
            if (this._mark5leave != null) this._mark5leave(this, null);
        }
        private void ibtMark4_MouseEnter(object sender, EventArgs e)
        {
            this._lastSelectedMarkY = 4;
            if (this._mark4enter != null) this._mark4enter(this, null);
        }
        private void ibtMark4_MouseLeave(object sender, EventArgs e)
        {
            if (this._mark4leave != null) this._mark4leave(this, null);
        }

        /// <summary>
        /// Same drag start as ibtMark_MouseDown, but it tracks the Y axis with its own flag and
        /// start point.
        /// </summary>
        private void ibtMarkY_MouseDown(object sender, MouseEventArgs e)
        {
            ImageButton ibt = (ImageButton)sender;
            ibt.BringToFront();
            this._moveAbleY = true;
            this._startY = e.Y;
        }
        private void ibtMarkY_MouseMove(object sender, MouseEventArgs e)
        {
            if (!this._moveAbleY) return;

            ImageButton ibt = (ImageButton)sender;
            // An X-axis label adds 15 pixels to the bottom margin.
            int bottom = spectrumGraph.LabelX.Length > 0 ? 15 : 0;
            // Pixel limits for Top, with 15-pixel top and bottom margins and the line centred. A
            // 17-pixel button gives 7 to Height-23 without a label.
            int MinY = 15 - (ibt.Height - 1) / 2;
            int MaxY = spectrumGraph.Height - bottom - 15 - (ibt.Height - 1) / 2;
            int moveY = e.Y - this._startY;
            if (ibt.Top + moveY < MinY)
                ibt.Top = MinY;
            else if (ibt.Top + moveY > MaxY)
                ibt.Top = MaxY;
            else ibt.Top += moveY;

            // The name suffix "4" or "5" picks the value to update; other names update nothing.
            switch (ibt.Name.Substring(ibt.Name.Length - 1, 1))
            {
                case "4":
                    // Y grows upward, so the value is measured from MaxY. Example: Height 290, no
                    // label, range -30..30 gives a 260-pixel track, so Top 267 gives -30, Top 137
                    // gives 130/260*60-30 = 0, and Top 7 gives 30.
                    this._mark4Y = (float)(MaxY - ibt.Top) / (float)(spectrumGraph.Height - 30 - bottom) * (this.MaxY - this.MinY) + this.MinY;
                    if (this._mark4move != null) this._mark4move(this, EventArgs.Empty);
                    break;
                case "5":
                    this._mark5Y = (float)(MaxY - ibt.Top) / (float)(spectrumGraph.Height - 30 - bottom) * (this.MaxY - this.MinY) + this.MinY;
                    if (this._mark5move != null) this._mark5move(this, EventArgs.Empty);
                    break;
            }
        }
        private void ibtMarkY_MouseUp(object sender, MouseEventArgs e)
        {
            this._moveAbleY = false;
        }

        /// <summary>
        /// The arrow keys move the last hovered marker by one unit, snapped to a whole number. The
        /// key is then passed to the base class.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Left:
                    if (this._lastSelectedMarkX == 1)
                    {
                        // Ceiling after subtracting 1 snaps to a whole number: 51.4 becomes 51,
                        // and 51 becomes 50. The Mark1X setter drops a result outside MinX..MaxX.
                        Mark1X = (float)Math.Ceiling(Mark1X - 1);
                        // Raised whatever the setter did. SetMark1 may already have raised the
                        // same event when the value changed.
                        if (this._mark1move != null) this._mark1move(this, EventArgs.Empty);
                    }
                    else
                    {
                        Mark2X = (float)Math.Ceiling(Mark2X - 1);
                        if (this._mark2move != null) this._mark2move(this, EventArgs.Empty);
                    }
                    break;
                case Keys.Right:
                    if (this._lastSelectedMarkX == 1)
                    {
                        // Ceiling after adding 1: 51.4 becomes 53, and 51 becomes 52.
                        Mark1X = (float)Math.Ceiling(Mark1X + 1);
                        if (this._mark1move != null) this._mark1move(this, EventArgs.Empty);
                    }
                    else
                    {
                        Mark2X = (float)Math.Ceiling(Mark2X + 1);
                        if (this._mark2move != null) this._mark2move(this, EventArgs.Empty);
                    }
                    break;
                case Keys.Up:
                    if (this._lastSelectedMarkY == 4)
                    {
                        // Up raises the Y value. Mark4Y has no range check, so SetMark4 clamps at
                        // MaxY.
                        Mark4Y = (float)Math.Ceiling(Mark4Y + 1);
                        if (this._mark4move != null) this._mark4move(this, EventArgs.Empty);
                    }
                    else if (this._lastSelectedMarkY == 5)
                    {
                        Mark5Y = (float)Math.Ceiling(Mark5Y + 1);
                        if (this._mark5move != null) this._mark5move(this, EventArgs.Empty);
                    }
                    break;
                case Keys.Down:
                    if (this._lastSelectedMarkY == 4)
                    {
                        // Down uses Floor: 10.6 becomes 9, and 10 becomes 9.
                        Mark4Y = (float)Math.Floor(Mark4Y - 1);
                        if (this._mark4move != null) this._mark4move(this, EventArgs.Empty);
                    }
                    else if (this._lastSelectedMarkY == 5)
                    {
                        Mark5Y = (float)Math.Floor(Mark5Y - 1);
                        if (this._mark5move != null) this._mark5move(this, EventArgs.Empty);
                    }
                    break;
            }
            // Base handling still runs for every key, including the arrows handled above.
            return base.ProcessDialogKey(keyData);
        }
        #endregion

        /// <summary>
        /// Lays the markers out for the current graph size and labels. It is also called directly
        /// by the LabelX and LabelY setters. A zero or negative size is skipped.
        /// </summary>
        private void spectrumGraph_Resize(object sender, EventArgs e)
        {
            if (spectrumGraph.Width <= 0 || spectrumGraph.Height <= 0)
                return;
            // Vertical markers span the height minus a 15-pixel top margin, and minus another 15
            // when an X label is shown.
            if (spectrumGraph.LabelX.Length > 0)
                ibtMark1.Height = ibtMark2.Height = spectrumGraph.Height - 15 - 15;
            else ibtMark1.Height = ibtMark2.Height = spectrumGraph.Height - 15;

            // Horizontal markers start at the plot's left edge (25 pixels, or 40 with a Y label)
            // and reach the graph's right edge.
            if (spectrumGraph.LabelY.Length > 0)
            {
                ibtMark4.SetBounds(40, ibtMark4.Top, spectrumGraph.Width - 25 - 15, ibtMark4.Height);
                ibtMark5.SetBounds(40, ibtMark5.Top, spectrumGraph.Width - 25 - 15, ibtMark5.Height);
            }
            else
            {
                ibtMark4.SetBounds(25, ibtMark4.Top, spectrumGraph.Width - 25, ibtMark4.Height);
                ibtMark5.SetBounds(25, ibtMark5.Top, spectrumGraph.Width - 25, ibtMark5.Height);
            }

            // The region shapes depend on the new sizes, so they are rebuilt here exactly as in
            // the constructor.
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddLine(-1, -1, 17, -1);
                path.AddLine(17, -1, 17, 12);
                path.AddLine(17, 12, 11, 12);
                path.AddLine(11, 12, 9, 14);
                path.AddLine(9, 14, 9, ibtMark1.Height);
                path.AddLine(9, ibtMark1.Height, 8, ibtMark1.Height);
                path.AddLine(8, ibtMark1.Height, 8, 14);
                path.AddLine(8, 14, 6, 12);
                path.AddLine(6, 12, -1, 12);
                path.AddLine(-1, 12, -1, -1);
                ibtMark1.Region = new Region(path);
            }
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddLine(-1, -1, 17, -1);
                path.AddLine(17, -1, 17, 12);
                path.AddLine(17, 12, 11, 12);
                path.AddLine(11, 12, 9, 14);
                path.AddLine(9, 14, 9, ibtMark2.Height);
                path.AddLine(9, ibtMark2.Height, 8, ibtMark2.Height);
                path.AddLine(8, ibtMark2.Height, 8, 14);
                path.AddLine(8, 14, 6, 12);
                path.AddLine(6, 12, -1, 12);
                path.AddLine(-1, 12, -1, -1);
                ibtMark2.Region = new Region(path);
            }
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddLine(-1, 8, ibtMark4.Width - 18, 8);
                path.AddLine(ibtMark4.Width - 18, 8, ibtMark4.Width - 15, 5);
                path.AddLine(ibtMark4.Width - 15, 5, ibtMark4.Width - 15, 1);
                path.AddLine(ibtMark4.Width - 15, 1, ibtMark4.Width, 1);
                path.AddLine(ibtMark4.Width, 1, ibtMark4.Width, 16);
                path.AddLine(ibtMark4.Width, 16, ibtMark4.Width - 15, 16);
                path.AddLine(ibtMark4.Width - 15, 16, ibtMark4.Width - 15, 11);
                path.AddLine(ibtMark4.Width - 15, 11, ibtMark4.Width - 17, 9);
                path.AddLine(ibtMark4.Width - 17, 9, -1, 9);
                path.AddLine(-1, 9, -1, 8);
                ibtMark4.Region = new Region(path);
            }
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddLine(-1, 8, ibtMark5.Width - 18, 8);
                path.AddLine(ibtMark5.Width - 18, 8, ibtMark5.Width - 15, 5);
                path.AddLine(ibtMark5.Width - 15, 5, ibtMark5.Width - 15, 1);
                path.AddLine(ibtMark5.Width - 15, 1, ibtMark5.Width, 1);
                path.AddLine(ibtMark5.Width, 1, ibtMark5.Width, 16);
                path.AddLine(ibtMark5.Width, 16, ibtMark5.Width - 15, 16);
                path.AddLine(ibtMark5.Width - 15, 16, ibtMark5.Width - 15, 11);
                path.AddLine(ibtMark5.Width - 15, 11, ibtMark5.Width - 17, 9);
                path.AddLine(ibtMark5.Width - 17, 9, -1, 9);
                path.AddLine(-1, 9, -1, 8);
                ibtMark5.Region = new Region(path);
            }

            // Repositions all four markers for the new size. Values outside the range are clamped
            // and raise move events.
            this.ResetMark();

            // Width 50 and height 30 are the margin totals used by the mappings; below them the
            // track has no positive length, so all markers are hidden. Otherwise the group and
            // marker flags are applied again.
            if (spectrumGraph.Width < 50 || spectrumGraph.Height < 30)
            {
                ibtMark1.Hide();
                ibtMark2.Hide();
                ibtMark4.Hide();
                ibtMark5.Hide();
            }
            else
            {
                ibtMark1.Visible = _mark1Visible && _showVMarkers;
                ibtMark2.Visible = _mark2Visible && _showVMarkers;
                ibtMark4.Visible = _mark4Visible && _showHMarkers;
                ibtMark5.Visible = _mark5Visible && _showHMarkers;
            }
        }

        /// <summary>
        /// Passes this control's ForeColor on to the inner graph.
        /// </summary>
        private void ScanGraph_ForeColorChanged(object sender, EventArgs e)
        {
            spectrumGraph.ForeColor = this.ForeColor;
        }

        /// <summary>
        /// Peak of the first series: scans its points for the largest Y and keeps the first one on
        /// ties. Returns (float.MinValue, float.MinValue) unless Data holds exactly three series.
        /// An empty series yields (0, float.MinValue), which the callers' Y check also rejects.
        /// </summary>
        PointF GetMaxVedioPoint()
        {
            if (spectrumGraph.Data == null)
                return new PointF(float.MinValue, float.MinValue);
            if (spectrumGraph.Data.Length != 3)
                return new PointF(float.MinValue, float.MinValue);

            SpectrumData data = spectrumGraph.Data[0];
            PointF maxP = new PointF(0, float.MinValue);
            foreach (PointF p in data.Data)
            {
                if (p.Y > maxP.Y)
                {
                    maxP.X = p.X;
                    maxP.Y = p.Y;
                }
            }
            return maxP;
        }
        /// <summary>
        /// Valley of the first series: the smallest Y, keeping the first one on ties. An empty
        /// series yields (0, float.MaxValue). The caller still skips it because the matching peak
        /// then has Y float.MinValue.
        /// </summary>
        PointF GetMinVedioPoint()
        {
            if (spectrumGraph.Data == null)
                return new PointF(float.MinValue, float.MinValue);
            if (spectrumGraph.Data.Length != 3)
                return new PointF(float.MinValue, float.MinValue);

            SpectrumData data = spectrumGraph.Data[0];
            PointF minP = new PointF(0, float.MaxValue);
            foreach (PointF p in data.Data)
            {
                if (p.Y < minP.Y)
                {
                    minP.X = p.X;
                    minP.Y = p.Y;
                }
            }
            return minP;
        }
        /// <summary>
        /// Peak of the third series, with the same rules as GetMaxVedioPoint. The second series is
        /// not examined by any of these methods.
        /// </summary>
        PointF GetMaxQAMPoint()
        {
            if (spectrumGraph.Data == null)
                return new PointF(float.MinValue, float.MinValue);
            if (spectrumGraph.Data.Length != 3)
                return new PointF(float.MinValue, float.MinValue);

            SpectrumData data = spectrumGraph.Data[2];
            PointF maxP = new PointF(0, float.MinValue);
            foreach (PointF p in data.Data)
            {
                if (p.Y > maxP.Y)
                {
                    maxP.X = p.X;
                    maxP.Y = p.Y;
                }
            }
            return maxP;
        }
        /// <summary>
        /// Valley of the third series, with the same rules as GetMinVedioPoint.
        /// </summary>
        PointF GetMinQAMPoint()
        {
            if (spectrumGraph.Data == null)
                return new PointF(float.MinValue, float.MinValue);
            if (spectrumGraph.Data.Length != 3)
                return new PointF(float.MinValue, float.MinValue);

            SpectrumData data = spectrumGraph.Data[2];
            PointF minP = new PointF(0, float.MaxValue);
            foreach (PointF p in data.Data)
            {
                if (p.Y < minP.Y)
                {
                    minP.X = p.X;
                    minP.Y = p.Y;
                }
            }
            return minP;
        }

        /// <summary>
        /// Value-to-pixel mapping for marker 1, the inverse of the drag mapping. Example: Width
        /// 510, no label, range 2..100, value 51: (49/98)*460 = 230, plus 17 gives Left 247. A
        /// position beyond the track puts the button at that end and stores MinX or MaxX instead.
        /// </summary>
        void SetMark1(float value)
        {
            int left = spectrumGraph.LabelY.Length > 0 ? 15 : 0;
            int MinX = left + 25 - (ibtMark1.Width - 1) / 2;
            int MaxX = spectrumGraph.Width - 25 - (ibtMark1.Width - 1) / 2;
            int _left = (int)((value - this.MinX) / (this.MaxX - this.MinX) * (spectrumGraph.Width - 50 - left)) + MinX;
            if (_left < MinX)
            {
                ibtMark1.Left = MinX;
                // The early returns raise Mark1Move only when the stored value actually changes.
                if (_mark1X == this.MinX) return;
                _mark1X = this.MinX;
            }
            else if (_left > MaxX)
            {
                ibtMark1.Left = MaxX;
                if (_mark1X == this.MaxX) return;
                _mark1X = this.MaxX;
            }
            else
            {
                ibtMark1.Left = _left;
                if (_mark1X == value) return;
                _mark1X = value;
            }
            if (this._mark1move != null) this._mark1move(this, null);
        }
        /// <summary>
        /// Same mapping and clamping for marker 2.
        /// </summary>
        void SetMark2(float value)
        {
            int left = spectrumGraph.LabelY.Length > 0 ? 15 : 0;
            int MinX = left + 25 - (ibtMark2.Width - 1) / 2;
            int MaxX = spectrumGraph.Width - 25 - (ibtMark2.Width - 1) / 2;
            int _left = (int)((value - this.MinX) / (this.MaxX - this.MinX) * (spectrumGraph.Width - 50 - left)) + MinX;
            if (_left < MinX)
            {
                ibtMark2.Left = MinX;
                if (_mark2X == this.MinX) return;
                _mark2X = this.MinX;
            }
            else if (_left > MaxX)
            {
                ibtMark2.Left = MaxX;
                if (_mark2X == this.MaxX) return;
                _mark2X = this.MaxX;
            }
            else
            {
                ibtMark2.Left = _left;
                if (_mark2X == value) return;
                _mark2X = value;
            }
            if (this._mark2move != null) this._mark2move(this, null);
        }
        /// <summary>
        /// Value-to-pixel mapping for marker 4, with Y growing upward. Example: Height 290, no
        /// label, range -30..30, value 0: 30/60*260 = 130, so Top is 267-130 = 137.
        /// </summary>
        void SetMark4(float value)
        {
            int bottom = spectrumGraph.LabelX.Length > 0 ? 15 : 0;
            int MinY = 15 - (ibtMark4.Height - 1) / 2;
            int MaxY = spectrumGraph.Height - bottom - 15 - (ibtMark4.Height - 1) / 2;
            int _top = MaxY - (int)((value - this.MinY) / (this.MaxY - this.MinY) * (spectrumGraph.Height - 30 - bottom));
            // A Top above the track means the value passed MaxY, so the button sits at the top and
            // stores MaxY. A Top below the track stores MinY.
            if (_top < MinY)
            {
                ibtMark4.Top = MinY;
                if (_mark4Y == this.MaxY) return;
                _mark4Y = this.MaxY;
            }
            else if (_top > MaxY)
            {
                ibtMark4.Top = MaxY;
                if (_mark4Y == this.MinY) return;
                _mark4Y = this.MinY;
            }
            else
            {
                ibtMark4.Top = _top;
                if (_mark4Y == value) return;
                _mark4Y = value;
            }
            if (this._mark4move != null) this._mark4move(this, EventArgs.Empty);
        }
        /// <summary>
        /// Same mapping and clamping for marker 5.
        /// </summary>
        void SetMark5(float value)
        {
            int bottom = spectrumGraph.LabelX.Length > 0 ? 15 : 0;
            int MinY = 15 - (ibtMark5.Height - 1) / 2;
            int MaxY = spectrumGraph.Height - bottom - 15 - (ibtMark5.Height - 1) / 2;
            int _top = MaxY - (int)((value - this.MinY) / (this.MaxY - this.MinY) * (spectrumGraph.Height - 30 - bottom));
            if (_top < MinY)
            {
                ibtMark5.Top = MinY;
                if (_mark5Y == this.MaxY) return;
                _mark5Y = this.MaxY;
            }
            else if (_top > MaxY)
            {
                ibtMark5.Top = MaxY;
                if (_mark5Y == this.MinY) return;
                _mark5Y = this.MinY;
            }
            else
            {
                ibtMark5.Top = _top;
                if (_mark5Y == value) return;
                _mark5Y = value;
            }
            if (this._mark5move != null) this._mark5move(this, EventArgs.Empty);
        }

        /// <summary>
        /// Passes each stored value back through its SetMark method, so the markers follow a new
        /// size or range and any value left outside the range is clamped.
        /// </summary>
        void ResetMark()
        {
            SetMark1(_mark1X);
            SetMark2(_mark2X);
            SetMark4(_mark4Y);
            SetMark5(_mark5Y);
        }

        /// <summary>
        /// Both drawing calls are forwarded unchanged to the inner graph.
        /// </summary>
        public virtual void SuspendDraw()
        {
            spectrumGraph.SuspendDraw();
        }
        public virtual void ResumeDraw()
        {
            spectrumGraph.ResumeDraw();
        }

        #region eventManager
        /// <summary>
        /// Each marker event has a private backing delegate that this class raises, and a public
        /// event whose add and remove simply forward to it.
        /// </summary>
        event EventHandler _mark1move;
        public event EventHandler Mark1Move
        {
            add { this._mark1move += value; }
            remove { this._mark1move -= value; }
        }
        event EventHandler _mark2move;
        public event EventHandler Mark2Move
        {
            add { this._mark2move += value; }
            remove { this._mark2move -= value; }
        }
        event EventHandler _mark4move;
        public event EventHandler Mark4Move
        {
            add { this._mark4move += value; }
            remove { this._mark4move -= value; }
        }
        event EventHandler _mark5move;
        public event EventHandler Mark5Move
        {
            add { this._mark5move += value; }
            remove { this._mark5move -= value; }
        }

        event EventHandler _mark1enter;
        public event EventHandler Mark1Enter
        {
            add { this._mark1enter += value; }
            remove { this._mark1enter -= value; }
        }
        event EventHandler _mark2enter;
        public event EventHandler Mark2Enter
        {
            add { this._mark2enter += value; }
            remove { this._mark2enter -= value; }
        }
        event EventHandler _mark1leave;
        public event EventHandler Mark1Leave
        {
            add { this._mark1leave += value; }
            remove { this._mark1leave -= value; }
        }
        event EventHandler _mark2leave;
        public event EventHandler Mark2Leave
        {
            add { this._mark2leave += value; }
            remove { this._mark2leave -= value; }
        }
        event EventHandler _mark4enter;
        public event EventHandler Mark4Enter
        {
            add { this._mark4enter += value; }
            remove { this._mark4enter -= value; }
        }
        event EventHandler _mark5enter;
        public event EventHandler Mark5Enter
        {
            add { this._mark5enter += value; }
            remove { this._mark5enter -= value; }
        }
        event EventHandler _mark4leave;
        public event EventHandler Mark4Leave
        {
            add { this._mark4leave += value; }
            remove { this._mark4leave -= value; }
        }
        event EventHandler _mark5leave;
        public event EventHandler Mark5Leave
        {
            add { this._mark5leave += value; }
            remove { this._mark5leave -= value; }
        }
        #endregion

        #region Component Designer generated code
        /// <summary> Clean up any resources being used. </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components only on an explicit Dispose, not from a finalizer.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary> Required method for Designer support - do not modify the
        /// contents of this method with the code editor. </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanGraph));
            this.spectrumGraph = new SpectrumGraph();
            this.ibtMark2 = new ImageButton();
            this.ibtMark1 = new ImageButton();
            this.ibtMark5 = new ImageButton();
            this.ibtMark4 = new ImageButton();
            this.spectrumGraph.SuspendLayout();
            this.SuspendLayout();
            // 
            // spectrumGraph
            // 
            this.spectrumGraph.AssistantLine = CustomControls.Graph.AssistantLine.None;
            this.spectrumGraph.AssistantLineColor = System.Drawing.Color.Gray;
            this.spectrumGraph.BackColor = System.Drawing.Color.White;
            this.spectrumGraph.BackColor2 = System.Drawing.Color.Empty;
            this.spectrumGraph.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("spectrumGraph.BackgroundImage")));
            this.spectrumGraph.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.spectrumGraph.Controls.Add(ibtMark4);
            this.spectrumGraph.Controls.Add(ibtMark5);
            this.spectrumGraph.Controls.Add(ibtMark2);
            this.spectrumGraph.Controls.Add(ibtMark1);
            this.spectrumGraph.CoordinateColor = System.Drawing.Color.Black;
            this.spectrumGraph.Data = null;
            this.spectrumGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spectrumGraph.LabelX = "";
            this.spectrumGraph.LabelY = "";
            this.spectrumGraph.Location = new System.Drawing.Point(0, 0);
            this.spectrumGraph.MaxX = 100F;
            this.spectrumGraph.MaxY = 30F;
            this.spectrumGraph.MinX = 2F;
            this.spectrumGraph.MinY = -30F;
            this.spectrumGraph.MultiBackColor = false;
            this.spectrumGraph.Name = "spectrumGraph";
            this.spectrumGraph.ShowXCoordinate = false;
            this.spectrumGraph.ShowYCoordinate = true;
            this.spectrumGraph.Size = new System.Drawing.Size(510, 290);
            this.spectrumGraph.SpectrumColorCount = 0;
            this.spectrumGraph.TabIndex = 0;
            this.spectrumGraph.Resize += new System.EventHandler(this.spectrumGraph_Resize);
            this.spectrumGraph.Paint += new System.Windows.Forms.PaintEventHandler(this.spectrumGraph_Paint);
            // 
            // ibtMark2
            // 
            this.ibtMark2.BackColor = System.Drawing.Color.Transparent;
            this.ibtMark2.ColorKey = System.Drawing.Color.Magenta;
            this.ibtMark2.DisabledImage = null;
            this.ibtMark2.HoverImage = null;
            this.ibtMark2.ImageDock = System.Windows.Forms.DockStyle.Top;
            this.ibtMark2.Location = new System.Drawing.Point(36, 0);
            this.ibtMark2.Name = "ibtMark2";
            this.ibtMark2.NormalImage = global::CustomControls.Properties.Resources.Mark2;
            this.ibtMark2.PushedImage = null;
            this.ibtMark2.Size = new System.Drawing.Size(17, 275);
            this.ibtMark2.TabIndex = 5;
            this.ibtMark2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ibtMark2.TextVisible = false;
            this.ibtMark2.UserImage = false;
            this.ibtMark2.Visible = false;
            this.ibtMark2.MouseLeave += new System.EventHandler(this.ibtMark_MouseLeave);
            this.ibtMark2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ibtMark_MouseDown);
            this.ibtMark2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ibtMark_MouseMove);
            this.ibtMark2.MouseEnter += new System.EventHandler(this.ibtMark_MouseEnter);
            this.ibtMark2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ibtMark_MouseUp);
            // 
            // ibtMark1
            // 
            this.ibtMark1.BackColor = System.Drawing.Color.Transparent;
            this.ibtMark1.ColorKey = System.Drawing.Color.Magenta;
            this.ibtMark1.DisabledImage = null;
            this.ibtMark1.HoverImage = null;
            this.ibtMark1.ImageDock = System.Windows.Forms.DockStyle.Top;
            this.ibtMark1.Location = new System.Drawing.Point(19, 0);
            this.ibtMark1.Name = "ibtMark1";
            this.ibtMark1.NormalImage = global::CustomControls.Properties.Resources.Mark1;
            this.ibtMark1.PushedImage = null;
            this.ibtMark1.Size = new System.Drawing.Size(17, 275);
            this.ibtMark1.TabIndex = 4;
            this.ibtMark1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ibtMark1.TextVisible = false;
            this.ibtMark1.UserImage = false;
            this.ibtMark1.MouseLeave += new System.EventHandler(this.ibtMark_MouseLeave);
            this.ibtMark1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ibtMark_MouseDown);
            this.ibtMark1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ibtMark_MouseMove);
            this.ibtMark1.MouseEnter += new System.EventHandler(this.ibtMark_MouseEnter);
            this.ibtMark1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ibtMark_MouseUp);
            // 
            // ibtMark5
            // 
            this.ibtMark5.BackColor = System.Drawing.Color.White;
            this.ibtMark5.ColorKey = System.Drawing.Color.Magenta;
            this.ibtMark5.DisabledImage = null;
            this.ibtMark5.HoverImage = null;
            this.ibtMark5.ImageDock = System.Windows.Forms.DockStyle.Right;
            this.ibtMark5.Location = new System.Drawing.Point(25, 246);
            this.ibtMark5.Name = "ibtMark5";
            this.ibtMark5.NormalImage = global::CustomControls.Properties.Resources.MarkH2;
            this.ibtMark5.PushedImage = null;
            this.ibtMark5.Size = new System.Drawing.Size(485, 17);
            this.ibtMark5.TabIndex = 9;
            this.ibtMark5.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ibtMark5.TextVisible = false;
            this.ibtMark5.UserImage = false;
            this.ibtMark5.Visible = false;
            this.ibtMark5.MouseLeave += new System.EventHandler(this.ibtMark5_MouseLeave);
            this.ibtMark5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ibtMarkY_MouseDown);
            this.ibtMark5.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ibtMarkY_MouseMove);
            this.ibtMark5.MouseEnter += new System.EventHandler(this.ibtMark5_MouseEnter);
            this.ibtMark5.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ibtMarkY_MouseUp);
            // 
            // ibtMark4
            // 
            this.ibtMark4.BackColor = System.Drawing.Color.White;
            this.ibtMark4.ColorKey = System.Drawing.Color.Magenta;
            this.ibtMark4.DisabledImage = null;
            this.ibtMark4.HoverImage = null;
            this.ibtMark4.ImageDock = System.Windows.Forms.DockStyle.Right;
            this.ibtMark4.Location = new System.Drawing.Point(25, 246);
            this.ibtMark4.Name = "ibtMark4";
            this.ibtMark4.NormalImage = global::CustomControls.Properties.Resources.MarkH1;
            this.ibtMark4.PushedImage = null;
            this.ibtMark4.Size = new System.Drawing.Size(485, 17);
            this.ibtMark4.TabIndex = 10;
            this.ibtMark4.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ibtMark4.TextVisible = false;
            this.ibtMark4.UserImage = false;
            this.ibtMark4.Visible = false;
            this.ibtMark4.MouseLeave += new System.EventHandler(this.ibtMark4_MouseLeave);
            this.ibtMark4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ibtMarkY_MouseDown);
            this.ibtMark4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ibtMarkY_MouseMove);
            this.ibtMark4.MouseEnter += new System.EventHandler(this.ibtMark4_MouseEnter);
            this.ibtMark4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ibtMarkY_MouseUp);
            // 
            // ScanGraph
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.spectrumGraph);
            this.Name = "ScanGraph";
            this.Size = new System.Drawing.Size(510, 290);
            this.ForeColorChanged += new System.EventHandler(this.ScanGraph_ForeColorChanged);
            this.spectrumGraph.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        #endregion
    }
}
