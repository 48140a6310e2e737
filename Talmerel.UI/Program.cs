using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Common;
using Talmerel.MainFrame;
using Talmerel.NetworkConnections;

namespace Talmerel.UI
{
    /// <summary>
    /// The program's entry point.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Reads the settings and languages shipped beside the program, loads the plugins from
        /// plugins/, connects to the device and runs the main window.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            string folder = Application.StartupPath;
            ProfileFileCore settings = new ProfileFileCore(Path.Combine(folder, "Settings.xml"));
            settings.Load();
            FrameCommon.Init(Path.Combine(folder, "Languages", "Languages.xml"));

            using (DeviceLink device = new DeviceLink())
            {
                TalmerelApplication host = new TalmerelApplication(device);
                host.LoadPlugin(Path.Combine(folder, "plugins"));
                device.Connect(new IPEndPoint(IPAddress.Parse(settings["DeviceAddress"] ?? "127.0.0.1"),
                    settings.ContainsKey("DevicePort") ? int.Parse(settings["DevicePort"]) : DataConst.TP_PORT));
                FrmMain main = new FrmMain(host, device);
                Updates.Start(main, settings, Path.Combine(folder, "updates"));
                Application.Run(main);
                main.StopUpdateChecking();
            }
        }
    }
}
