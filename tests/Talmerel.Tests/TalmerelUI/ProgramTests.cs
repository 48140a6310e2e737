/*
 * Exercises the whole program in process. FrameCommon is set up with the program's language list,
 * and a DeviceLink connects either to a DeviceServer on loopback or to a port where nothing was
 * started. A TalmerelApplication host built on that link, optionally with the program's plugins,
 * answers Invoke calls for the screen, keys and remote-control permission. The last test builds
 * FrmMain on that host and clicks through its pages. RunClosingDialogs closes modal dialogs opened
 * by the code under test with a timer, and Unhook removes FrmMain's process-wide exception
 * handlers. UpdateTests reuses Folder, InitFrame and these helpers.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Talmerel.Device;
using Talmerel.MainFrame;
using Talmerel.Plugin;
using Talmerel.UI;
using Xunit;

namespace Talmerel.Tests.TalmerelUI
{
    /// <summary>
    /// The program's host, device link and main window, with the device's stand-in on a loopback
    /// port.
    /// </summary>
    public class ProgramTests
    {
        private const int DownKeyCode = 0x6c;

        /// <summary>
        /// The program's own output folder, with its languages, settings and plugins/.
        /// </summary>
        internal static readonly string Folder = Path.GetDirectoryName(typeof(ProgramTests).Assembly.Location)
            .Replace(Path.Combine("tests", "Talmerel.Tests"), "Talmerel.UI");

        /// <summary>
        /// Initialises the frame with the program's own language list, as the program does.
        /// </summary>
        internal static void InitFrame()
        {
            // Loads the language list from the program's folder, so texts looked up through
            // FrameCommon match what the program shows.
            FrameCommon.Init(Path.Combine(Folder, "Languages", "Languages.xml"));
            // No main window yet (an earlier test's one is disposed).
            FrameCommon.MainFrom = null;
        }

        /// <summary>
        /// The link connects in the background, so this polls every 20 ms for up to 5 s. With
        /// expectConnected false, it checks that no connection appears on a port where nothing was
        /// started.
        /// </summary>
        internal static DeviceLink Connect(int port, bool expectConnected)
        {
            DeviceLink link = new DeviceLink();
            link.Connect(new IPEndPoint(IPAddress.Loopback, port));
            DateTime end = DateTime.Now.AddSeconds(5);
            while (link.IsConnected != expectConnected && DateTime.Now < end)
            {
                Thread.Sleep(20);
            }
            Assert.Equal(expectConnected, link.IsConnected);
            return link;
        }

        internal static TalmerelApplication NewHost(DeviceLink link)
        {
            TalmerelApplication host = new TalmerelApplication(link);
            // Plugins come from the program's own plugins folder, so the tests see the plugins the
            // program ships with.
            host.LoadPlugin(Path.Combine(Folder, "plugins"));
            return host;
        }

        [Fact]
        public void TheHostFetchesTheDeviceScreenAndAKeyChangesTheNextOne()
        {
            InitFrame();
            int port = Common.StandIns.FreePort();
            using (DeviceServer device = new DeviceServer(true, true))
            {
                // The device listens on the port only from Start on, so the link is made after it.
                Assert.True(device.Start((ushort)port));
                using (DeviceLink link = Connect(port, true))
                {
                    // No plugins are loaded here; the host's Invoke calls reach the device through
                    // the link.
                    TalmerelApplication host = new TalmerelApplication(link);
                    byte[] before = (byte[])host.Invoke(null, MethodConst.GetScreen);
                    // The screen buffer holds two bytes per pixel, so its length is Width × Height
                    // × 2.
                    Assert.Equal(DeviceScreen.Width * DeviceScreen.Height * 2, before.Length);

                    Assert.Equal(true, host.Invoke(null, MethodConst.SendKeyDown, DownKeyCode));
                    Assert.Equal(true, host.Invoke(null, MethodConst.SendKeyUp, DownKeyCode));
                    byte[] after = (byte[])host.Invoke(null, MethodConst.GetScreen);
                    Assert.Equal(before.Length, after.Length);
                    // After a key press and release the fetched screen must differ, so a screen
                    // that never refreshed would fail here.
                    Assert.False(before.SequenceEqual(after));
                    // With a device connected, the host allows the remote control.
                    Assert.Equal(true, host.Invoke(null, (int)InvokeType.RemoteControlPluginIsAllow));
                }
            }
        }

        [Fact]
        public void WithoutADeviceTheRemoteControlIsNotAllowedAndLoadOnlyShowsTheMessage()
        {
            InitFrame();
            // Nothing is started on this port, so the link must stay unconnected.
            using (DeviceLink link = Connect(Common.StandIns.FreePort(), false))
            {
                TalmerelApplication host = NewHost(link);
                Assert.Equal(false, host.Invoke(null, (int)InvokeType.RemoteControlPluginIsAllow));
                // Without a device, GetScreen gives null rather than a buffer.
                Assert.Null(host.Invoke(null, MethodConst.GetScreen));

                IPlugin plugin = host.AllPlugins.Single();
                // With no device, the plugin's Load opens a modal message box, which would block
                // the test without RunClosingDialogs; only that one dialog may open.
                string[] opened = RunClosingDialogs(plugin.Load);
                Assert.Equal(new[] { "FrmMessageBox" }, opened);
            }
        }

        [Fact]
        public void TheMainWindowHasATopButtonPerPluginThatGoesToItsPage()
        {
            InitFrame();
            using (DeviceLink link = Connect(Common.StandIns.FreePort(), false))
            {
                TalmerelApplication host = NewHost(link);
                using (FrmMain frame = new FrmMain(host, link))
                {
                    frame.Show();
                    // The previous and next buttons are ImageButtons too; filtering them out
                    // leaves one top button per loaded plugin.
                    global::CustomControls.ImageButton[] top = frame.Controls.OfType<global::CustomControls.ImageButton>()
                        .Where(b => b.Name != "ibtPre" && b.Name != "ibtNext").ToArray();
                    Assert.Equal(new[] { "Remote Control" }, top.Select(b => b.Text).ToArray());
                    Assert.Equal(FrmMain.HomePageName, frame.CurrentPageName);
                    // The title's logo, white on the top bar, is drawn at its right end.
                    using (System.Drawing.Bitmap shot = new System.Drawing.Bitmap(frame.Width, frame.Height))
                    {
                        frame.DrawToBitmap(shot, new System.Drawing.Rectangle(0, 0, frame.Width, frame.Height));
                        // Scans a 160 × 40 strip at the top right of the client area for a pure
                        // white pixel, since opaque white has ToArgb -1. Index i maps to x = width
                        // - 160 + i % 160 and y = i / 160, so i = 161 is x = width - 159, y = 1.
                        Assert.Contains(Enumerable.Range(0, 160 * 40), i => shot.GetPixel(frame.ClientSize.Width - 160 + i % 160, i / 160).ToArgb() == -1);
                    }

                    // Clicking the plugin's button switches to its page even though Load shows the
                    // message box. The page is named after the plugin type's full name.
                    string[] opened = RunClosingDialogs(() => CustomControls.Ui.Click(top[0], top[0]));
                    Assert.Equal(new[] { "FrmMessageBox" }, opened);
                    Assert.Equal(host.AllPlugins[0].GetType().FullName, frame.CurrentPageName);

                    // Going back returns to the home page and enables the next button, so the
                    // plugin page can be reached again.
                    frame.GoBack();
                    Assert.Equal(FrmMain.HomePageName, frame.CurrentPageName);
                    Assert.True(frame.Controls["ibtNext"].Enabled);
                    // Removes the frame's process-wide handlers before it is disposed, so
                    // exceptions in later tests don't reach it.
                    Unhook(frame);
                }
            }
        }

        /// <summary>
        /// Runs the action while closing every dialog it opens; returns the type names of those
        /// dialogs.
        /// </summary>
        internal static string[] RunClosingDialogs(Action action)
        {
            var opened = new System.Collections.Generic.List<string>();
            // A Windows Forms timer ticks only from a running message loop on this thread. While
            // action is blocked in a modal dialog, that dialog's own loop runs the ticks.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += delegate
                {
                    // The form list is snapshotted with ToArray because closing a form changes
                    // OpenForms during the loop. Only modal forms are closed, so the main window
                    // stays open.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    {
                        opened.Add(form.GetType().Name);
                        form.Close();
                    }
                };
                timer.Start();
                action();
            }
            return opened.ToArray();
        }

        /// <summary>
        /// MainForm hooks process-wide exception handlers for good; the tests make several.
        /// </summary>
        internal static void Unhook(MainForm frame)
        {
            // Rebuilds delegates for the same frame and the same private handler methods.
            // Delegates with equal target and method compare equal, so -= removes the ones
            // MainForm added. If a handler method is renamed, GetMethod returns null and
            // CreateDelegate throws.
            Application.ThreadException -= (ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(ThreadExceptionEventHandler), frame,
                typeof(MainForm).GetMethod("Application_ThreadException", BindingFlags.NonPublic | BindingFlags.Instance));
            AppDomain.CurrentDomain.UnhandledException -= (UnhandledExceptionEventHandler)Delegate.CreateDelegate(typeof(UnhandledExceptionEventHandler), frame,
                typeof(MainForm).GetMethod("CurrentDomain_UnhandledException", BindingFlags.NonPublic | BindingFlags.Instance));
        }
    }
}
