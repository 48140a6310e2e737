using System;
using Talmerel.Plugin;
using System.Windows.Forms;
using System.Drawing;
using Talmerel.UI;
using RemoteControlPlugin.Properties;

namespace RemoteControlPlugin
{
    public class RemoteControlPlugin : PluginBase
    {
        FrmRemoteControl remoteControlFrom;

        public override string Description
        {
            get
            {
                return this.Application.Invoke(this,
                    (int)InvokeType.LocalLanguageText, "descriptionRC") as string;
            }
        }

        public override Image Icon
        {
            get { return Resources.RemoteControl; }
        }

        public override string Title
        {
            get
            {
                return this.Application.Invoke(this,
                   (int)InvokeType.LocalLanguageText, "titleRC") as string;
            }
        }

        public override int Version
        {
            get { return 4; }
        }

        protected override void LoadCore()
        {
            // Hosts older than version 3 get nothing: no dialog and no not-allowed notice.
            if (this.Application.Version < 3)
            {
                return;
            }

            // The cast throws if the host returns null or a non-bool, and it sits outside the try
            // blocks.
            if ((bool)this.Application.Invoke(this, (int)(InvokeType.RemoteControlPluginIsAllow)))
            {
                // Each host query falls back to false on any exception, so the dialog still opens.
                bool enable = false;
                try
                {
                    enable = ServicesHelper.IsRemoteControlEnable(this.Application, this);
                }
                catch
                {
                    enable = false;
                }
                bool isTx2000 = false;
                try
                {
                    isTx2000 = ServicesHelper.NotTX300S(this.Application, this);
                }
                catch
                {
                    isTx2000 = false;
                }
                Form mainForm = null;
                try
                {
                    mainForm = ServicesHelper.GetMainForm(this.Application, this);
                }
                catch
                {
                    mainForm = null;
                }

                if (mainForm != null)
                {
                    mainForm.Hide();
                }

                // A closed modal form is hidden, not disposed, so it is reused. Only the enable
                // flag is refreshed, and the third argument keeps its first value.
                if (remoteControlFrom == null)
                {
                    remoteControlFrom = new FrmRemoteControl(this, enable, !isTx2000);
                }
                else if (remoteControlFrom.IsDisposed)
                {
                    remoteControlFrom = new FrmRemoteControl(this, enable, !isTx2000);
                }
                else
                {
                    remoteControlFrom.SetControlEnable(enable);
                }

                // ShowDialog on an already visible form throws, so a visible one is only restored.
                if (!remoteControlFrom.Visible)
                {
                    remoteControlFrom.ShowDialog(mainForm);
                }
                else if (remoteControlFrom.WindowState !=
                    FormWindowState.Normal)
                {
                    remoteControlFrom.WindowState = FormWindowState.Normal;
                }

                // ShowDialog blocks, so the main window reappears only after the dialog closes.
                if (mainForm != null)
                {
                    mainForm.Show();
                }
                return;
            }
            else
            {
                this.Application.Invoke(this,
                    (int)(InvokeType.ShowRemoteControlPluginNotAllow));
                return;
            }
        }
    }
}
