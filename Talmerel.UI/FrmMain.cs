using System;
using System.Drawing;
using Talmerel.MainFrame;
using Talmerel.Plugin;

namespace Talmerel.UI
{
    /// <summary>
    /// The program's main window: a home page listing the loaded plugins, a top button and a page
    /// for each plugin, and the device's connection in the status area.
    /// </summary>
    public class FrmMain : MainForm
    {
        #region Fields

        /// <summary>
        /// The name of the home page.
        /// </summary>
        public const string HomePageName = "Home";

        private readonly DeviceLink _device;
        private readonly StatusCollection.StatusItem _deviceStatus = new StatusCollection.StatusItem("Device");

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the window for the host's plugins and the device link.
        /// </summary>
        public FrmMain(TalmerelApplication host, DeviceLink device)
        {
            _device = device;
            Text = FrameCommon.LanguageManager["titleMain"];
            Logo = MakeLogo(Text);
            LogoSize = Logo.Size;
            Status.SetStatusText(FrameCommon.LanguageManager["textStatus"]);
            _deviceStatus.ItemText = FrameCommon.LanguageManager["textDevice"];
            Status.AddItem(_deviceStatus);
            ShowDeviceStatus();
            _device.ConnectionChanged += Device_ConnectionChanged;

            IPlugin[] plugins = host.AllPlugins ?? new IPlugin[0];
            AddPage(new PluginsPage(HomePageName, plugins));
            foreach (IPlugin plugin in plugins)
            {
                IPlugin current = plugin;
                PluginsPage page = new PluginsPage(plugin.GetType().FullName, new[] { plugin });
                AddPage(page);
                TopButton button = new TopButton();
                button.Icon = plugin.Icon;
                button.Text = plugin.Title;
                button.OnClick += delegate
                {
                    Goto(page.Name);
                    current.Load();
                };
                AddTopButton(button);
            }
            SetHomePage(HomePageName);
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            _device.ConnectionChanged -= Device_ConnectionChanged;
            base.Dispose(disposing);
        }

        private void Device_ConnectionChanged(object sender, EventArgs e)
        {
            if (IsHandleCreated)
            {
                BeginInvoke(new Action(ShowDeviceStatus));
            }
        }

        private void ShowDeviceStatus()
        {
            _deviceStatus.ItemValue = _device.EndPoint + " " +
                FrameCommon.LanguageManager[_device.IsConnected ? "textConnected" : "textDisconnected"];
        }

        private static Image MakeLogo(string text)
        {
            // A placeholder logo: the program's title on a blank image.
            Bitmap logo = new Bitmap(160, 40);
            using (Graphics g = Graphics.FromImage(logo))
            using (Font font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold))
            {
                g.DrawString(text, font, Brushes.White, 0, 8);
            }
            return logo;
        }

        #endregion
    }
}
