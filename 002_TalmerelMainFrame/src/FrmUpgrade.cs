/*
 * Shows an update download in a window whose buttons follow the download's state. All three
 * buttons start disabled. DownloadStart and DownloadFinish set them for a running or a finished
 * download. The pause and start handlers swap the two buttons before raising their events, so the
 * owner's handler sees the new state already shown. SetText relabels the buttons and the product
 * caption. Raise skips any event that has no subscriber.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Talmerel.MainFrame
{
    /// <summary>
    /// Shows an update's download: the product name, a progress bar, a message, and the pause,
    /// start and install buttons, enabled as the download goes. Closing it only hides it, since
    /// the frame shows it again from the tray icon.
    /// </summary>
    public class FrmUpgrade : Form
    {
        #region fields
        private Label lblProduct;
        private Label lblProductName;
        private ProgressBar pbProgress;
        private Label lblMessage;
        private Button btnPause;
        private Button btnStart;
        private Button btnInstall;
        #endregion

        #region events
        public event EventHandler OnPauseClick;
        public event EventHandler OnStartClick;
        public event EventHandler OnInstallClick;
        #endregion

        public FrmUpgrade()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblProduct = new System.Windows.Forms.Label();
            this.lblProductName = new System.Windows.Forms.Label();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnPause = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnInstall = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblProduct
            // 
            this.lblProduct.AutoSize = true;
            this.lblProduct.Location = new System.Drawing.Point(12, 15);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Text = "Product:";
            // 
            // lblProductName
            // 
            this.lblProductName.AutoSize = true;
            this.lblProductName.Location = new System.Drawing.Point(100, 15);
            this.lblProductName.Name = "lblProductName";
            // 
            // pbProgress
            // 
            this.pbProgress.Location = new System.Drawing.Point(12, 40);
            this.pbProgress.Maximum = 100;
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(356, 20);
            this.pbProgress.TabIndex = 0;
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(12, 68);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(356, 18);
            // 
            // btnPause
            // 
            this.btnPause.Enabled = false;
            this.btnPause.Location = new System.Drawing.Point(131, 96);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(75, 25);
            this.btnPause.TabIndex = 1;
            this.btnPause.Text = "Pause";
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // btnStart
            // 
            this.btnStart.Enabled = false;
            this.btnStart.Location = new System.Drawing.Point(212, 96);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(75, 25);
            this.btnStart.TabIndex = 2;
            this.btnStart.Text = "Start";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnInstall
            // 
            this.btnInstall.Enabled = false;
            this.btnInstall.Location = new System.Drawing.Point(293, 96);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(75, 25);
            this.btnInstall.TabIndex = 3;
            this.btnInstall.Text = "Install";
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // FrmUpgrade
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(380, 133);
            this.Controls.Add(this.lblProduct);
            this.Controls.Add(this.lblProductName);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnPause);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.btnInstall);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FrmUpgrade";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Update";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmUpgrade_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region methods
        public void SetText(string pause, string start, string install, string product)
        {
            btnPause.Text = pause;
            btnStart.Text = start;
            btnInstall.Text = install;
            lblProduct.Text = product;
            // Keeps the name 6 pixels right of the relabelled caption. A caption ending at x=70
            // puts the name at 76.
            lblProductName.Left = lblProduct.Right + 6;
        }

        public void SetProductName(string name)
        {
            lblProductName.Text = name;
        }

        /// <summary>
        /// Shows a percentage; values outside 0..100 are shown at the nearest end.
        /// </summary>
        public void SetProgress(float progress)
        {
            // The cast truncates after clamping, so 42.9 shows as 42, -5 as 0 and 130 as 100.
            pbProgress.Value = (int)Math.Max(0, Math.Min(100, progress));
        }

        public void SetMessage(string message)
        {
            lblMessage.Text = message;
        }

        /// <summary>
        /// A download is running: it can be paused, not yet installed.
        /// </summary>
        public void DownloadStart()
        {
            btnPause.Enabled = true;
            btnStart.Enabled = false;
            btnInstall.Enabled = false;
        }

        /// <summary>
        /// The download is complete and verified: only installing is left.
        /// </summary>
        public void DownloadFinish()
        {
            btnPause.Enabled = false;
            btnStart.Enabled = false;
            btnInstall.Enabled = true;
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            // The buttons switch before the event is raised, so they already show the paused state
            // while the owner's handler runs.
            btnPause.Enabled = false;
            btnStart.Enabled = true;
            Raise(this.OnPauseClick);
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            btnStart.Enabled = false;
            btnPause.Enabled = true;
            Raise(this.OnStartClick);
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            // Install leaves the buttons unchanged and leaves the next step to the owner.
            Raise(this.OnInstallClick);
        }

        private void Raise(EventHandler handler)
        {
            // The handler was read once into the parameter, so the null check and the call see the
            // same delegate.
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The user's close only hides the form, so the frame can show it again.
        /// </summary>
        private void FrmUpgrade_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes for any other reason go ahead and end the form.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
        #endregion
    }
}
