/*
 * Plugin that reports a localized title and description, an icon and version 4 to the host
 * application, and on load shows a remote-control dialog. Loading does nothing when the host
 * version is below 3. When the host's allow query returns false, it asks the host to show its
 * not-allowed notice instead. Otherwise it reads three helper values, each falling back to false
 * or null if its query throws. It then hides the main form, reuses or recreates the cached dialog,
 * shows it modally and restores the main form.
 */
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
        /// <summary>
        /// Kept between loads so that a live, undisposed form is reused rather than rebuilt.
        /// </summary>
        FrmRemoteControl remoteControlForm;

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
            if (this.Application.Version < 3)
            {
                return;
            }

            // The host's reply is cast directly to bool, so the host must return a boxed boolean
            // here.
            if ((bool)this.Application.Invoke(this, (int)(InvokeType.RemoteControlPluginIsAllow)))
            {
                bool enable = false;
                try
                {
                    enable = ServicesHelper.IsRemoteControlEnable(this.Application, this);
                }
                catch
                {
                    enable = false;
                }
                bool notTx300S = false;
                try
                {
                    notTx300S = ServicesHelper.NotTX300S(this.Application, this);
                }
                catch
                {
                    notTx300S = false;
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

                if (remoteControlForm == null)
                {
                    // The third argument is the negation of the NotTX300S result, so a failed
                    // query gives true.
                    remoteControlForm = new FrmRemoteControl(this, enable, !notTx300S);
                }
                else if (remoteControlForm.IsDisposed)
                {
                    remoteControlForm = new FrmRemoteControl(this, enable, !notTx300S);
                }
                else
                {
                    // A reused form only has its enable state refreshed, and its third constructor
                    // argument keeps its earlier value.
                    remoteControlForm.SetControlEnable(enable);
                }

                if (!remoteControlForm.Visible)
                {
                    // ShowDialog blocks until the dialog closes, so the main form is shown again
                    // only after that.
                    remoteControlForm.ShowDialog(mainForm);
                }
                else if (remoteControlForm.WindowState !=
                    FormWindowState.Normal)
                {
                    remoteControlForm.WindowState = FormWindowState.Normal;
                }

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
