/*
 * Shows a borderless custom message box. SetShow measures the caption and text, fits the window
 * between its minimum and maximum size, paints a background bitmap, cuts the window shape from
 * that bitmap and lays out the requested buttons. SetBackgroundImage must run before SetRegion,
 * because the region is traced from the magenta-keyed pixels of the shared _background bitmap. On
 * load the form centers itself, may animate in, and beeps with a type chosen by the icon. Each
 * button handler stores a DialogResult and disposes the form.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace CustomControls
{
    /// <summary>
    /// Borderless form whose outline comes from Region and whose appearance comes from a bitmap
    /// rebuilt on each SetShow call.
    /// </summary>
    class FrmMessageBox : System.Windows.Forms.Form
    {
        private const uint MB_OK = 0;    //OK button only
        private const uint MB_ICONQUESTION = 20;   //Question-mark icon
        private const uint MB_ICONEXCLAMATION = 30; //Exclamation-point icon
        /// <summary>
        /// Windows hit-test message and two of its result codes, used by WndProc to make the
        /// background draggable.
        /// </summary>
        private const int WM_NCHITTEST = 0x0084;
        private const int HTCLIENT = 1;
        private const int HTCAPTION = 2;

        /// <summary>
        /// Filled in by SetBackgroundImage from the icon and passed to MessageBeep on load; it
        /// stays 0 (MB_OK) when the icon matches no case there.
        /// </summary>
        private uint _beep_type;
        /// <summary>
        /// Static, so one assignment affects every box shown afterwards; null means the logo from
        /// the resources is drawn instead.
        /// </summary>
        internal static System.Drawing.Image Logo = null;
        /// <summary>
        /// Static button captions copied onto the buttons by SetButtons on each SetShow, so they
        /// can be changed for all later boxes; the ampersand sets the keyboard access key.
        /// </summary>
        internal static string TextOK = "&OK";
        internal static string TextCancel = "&Cancel";
        internal static string TextYes = "&Yes";
        internal static string TextNo = "&No";
        internal static string TextAbort = "&Abort";
        internal static string TextRetry = "&Retry";
        internal static string TextIgnore = "&Ignore";
        /// <summary>
        /// Written by SetBackgroundImage and read pixel by pixel in SetRegion, so it always has the
        /// current width and height.
        /// </summary>
        private System.Drawing.Bitmap _background;
        private readonly System.Drawing.Font _textFont = new System.Drawing.Font("Arial", 9);
        private readonly System.Drawing.Font _captionFont = new System.Drawing.Font("Arial", 10, FontStyle.Bold);
        private readonly System.Drawing.Brush _captionBrush = new SolidBrush(Color.FromArgb(43, 139, 245));
        private readonly System.Drawing.Brush _textBrush = new SolidBrush(Color.Black);
        /// <summary>
        /// Checked once here; when false, the form opens without the AnimateWindow effect.
        /// </summary>
        private bool _supportsLayered;

        public FrmMessageBox()
        {
            this.InitializeComponent();
            _supportsLayered = OSFeature.Feature.GetVersionPresent(OSFeature.LayeredWindows) != null;
        }

        /// <summary>
        /// For WM_NCHITTEST, the default result is computed first, and a client-area answer is
        /// rewritten as caption. Windows then lets the user drag the borderless form by any bare
        /// background pixel. Buttons are separate child windows, so clicks on them still work.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_NCHITTEST)
            {
                base.DefWndProc(ref m);
                if (m.Result.ToInt32() == HTCLIENT)
                    m.Result = new System.IntPtr(HTCAPTION);
                else
                    base.WndProc(ref m);
            }
            else base.WndProc(ref m);
        }

        /// <summary>
        /// Example: a measured caption of 120x16 and text of 200x30 give width 200+90=290, which is
        /// raised to the minimum 350, and height 16+30+65=111, which is raised to 135. The width
        /// limit of MaximumSize.Width-85 (555 with the 640 maximum) makes long text wrap before
        /// measuring. The 90 and 65 margins leave room for the icon column and the button row.
        /// </summary>
        public void SetShow(string caption, string text, MyMessageBoxIcon icon, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            float captionWidth = System.Windows.Forms.TextRenderer.MeasureText(caption, _captionFont,
                new System.Drawing.Size(MaximumSize.Width - 85, MaximumSize.Height)).Width;
            float captionHeight = System.Windows.Forms.TextRenderer.MeasureText(caption, _captionFont,
                new System.Drawing.Size(this.MaximumSize.Width - 85, this.MaximumSize.Height)).Height;
            float textWidth = System.Windows.Forms.TextRenderer.MeasureText(text, _textFont,
                new System.Drawing.Size(this.MaximumSize.Width - 85, this.MaximumSize.Height)).Width;
            float textHeight = System.Windows.Forms.TextRenderer.MeasureText(text, _textFont,
                new System.Drawing.Size(this.MaximumSize.Width - 85, this.MaximumSize.Height)).Height;
            int width = (int)(Math.Max(captionWidth, textWidth)) + 90;
            int height = (int)(captionHeight + textHeight) + 65;
            if (width > this.MaximumSize.Width) width = this.MaximumSize.Width;
            else if (width < this.MinimumSize.Width) width = this.MinimumSize.Width;
            if (height > this.MaximumSize.Height) height = this.MaximumSize.Height;
            else if (height < this.MinimumSize.Height) height = this.MinimumSize.Height;
            // Must come first, because SetRegion reads the bitmap made here; SetButtons then uses
            // the same final width and height.
            SetBackgroundImage(caption, text, icon, captionHeight, width, height);
            SetRegion(width, height);
            SetButtons(buttons, defaultButton, width, height);
        }

        /// <summary>
        /// Each button is 75x23 with a 78-pixel step, so 3 pixels separate neighbours, and the row
        /// sits 3 pixels above the bottom edge. The default button is chosen through tab order: the
        /// one with TabIndex 1 gets first focus. An undefined defaultButton acts like Button1.
        /// </summary>
        private void SetButtons(MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, int width, int height)
        {
            btOK.Text = TextOK;
            btCancel.Text = TextCancel;
            btAbort.Text = TextAbort;
            btIgnore.Text = TextIgnore;
            btNo.Text = TextNo;
            btYes.Text = TextYes;
            btRetry.Text = TextRetry;

            // For a two-button set, Button3 gives the same order as Button2. The close image
            // button is shown only for sets that have a cancel-like choice: OKCancel, RetryCancel
            // and YesNoCancel.
            switch (buttons)
            {
                case MessageBoxButtons.AbortRetryIgnore:
                    // Three buttons span 237 pixels when centred, so with the minimum width 350
                    // Abort starts at 56, Retry at 134 and Ignore at 212.
                    btAbort.SetBounds((width - 237) / 2, height - 26, 75, 23);
                    btRetry.SetBounds(btAbort.Left + 78, height - 26, 75, 23);
                    btIgnore.SetBounds(btRetry.Left + 78, height - 26, 75, 23);
                    btAbort.Show();
                    btRetry.Show();
                    btIgnore.Show();
                    switch (defaultButton)
                    {
                        case MessageBoxDefaultButton.Button1:
                            btAbort.TabIndex = 1;
                            btRetry.TabIndex = 2;
                            btIgnore.TabIndex = 3;
                            break;
                        case MessageBoxDefaultButton.Button2:
                            btAbort.TabIndex = 3;
                            btRetry.TabIndex = 1;
                            btIgnore.TabIndex = 2;
                            break;
                        case MessageBoxDefaultButton.Button3:
                            btAbort.TabIndex = 2;
                            btRetry.TabIndex = 3;
                            btIgnore.TabIndex = 1;
                            break;
                        default:
                            btAbort.TabIndex = 1;
                            btRetry.TabIndex = 2;
                            btIgnore.TabIndex = 3;
                            break;
                    }
                    break;
                case MessageBoxButtons.OK:
                    // A single button needs no tab-order change; at width 350 it starts at x=137.
                    btOK.SetBounds((width - 75) / 2, height - 26, 75, 23);
                    btOK.Show();
                    break;
                case MessageBoxButtons.OKCancel:
                    // At width 350, OK starts at (350-156)/2=97 and Cancel at 175.
                    btOK.SetBounds((width - 156) / 2, height - 26, 75, 23);
                    btCancel.SetBounds(btOK.Left + 78, height - 26, 75, 23);
                    btOK.Show();
                    btCancel.Show();
                    switch (defaultButton)
                    {
                        case MessageBoxDefaultButton.Button1:
                            btOK.TabIndex = 1;
                            btCancel.TabIndex = 2;
                            break;
                        case MessageBoxDefaultButton.Button2:
                            btOK.TabIndex = 2;
                            btCancel.TabIndex = 1;
                            break;
                        case MessageBoxDefaultButton.Button3:
                            btOK.TabIndex = 2;
                            btCancel.TabIndex = 1;
                            break;
                        default:
                            btOK.TabIndex = 1;
                            btCancel.TabIndex = 2;
                            break;
                    }
                    // ibtShutdown is anchored to the top right, so it follows the right edge when
                    // Width changes from its designed 350.
                    ibtShutdown.Show();
                    break;
                case MessageBoxButtons.RetryCancel:
                    btRetry.SetBounds((width - 156) / 2, height - 26, 75, 23);
                    btCancel.SetBounds(btRetry.Left + 78, height - 26, 75, 23);
                    btRetry.Show();
                    btCancel.Show();
                    switch (defaultButton)
                    {
                        case MessageBoxDefaultButton.Button1:
                            btRetry.TabIndex = 1;
                            btCancel.TabIndex = 2;
                            break;
                        case MessageBoxDefaultButton.Button2:
                            btRetry.TabIndex = 2;
                            btCancel.TabIndex = 1;
                            break;
                        case MessageBoxDefaultButton.Button3:
                            btRetry.TabIndex = 2;
                            btCancel.TabIndex = 1;
                            break;
                        default:
                            btRetry.TabIndex = 1;
                            btCancel.TabIndex = 2;
                            break;
                    }
                    ibtShutdown.Show();
                    break;
                case MessageBoxButtons.YesNo:
                    btYes.SetBounds((width - 156) / 2, height - 26, 75, 23);
                    btNo.SetBounds(btYes.Left + 78, height - 26, 75, 23);
                    btYes.Show();
                    btNo.Show();
                    switch (defaultButton)
                    {
                        case MessageBoxDefaultButton.Button1:
                            btYes.TabIndex = 1;
                            btNo.TabIndex = 2;
                            break;
                        case MessageBoxDefaultButton.Button2:
                            btYes.TabIndex = 2;
                            btNo.TabIndex = 1;
                            break;
                        case MessageBoxDefaultButton.Button3:
                            btYes.TabIndex = 2;
                            btNo.TabIndex = 1;
                            break;
                        default:
                            btYes.TabIndex = 1;
                            btNo.TabIndex = 2;
                            break;
                    }
                    break;
                case MessageBoxButtons.YesNoCancel:
                    btYes.SetBounds((width - 237) / 2, height - 26, 75, 23);
                    btNo.SetBounds(btYes.Left + 78, height - 26, 75, 23);
                    btCancel.SetBounds(btNo.Left + 78, height - 26, 75, 23);
                    btYes.Show();
                    btNo.Show();
                    btCancel.Show();
                    switch (defaultButton)
                    {
                        case MessageBoxDefaultButton.Button1:
                            btYes.TabIndex = 1;
                            btNo.TabIndex = 2;
                            btCancel.TabIndex = 3;
                            break;
                        case MessageBoxDefaultButton.Button2:
                            btYes.TabIndex = 3;
                            btNo.TabIndex = 1;
                            btCancel.TabIndex = 2;
                            break;
                        case MessageBoxDefaultButton.Button3:
                            btYes.TabIndex = 2;
                            btNo.TabIndex = 3;
                            btCancel.TabIndex = 1;
                            break;
                        default:
                            btYes.TabIndex = 1;
                            btNo.TabIndex = 2;
                            btCancel.TabIndex = 3;
                            break;
                    }
                    ibtShutdown.Show();
                    break;
            }
        }

        /// <summary>
        /// Resizes the form, then builds its outline. The main body runs from y=20 to height-5.
        /// Thin strips fill the straight top and bottom edges, and two rectangles form the logo tab
        /// at the upper left. Each 5x5 corner square is then filled pixel by pixel wherever
        /// _background is not magenta, so the rounded arcs painted by SetBackgroundImage become the
        /// window's real corners.
        /// </summary>
        private void SetRegion(int width, int height)
        {
            Width = width;
            Height = height;
            Region rgn;
            using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath())
            {
                gp.AddRectangle(new System.Drawing.Rectangle(0, 20, width, height - 25));
                gp.AddRectangle(new System.Drawing.Rectangle(5, 15, width - 10, 5));
                gp.AddRectangle(new System.Drawing.Rectangle(5, height - 5, width - 10, 5));
                gp.AddRectangle(new System.Drawing.Rectangle(5, 5, 101, 10));
                gp.AddRectangle(new System.Drawing.Rectangle(10, 0, 91, 5));
                // Corner squares, in order: body top-left, tab top-left, tab top-right, body
                // top-right, body bottom-right, body bottom-left. x reaches width-1 and y reaches
                // height-1, within the bitmap's bounds.
                for (int x = 0; x < 5; x++)
                    for (int y = 15; y < 20; y++)
                        if (_background.GetPixel(x, y).ToArgb() != System.Drawing.Color.Magenta.ToArgb())
                            gp.AddRectangle(new System.Drawing.Rectangle(x, y, 1, 1));
                for (int x = 5; x < 10; x++)
                    for (int y = 0; y < 5; y++)
                        if (_background.GetPixel(x, y).ToArgb() != System.Drawing.Color.Magenta.ToArgb())
                            gp.AddRectangle(new System.Drawing.Rectangle(x, y, 1, 1));
                for (int x = 101; x < 106; x++)
                    for (int y = 0; y < 5; y++)
                        if (_background.GetPixel(x, y).ToArgb() != System.Drawing.Color.Magenta.ToArgb())
                            gp.AddRectangle(new System.Drawing.Rectangle(x, y, 1, 1));
                for (int x = width - 5; x < width; x++)
                    for (int y = 15; y < 20; y++)
                        if (_background.GetPixel(x, y).ToArgb() != System.Drawing.Color.Magenta.ToArgb())
                            gp.AddRectangle(new System.Drawing.Rectangle(x, y, 1, 1));
                for (int x = width - 5; x < width; x++)
                    for (int y = height - 5; y < height; y++)
                        if (_background.GetPixel(x, y).ToArgb() != System.Drawing.Color.Magenta.ToArgb())
                            gp.AddRectangle(new System.Drawing.Rectangle(x, y, 1, 1));
                for (int x = 0; x < 5; x++)
                    for (int y = height - 5; y < height; y++)
                        if (_background.GetPixel(x, y).ToArgb() != System.Drawing.Color.Magenta.ToArgb())
                            gp.AddRectangle(new System.Drawing.Rectangle(x, y, 1, 1));
                // The Region is built while the path still exists, before the using block disposes
                // it.
                rgn = new Region(gp);
            }
            Region = rgn;
        }

        /// <summary>
        /// Draws on a magenta canvas, so any pixel left magenta lies outside the shape that
        /// SetRegion keeps. Rounded corners use 10x10 arcs, a 5-pixel radius.
        /// </summary>
        private void SetBackgroundImage(string caption, string text, MyMessageBoxIcon icon, float captionHeight, int width, int height)
        {
            _background = new Bitmap(width, height);
            using (System.Drawing.Graphics gp = System.Drawing.Graphics.FromImage(_background))
            {
                gp.Clear(Color.Magenta);
                using (System.Drawing.Drawing2D.GraphicsPath gph = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    // Body outline starting at y=15: clipping to it limits the stretched
                    // MessageBox resource to the rounded shape, and the same path is then stroked
                    // in light gray.
                    gph.AddArc(0, 15, 10, 10, 180, 90);
                    gph.AddLine(5, 15, width - 6, 15);
                    gph.AddArc(width - 11, 15, 10, 10, -90, 90);
                    gph.AddLine(width - 1, 20, width - 1, height - 6);
                    gph.AddArc(width - 11, height - 11, 10, 10, 0, 90);
                    gph.AddLine(width - 6, height - 1, 5, height - 1);
                    gph.AddArc(0, height - 11, 10, 10, 90, 90);
                    gph.AddLine(0, height - 6, 0, 20);
                    gp.SetClip(gph);
                    // The whole resource image is scaled into a destination 10 pixels wider than
                    // the bitmap, so the rightmost part of the scaled image is clipped away.
                    gp.DrawImage(Properties.Resources.MessageBox, new Rectangle(0, 15, width + 10, height - 15),
                        new Rectangle(0, 0, Properties.Resources.MessageBox.Width, Properties.Resources.MessageBox.Height),
                        System.Drawing.GraphicsUnit.Pixel);
                    gp.ResetClip();
                    gp.DrawPath(System.Drawing.Pens.LightGray, gph);
                }
                using (System.Drawing.Drawing2D.GraphicsPath gph = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    // Logo tab outline covering x 5..105, y 0..30. It overlaps the top of the body
                    // and is filled with the same resource scaled to 100x30.
                    gph.AddArc(5, 0, 10, 10, 180, 90);
                    gph.AddLine(10, 0, 100, 0);
                    gph.AddArc(95, 0, 10, 10, -90, 90);
                    gph.AddLine(105, 5, 105, 25);
                    gph.AddArc(95, 20, 10, 10, 0, 90);
                    gph.AddLine(100, 30, 10, 30);
                    gph.AddArc(5, 20, 10, 10, 90, 90);
                    gph.AddLine(5, 25, 5, 5);
                    gp.SetClip(gph);
                    gp.DrawImage(Properties.Resources.MessageBox, new Rectangle(5, 0, 100, 30),
                        new Rectangle(0, 0, Properties.Resources.MessageBox.Width, Properties.Resources.MessageBox.Height),
                        System.Drawing.GraphicsUnit.Pixel);
                    gp.ResetClip();
                    gp.DrawPath(System.Drawing.Pens.LightGray, gph);
                }
                System.Drawing.Image logo;
                if (Logo == null) logo = Properties.Resources.Logo;
                else logo = Logo;
                // Fits the logo into a 96x26 box, keeping its aspect ratio with integer division.
                // Example: a 200x50 logo gets h=26 and w=104; that exceeds 96, so w=96 and
                // h=96*50/200=24, drawn at x=7+0=7 and y=2+(26-24)/2=3.
                int w, h;
                if (logo.Height > 26) h = 26;
                else h = logo.Height;
                w = (h * logo.Width) / logo.Height;
                if (w > 96)
                {
                    w = 96;
                    h = (w * logo.Height) / logo.Width;
                }
                // The image's top-left pixel colour becomes transparent through GetImageAttribute.
                gp.DrawImage(logo, new Rectangle(7 + (96 - w) / 2, 2 + (26 - h) / 2, w, h),
                    0, 0, logo.Width, logo.Height, System.Drawing.GraphicsUnit.Pixel, GetImageAttribute(logo));
                // Icons are drawn 70x70 at (5,35), which is why caption and text start at x=80.
                // Alarm and Exclamation share one image; an icon value with no case draws nothing.
                switch (icon)
                {
                    case MyMessageBoxIcon.Information:
                        _beep_type = MB_OK;
                        gp.DrawImage(Properties.Resources.Info, new Rectangle(5, 35, 70, 70), 0, 0, Properties.Resources.Info.Width, Properties.Resources.Info.Height,
                            System.Drawing.GraphicsUnit.Pixel, GetImageAttribute(Properties.Resources.Info));
                        break;
                    case MyMessageBoxIcon.Alarm:
                    case MyMessageBoxIcon.Exclamation:
                        _beep_type = MB_ICONEXCLAMATION;
                        gp.DrawImage(Properties.Resources.Alarm, new Rectangle(5, 35, 70, 70), 0, 0, Properties.Resources.Alarm.Width, Properties.Resources.Alarm.Height,
                            System.Drawing.GraphicsUnit.Pixel, GetImageAttribute(Properties.Resources.Alarm));
                        break;
                    case MyMessageBoxIcon.Question:
                        _beep_type = MB_ICONQUESTION;
                        gp.DrawImage(Properties.Resources.Question, new Rectangle(5, 35, 70, 70), 0, 0, Properties.Resources.Question.Width, Properties.Resources.Question.Height,
                            System.Drawing.GraphicsUnit.Pixel, GetImageAttribute(Properties.Resources.Question));
                        break;
                    case MyMessageBoxIcon.Error:
                        _beep_type = MB_ICONEXCLAMATION;
                        gp.DrawImage(Properties.Resources.Error, new Rectangle(5, 35, 70, 70), 0, 0, Properties.Resources.Error.Width, Properties.Resources.Error.Height,
                            System.Drawing.GraphicsUnit.Pixel, GetImageAttribute(Properties.Resources.Error));
                        break;
                }
                // Character trimming with LineLimit drops lines that do not fit completely, which
                // can happen once height is clamped to the maximum. Vertical centring places text
                // in the middle of a box made taller by the minimum height.
                System.Drawing.StringFormat sf = new System.Drawing.StringFormat();
                sf.Trimming = System.Drawing.StringTrimming.Character;
                sf.FormatFlags = System.Drawing.StringFormatFlags.LineLimit;
                sf.LineAlignment = System.Drawing.StringAlignment.Center;
                gp.DrawString(caption, _captionFont, _captionBrush, new System.Drawing.RectangleF(80, 35, width - 85, captionHeight), sf);
                // The text box gets whatever height is left under the caption after 35 pixels
                // above and 30 below are reserved; when nothing is left, the text is not drawn.
                if (height - 65 - captionHeight > 0)
                    gp.DrawString(text, _textFont, _textBrush, new System.Drawing.RectangleF(80, 35 + captionHeight, width - 85, height - 65 - captionHeight), sf);
                sf.Dispose();
            }
            BackgroundImage = _background;
        }

        /// <summary>
        /// Copies the image into a Bitmap to read its top-left pixel, and makes that single colour
        /// transparent when drawn. The copy is disposed, but the returned attributes belong to the
        /// caller.
        /// </summary>
        private System.Drawing.Imaging.ImageAttributes GetImageAttribute(System.Drawing.Image logo)
        {
            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(logo))
            {
                System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();
                ia.SetColorKey(bmp.GetPixel(0, 0), bmp.GetPixel(0, 0));
                return ia;
            }
        }

        /// <summary>
        /// Each result handler works the same way: it sets DialogResult for the caller to read,
        /// then disposes the form, which closes it.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Dispose();
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Dispose();
        }

        private void btYes_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Yes;
            Dispose();
        }

        private void btNo_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.No;
            Dispose();
        }

        private void btAbort_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Abort;
            Dispose();
        }

        private void btRetry_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Retry;
            Dispose();
        }

        private void btIgnore_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Ignore;
            Dispose();
        }

        /// <summary>
        /// The close image button gives the same result as Cancel; SetButtons shows it only with
        /// button sets that contain Cancel.
        /// </summary>
        private void ibtShutdown_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Dispose();
        }

        /// <summary>
        /// Centres on the owner when it is visible and not minimized, otherwise on the full primary
        /// screen bounds. Example: an 800x600 owner at (100,100) and a 350x135 box give left
        /// 100+225=325 and top 100+232=332. StartPosition is Manual, so this placement is the one
        /// that applies.
        /// </summary>
        private void FrmMessageBox_Load(object sender, EventArgs e)
        {
            if ((Owner != null) && (Owner.Visible))
            {
                if (Owner.WindowState != FormWindowState.Minimized)
                    SetBounds(Owner.Left + (Owner.Width - Width) / 2, Owner.Top + (Owner.Height - Height) / 2, Width, Height);
                else
                    SetBounds((Screen.PrimaryScreen.Bounds.Width - Width) / 2, (Screen.PrimaryScreen.Bounds.Height - Height) / 2, Width, Height);
            }
            else
                SetBounds((Screen.PrimaryScreen.Bounds.Width - Width) / 2, (Screen.PrimaryScreen.Bounds.Height - Height) / 2, Width, Height);
            // Grows the window from its centre over 100 ms and activates it; this is skipped when
            // layered windows are not reported.
            if (_supportsLayered)
                AnimateWindow(Handle, 100, (int)AnimateMode.AW_ACTIVATE | (int)AnimateMode.AW_CENTER);
            // _beep_type was set while painting the icon in SetShow, so SetShow must run before
            // the form loads.
            MessageBeep(_beep_type);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Native calls used only by FrmMessageBox_Load.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int AnimateWindow(IntPtr hwand, int dwTime, int dwFlags);
        [DllImport("user32.dll")]
        private static extern bool MessageBeep(uint type);

        /// <summary>
        /// Disposes the designer container when disposing is true and it was created, then lets the
        /// base form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btNo;
        private System.Windows.Forms.Button btYes;
        private System.Windows.Forms.Button btRetry;
        private System.Windows.Forms.Button btAbort;
        private System.Windows.Forms.Button btIgnore;
        private ImageButton ibtShutdown;

        /// <summary>
        /// Bit flags combined with bitwise OR for AnimateWindow; only AW_ACTIVATE and AW_CENTER are
        /// used here.
        /// </summary>
        private class AnimateMode
        {
            public const int AW_HOR_POSITIVE = 0x00000001;
            public const int AW_HOR_NEGATIVE = 0x00000002;
            public const int AW_VER_POSITIVE = 0x00000004;
            public const int AW_VER_NEGATIVE = 0x00000008;
            public const int AW_CENTER = 0x00000010;
            public const int AW_HIDE = 0x00010000;
            public const int AW_ACTIVATE = 0x00020000;
            public const int AW_SLIDE = 0x00040000;
            public const int AW_BLEND = 0x00080000;
        }

        /// <summary>
        /// Creates every button hidden at placeholder positions that SetButtons later replaces. The
        /// form is set up borderless and manually positioned, with no auto-scaling so the pixel
        /// geometry stays fixed. Its minimum 350x135 and maximum 640x480 are the bounds SetShow
        /// clamps to.
        /// </summary>
        private void InitializeComponent()
        {
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btNo = new System.Windows.Forms.Button();
            this.btYes = new System.Windows.Forms.Button();
            this.btRetry = new System.Windows.Forms.Button();
            this.btAbort = new System.Windows.Forms.Button();
            this.btIgnore = new System.Windows.Forms.Button();
            this.ibtShutdown = new ImageButton();
            this.SuspendLayout();
            // 
            // btOK
            // 
            this.btOK.BackColor = System.Drawing.Color.Transparent;
            this.btOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btOK.Location = new System.Drawing.Point(41, 41);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 1;
            this.btOK.Text = "&OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Visible = false;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.BackColor = System.Drawing.Color.Transparent;
            this.btCancel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btCancel.Location = new System.Drawing.Point(122, 41);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 2;
            this.btCancel.Text = "&Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Visible = false;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btNo
            // 
            this.btNo.BackColor = System.Drawing.Color.Transparent;
            this.btNo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btNo.Location = new System.Drawing.Point(122, 70);
            this.btNo.Name = "btNo";
            this.btNo.Size = new System.Drawing.Size(75, 23);
            this.btNo.TabIndex = 4;
            this.btNo.Text = "&No";
            this.btNo.UseVisualStyleBackColor = true;
            this.btNo.Visible = false;
            this.btNo.Click += new System.EventHandler(this.btNo_Click);
            // 
            // btYes
            // 
            this.btYes.BackColor = System.Drawing.Color.Transparent;
            this.btYes.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btYes.Location = new System.Drawing.Point(41, 70);
            this.btYes.Name = "btYes";
            this.btYes.Size = new System.Drawing.Size(75, 23);
            this.btYes.TabIndex = 3;
            this.btYes.Text = "&Yes";
            this.btYes.UseVisualStyleBackColor = true;
            this.btYes.Visible = false;
            this.btYes.Click += new System.EventHandler(this.btYes_Click);
            // 
            // btRetry
            // 
            this.btRetry.BackColor = System.Drawing.Color.Transparent;
            this.btRetry.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btRetry.Location = new System.Drawing.Point(122, 99);
            this.btRetry.Name = "btRetry";
            this.btRetry.Size = new System.Drawing.Size(75, 23);
            this.btRetry.TabIndex = 6;
            this.btRetry.Text = "&Retry";
            this.btRetry.UseVisualStyleBackColor = true;
            this.btRetry.Visible = false;
            this.btRetry.Click += new System.EventHandler(this.btRetry_Click);
            // 
            // btAbort
            // 
            this.btAbort.BackColor = System.Drawing.Color.Transparent;
            this.btAbort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btAbort.Location = new System.Drawing.Point(41, 99);
            this.btAbort.Name = "btAbort";
            this.btAbort.Size = new System.Drawing.Size(75, 23);
            this.btAbort.TabIndex = 5;
            this.btAbort.Text = "&Abort";
            this.btAbort.UseVisualStyleBackColor = true;
            this.btAbort.Visible = false;
            this.btAbort.Click += new System.EventHandler(this.btAbort_Click);
            // 
            // btIgnore
            // 
            this.btIgnore.BackColor = System.Drawing.Color.Transparent;
            this.btIgnore.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btIgnore.Location = new System.Drawing.Point(203, 99);
            this.btIgnore.Name = "btIgnore";
            this.btIgnore.Size = new System.Drawing.Size(75, 23);
            this.btIgnore.TabIndex = 7;
            this.btIgnore.Text = "&Ignore";
            this.btIgnore.UseVisualStyleBackColor = true;
            this.btIgnore.Visible = false;
            this.btIgnore.Click += new System.EventHandler(this.btIgnore_Click);
            // 
            // ibtShutdown
            // 
            this.ibtShutdown.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.ibtShutdown.BackColor = System.Drawing.Color.Transparent;
            this.ibtShutdown.ColorKey = System.Drawing.Color.Magenta;
            this.ibtShutdown.DisabledImage = CustomControls.Properties.Resources.ShutDown1;
            this.ibtShutdown.HoverImage = CustomControls.Properties.Resources.ShutDown2;
            this.ibtShutdown.Location = new System.Drawing.Point(330, 17);
            this.ibtShutdown.Name = "ibtShutdown";
            this.ibtShutdown.NormalImage = CustomControls.Properties.Resources.ShutDown1;
            this.ibtShutdown.PushedImage = CustomControls.Properties.Resources.ShutDown3;
            this.ibtShutdown.Size = new System.Drawing.Size(18, 18);
            this.ibtShutdown.TabIndex = 8;
            this.ibtShutdown.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ibtShutdown.TextVisible = false;
            this.ibtShutdown.UserImage = true;
            this.ibtShutdown.Visible = false;
            this.ibtShutdown.Click += new System.EventHandler(this.ibtShutdown_Click);
            // 
            // FrmMessageBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(350, 135);
            this.Controls.Add(this.ibtShutdown);
            this.Controls.Add(this.btIgnore);
            this.Controls.Add(this.btAbort);
            this.Controls.Add(this.btRetry);
            this.Controls.Add(this.btYes);
            this.Controls.Add(this.btNo);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(640, 480);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(350, 135);
            this.Name = "FrmMessageBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Load += new System.EventHandler(this.FrmMessageBox_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
