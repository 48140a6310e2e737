/*
 * Wraps a SpectrumGraph in a user control and lays five draggable marker buttons over it: three
 * vertical ones that mark X values and two horizontal ones that mark Y values. Each marker keeps
 * its value in data units in a field and its pixel position on its button. SetMark1–SetMark5 turn
 * a value into a clamped position, while the drag handlers and arrow keys turn a position back
 * into a value. ResetMark re-runs the conversion whenever an axis limit or the graph's size
 * changes. Axis, data, colour and drawing settings are passed through to the inner graph, and its
 * peak, minimum and colour events are raised again with this control as sender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CustomControls.Properties;

namespace CustomControls.Graph
{
    /// <summary>
    /// HR-S形图
    /// </summary>
    [
    DefaultProperty("Mark1X"),
    DefaultEvent("Mark1Move")
    ]
    public class IngressGraph : UserControl
    {
        /// <summary>
        /// 标记线类型
        /// </summary>
        public enum MarkerType {
            /// <summary>
            /// X轴矩形，Y轴带箭头的条形状
            /// </summary>
            T1,
            /// <summary>
            /// 倒三角箭头形状
            /// </summary>
            T2         
        }


        /// <summary>
        /// 搜索到最大值事件
        /// </summary>
        public event PeakMinFoundEventHandler OnPeakFound;

        /// <summary>
        /// 搜索到最小值事件
        /// </summary>
        public event PeakMinFoundEventHandler OnMinFound;

        /// <summary>
        /// True between a mouse-down and a mouse-up on a vertical marker button; ibtMarkX_MouseMove
        /// moves a button only while it is set. All three vertical buttons share this one flag.
        /// </summary>
        private bool _moveAbleX;
        /// <summary>
        /// Number (1–3) of the vertical marker the mouse last entered; the Left and Right arrow
        /// keys move that marker. It starts at 1, so the keys act on marker 1 before any button is
        /// hovered.
        /// </summary>
        private byte _lastSelectedMarkX = 1;
        /// <summary>
        /// Mouse X inside the button at mouse-down, used as the grab point when working out each
        /// drag step.
        /// </summary>
        private int _startX;
        /// <summary>
        /// Marker values are kept in X-axis data units, not pixels; SetMark1–SetMark3 and the drag
        /// handler keep them between MinX and MaxX.
        /// </summary>
        private float _mark1X;
        private float _mark2X;
        private float _mark3X;

        /// <summary>
        /// Same role as the X drag flag, for the two horizontal marker buttons.
        /// </summary>
        private bool _moveAbleY;
        /// <summary>
        /// Number (4 or 5) of the horizontal marker last entered; the Up and Down arrows move it,
        /// starting with marker 4.
        /// </summary>
        private byte _lastSelectedMarkY = 4;
        private int _startY;
        /// <summary>
        /// Y marker values in Y-axis data units, clamped to MinY..MaxY by SetMark4 and SetMark5.
        /// </summary>
        private float _mark4Y;
        private float _mark5Y;

        /// <summary>
        /// Starts at T1, whose images match the ones InitializeComponent loads, so TypeOfMarker
        /// swaps images only when set to the other type.
        /// </summary>
        private MarkerType _markerType;
        /// <summary>
        /// Requested visibility of the vertical and horizontal marker groups. spectrumGraph_Resize
        /// applies them again after it has hidden every button for a graph that is too small.
        /// </summary>
        private bool _showVMarkers;
        private bool _showHMarkers;
        /// <summary>
        /// Marker 3 is shown only when both this flag and the vertical-marker flag are true.
        /// </summary>
        private bool _showM3 = true;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Inner graph that draws the axes and data. It is docked to fill this control and is the
        /// parent of all five marker buttons, so button coordinates are relative to it.
        /// </summary>
        private SpectrumGraph spectrumGraph;
        /// <summary>
        /// Buttons 1–3 are the vertical markers and 4–5 the horizontal ones. The drag handlers tell
        /// them apart by the last character of Name, so the names must keep ending in the marker's
        /// digit.
        /// </summary>
        private ImageButton ibtMark1;
        private ImageButton ibtMark2;
        private ImageButton ibtMark3;
        private ImageButton ibtMark4;
        private ImageButton ibtMark5;

        /// <summary>
        /// Clips each marker button to its marker outline, using the sizes set in
        /// InitializeComponent, then hooks the graph's colour event. spectrumGraph_Resize rebuilds
        /// the same outlines whenever the sizes change.
        /// </summary>
        public IngressGraph()
        {
            InitializeComponent();

            // Vertical marker outline: an 18-pixel-wide head from y = -1 to 12 that narrows over
            // two pixels into a stem between x = 8 and 9. The stem runs to the button's full
            // height, so only the head and a thin line are painted and hit-tested.
            foreach (ImageButton btn in new ImageButton[] { ibtMark1, ibtMark2, ibtMark3 })
            {
                using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    int h = btn.Height;
                    gp.AddLine(-1, -1, 17, -1);
                    gp.AddLine(17, -1, 17, 12);
                    gp.AddLine(17, 12, 11, 12);
                    gp.AddLine(11, 12, 9, 14);
                    gp.AddLine(9, 14, 9, h);
                    gp.AddLine(9, h, 8, h);
                    gp.AddLine(8, h, 8, 14);
                    gp.AddLine(8, 14, 6, 12);
                    gp.AddLine(6, 12, -1, 12);
                    gp.AddLine(-1, 12, -1, -1);
                    btn.Region = new Region(gp);
                }
            }
            // Horizontal marker outline: a one-pixel line at y = 8..9 that runs from the left edge
            // to 18 pixels short of the right edge. It then widens into a 15-pixel-wide tab
            // between y = 1 and 16 at the right end.
            foreach (ImageButton btn in new ImageButton[] { ibtMark4, ibtMark5 })
            {
                using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    int w = btn.Width;
                    gp.AddLine(-1, 8, w - 18, 8);
                    gp.AddLine(w - 18, 8, w - 15, 5);
                    gp.AddLine(w - 15, 5, w - 15, 1);
                    gp.AddLine(w - 15, 1, w, 1);
                    gp.AddLine(w, 1, w, 16);
                    gp.AddLine(w, 16, w - 15, 16);
                    gp.AddLine(w - 15, 16, w - 15, 11);
                    gp.AddLine(w - 15, 11, w - 17, 9);
                    gp.AddLine(w - 17, 9, -1, 9);
                    gp.AddLine(-1, 9, -1, 8);
                    btn.Region = new Region(gp);
                }
            }

            // Hooked so that subscribers to this control's OnColorChanged hear colour changes made
            // in the inner graph.
            spectrumGraph.OnColorChanged += new ColorChangedHandler(spectrumGraph_OnColorChanged);
        }

        /// <summary>
        /// Raises the inner graph's colour change again, with this control as sender and the same
        /// colour array.
        /// </summary>
        private void spectrumGraph_OnColorChanged(object sender, Color[] colors)
        {
            if (OnColorChanged != null)
                OnColorChanged(this, colors);
        }

        #region 标记线控制

        /// <summary>
        /// X最小值
        /// </summary>
        public float MinX
        {
            get {
                return spectrumGraph.MinX;
            }
            // A new minimum is accepted only when it is below the current maximum and differs from
            // the current minimum; otherwise the assignment is ignored. ResetMark then re-runs
            // every SetMark, so markers move to their new pixel positions. Any marker now outside
            // the range is clamped to an end, which raises its move event.
            set
            {
                if (value < spectrumGraph.MaxX && spectrumGraph.MinX != value)
                {
                    spectrumGraph.MinX = value;
                    ResetMark();
                }
            }
        }

        /// <summary>
        /// X最大值
        /// </summary>
        public float MaxX
        {
            get {
                return spectrumGraph.MaxX;
            }
            // Mirror of MinX: a maximum that is not above the current minimum, or that equals the
            // current maximum, is ignored.
            set
            {
                if (value > spectrumGraph.MinX && spectrumGraph.MaxX != value)
                {
                    spectrumGraph.MaxX = value;
                    ResetMark();
                }
            }
        }

        /// <summary>
        /// Y最小值
        /// </summary>
        public float MinY
        {
            get
            {
                return spectrumGraph.MinY;
            }
            // Same guard as the X limits, for the Y axis; an accepted change re-places all markers
            // through ResetMark.
            set
            {
                if (value < spectrumGraph.MaxY && spectrumGraph.MinY != value)
                {
                    spectrumGraph.MinY = value;
                    ResetMark();
                }
            }
        }

        /// <summary>
        /// Y最大值
        /// </summary>
        public float MaxY
        {
            get
            {
                return spectrumGraph.MaxY;
            }
            // Accepts only a value above MinY that differs from the current MaxY.
            set
            {
                if (value > spectrumGraph.MinY && spectrumGraph.MaxY != value)
                {
                    spectrumGraph.MaxY = value;
                    ResetMark();
                }
            }
        }

        /// <summary>
        /// 标记X线1的值<P>如不在<see cref="MinX"/>和<see cref="MaxX"/>之间则赋最值</P>
        /// </summary>
        public float Mark1X
        {
            get
            {
                return _mark1X;
            }
            // Setting a marker goes through SetMark1. It clamps the value to the X range, moves
            // the button, and raises Mark1Move only if the stored value changed.
            set
            {
                SetMark1(value);
            }
        }

        /// <summary>
        /// 标记X线2的值<P>如不在<see cref="MinX"/>和<see cref="MaxX"/>之间则赋最值</P>
        /// </summary>
        public float Mark2X
        {
            get
            {
                return _mark2X;
            }
            set
            {
                SetMark2(value);
            }
        }

        /// <summary>
        /// 标记X线3的值<P>如不在<see cref="MinX"/>和<see cref="MaxX"/>之间则赋最值</P>
        /// </summary>
        public float Mark3X
        {
            get
            {
                return _mark3X;
            }
            set
            {
                SetMark3(value);
            }
        }

        /// <summary>
        /// 标记Y线4的值<P>如不在<see cref="MinY"/>和<see cref="MaxY"/>之间则赋最值</P>
        /// </summary>
        public float Mark4Y
        {
            get
            {
                return _mark4Y;
            }
            // Y markers are clamped to MinY..MaxY in SetMark4; a value above MaxY puts the button
            // at the top limit.
            set
            {
                SetMark4(value);
            }
        }

        /// <summary>
        /// 标记Y线5的值<P>如不在<see cref="MinY"/>和<see cref="MaxY"/>之间则赋最值</P>
        /// </summary>
        public float Mark5Y
        {
            get
            {
                return _mark5Y;
            }
            set
            {
                SetMark5(value);
            }
        }

        /// <summary>
        /// 控制X标记线1的事件
        /// </summary>
        public event EventHandler Mark1Move
        {
            // Each public marker event stores its handlers in a private event declared near the
            // end of the class. The handlers are invoked with this control as sender.
            add { _mark1move += value; }
            remove { _mark1move -= value; }
        }

        /// <summary>
        /// 控制X标记线2的事件
        /// </summary>
        public event EventHandler Mark2Move
        {
            add { _mark2move += value; }
            remove { _mark2move -= value; }
        }

        /// <summary>
        /// 控制X标记线3的事件
        /// </summary>
        public event EventHandler Mark3Move
        {
            add { _mark3move += value; }
            remove { _mark3move -= value; }
        }

        /// <summary>
        /// 控制Y标记线4的事件
        /// </summary>
        public event EventHandler Mark4Move
        {
            add { _mark4move += value; }
            remove { _mark4move -= value; }
        }

        /// <summary>
        /// 控制Y标记线5的事件
        /// </summary>
        public event EventHandler Mark5Move
        {
            add { _mark5move += value; }
            remove { _mark5move -= value; }
        }

        /// <summary>
        /// X标记线1的鼠标进入事件
        /// </summary>
        public event EventHandler Mark1Enter
        {
            // Enter and Leave events are raised from the buttons' MouseEnter and MouseLeave
            // handlers with a null EventArgs argument, not EventArgs.Empty.
            add { _mark1enter += value; }
            remove { _mark1enter -= value; }
        }

        /// <summary>
        /// X标记线2的鼠标进入事件
        /// </summary>
        public event EventHandler Mark2Enter
        {
            add { _mark2enter += value; }
            remove { _mark2enter -= value; }
        }

        /// <summary>
        /// X标记线3的鼠标进入事件
        /// </summary>
        public event EventHandler Mark3Enter
        {
            add { _mark3enter += value; }
            remove { _mark3enter -= value; }
        }

        /// <summary>
        /// Y标记线4的鼠标进入事件
        /// </summary>
        public event EventHandler Mark4Enter
        {
            add { _mark4enter += value; }
            remove { _mark4enter -= value; }
        }

        /// <summary>
        /// Y标记线5的鼠标进入事件
        /// </summary>
        public event EventHandler Mark5Enter
        {
            add { _mark5enter += value; }
            remove { _mark5enter -= value; }
        }

        /// <summary>
        /// X标记线1的鼠标离开事件
        /// </summary>
        public event EventHandler Mark1Leave
        {
            add { _mark1leave += value; }
            remove { _mark1leave -= value; }
        }

        /// <summary>
        /// X标记线2的鼠标离开事件
        /// </summary>
        public event EventHandler Mark2Leave
        {
            add { _mark2leave += value; }
            remove { _mark2leave -= value; }
        }

        /// <summary>
        /// X标记线3的鼠标离开事件
        /// </summary>
        public event EventHandler Mark3Leave
        {
            add { _mark3leave += value; }
            remove { _mark3leave -= value; }
        }

        /// <summary>
        /// Y标记线4的鼠标离开事件
        /// </summary>
        public event EventHandler Mark4Leave
        {
            add { _mark4leave += value; }
            remove { _mark4leave -= value; }
        }

        /// <summary>
        /// Y标记线5的鼠标离开事件
        /// </summary>
        public event EventHandler Mark5Leave
        {
            add { _mark5leave += value; }
            remove { _mark5leave -= value; }
        }

        /// <summary>
        /// Starts a drag of a vertical marker. The button is brought in front of the other markers
        /// so overlapping ones do not cover it, and the grab point is stored.
        /// </summary>
        private void ibtMarkX_MouseDown(object sender, MouseEventArgs e)
        {
            ImageButton btn = ((ImageButton)sender);
            btn.BringToFront();
            this._moveAbleX = true;
            this._startX = e.X;
        }

        /// <summary>
        /// The button moves under the mouse, so e.X stays close to the grab point. That makes e.X -
        /// _startX the step since the last move event, and it is added to Left each time rather
        /// than measured from where the drag began.
        /// </summary>
        private void ibtMarkX_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._moveAbleX)
            {
                ImageButton btn = (ImageButton)sender;
                // Extra left margin of 15 pixels when the Y axis has a label; it shifts the left
                // limit and shortens the plot width used below.
                int top = spectrumGraph.LabelY.Length > 0 ? 15 : 0;
                // left and right are the button Left values that put the button's centre column on
                // the plot's edges: 25 pixels in from each side of the graph, minus half the
                // button width rounded down. For a 510-pixel graph and a 17-pixel button, left =
                // 25 - 8 = 17 and right = 510 - 25 - 8 = 477.
                int left = top + 25 - (btn.Width - 1) / 2;
                int right = spectrumGraph.Width - 25 - (btn.Width - 1) / 2;
                int xSize = e.X - _startX;
                // A step that would pass either limit pins the button to that limit instead of
                // ending the drag.
                if (btn.Left + xSize < left)
                {
                    btn.Left = left;
                }
                else if (btn.Left + xSize > right)
                {
                    btn.Left = right;
                }
                else
                    btn.Left += xSize;
                // The marker is identified by the last character of the button's Name; for
                // example, ibtMark2 gives "2".
                switch (btn.Name.Substring(btn.Name.Length - 1, 1))
                {
                    case "1":
                        // Inverse of SetMark1: the pixel offset from the left limit, divided by
                        // the plot width and scaled to the X range. With Left = 247, left = 17, a
                        // 460-pixel plot and range 2..100, this gives 230 / 460 * 98 + 2 = 51. The
                        // field is written directly, so the move event fires on every mouse move
                        // during a drag, even when the value has not changed.
                        _mark1X = (float)(btn.Left - left) / (spectrumGraph.Width - 50 - top) * (MaxX - MinX) + MinX;
                        if (_mark1move != null)
                            _mark1move(this, EventArgs.Empty);
                        break;
                    case "2":
                        _mark2X = (float)(btn.Left - left) / (spectrumGraph.Width - 50 - top) * (MaxX - MinX) + MinX;
                        if (_mark2move != null)
                            _mark2move(this, EventArgs.Empty);
                        break;
                    case "3":
                        _mark3X = (float)(btn.Left - left) / (spectrumGraph.Width - 50 - top) * (MaxX - MinX) + MinX;
                        if (_mark3move != null)
                            _mark3move(this, EventArgs.Empty);
                        break;
                }
            }
        }
        
        /// <summary>
        /// Ends the drag for whichever vertical button was held by clearing the shared flag.
        /// </summary>
        private void ibtMarkX_MouseUp(object sender, MouseEventArgs e)
        {
            this._moveAbleX = false;
        }

        /// <summary>
        /// Horizontal counterpart of the X mouse-down: brings the button forward and records the
        /// grab Y.
        /// </summary>
        private void ibtMarkY_MouseDown(object sender, MouseEventArgs e)
        {
            ImageButton btn = ((ImageButton)sender);
            btn.BringToFront();
            this._moveAbleY = true;
            this._startY = e.Y;
        }

        private void ibtMarkY_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._moveAbleY)
            {
                ImageButton btn = (ImageButton)sender;
                // Extra bottom margin of 15 pixels when the X axis has a label; it raises the
                // lower limit and shortens the plot height.
                int bottom = spectrumGraph.LabelX.Length > 0 ? 15 : 0;
                // top and bottom1 are the button Top values that put its centre row 15 pixels from
                // the top and 15 pixels, plus any label margin, from the bottom. For a 290-pixel
                // graph and a 17-pixel button, top = 15 - 8 = 7 and bottom1 = 290 - 15 - 8 = 267.
                int top = 15 - (btn.Height - 1) / 2;
                int bottom1 = spectrumGraph.Height - bottom - 15 - (btn.Height - 1) / 2;
                int ySize = e.Y - _startY;
                if(btn.Top + ySize < top)
                {
                    btn.Top = top;
                }
                else if (btn.Top + ySize > bottom1)
                {
                    btn.Top = bottom1;
                }
                else
                    btn.Top += ySize;
                switch (btn.Name.Substring(btn.Name.Length - 1, 1))
                {
                    case "4":
                        // Screen Y grows downward, so the value is measured up from the bottom
                        // limit. With Top = 137, bottom1 = 267, a 260-pixel plot and the default
                        // range -30..30, this gives 130 / 260 * 60 - 30 = 0.
                        _mark4Y = (float)(bottom1 - btn.Top) / (spectrumGraph.Height - 30 - bottom) * (MaxY - MinY) + MinY;
                        if (_mark4move != null)
                            _mark4move(this, EventArgs.Empty);
                        break;
                    case "5":
                        _mark5Y = (float)(bottom1 - btn.Top) / (spectrumGraph.Height - 30 - bottom) * (MaxY - MinY) + MinY;
                        if (_mark5move != null)
                            _mark5move(this, EventArgs.Empty);
                        break;
                }
            }
        }

        private void ibtMarkY_MouseUp(object sender, MouseEventArgs e)
        {
            this._moveAbleY = false;
        }

        /// <summary>
        /// 重写后处理方向键
        /// </summary>
        /// <param name="keyData">按下的方向键</param>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Arrow keys nudge the marker the mouse last entered: Left and Right move the chosen
            // vertical marker, Up and Down the chosen horizontal one. The value is stepped by one
            // and then rounded outward to a whole number; for example, 51.4 becomes floor(50.4) =
            // 50 on Left and ceil(52.4) = 53 on Right. The property setter then clamps it. The key
            // is always passed on to the base class, and its result is returned.
            if (keyData == Keys.Left)
            {
                if (_lastSelectedMarkX == 1)
                {
                    Mark1X = (float)Math.Floor(Mark1X - 1);
                    if (_mark1move != null)
                        _mark1move(this, EventArgs.Empty);
                }
                else if (_lastSelectedMarkX == 2)
                {
                    Mark2X = (float)Math.Floor(Mark2X - 1);
                    if (_mark2move != null)
                        _mark2move(this, EventArgs.Empty);
                }
                else if (_lastSelectedMarkX == 3)
                {
                    Mark3X = (float)Math.Floor(Mark3X - 1);
                    if (_mark3move != null)
                        _mark3move(this, EventArgs.Empty);
                }
            }
            else if (keyData == Keys.Right)
            {
                if (_lastSelectedMarkX == 1)
                {
                    Mark1X = (float)Math.Ceiling(Mark1X + 1);
                    if (_mark1move != null)
                        _mark1move(this, EventArgs.Empty);
                }
                else if (_lastSelectedMarkX == 2)
                {
                    Mark2X = (float)Math.Ceiling(Mark2X + 1);
                    if (_mark2move != null)
                        _mark2move(this, EventArgs.Empty);
                }
                else if (_lastSelectedMarkX == 3)
                {
                    Mark3X = (float)Math.Ceiling(Mark3X + 1);
                    if (_mark3move != null)
                        _mark3move(this, EventArgs.Empty);
                }
            }
            else if (keyData == Keys.Up)
            {
                // Up raises the Y value because the Y axis grows upward on screen.
                if (_lastSelectedMarkY == 4)
                {
                    Mark4Y = (float)Math.Ceiling(Mark4Y + 1);
                    if (_mark4move != null)
                        _mark4move(this, EventArgs.Empty);
                }
                else if (_lastSelectedMarkY == 5)
                {
                    Mark5Y = (float)Math.Ceiling(Mark5Y + 1);
                    if (_mark5move != null)
                        _mark5move(this, EventArgs.Empty);
                }
            }
            else if (keyData == Keys.Down)
            {
                if (_lastSelectedMarkY == 4)
                {
                    Mark4Y = (float)Math.Floor(Mark4Y - 1);
                    if (_mark4move != null)
                        _mark4move(this, EventArgs.Empty);
                }
                else if (_lastSelectedMarkY == 5)
                {
                    Mark5Y = (float)Math.Floor(Mark5Y - 1);
                    if (_mark5move != null)
                        _mark5move(this, EventArgs.Empty);
                }
            }
            return base.ProcessDialogKey(keyData);
        }
        #endregion 标记线控制

        /// <summary>
        /// Fits the markers to the inner graph's new size; the whole method is skipped while the
        /// width or height is zero.
        /// </summary>
        private void spectrumGraph_Resize(object sender, EventArgs e)
        {
            if (spectrumGraph.Width > 0 && spectrumGraph.Height > 0)
            {
                // Vertical buttons span the plot height: 15 pixels short of the bottom, and 15
                // more when the X axis has a label. For example, a 290-pixel graph without a label
                // gives 290 - 15 = 275.
                if (spectrumGraph.LabelX.Length > 0)
                {
                    ibtMark1.Height = ibtMark2.Height = ibtMark3.Height = spectrumGraph.Height - 15 - 15;
                }
                else
                {
                    ibtMark1.Height =
                        ibtMark2.Height =
                        ibtMark3.Height = spectrumGraph.Height - 15;
                }

                // Horizontal buttons start at the plot's left edge, 25 pixels in or 40 with a Y
                // label, and reach the right edge of the graph.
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

                // Outlines are rebuilt the same way as in the constructor because they depend on
                // each button's new height or width.
                using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    gp.AddLine(-1, -1, 17, -1);
                    gp.AddLine(17, -1, 17, 12);
                    gp.AddLine(17, 12, 11, 12);
                    gp.AddLine(11, 12, 9, 14);
                    gp.AddLine(9, 14, 9, ibtMark1.Height);
                    gp.AddLine(9, ibtMark1.Height, 8, ibtMark1.Height);
                    gp.AddLine(8, ibtMark1.Height, 8, 14);
                    gp.AddLine(8, 14, 6, 12);
                    gp.AddLine(6, 12, -1, 12);
                    gp.AddLine(-1, 12, -1, -1);
                    ibtMark1.Region = new Region(gp);
                }
                using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    gp.AddLine(-1, -1, 17, -1);
                    gp.AddLine(17, -1, 17, 12);
                    gp.AddLine(17, 12, 11, 12);
                    gp.AddLine(11, 12, 9, 14);
                    gp.AddLine(9, 14, 9, ibtMark2.Height);
                    gp.AddLine(9, ibtMark2.Height, 8, ibtMark2.Height);
                    gp.AddLine(8, ibtMark2.Height, 8, 14);
                    gp.AddLine(8, 14, 6, 12);
                    gp.AddLine(6, 12, -1, 12);
                    gp.AddLine(-1, 12, -1, -1);
                    ibtMark2.Region = new Region(gp);
                }
                using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    gp.AddLine(-1, -1, 17, -1);
                    gp.AddLine(17, -1, 17, 12);
                    gp.AddLine(17, 12, 11, 12);
                    gp.AddLine(11, 12, 9, 14);
                    gp.AddLine(9, 14, 9, ibtMark3.Height);
                    gp.AddLine(9, ibtMark3.Height, 8, ibtMark3.Height);
                    gp.AddLine(8, ibtMark3.Height, 8, 14);
                    gp.AddLine(8, 14, 6, 12);
                    gp.AddLine(6, 12, -1, 12);
                    gp.AddLine(-1, 12, -1, -1);
                    ibtMark3.Region = new Region(gp);
                }
                using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    gp.AddLine(-1, 8, ibtMark4.Width - 18, 8);
                    gp.AddLine(ibtMark4.Width - 18, 8, ibtMark4.Width - 15, 5);
                    gp.AddLine(ibtMark4.Width - 15, 5, ibtMark4.Width - 15, 1);
                    gp.AddLine(ibtMark4.Width - 15, 1, ibtMark4.Width, 1);
                    gp.AddLine(ibtMark4.Width, 1, ibtMark4.Width, 16);
                    gp.AddLine(ibtMark4.Width, 16, ibtMark4.Width - 15, 16);
                    gp.AddLine(ibtMark4.Width - 15, 16, ibtMark4.Width - 15, 11);
                    gp.AddLine(ibtMark4.Width - 15, 11, ibtMark4.Width - 17, 9);
                    gp.AddLine(ibtMark4.Width - 17, 9, -1, 9);
                    gp.AddLine(-1, 9, -1, 8);
                    ibtMark4.Region = new Region(gp);
                }
                using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    gp.AddLine(-1, 8, ibtMark5.Width - 18, 8);
                    gp.AddLine(ibtMark5.Width - 18, 8, ibtMark5.Width - 15, 5);
                    gp.AddLine(ibtMark5.Width - 15, 5, ibtMark5.Width - 15, 1);
                    gp.AddLine(ibtMark5.Width - 15, 1, ibtMark5.Width, 1);
                    gp.AddLine(ibtMark5.Width, 1, ibtMark5.Width, 16);
                    gp.AddLine(ibtMark5.Width, 16, ibtMark5.Width - 15, 16);
                    gp.AddLine(ibtMark5.Width - 15, 16, ibtMark5.Width - 15, 11);
                    gp.AddLine(ibtMark5.Width - 15, 11, ibtMark5.Width - 17, 9);
                    gp.AddLine(ibtMark5.Width - 17, 9, -1, 9);
                    gp.AddLine(-1, 9, -1, 8);
                    ibtMark5.Region = new Region(gp);
                }
                
                // Marker positions are recomputed only after the buttons have their new sizes,
                // because SetMark uses the button size to centre each marker.
                ResetMark();

                // Below 50 by 30 pixels, the plot width W - 50 or height H - 30 used by the
                // SetMark methods would be negative, so every marker is hidden. Otherwise
                // visibility is restored from the stored flags.
                if (spectrumGraph.Width < 50 || spectrumGraph.Height < 30)
                {
                    ibtMark1.Hide();
                    ibtMark2.Hide();
                    ibtMark3.Hide();
                    ibtMark4.Hide();
                    ibtMark5.Hide();
                }
                else
                {
                    ibtMark1.Visible = ibtMark2.Visible = _showVMarkers;
                    ibtMark3.Visible = (_showVMarkers && _showM3);
                    ibtMark4.Visible = ibtMark5.Visible = _showHMarkers;
                }
            }
        }

        /// <summary>
        /// Keeps the inner graph's text colour in step with this control's ForeColor.
        /// </summary>
        private void IngressGraph_ForeColorChanged(object sender, EventArgs e)
        {
            spectrumGraph.ForeColor = this.ForeColor;
        }

        /// <summary>
        /// Keeps the inner graph's background colour in step with this control's BackColor.
        /// </summary>
        private void IngressGraph_BackColorChanged(object sender, EventArgs e)
        {
            spectrumGraph.BackColor = this.BackColor;
        }

        #region 标记线赋值 与 刷新

        /// <summary>
        /// Turns a value in X units into the button's Left, clamps it, and stores the clamped
        /// value. tempLeft is the left limit plus the value's share of the plot width. With MinX 2,
        /// MaxX 100, a 460-pixel plot and left = 17, the value 51 gives 49 / 98 * 460 = 230, so
        /// Left = 247. The cast to int drops any fraction.
        /// </summary>
        private void SetMark1(float value)
        {
            int top = spectrumGraph.LabelY.Length > 0 ? 15 : 0;
            int left = top + 25 - (ibtMark1.Width - 1) / 2;
            int right = spectrumGraph.Width - 25 - (ibtMark1.Width - 1) / 2;
            int tempLeft = (int)((value - MinX) / (MaxX - MinX) * (spectrumGraph.Width - 50 - top)) + left;
            // Every branch moves the button but returns before raising Mark1Move when the stored
            // value already equals the new one. A value below the range stores MinX and one above
            // stores MaxX. Re-applying the same value, as ResetMark does, therefore raises no
            // event unless clamping changes it.
            if(tempLeft < left)
            {
                ibtMark1.Left = left;
                if (_mark1X != MinX)
                    _mark1X = MinX;
                else
                    return;
            }
            else if (tempLeft > right)
            {
                ibtMark1.Left = right;
                if (_mark1X != MaxX)
                    _mark1X = MaxX;
                else
                    return;
            }
            else
            {
                ibtMark1.Left = tempLeft;
                if (_mark1X != value)
                    _mark1X = value;
                else
                    return;
            }
            if (_mark1move != null)
                _mark1move(this, EventArgs.Empty);
        }
        /// <summary>
        /// Same conversion and clamping as SetMark1, for marker 2 and its button.
        /// </summary>
        private void SetMark2(float value)
        {
            int top = spectrumGraph.LabelY.Length > 0 ? 15 : 0;
            int left = top + 25 - (ibtMark2.Width - 1) / 2;
            int right = spectrumGraph.Width - 25 - (ibtMark2.Width - 1) / 2;
            int tempLeft = (int)((value - MinX) / (MaxX - MinX) * (spectrumGraph.Width - 50 - top)) + left;
            if (tempLeft < left)
            {
                ibtMark2.Left = left;
                if (_mark2X != MinX)
                    _mark2X = MinX;
                else
                    return;
            }
            else if (tempLeft > right)
            {
                ibtMark2.Left = right;
                if (_mark2X != MaxX)
                    _mark2X = MaxX;
                else
                    return;
            }
            else
            {
                ibtMark2.Left = tempLeft;
                if (_mark2X != value)
                    _mark2X = value;
                else
                    return;
            }
            if (_mark2move != null)
                _mark2move(this, EventArgs.Empty);
        }
        /// <summary>
        /// Same conversion and clamping as SetMark1, for marker 3 and its button.
        /// </summary>
        private void SetMark3(float value)
        {
            int top = spectrumGraph.LabelY.Length > 0 ? 15 : 0;
            int left = top + 25 - (ibtMark3.Width - 1) / 2;
            int right = spectrumGraph.Width - 25 - (ibtMark3.Width - 1) / 2;
            int tempLeft = (int)((value - MinX) / (MaxX - MinX) * (spectrumGraph.Width - 50 - top)) + left;
            if (tempLeft < left)
            {
                ibtMark3.Left = left;
                if (_mark3X != MinX)
                    _mark3X = MinX;
                else
                    return;
            }
            else if (tempLeft > right)
            {
                ibtMark3.Left = right;
                if (_mark3X != MaxX)
                    _mark3X = MaxX;
                else
                    return;
            }
            else
            {
                ibtMark3.Left = tempLeft;
                if (_mark3X != value)
                    _mark3X = value;
                else
                    return;
            }
            if (_mark3move != null)
                _mark3move(this, EventArgs.Empty);
        }
        /// <summary>
        /// Y version, with the offset measured up from the bottom limit. A value past MaxY gives a
        /// Top above the upper limit and stores MaxY; a value below MinY stores MinY. With range
        /// -30..30, a 260-pixel plot and bottom1 = 267, the value 15 gives 45 / 60 * 260 = 195, so
        /// Top = 72.
        /// </summary>
        private void SetMark4(float value)
        {
            int bottom = spectrumGraph.LabelX.Length > 0 ? 15 : 0;
            int top = 15 - (ibtMark4.Height - 1) / 2;
            int bottom1 = spectrumGraph.Height - bottom - 15 - (ibtMark4.Height - 1) / 2;
            int temptop = bottom1 - (int)((value - MinY) / (MaxY - MinY) * (spectrumGraph.Height - 30 - bottom));
            if(temptop < top)
            {
                ibtMark4.Top = top;
                if (_mark4Y != MaxY)
                    _mark4Y = MaxY;
                else
                    return;
            }
            else if (temptop > bottom1)
            {
                ibtMark4.Top = bottom1;
                if (_mark4Y != MinY)
                    _mark4Y = MinY;
                else
                    return;
            }
            else
            {
                ibtMark4.Top = temptop;
                if (_mark4Y != value)
                    _mark4Y = value;
                else
                    return;
            }
            if (_mark4move != null)
                _mark4move(this, EventArgs.Empty);
        }
        /// <summary>
        /// Same as SetMark4, for marker 5 and its button.
        /// </summary>
        private void SetMark5(float value)
        {
            int bottom = spectrumGraph.LabelX.Length > 0 ? 15 : 0;
            int top = 15 - (ibtMark5.Height - 1) / 2;
            int bottom1 = spectrumGraph.Height - bottom - 15 - (ibtMark5.Height - 1) / 2;
            int temptop = bottom1 - (int)((value - MinY) / (MaxY - MinY) * (spectrumGraph.Height - 30 - bottom));
            if (temptop < top)
            {
                ibtMark5.Top = top;
                if (_mark5Y != MaxY)
                    _mark5Y = MaxY;
                else
                    return;
            }
            else if (temptop > bottom1)
            {
                ibtMark5.Top = bottom1;
                if (_mark5Y != MinY)
                    _mark5Y = MinY;
                else
                    return;
            }
            else
            {
                ibtMark5.Top = temptop;
                if (_mark5Y != value)
                    _mark5Y = value;
                else
                    return;
            }
            if (_mark5move != null)
                _mark5move(this, EventArgs.Empty);
        }

        /// <summary>
        /// Re-applies every stored marker value against the current range and size. It is called
        /// after each accepted limit change and each resize of the inner graph, and move events
        /// fire only for markers whose value had to be clamped.
        /// </summary>
        private void ResetMark()
        {
            SetMark1(_mark1X);
            SetMark2(_mark2X);
            SetMark3(_mark3X);
            SetMark4(_mark4Y);
            SetMark5(_mark5Y);
        }

        #endregion 标记线赋值

        #region 对spectrumgraph的属性与事件的包装

        /// <summary>
        /// Passed straight to the inner graph; this setter does not call ResetMark.
        /// </summary>
        public int YScale
        {
            get
            {
                return spectrumGraph.YScale;
            }
            set
            {
                spectrumGraph.YScale = value;
            }
        }

        /// <summary>
        /// 是否显示最大值
        /// </summary>
        public bool SearchPeak
        {
            get
            {
                return spectrumGraph.ShowPeak;
            }
            set
            {
                spectrumGraph.ShowPeak = value;
            }
        }

        /// <summary>
        /// 是否显示最小值
        /// </summary>
        public bool SearchMin
        {
            get
            {
                return spectrumGraph.ShowMin;
            }
            set
            {
                spectrumGraph.ShowMin = value;
            }
        }

        /// <summary>
        /// An axis label changes the margins used by the marker calculations, but this setter only
        /// forwards the text. It does not call ResetMark or resize the buttons itself.
        /// </summary>
        public string LabelX
        {
            get
            {
                return spectrumGraph.LabelX;
            }
            set
            {
                spectrumGraph.LabelX = value;
            }
        }

        public string LabelY
        {
            get
            {
                return spectrumGraph.LabelY;
            }
            set
            {
                spectrumGraph.LabelY = value;
            }
        }

        /// <summary>
        /// Data is handed to the inner graph as is; marker values are not checked against it here.
        /// </summary>
        public SpectrumData[] Data
        {
            get
            {
                return spectrumGraph.Data;
            }
            set
            {
                spectrumGraph.Data = value;
            }
        }

        /// <summary>
        /// 获取曲线的图像
        /// </summary>
        public Image Image
        {
            get
            {
                return spectrumGraph.Image;
            }
        }

        /// <summary>
        /// 由<see cref="spectrumGraph"/>获取曲线的图像，并叠加显示中的标记线图像
        /// </summary>
        public Image WholeImage
        {
            get
            {
                // Builds an export image from a clone of the graph image, so the graph's own image
                // is not drawn on, and paints the marker images at each button's bounds.
                Image img = (Image)spectrumGraph.Image.Clone();
                using (Graphics g = Graphics.FromImage(img))
                using (System.Drawing.Imaging.ImageAttributes attr = new System.Drawing.Imaging.ImageAttributes())
                {
                    // Magenta pixels are treated as transparent, matching the ColorKey given to
                    // every marker button, so only the marker shapes are painted.
                    attr.SetColorKey(Color.Magenta, Color.Magenta);
                    // Which markers are painted follows the stored flags, not the buttons' current
                    // Visible state.
                    if(_showVMarkers)
                    {
                        using (Image image1 = ibtMark1.Image)
                        {
                            g.DrawImage(image1, ibtMark1.Bounds, 0, 0, image1.Width, image1.Height, GraphicsUnit.Pixel, attr);
                        }
                        using (Image image2 = ibtMark2.Image)
                        {
                            g.DrawImage(image2, ibtMark2.Bounds, 0, 0, image2.Width, image2.Height, GraphicsUnit.Pixel, attr);
                        }                        
                        if (_showM3)
                        {
                            using (Image image3 = ibtMark3.Image)
                            {
                                g.DrawImage(image3, ibtMark3.Bounds, 0, 0, image3.Width, image3.Height, GraphicsUnit.Pixel, attr);
                            }                            
                        }
                    }
                    if(_showHMarkers)
                    {
                        using (Image image4 = ibtMark4.Image)
                        {
                            g.DrawImage(image4, ibtMark4.Bounds, 0, 0, image4.Width, image4.Height, GraphicsUnit.Pixel, attr);
                        }                        
                        using (Image image5 = ibtMark5.Image)
                        {
                            g.DrawImage(image5, ibtMark5.Bounds, 0, 0, image5.Width, image5.Height, GraphicsUnit.Pixel, attr);
                        }                        
                    }
                }
                return img;
            }
        }

        /// <summary>
        /// 设置或者获取辅助线类型<P>设置时若类型不同则重绘曲线</P>
        /// </summary>
        public AssistantLine AssistantLine
        {
            get
            {
                return spectrumGraph.AssistantLine;
            }
            set
            {
                spectrumGraph.AssistantLine = value;
            }
        }

        /// <summary>
        /// 是否显示垂直标记线，包括标记线1、标记线2、标记线3
        /// </summary>
        public bool ShowVerticalMarkers
        {
            get { return _showVMarkers; }
            // Marker 3 also depends on ShowM3, so its visibility is set from both flags.
            set {
                this._showVMarkers = value;
                ibtMark1.Visible = ibtMark2.Visible = this._showVMarkers;
                ibtMark3.Visible = (this._showVMarkers && this._showM3);
            }
        }

        /// <summary>
        /// 是否显示水平标记线，包括标记线4、标记线5
        /// </summary>
        public bool ShowHorizontalMarkers
        {
            get { return _showHMarkers; }
            // One chained assignment sets both buttons' Visible and the stored flag to the same
            // value.
            set { this._showHMarkers = ibtMark4.Visible = ibtMark5.Visible = value; }
        }

        /// <summary>
        /// 是否显示M3标记线，包括标记线3
        /// </summary>
        public bool ShowM3
        {
            get { return _showM3; }
            set
            {
                this._showM3 = value;
                // Marker 3 is shown only while the vertical markers are on; turning ShowM3 on
                // while they are off keeps it hidden.
                if (_showM3 && _showVMarkers)
                    this.ibtMark3.Show();
                else
                    this.ibtMark3.Hide();
            }
        }

        /// <summary>
        /// 获取或者设置坐标轴与文字的颜色
        /// </summary>
        public Color CoordinateColor
        {
            get { return spectrumGraph.CoordinateColor; }
            set { spectrumGraph.CoordinateColor = value; }
        }

        /// <summary>
        /// 获取或者设置辅助线颜色
        /// </summary>
        public Color AssistantLineColor
        {
            get { return spectrumGraph.AssistantLineColor; }
            set { spectrumGraph.AssistantLineColor = value; }
        }

        /// <summary>
        /// 曲线上方的背景色
        /// </summary>
        public Color BackColor2
        {
            get
            {
                return spectrumGraph.BackColor2;
            }
            set
            {
                spectrumGraph.BackColor2 = value;
            }
        }

        /// <summary>
        /// 曲线背景色
        /// </summary>
        public Color GraphBackColor
        {
            get
            {
                return spectrumGraph.BackColor;
            }
            set
            {
                spectrumGraph.BackColor = value;
            }
        }

        /// <summary>
        /// 文字颜色
        /// </summary>
        public Color GraphForeColor
        {
            get
            {
                return spectrumGraph.ForeColor;
            }
            set
            {
                spectrumGraph.ForeColor = value;
            }
        }

        /// <summary>
        /// 是否是颜色之间过渡式的
        /// </summary>
        public bool MultiBackColor
        {
            get
            {
                return spectrumGraph.MultiBackColor;
            }
            set
            {
                spectrumGraph.MultiBackColor = value;
            }
        }

        /// <summary>
        /// 选取或者设置新的标记线样式
        /// </summary>
        public MarkerType TypeOfMarker
        {
            get
            {
                return _markerType;
            }
            set
            {
                // Images are swapped only on an actual change: T1 loads the Mark1–Mark5 resources
                // and T2 the MarkV and MarkH resources.
                if (_markerType != value)
                {
                    _markerType = value;
                    switch (_markerType)
                    {
                        case MarkerType.T1:
                            ibtMark1.NormalImage = CustomControls.Properties.Resources.Mark1;
                            ibtMark2.NormalImage = CustomControls.Properties.Resources.Mark2;
                            ibtMark3.NormalImage = CustomControls.Properties.Resources.Mark3;
                            ibtMark4.NormalImage = CustomControls.Properties.Resources.Mark4;
                            ibtMark5.NormalImage = CustomControls.Properties.Resources.Mark5;
                            break;
                        case MarkerType.T2:
                            ibtMark1.NormalImage = Resources.MarkV1;
                            ibtMark2.NormalImage = Resources.MarkV2;
                            ibtMark3.NormalImage = Resources.MarkV3;
                            ibtMark4.NormalImage = Resources.MarkH1;
                            ibtMark5.NormalImage = Resources.MarkH2;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 颜色数
        /// </summary>
        public int SpectrumColorCount
        {
            get
            {
                return spectrumGraph.SpectrumColorCount;
            }
            set
            {
                spectrumGraph.SpectrumColorCount = value;
            }
        }

        /// <summary>
        /// Backing delegates for the public marker events. Each is null until a handler is added,
        /// which is why every call site checks for null first.
        /// </summary>
        private event EventHandler _mark1move;
        private event EventHandler _mark2move;
        private event EventHandler _mark3move;
        private event EventHandler _mark4move;
        private event EventHandler _mark5move;
        private event EventHandler _mark1enter;
        private event EventHandler _mark2enter;
        private event EventHandler _mark3enter;
        private event EventHandler _mark4enter;
        private event EventHandler _mark5enter;
        private event EventHandler _mark1leave;
        private event EventHandler _mark2leave;
        private event EventHandler _mark3leave;
        private event EventHandler _mark4leave;
        private event EventHandler _mark5leave;

        /// <summary>
        /// Entering a vertical button makes it the target of the Left and Right arrow keys before
        /// its Enter event is raised.
        /// </summary>
        private void ibtMark1_MouseEnter(object sender, EventArgs e)
        {
            this._lastSelectedMarkX = 1;
            if (_mark1enter != null)
                _mark1enter(this, null);
        }

        private void ibtMark1_MouseLeave(object sender, EventArgs e)
        {
            if (_mark1leave != null)
                _mark1leave(this, null);
        }

        private void ibtMark2_MouseEnter(object sender, EventArgs e)
        {
            this._lastSelectedMarkX = 2;
            if (_mark2enter != null)
                _mark2enter(this, null);
        }

        private void ibtMark2_MouseLeave(object sender, EventArgs e)
        {
            if (_mark2leave != null)
                _mark2leave(this, null);
        }

        private void ibtMark3_MouseEnter(object sender, EventArgs e)
        {
            this._lastSelectedMarkX = 3;
            if (_mark3enter != null)
                _mark3enter(this, null);
        }

        private void ibtMark3_MouseLeave(object sender, EventArgs e)
        {
            if (_mark3leave != null)
                _mark3leave(this, null);
        }

        /// <summary>
        /// Entering a horizontal button makes it the target of the Up and Down arrow keys before
        /// its Enter event is raised.
        /// </summary>
        private void ibtMark5_MouseEnter(object sender, EventArgs e)
        {
            this._lastSelectedMarkY = 5;
            if (_mark5enter != null)
                _mark5enter(this, null);
        }

        private void ibtMark5_MouseLeave(object sender, EventArgs e)
        {
            if (_mark5leave != null)
                _mark5leave(this, null);
        }

        private void ibtMark4_MouseEnter(object sender, EventArgs e)
        {
            this._lastSelectedMarkY = 4;
            if (_mark4enter != null)
                _mark4enter(this, null);
        }

        private void ibtMark4_MouseLeave(object sender, EventArgs e)
        {
            if (_mark4leave != null)
                _mark4leave(this, null);
        }

        #endregion 对spectrumgraph的属性与事件的包装

        /// <summary>
        /// Forwards both limits to the inner graph in one call; unlike the MinX and MaxX setters,
        /// this method does not call ResetMark itself.
        /// </summary>
        public void SetX(float min, float max)
        {
            spectrumGraph.SetX(min, max);
        }

        public void SetY(float min, float max)
        {
            spectrumGraph.SetY(min, max);
        }

        /// <summary>
        /// 暂停绘图
        /// </summary>
        public virtual void SuspendDraw()
        {
            // Pausing and resuming drawing are both forwarded to the inner graph; the methods are
            // virtual, so a subclass can override them.
            spectrumGraph.SuspendDraw();
        }

        /// <summary>
        /// 继续绘图
        /// </summary>
        public virtual void ResumeDraw()
        {
            spectrumGraph.ResumeDraw();
        }

        /// <summary>
        /// 设置max值可见性
        /// </summary>
        /// <param name="visible">可见性</param>
        public void SetPeakVisible(bool visible)
        {
            // Each of these four methods picks one series of the inner graph by a fixed index, as
            // their summaries state: 0 for the minimum line, 1 for the main line, 2 for the
            // maximum and 3 for the average.
            spectrumGraph.SetDataVisible(new int[] { 2 }, visible);
        }

        /// <summary>
        /// 设置min值可见性
        /// </summary>
        /// <param name="visible">可见性</param>
        public void SetMinVisible(bool visible)
        {
            spectrumGraph.SetDataVisible(new int[] { 0 }, visible);
        }

        /// <summary>
        /// 主线可见性
        /// </summary>
        /// <param name="visible">可见性</param>
        public void SetDataVisible(bool visible)
        {
            spectrumGraph.SetDataVisible(new int[] { 1 }, visible);
		}

        /// <summary>
        /// 设置平均值可见性
        /// </summary>
        /// <param name="visible">可见性</param>
        public void SetAvgVisible(bool visible)
        {
            spectrumGraph.SetDataVisible(new int[] { 3 }, visible);
        }
		
		/// <summary>
		/// Passes the index and colour arrays straight to the inner graph; the dictionary overload
		/// below does the same with colours keyed by index.
		/// </summary>
		public void SetDataColors(int[] indexs, Color[] colors)
        {
            spectrumGraph.SetDataColors(indexs, colors);
        }

        public void SetDataColors(Dictionary<int, Color[]> colors)
        {
            spectrumGraph.SetDataColors(colors);
        }

        #region 颜色设置

        /// <summary>
        /// Raised from spectrumGraph_OnColorChanged with this control as sender.
        /// </summary>
        public event ColorChangedHandler OnColorChanged;

        #endregion 颜色设置

        /// <summary>
        /// Raises the inner graph's minimum result, the point found, again with this control as
        /// sender.
        /// </summary>
        private void spectrumGraph_OnMinFound(object sender, PointF data)
        {
            if (OnMinFound != null)
                OnMinFound(this, data);
        }

        /// <summary>
        /// Raises the inner graph's peak result again with this control as sender.
        /// </summary>
        private void spectrumGraph_OnPeakFound(object sender, PointF data)
        {
            if (OnPeakFound != null)
                OnPeakFound(this, data);
        }

        /// <summary>
        /// The components container is disposed only on an explicit dispose; the base class then
        /// disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. The inner graph fills the control at 510 by 290, with a default range of
        /// 2..100 on X and -30..30 on Y. The five buttons are added to the graph rather than to
        /// this control, and each is wired to the shared X or Y drag handlers and to its own enter
        /// and leave handlers. The horizontal buttons start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IngressGraph));
            this.spectrumGraph = new SpectrumGraph();
            this.ibtMark5 = new ImageButton();
            this.ibtMark4 = new ImageButton();
            this.ibtMark1 = new ImageButton();
            this.ibtMark3 = new ImageButton();
            this.ibtMark2 = new ImageButton();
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
            this.spectrumGraph.Controls.Add(this.ibtMark5);
            this.spectrumGraph.Controls.Add(this.ibtMark4);
            this.spectrumGraph.Controls.Add(this.ibtMark1);
            this.spectrumGraph.Controls.Add(this.ibtMark3);
            this.spectrumGraph.Controls.Add(this.ibtMark2);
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
            this.spectrumGraph.ShowDateTimeInX = false;
            this.spectrumGraph.ShowMin = false;
            this.spectrumGraph.ShowPeak = false;
            this.spectrumGraph.ShowXCoordinate = true;
            this.spectrumGraph.ShowYCoordinate = true;
            this.spectrumGraph.Size = new System.Drawing.Size(510, 290);
            this.spectrumGraph.SpectrumColorCount = 0;
            this.spectrumGraph.TabIndex = 0;
            this.spectrumGraph.OnMinFound += new PeakMinFoundEventHandler(this.spectrumGraph_OnMinFound);
            this.spectrumGraph.Resize += new System.EventHandler(this.spectrumGraph_Resize);
            this.spectrumGraph.OnPeakFound += new PeakMinFoundEventHandler(this.spectrumGraph_OnPeakFound);
            // 
            // ibtMark5
            // 
            this.ibtMark5.BackColor = System.Drawing.Color.White;
            this.ibtMark5.ColorKey = System.Drawing.Color.Magenta;
            this.ibtMark5.DisabledImage = null;
            this.ibtMark5.HoverImage = null;
            this.ibtMark5.ImageDock = System.Windows.Forms.DockStyle.Right;
            this.ibtMark5.Location = new System.Drawing.Point(25, 262);
            this.ibtMark5.Name = "ibtMark5";
            this.ibtMark5.NormalImage = CustomControls.Properties.Resources.Mark5;
            this.ibtMark5.PushedImage = null;
            this.ibtMark5.Size = new System.Drawing.Size(485, 17);
            this.ibtMark5.TabIndex = 8;
            this.ibtMark5.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ibtMark5.TextVisible = false;
            this.ibtMark5.UserImage = false;
            this.ibtMark5.Visible = false;
            this.ibtMark5.MouseLeave += new System.EventHandler(this.ibtMark5_MouseLeave);
            this.ibtMark5.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ibtMarkY_MouseMove);
            this.ibtMark5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ibtMarkY_MouseDown);
            this.ibtMark5.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ibtMarkY_MouseUp);
            this.ibtMark5.MouseEnter += new System.EventHandler(this.ibtMark5_MouseEnter);
            // 
            // ibtMark4
            // 
            this.ibtMark4.BackColor = System.Drawing.Color.White;
            this.ibtMark4.ColorKey = System.Drawing.Color.Magenta;
            this.ibtMark4.DisabledImage = null;
            this.ibtMark4.HoverImage = null;
            this.ibtMark4.ImageDock = System.Windows.Forms.DockStyle.Right;
            this.ibtMark4.Location = new System.Drawing.Point(25, 262);
            this.ibtMark4.Name = "ibtMark4";
            this.ibtMark4.NormalImage = CustomControls.Properties.Resources.Mark4;
            this.ibtMark4.PushedImage = null;
            this.ibtMark4.Size = new System.Drawing.Size(485, 17);
            this.ibtMark4.TabIndex = 7;
            this.ibtMark4.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ibtMark4.TextVisible = false;
            this.ibtMark4.UserImage = false;
            this.ibtMark4.Visible = false;
            this.ibtMark4.MouseLeave += new System.EventHandler(this.ibtMark4_MouseLeave);
            this.ibtMark4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ibtMarkY_MouseMove);
            this.ibtMark4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ibtMarkY_MouseDown);
            this.ibtMark4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ibtMarkY_MouseUp);
            this.ibtMark4.MouseEnter += new System.EventHandler(this.ibtMark4_MouseEnter);
            // 
            // ibtMark1
            // 
            this.ibtMark1.BackColor = System.Drawing.Color.White;
            this.ibtMark1.ColorKey = System.Drawing.Color.Magenta;
            this.ibtMark1.DisabledImage = null;
            this.ibtMark1.HoverImage = null;
            this.ibtMark1.ImageDock = System.Windows.Forms.DockStyle.Top;
            this.ibtMark1.Location = new System.Drawing.Point(25, 0);
            this.ibtMark1.Name = "ibtMark1";
            this.ibtMark1.NormalImage = CustomControls.Properties.Resources.Mark1;
            this.ibtMark1.PushedImage = null;
            this.ibtMark1.Size = new System.Drawing.Size(17, 275);
            this.ibtMark1.TabIndex = 4;
            this.ibtMark1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ibtMark1.TextVisible = false;
            this.ibtMark1.UserImage = false;
            this.ibtMark1.MouseLeave += new System.EventHandler(this.ibtMark1_MouseLeave);
            this.ibtMark1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ibtMarkX_MouseMove);
            this.ibtMark1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ibtMarkX_MouseDown);
            this.ibtMark1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ibtMarkX_MouseUp);
            this.ibtMark1.MouseEnter += new System.EventHandler(this.ibtMark1_MouseEnter);
            // 
            // ibtMark3
            // 
            this.ibtMark3.BackColor = System.Drawing.Color.White;
            this.ibtMark3.ColorKey = System.Drawing.Color.Magenta;
            this.ibtMark3.DisabledImage = null;
            this.ibtMark3.HoverImage = null;
            this.ibtMark3.ImageDock = System.Windows.Forms.DockStyle.Top;
            this.ibtMark3.Location = new System.Drawing.Point(63, 0);
            this.ibtMark3.Name = "ibtMark3";
            this.ibtMark3.NormalImage = CustomControls.Properties.Resources.Mark3;
            this.ibtMark3.PushedImage = null;
            this.ibtMark3.Size = new System.Drawing.Size(17, 275);
            this.ibtMark3.TabIndex = 6;
            this.ibtMark3.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ibtMark3.TextVisible = false;
            this.ibtMark3.UserImage = false;
            this.ibtMark3.MouseLeave += new System.EventHandler(this.ibtMark3_MouseLeave);
            this.ibtMark3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ibtMarkX_MouseMove);
            this.ibtMark3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ibtMarkX_MouseDown);
            this.ibtMark3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ibtMarkX_MouseUp);
            this.ibtMark3.MouseEnter += new System.EventHandler(this.ibtMark3_MouseEnter);
            // 
            // ibtMark2
            // 
            this.ibtMark2.BackColor = System.Drawing.Color.White;
            this.ibtMark2.ColorKey = System.Drawing.Color.Magenta;
            this.ibtMark2.DisabledImage = null;
            this.ibtMark2.HoverImage = null;
            this.ibtMark2.ImageDock = System.Windows.Forms.DockStyle.Top;
            this.ibtMark2.Location = new System.Drawing.Point(44, 0);
            this.ibtMark2.Name = "ibtMark2";
            this.ibtMark2.NormalImage = CustomControls.Properties.Resources.Mark2;
            this.ibtMark2.PushedImage = null;
            this.ibtMark2.Size = new System.Drawing.Size(17, 275);
            this.ibtMark2.TabIndex = 5;
            this.ibtMark2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ibtMark2.TextVisible = false;
            this.ibtMark2.UserImage = false;
            this.ibtMark2.MouseLeave += new System.EventHandler(this.ibtMark2_MouseLeave);
            this.ibtMark2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ibtMarkX_MouseMove);
            this.ibtMark2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ibtMarkX_MouseDown);
            this.ibtMark2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ibtMarkX_MouseUp);
            this.ibtMark2.MouseEnter += new System.EventHandler(this.ibtMark2_MouseEnter);
            // 
            // IngressGraph
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.spectrumGraph);
            this.Name = "IngressGraph";
            this.Size = new System.Drawing.Size(510, 290);
            this.BackColorChanged += new System.EventHandler(this.IngressGraph_BackColorChanged);
            this.ForeColorChanged += new System.EventHandler(this.IngressGraph_ForeColorChanged);
            this.spectrumGraph.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
