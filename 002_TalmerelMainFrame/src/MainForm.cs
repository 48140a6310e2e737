/*
 * Runs a page-based main window: a diagonal gradient frame with a white rounded client panel, a
 * logo, a status band, back/forward image buttons, a row of icon-and-text top buttons, and a
 * tray-icon-driven update download flow. Subclasses register TopButton models with AddTopButton,
 * which mirrors each into an ImageButton and keeps the pair in step through the model's change
 * events. Pages are registered with AddPage and navigated through a PageBrowser, whose history
 * events enable or disable the back/forward buttons. FrameEnabled snapshots and restores button
 * enable states through EnableMemo. The update part needs InitUpdateUtility before any other
 * update call; the update utility then calls back through the IUpdateUIHelper methods, and a
 * polling timer tracks download progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;
using System.IO;

using Common;
using Common.Upgrade;
using CustomControls;

using Talmerel.MainFrame.Properties;

namespace Talmerel.MainFrame
{
    public class MainForm : Form, IUpdateUIHelper
    {
        #region struce
        /// <summary>
        /// Model for one top-bar button: it holds the enable state, icon and text, and raises an
        /// event on each change so the form can update the matching ImageButton.
        /// </summary>
        protected class TopButton
        {
            /// <summary>
            /// Stored inverted so that the default false means a new button starts enabled.
            /// </summary>
            private bool _disabled = false;
            public void RaiseEvent()
            {
                // The handler is copied to a local before the null check, so an unsubscribe
                // between the check and the call cannot leave a null delegate to invoke.
                EventHandler handler = this.OnClick;
                if (handler != null)
                {
                    handler(this, null);
                }
            }
            public bool Enabled
            {
                get
                {
                    return !_disabled;
                }
                set
                {
                    // Raises EnableChanged only on a real change; setting Enabled = true on an
                    // already enabled button does nothing.
                    if (_disabled != (!value))
                    {
                        _disabled = !value;
                        EventHandler handler = this.EnableChanged;
                        if (Utility.IsNotNull(handler))
                        {
                            handler(this, null);
                        }
                    }
                }
            }
            private Image _icon = null;
            public Image Icon
            {
                get
                {
                    return _icon;
                }
                set
                {
                    // Unlike Text and Enabled, this setter raises IconChanged on every assignment,
                    // even when the same image is assigned again.
                    _icon = value;
                    EventHandler handler = this.IconChanged;
                    if (Utility.IsNotNull(handler))
                    {
                        handler(this, null);
                    }
                }
            }
            private string _text = null;
            public string Text
            {
                get
                {
                    return _text;
                }
                set
                {
                    // Strings compare by value here, so assigning equal text raises no event and
                    // causes no relayout.
                    if (_text != value)
                    {
                        _text = value;
                        EventHandler handler = this.TextChanged;
                        if (Utility.IsNotNull(handler))
                        {
                            handler(this, null);
                        }
                    }
                }
            }
            /// <summary>
            /// Raised through RaiseEvent when the ImageButton mirroring this model is clicked.
            /// </summary>
            public event EventHandler OnClick;
            public event EventHandler EnableChanged;
            public event EventHandler TextChanged;
            public event EventHandler IconChanged;
        }
        #endregion
        #region fields

        #region mainform

        /// <summary>
        /// Insets of the white client panel drawn in MainForm_Paint; painting reads only Left, Top
        /// and Bottom, because the panel's right side runs to the form edge.
        /// </summary>
        private Padding _clientPadding = new Padding(15, 70, 0, 15);
        /// <summary>
        /// Draw attributes for the logo; the Logo setter gives them a colour key taken from the
        /// image's top-left pixel.
        /// </summary>
        private ImageAttributes _logoImageAttr = new ImageAttributes();
        /// <summary>
        /// Top buttons in registration order; list positions are the indices stored in
        /// _topButtonIndexTable and the order used for relayout in topButton_TextChanged.
        /// </summary>
        private List<TopButton> _topButtons = new List<TopButton>();
        /// <summary>
        /// Maps each created ImageButton back to its model's index in _topButtons for click
        /// dispatch.
        /// </summary>
        private Dictionary<ImageButton, int> _topButtonIndexTable = new Dictionary<ImageButton, int>();
        /// <summary>
        /// Maps each model to its ImageButton so model changes can be pushed to the control.
        /// </summary>
        private Dictionary<TopButton, ImageButton> _topImageButtons = new Dictionary<TopButton, ImageButton>();
        /// <summary>
        /// X position for the next top button; it starts to the right of the back/forward buttons
        /// (x 15 to 75) and advances by button width plus 20.
        /// </summary>
        private int _topButtonLeft = 90;
        private IContainer components;
        private ImageButton ibtNext;
        private ImageButton ibtPre;
        private NotifyIcon notifyIcon;
        private System.Windows.Forms.Timer progressTimer;

        public MainForm()
        {
            // FrameCommon must be initialised first, because the constructor uses its
            // LanguageManager and registers itself there.
            if (!FrameCommon.IsInited)
            {
                throw new Exception("please init MainFrame first.");
            }
            FrameCommon.MainFrom = this;
            DoubleBuffered = true;
            // Painting is done entirely in MainForm_Paint, so these styles turn on user painting
            // with double buffering and a repaint on resize.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            AutoScaleMode = AutoScaleMode.None;
            // Padding marks the area that docked pages fill. With the default _clientPadding
            // (15,70,0,15) and a status height of 100, it becomes (35,80,20,125), which keeps
            // pages inside the white panel and above the status band.
            Padding = new Padding(_clientPadding.Left + 20, _clientPadding.Top + 10, 20, _clientPadding.Bottom + _statusViewHeight + 10);
            // The status text is drawn in the Paint handler, so any status change needs a repaint.
            _status.StatusChanged += delegate(object sender, EventArgs args)
            {
                this.Invalidate();
            };
            // The PageBrowser reports when going back or forward becomes possible or impossible;
            // these handlers mirror that onto ibtPre and ibtNext.
            _pageBrowser.OnGoBackChangeToDisable += delegate(object sender, EventArgs args)
            {
                ibtPre.Enabled = false;
            };
            _pageBrowser.OnGoBackChangeToEnable += delegate(object sender, EventArgs args)
            {
                ibtPre.Enabled = true;
            };
            _pageBrowser.OnGoForwardChangeToDisable += delegate(object sender, EventArgs args)
            {
                ibtNext.Enabled = false;
            };
            _pageBrowser.OnGoForwardChangeToEnable += delegate(object sender, EventArgs args)
            {
                ibtNext.Enabled = true;
            };
            // A language change updates the status text and then calls the OnLanguageChanged hook.
            FrameCommon.LanguageManager.LanguageChanged += new EventHandler(LanguageManager_LanguageChanged);
            HandleExceptions();
        }

        /// <summary>
        /// Builds the fixed controls. Two 30x30 navigation buttons sit at x 15 and 45 and start
        /// disabled until there is history. progressTimer is set to 200 ms but only runs once
        /// StartDownload starts it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.ibtNext = new CustomControls.ImageButton();
            this.ibtPre = new CustomControls.ImageButton();
            this.progressTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            this.notifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon.BalloonTipTitle = " ";
            this.notifyIcon.MouseMove += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseMove);
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
            // 
            // ibtNext
            // 
            this.ibtNext.BackColor = System.Drawing.Color.Transparent;
            this.ibtNext.ColorKey = System.Drawing.Color.Magenta;
            this.ibtNext.DisabledImage = Resources.ButtonDisableRight;
            this.ibtNext.Enabled = false;
            this.ibtNext.HoverImage = Resources.ButtonRight1;
            this.ibtNext.ImageDock = System.Windows.Forms.DockStyle.None;
            this.ibtNext.Location = new System.Drawing.Point(45, 6);
            this.ibtNext.Name = "ibtNext";
            this.ibtNext.NormalImage = Resources.ButtonRight;
            this.ibtNext.PushedImage = Resources.ButtonRight2;
            this.ibtNext.Size = new System.Drawing.Size(30, 30);
            this.ibtNext.TabIndex = 37;
            this.ibtNext.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ibtNext.TextVisible = false;
            this.ibtNext.UserImage = true;
            this.ibtNext.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ibtNext_MouseUp);
            // 
            // ibtPre
            // 
            this.ibtPre.BackColor = System.Drawing.Color.Transparent;
            this.ibtPre.ColorKey = System.Drawing.Color.Magenta;
            this.ibtPre.DisabledImage = Resources.ButtonDisableLeft;
            this.ibtPre.Enabled = false;
            this.ibtPre.HoverImage = Resources.ButtonLeft1;
            this.ibtPre.ImageDock = System.Windows.Forms.DockStyle.None;
            this.ibtPre.Location = new System.Drawing.Point(15, 6);
            this.ibtPre.Name = "ibtPre";
            this.ibtPre.NormalImage = Resources.ButtonLeft;
            this.ibtPre.PushedImage = Resources.ButtonLeft2;
            this.ibtPre.Size = new System.Drawing.Size(30, 30);
            this.ibtPre.TabIndex = 36;
            this.ibtPre.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ibtPre.TextVisible = false;
            this.ibtPre.UserImage = true;
            this.ibtPre.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ibtPre_MouseUp);
            // 
            // progressTimer
            // 
            this.progressTimer.Interval = 200;
            this.progressTimer.Tick += new System.EventHandler(this._progressTimer_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(792, 566);
            this.Controls.Add(this.ibtNext);
            this.Controls.Add(this.ibtPre);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "MainForm";
            this.Text = "MainForm";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MainForm_Paint);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// An empty or missing "textStatus" entry leaves the status text as it was, but subclasses
        /// still get OnLanguageChanged.
        /// </summary>
        void LanguageManager_LanguageChanged(object sender, EventArgs e)
        {
            string text = FrameCommon.LanguageManager["textStatus"];
            if (!string.IsNullOrEmpty(text))
            {
                _status.SetStatusText(text);
                this.Invalidate();
            }
            this.OnLanguageChanged(FrameCommon.LanguageManager.CurrentLanguage);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Mono's NotifyIcon(IContainer) does not add itself to the container.
                notifyIcon.Dispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region global exception handling
        /// <summary>
        /// Both app-wide handlers route unhandled exceptions to this form's error window.
        /// </summary>
        private void HandleExceptions()
        {
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }
        /// <summary>
        /// Out-of-memory gets only a plain message box. Any other exception is logged and then
        /// shown in an FrmException owned by this form, prefixed with the product name and the
        /// entry assembly's version.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is OutOfMemoryException)
            {
                MessageBox.Show("System is running low on memory, please close some programs or expend memory usage to disk.");
            }
            else
            {
                // Each occurrence of the "Talmerel." namespace prefix in the exception text is
                // replaced by another prefix before logging and display.
                string text = e.ExceptionObject.ToString().Replace("Talmerel.", "BrasaTor.");
                Utility.WriteLog("Domain.UnhandledException: " + text);
                FrmException exform = new FrmException();
                exform.SetExceptionText(Application.ProductName + ", " + Assembly.GetEntryAssembly().GetName().Version.ToString() + ", Domain.UnhandledException: " + text);
                exform.Show(this);
            }
        }

        /// <summary>
        /// Same handling as CurrentDomain_UnhandledException, for exceptions raised on the UI
        /// thread through Application.ThreadException.
        /// </summary>
        private void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            if (e.Exception is OutOfMemoryException)
            {
                MessageBox.Show("System is running low on memory, please close some programs or expend memory usage to disk.");
            }
            else
            {
                string text = e.Exception.ToString().Replace("Talmerel.", "BrasaTor.");
                Utility.WriteLog("Application.ThreadException: " + text);
                FrmException exform = new FrmException();
                exform.SetExceptionText(Application.ProductName + ", " + Assembly.GetEntryAssembly().GetName().Version.ToString() + ", Application.ThreadException: " + text);
                exform.Show(this);
            }
        }
        #endregion

        /// <summary>
        /// Layers are painted in order: gradient background, white panel, logo, then status text,
        /// each over the one before.
        /// </summary>
        private void MainForm_Paint(object sender, PaintEventArgs e)
        {
            // A zero-sized client area, as when minimised, is skipped because a
            // LinearGradientBrush cannot be built on an empty rectangle.
            if ((ClientSize.Width <= 0) || (ClientSize.Height <= 0))
            {
                return;
            }
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            using (LinearGradientBrush lgb = new LinearGradientBrush(new Rectangle(new Point(0, 0), this.ClientSize), _backColor1, _backColor2, LinearGradientMode.ForwardDiagonal))
            {
                g.FillRectangle(lgb, new Rectangle(new Point(0, 0), this.ClientSize));
            }
            // Panel outline with 10-pixel rounded corners on the left (20x20 arcs) and square
            // corners at the right form edge. For a 792x566 client and the default padding, it
            // spans x 15 to 792 and y 70 to 551.
            using (GraphicsPath gpath = new GraphicsPath())
            {
                gpath.AddArc(_clientPadding.Left, _clientPadding.Top, 20, 20, 180, 90);
                gpath.AddLine(_clientPadding.Left + 10, _clientPadding.Top, ClientSize.Width, _clientPadding.Top);
                gpath.AddLine(ClientSize.Width, _clientPadding.Top, ClientSize.Width, ClientSize.Height - _clientPadding.Bottom);
                gpath.AddLine(ClientSize.Width, ClientSize.Height - _clientPadding.Bottom, _clientPadding.Left + 10, ClientSize.Height - _clientPadding.Bottom);
                gpath.AddArc(_clientPadding.Left, ClientSize.Height - _clientPadding.Bottom - 20, 20, 20, 90, 90);
                gpath.AddLine(_clientPadding.Left, ClientSize.Height - _clientPadding.Bottom - 10, _clientPadding.Left, _clientPadding.Top + 10);
                g.FillPath(Brushes.White, gpath);
            }
            // The logo is drawn only when set and given a positive size, at _logoRight from the
            // right edge and _logoTop from the top. The source rectangle uses _logo's size for
            // both images because the disabled copy has the same dimensions.
            if ((_logo != null) && (_logoSize.Width > 0) && (_logoSize.Height > 0))
            {
                if (_frameEnabled)
                {
                    g.DrawImage(_logo, new Rectangle(ClientSize.Width - _logoRight - _logoSize.Width, _logoTop, _logoSize.Width, _logoSize.Height), 0, 0, _logo.Width, _logo.Height, GraphicsUnit.Pixel, _logoImageAttr);
                }
                else
                {
                    // While the frame is disabled, the grey copy built in the Logo setter is drawn
                    // instead.
                    g.DrawImage(_disabledLogo, new Rectangle(ClientSize.Width - _logoRight - _logoSize.Width, _logoTop, _logoSize.Width, _logoSize.Height), 0, 0, _logo.Width, _logo.Height, GraphicsUnit.Pixel, _logoImageAttr);
                }
            }
            if (_showStatus)
            {
                // The status band is 100 pixels high and ends 10 pixels above the panel bottom,
                // inset 20 pixels from the panel's left and 20 from the form's right edge.
                _status.Update(g, _clientPadding.Left + 20, ClientSize.Height - _clientPadding.Bottom - 110, ClientSize.Width - _clientPadding.Left - 40, 100, this.Font);
            }
        }

        /// <summary>
        /// Creates an ImageButton at y 9 and x _topButtonLeft, sized to its content, and moves
        /// _topButtonLeft to 20 pixels past its right edge. For example, a first button 60 wide
        /// sits at x 90 and the next one goes at 170.
        /// </summary>
        protected void AddTopButton(TopButton topButton)
        {
            ImageButton newbutton = new ImageButton();
            newbutton.ColorKey = Color.Magenta;
            newbutton.UserImage = false;
            newbutton.ForeColor = Color.White;
            newbutton.BackColor = Color.Transparent;
            newbutton.NormalImage = topButton.Icon;
            newbutton.ImageDock = DockStyle.Left;
            newbutton.Text = topButton.Text;
            newbutton.Font = this.Font;
            newbutton.TextVisible = true;
            newbutton.Top = 9;
            newbutton.Left = _topButtonLeft;
            newbutton.SetPerfectSize();
            // Clicks go through ImageButton_Click, which finds the model by index and raises its
            // OnClick.
            newbutton.Click+=new EventHandler(ImageButton_Click);
            newbutton.Enabled = topButton.Enabled;
            this.Controls.Add(newbutton);

            // From here on, the model's changes drive the control; the control never writes back
            // to the model.
            topButton.EnableChanged+=new EventHandler(topButton_EnableChanged);
            topButton.TextChanged += new EventHandler(topButton_TextChanged);
            topButton.IconChanged +=new EventHandler(topButton_IconChanged);

            _topButtons.Add(topButton);
            // The index is the model's position in _topButtons, which is its last element at this
            // point.
            _topButtonIndexTable[newbutton] = _topButtons.Count - 1;
            _topImageButtons[topButton] = newbutton;

            _topButtonLeft = newbutton.Left + newbutton.Width + 20;
        }

        /// <summary>
        /// The sender must be a registered TopButton; the dictionary lookup assumes it.
        /// </summary>
        void topButton_IconChanged(object sender, EventArgs e)
        {
            TopButton topButton = sender as TopButton;
            _topImageButtons[topButton].NormalImage = topButton.Icon;
        }

        /// <summary>
        /// New text can change the button's width, so this button and every later one are re-laid
        /// out at a running x. Each is resized and the next starts 20 pixels past its right edge.
        /// Earlier buttons do not move, and _topButtonLeft ends at the next free slot.
        /// </summary>
        void topButton_TextChanged(object sender, EventArgs e)
        {
            TopButton topButton = sender as TopButton;
            _topImageButtons[topButton].Text = topButton.Text;
            _topButtonLeft = _topImageButtons[topButton].Left;
            for (int i = _topButtons.IndexOf(topButton); i < _topButtons.Count; i++)
            {
                _topImageButtons[_topButtons[i]].Left = _topButtonLeft;
                _topImageButtons[_topButtons[i]].SetPerfectSize();
                _topButtonLeft = _topImageButtons[_topButtons[i]].Left + _topImageButtons[_topButtons[i]].Width + 20;
            }
        }

        void topButton_EnableChanged(object sender, EventArgs e)
        {
            TopButton topButton = sender as TopButton;
            _topImageButtons[topButton].Enabled = topButton.Enabled;
        }

        /// <summary>
        /// Clicks from controls not in the table are ignored.
        /// </summary>
        private void ImageButton_Click(object sender, EventArgs e)
        {
            if (_topButtonIndexTable.ContainsKey(sender as ImageButton))
            {
                int index = _topButtonIndexTable[sender as ImageButton];
                _topButtons[index].RaiseEvent();
            }

        }

        /// <summary>
        /// Returns Point.Empty for a model that was never added.
        /// </summary>
        protected Point GetTopButtonLocation(TopButton topButton)
        {
            return _topImageButtons.ContainsKey(topButton) ? _topImageButtons[topButton].Location : Point.Empty;
        }

        #region client region

        [Category("Layout")]
        [Description("Specifies the spaces of client region")]
        protected Padding ClientPadding
        {
            get
            {
                return _clientPadding;
            }
            // Recomputes Padding so that docked pages follow the new panel insets, reserving the
            // status band only when the status is shown.
            set
            {
                _clientPadding = value;
                if (_showStatus)
                {
                    this.Padding = new Padding(_clientPadding.Left + 20, _clientPadding.Top + 10, 20, _clientPadding.Bottom + _statusViewHeight + 10);
                }
                else
                {
                    this.Padding = new Padding(_clientPadding.Left + 20, _clientPadding.Top + 10, 20, _clientPadding.Bottom + 10);
                }
                this.Invalidate();
            }
        }
        #endregion
        #region logo
        private Image _logo = null;
        private Image _disabledLogo = null;
        private int _logoRight = 0;
        private int _logoTop = 0;
        private Size _logoSize;


        /// <summary>
        /// The setter takes the top-left pixel colour as the transparency key (Color.Transparent if
        /// the bitmap or pixel can't be read), applies it to _logoImageAttr, and builds
        /// _disabledLogo as a greyscale copy. Assigning null clears _logo and leaves _disabledLogo
        /// as it was; painting checks _logo first.
        /// </summary>
        [Category("Logo")]
        [Description("Logo of the form.")]
        protected Image Logo
        {
            get
            {
                return _logo;
            }
            set
            {
                _logo = value;
                if (value != null)
                {
                    Color color;
                    try
                    {
                        // A temporary Bitmap copy is made so the pixel can be read from any Image
                        // type.
                        using (Bitmap bmpTemp = new Bitmap(value))
                        {
                            try
                            {
                                color = bmpTemp.GetPixel(0, 0); ;
                            }
                            catch
                            {
                                color = Color.Transparent;
                            }
                        }
                    }
                    catch
                    {
                        color = Color.Transparent;
                    }
                    // Giving the same colour as low and high key makes exactly that colour
                    // transparent when the logo is drawn.
                    _logoImageAttr.SetColorKey(color, color);
                    using (Bitmap bmpTemp = new Bitmap(_logo))
                    {
                        int width = bmpTemp.Width;
                        int height = bmpTemp.Height;
                        // Locking as 32bpp ARGB gives 4 bytes per pixel in B, G, R, A order, with
                        // rows Stride bytes apart, which the index arithmetic below relies on.
                        BitmapData bdTemp = bmpTemp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        byte[] bytes = new byte[bdTemp.Stride * height];
                        Marshal.Copy(bdTemp.Scan0, bytes, 0, bytes.Length);
                        byte cA = color.A, cR = color.R, cG = color.G, cB = color.B;
                        for (int i = 0; i < height; i++)
                        {
                            for (int j = 0; j < width; j++)
                            {
                                //灰度化 
                                if ((bytes[i * bdTemp.Stride + j * 4 + 3] == cA) && (bytes[i * bdTemp.Stride + j * 4 + 2] == cR) && (bytes[i * bdTemp.Stride + j * 4 + 1] == cG) && (bytes[i * bdTemp.Stride + j * 4] == cB))
                                {
                                    // Pixels matching the key in all four channels are left as
                                    // they are, so they stay transparent under the colour key in
                                    // the grey image too.
                                    continue;
                                }
                                // Grey = 0.299R + 0.587G + 0.114B, written to B, G and R with
                                // alpha kept. For example, R 200, G 100, B 50 gives 59.8 + 58.7 +
                                // 5.7 = 124.2, which truncates to 124.
                                bytes[i * bdTemp.Stride + j * 4] = bytes[i * bdTemp.Stride + j * 4 + 1] = bytes[i * bdTemp.Stride + j * 4 + 2] = (byte)(0.299 * bytes[i * bdTemp.Stride + j * 4 + 2] + 0.587 * bytes[i * bdTemp.Stride + j * 4 + 1] + 0.114 * bytes[i * bdTemp.Stride + j * 4]);
                            }
                        }
                        // The bytes go to unmanaged memory because a Bitmap built from a Scan0
                        // pointer uses that memory directly rather than copying it, and bmpTemp is
                        // disposed when the using block ends.
                        IntPtr pscan0 = System.Runtime.InteropServices.Marshal.AllocHGlobal(bytes.Length);
                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, pscan0, bytes.Length);
                        _disabledLogo = new Bitmap(width, height, bdTemp.Stride, System.Drawing.Imaging.PixelFormat.Format32bppArgb, pscan0);
                    }

                }
                this.Invalidate();
            }
        }

        [Category("Logo")]
        [Description("Distance from logo's upper-right corner to the form's right.")]
        protected int LogoRight
        {
            get
            {
                return _logoRight;
            }
            // Logo position and size are read only in Paint, so these setters just store the value
            // and repaint.
            set
            {
                _logoRight = value;
                this.Invalidate();
            }
        }

        [Category("Logo")]
        [Description("Distance form logo's top to the form's top.")]
        protected int LogoTop
        {
            get
            {
                return _logoTop;
            }
            set
            {
                _logoTop = value;
                this.Invalidate();
            }
        }

        [Category("Logo")]
        [Description("Size of logo")]
        protected Size LogoSize
        {
            get
            {
                return _logoSize;
            }
            set
            {
                _logoSize = value;
                this.Invalidate();
            }
        }
        #endregion
        #endregion
        #region status
        /// <summary>
        /// Status lines shown in the bottom band; the RVStatusViewPaint instance draws them when
        /// Paint calls Update.
        /// </summary>
        private StatusCollection _status = new StatusCollection(new RVStatusViewPaint());

        private bool _showStatus = true;
        private int _statusViewHeight = 100;

        public StatusCollection Status
        {
            get
            {
                return _status;
            }
        }

        public bool ShowStatus
        {
            get
            {
                return _showStatus;
            }
            // Hiding the status gives pages a tighter inset and no status band. With the default
            // padding that is (25,72,10,17), against (35,80,20,125) when shown.
            set
            {
                if (_showStatus != value)
                {
                    _showStatus = value;
                    if (value)
                    {
                        this.Padding = new Padding(_clientPadding.Left + 20, _clientPadding.Top + 10, 20, _clientPadding.Bottom + _statusViewHeight + 10);
                    }
                    else
                    {
                        this.Padding = new Padding(_clientPadding.Left + 10, _clientPadding.Top + 2, 10, _clientPadding.Bottom + 2);
                    }
                    this.Invalidate();
                }
            }
        }

        protected int StatusViewHeight
        {
            get
            {
                return _statusViewHeight;
            }
            // Changes only the bottom space reserved in Padding, and only when the value actually
            // differs.
            set
            {
                if (_statusViewHeight != value)
                {
                    _statusViewHeight = value;
                    if (_showStatus)
                    {
                        this.Padding = new Padding(_clientPadding.Left + 20, _clientPadding.Top + 10, 20, _clientPadding.Bottom + _statusViewHeight + 10);
                    }
                    else
                    {
                        this.Padding = new Padding(_clientPadding.Left + 20, _clientPadding.Top + 10, 20, _clientPadding.Bottom + 10);
                    }
                    this.Invalidate();
                }
            }
        }
        #endregion
        #region pages
        /// <summary>
        /// Owns page registration, navigation history and the current page.
        /// </summary>
        private PageBrowser _pageBrowser = new PageBrowser();

        protected void AddPage(PageBase page)
        {
            this.AddPage(page, true);
        }

        /// <summary>
        /// A null page throws ArgumentException. With addControl false, the page is registered for
        /// navigation but not added as a child, so the caller places it. Added pages start hidden
        /// and fill the Padding area, and RaiseInitEvent runs only after the browser knows the
        /// page.
        /// </summary>
        protected void AddPage(PageBase page, bool addControl)
        {
            if (Utility.IsNotNull(page))
            {
                page.SetMotherForm(this);
                if (addControl)
                {
                    page.Location = new Point(this.Padding.Left, this.Padding.Top);
                    page.Dock = DockStyle.Fill;
                    page.Visible = false;
                    this.Controls.Add(page);
                }
                _pageBrowser.AddPage(page);
                page.RaiseInitEvent();
            }
            else
            {
                throw new ArgumentException("page can not be null.");
            }
        }

        /// <summary>
        /// Makes the named page visible, with its before-show and shown events around it, before
        /// the browser records it as home.
        /// </summary>
        protected void SetHomePage(string pageName)
        {
            _pageBrowser[pageName].RaiseBeforShowEvent();
            _pageBrowser[pageName].Visible = true;
            _pageBrowser[pageName].RaiseShownEvent();
            _pageBrowser.SetHomePage(pageName);
        }

        public void Goto(string pageName)
        {
            _pageBrowser.Goto(pageName);
        }
        public void GoBack()
        {
            _pageBrowser.GoBack();
        }

        public void GoForward()
        {
            _pageBrowser.GoForward();
        }

        public void ClearPageLog()
        {
            _pageBrowser.ClearLog();
        }

        public bool ContainsPage(string pageName)
        {
            return _pageBrowser.ContainsPage(pageName);
        }

        /// <summary>
        /// Handled on MouseUp, so releasing any mouse button over the button navigates.
        /// </summary>
        private void ibtPre_MouseUp(object sender, MouseEventArgs e)
        {
            _pageBrowser.GoBack();
        }

        private void ibtNext_MouseUp(object sender, MouseEventArgs e)
        {
            _pageBrowser.GoForward();
        }

        #endregion
        #region color
        /// <summary>
        /// Default gradient from the top-left colour to the bottom-right colour used in
        /// MainForm_Paint.
        /// </summary>
        private Color _backColor1 = Color.FromArgb(2, 104, 204);
        private Color _backColor2 = Color.FromArgb(95, 196, 253);

        private bool _frameEnabled = true;

        [Category("Background")]
        [Description("background color 1")]
        protected Color BackColor1
        {
            get
            {
                return _backColor1;
            }
            set
            {
                _backColor1 = value;
                this.Invalidate();
            }
        }

        [Category("Background")]
        [Description("background color 2")]
        protected Color BackColor2
        {
            get
            {
                return _backColor2;
            }
            set
            {
                _backColor2 = value;
                this.Invalidate();
            }
        }
        public bool FrameEnabled
        {
            get
            {
                return _frameEnabled;
            }
            // Disabling stores the current enable states in _memo and then turns off both
            // navigation buttons and every top button. Enabling restores that snapshot. The
            // repaint switches between the normal and grey logo.
            set
            {
                if (_frameEnabled != value)
                {
                    _frameEnabled = value;
                    if (_frameEnabled)
                    {
                        EnableMemo = _memo;
                    }
                    else
                    {
                        _memo = EnableMemo;
                        this.Invoke(new ThreadStart(
                            delegate
                            {
                                ibtNext.Enabled = false;
                                ibtPre.Enabled = false;
                                for (int i = 0; i < _topButtons.Count; i++)
                                {
                                    _topButtons[i].Enabled = false;
                                }
                            }
                        ));
                    }
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Snapshot of the enable state of the navigation buttons and each top button, by index.
        /// </summary>
        private struct EnableStatusMemo
        {
            List<bool> _topbuttons;

            private bool _ibtpre;
            private bool _ibtnext;

            public EnableStatusMemo(bool ibtpre, bool ibtnext, bool[] topButtons)
            {
                _ibtpre = ibtpre;
                _ibtnext = ibtnext;
                // The array is copied into a list, and TopButtonsEnabled hands back a new array
                // each time, so callers can't change the stored snapshot.
                _topbuttons = new List<bool>(topButtons);
            }

            public bool PreButtonEnabled
            {
                get
                {
                    return _ibtpre;
                }
            }

            public bool NextButtonEnabled
            {
                get
                {
                    return _ibtnext;
                }
            }

            public bool[] TopButtonsEnabled
            {
                get
                {
                    return _topbuttons.ToArray();
                }
            }
        }

        /// <summary>
        /// Snapshot taken when FrameEnabled was last set to false.
        /// </summary>
        EnableStatusMemo _memo;

        private EnableStatusMemo EnableMemo
        {
            // Reads the states on the UI thread through Invoke, which blocks until the delegate
            // has run, so the locals are filled before the memo is built.
            get
            {
                bool[] topbuttons = null;
                bool ibtpre = false;
                bool ibtnext = false;
                this.Invoke(new ThreadStart(
                    delegate
                    {
                        topbuttons = new bool[_topButtons.Count];
                        for (int i = 0; i < topbuttons.Length; i++)
                        {
                            topbuttons[i] = _topButtons[i].Enabled;
                        }
                        ibtpre = ibtPre.Enabled;
                        ibtnext = ibtNext.Enabled;
                    }
                ));
                return new EnableStatusMemo(ibtpre, ibtnext, topbuttons);
            }
            // Restores by index: top buttons added after the snapshot keep their current state,
            // and extra snapshot entries are ignored.
            set
            {
                this.Invoke(new ThreadStart(
                    delegate
                    {
                        ibtPre.Enabled = value.PreButtonEnabled;
                        ibtNext.Enabled = value.NextButtonEnabled;
                        bool[] buttons = value.TopButtonsEnabled;
                        if (Utility.IsNotNull(buttons))
                        {
                            for (int i = 0; i < _topButtons.Count; i++)
                            {
                                if (i < buttons.Length)
                                {
                                    _topButtons[i].Enabled = buttons[i];
                                }
                            }
                        }
                    }
                ));
            }
        }
        #endregion

        public PageBase this[string pageName]
        {
            get
            {
                return _pageBrowser[pageName];
            }
        }

        public string CurrentPageName
        {
            get
            {
                return _pageBrowser.CurrentPageName;
            }
        }

        public string PreviousPageName
        {
            get
            {
                return _pageBrowser.PreviousPageName;
            }
        }
        #endregion

        #region method

        /// <summary>
        /// Hook for subclasses, called after the status text is updated on a language change.
        /// </summary>
        protected virtual void OnLanguageChanged(string currentLanguage)
        {
        }
        #endregion

        #region update
        #region fields
        /// <summary>
        /// All three stay null until InitUpdateUtility; the public update methods do nothing while
        /// any of them is null.
        /// </summary>
        private UpdateUtility _updateUtility = null;
        private IDownloader _downloader = null;
        private FrmUpgrade _updaterForm = null;

        #endregion
        #region methods

        /// <summary>
        /// The tray icon takes the form's title and icon once the form is loaded.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            notifyIcon.BalloonTipTitle = this.Text;
            notifyIcon.Icon = this.Icon;
        }

        /// <summary>
        /// May be called once; a second call throws. A directory separator is appended to savePath
        /// before it is passed on.
        /// </summary>
        public void InitUpdateUtility(int id, string version, string savePath, IDownloader downloader, IVersionChecker checker)
        {
            if (Utility.IsNotNull(_updateUtility))
            {
                throw new Exception("Update utility already exists.");
            }
            _updateUtility = new UpdateUtility(id, version, savePath + Path.DirectorySeparatorChar, this, downloader, checker);

            _downloader = downloader;
            _updaterForm = new FrmUpgrade();
            _updaterForm.Icon = this.Icon;
            _updaterForm.OnPauseClick += new EventHandler(_updaterform_OnPauseClick);
            _updaterForm.OnStartClick += new EventHandler(_updaterform_OnStartClick);
            _updaterForm.OnInstallClick += new EventHandler(_updaterform_OnInstallClick);

            _updateUtility.OnAppCloseRequest += new EventHandler(_updateutility_OnAppCloseRequest);
        }

        void _updateutility_OnAppCloseRequest(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Texts used by the update flow; they stay empty until SetTextForUpdateUtility runs after
        /// InitUpdateUtility.
        /// </summary>
        string _downloadStart = string.Empty;
        string _downloadStop = string.Empty;
        string _msgDownload = string.Empty;
        string _msgCheck = string.Empty;
        string _msgCheckFailed = string.Empty;
        string _msgFinish = string.Empty;

        /// <summary>
        /// Ignored without effect if called before InitUpdateUtility.
        /// </summary>
        public void SetTextForUpdateUtility(string startDownload, string stopDownload, string buttonPause, string buttonStart, string buttonInstall, string product, string downloading, string checking, string checkFailed, string finish)
        {
            if (Utility.IsNotNull(_updateUtility) && Utility.IsNotNull(_downloader) && Utility.IsNotNull(_updaterForm))
            {
                _updaterForm.SetText(buttonPause, buttonStart, buttonInstall, product);
                _msgDownload = downloading;
                _msgCheck = checking;
                _msgCheckFailed = checkFailed;
                _msgFinish = finish;
                _downloadStart = startDownload;
                _downloadStop = stopDownload;
            }
        }

        public void StartUpdateChecking()
        {
            if (Utility.IsNotNull(_updateUtility) && Utility.IsNotNull(_downloader) && Utility.IsNotNull(_updaterForm))
            {
                _updateUtility.Start();
            }
        }

        public void StopUpdateChecking()
        {
            if (Utility.IsNotNull(_updateUtility) && Utility.IsNotNull(_downloader) && Utility.IsNotNull(_updaterForm))
            {
                _updateUtility.Stop();
            }
        }

        /// <summary>
        /// The timer is stopped while the tick runs and restarted only while work remains. At 100
        /// percent the download is verified: success finishes the flow with a 3-second balloon, and
        /// failure restarts the download and polling.
        /// </summary>
        private void _progressTimer_Tick(object sender, EventArgs e)
        {
            progressTimer.Stop();
            float progress = _downloader.Progress;
            _updaterForm.SetProgress(progress);
            if (progress >= 100)
            {
                _updaterForm.SetMessage(_msgCheck);
                if (_downloader.Verify())
                {
                    _updaterForm.SetMessage(_msgFinish);
                    _updaterForm.DownloadFinish();
                    notifyIcon.BalloonTipText = _downloadStop;
                    notifyIcon.ShowBalloonTip(3000);
                }
                else
                {
                    _updaterForm.SetMessage(_msgCheckFailed);
                    _downloader.Start();
                    progressTimer.Start();
                }
            }
            else
            {
                progressTimer.Start();
            }
        }

        /// <summary>
        /// Clicking the tray icon shows the updater window owned by this form, or restores it if it
        /// was minimised.
        /// </summary>
        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (!_updaterForm.Visible)
            {
                _updaterForm.Show(this);
            }
            _updaterForm.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// While the updater window is hidden, hovering over the tray icon repeats the last balloon
        /// text.
        /// </summary>
        private void notifyIcon_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_updaterForm.Visible)
            {
                notifyIcon.ShowBalloonTip(3000);
            }
        }

        /// <summary>
        /// The updater window is hidden before the update utility installs; that utility can ask
        /// the app to close through OnAppCloseRequest.
        /// </summary>
        void _updaterform_OnInstallClick(object sender, EventArgs e)
        {
            _updaterForm.Hide();
            _updateUtility.Install();
        }

        void _updaterform_OnStartClick(object sender, EventArgs e)
        {
            _downloader.Continue();
        }

        void _updaterform_OnPauseClick(object sender, EventArgs e)
        {
            _downloader.Pause();
        }

        #region IUpdateUIHelper 成员

        /// <summary>
        /// The IUpdateUIHelper methods marshal onto the UI thread with Invoke, because the updater
        /// form, the timer and the tray icon are UI objects.
        /// </summary>
        public void SetVersionInfo(Common.Upgrade.VersionInformation version)
        {
            this.Invoke(new MethodInvoker(delegate()
            {
                _updaterForm.SetProductName(version.Name);
            }
            ));
        }

        /// <summary>
        /// Shows the tray icon, announces the download, then starts the downloader and the progress
        /// polling that _progressTimer_Tick carries on.
        /// </summary>
        public void StartDownload()
        {
            this.Invoke(new MethodInvoker(delegate()
                        {
                            notifyIcon.Visible = true;
                            notifyIcon.BalloonTipText = _downloadStart;
                            notifyIcon.ShowBalloonTip(3000);

                            _updaterForm.SetMessage(_msgDownload);
                            _updaterForm.DownloadStart();

                            _downloader.Start();
                            progressTimer.Start();
                        }
            ));
        }

        /// <summary>
        /// While polling is running, this does nothing and leaves completion to
        /// _progressTimer_Tick; otherwise it marks the download complete directly.
        /// </summary>
        public void Finish()
        {
            this.Invoke(new MethodInvoker(delegate()
                        {
                            if (progressTimer.Enabled)
                            {
                                return;
                            }
                            _updaterForm.SetProgress(100);
                            _updaterForm.SetMessage(_msgFinish);
                            _updaterForm.DownloadFinish();

                            notifyIcon.Visible = true;
                            notifyIcon.BalloonTipText = _downloadStop;
                            notifyIcon.ShowBalloonTip(3000);
                        }
            ));
        }
        #endregion
        #endregion
        #endregion
    }
}
