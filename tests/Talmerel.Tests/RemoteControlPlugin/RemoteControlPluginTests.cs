/*
 * Drives the remote control plugin's window the way a user would and checks the commands it sends
 * to the host. Host records every Invoke call, with the milliseconds elapsed and a
 * "code:arguments" string, before passing it to the base class; Since then filters that log by
 * time and code. Window starts a DeviceServer on a free port, connects a Host to it, and loads the
 * plugin from a temporary plugins folder. It calls plugin.Load on an STA thread that has its own
 * SynchronizationContext and waits for the form to appear. Tests press controls by calling the
 * protected OnMouseDown and OnMouseUp through reflection and fill in the file dialogs with
 * AnswerFileDialog. Disposing the Window closes the form, joins the thread and then releases the
 * link and the server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Talmerel.Device;
using Talmerel.Plugin;
using Talmerel.UI;
using Xunit;

namespace Talmerel.Tests.RemoteControlPlugin
{
    public class RemoteControlPluginTests
    {
        /// <summary>
        /// The program's host, recording every call with its time before answering it.
        /// </summary>
        private class Host : TalmerelApplication
        {
            /// <summary>
            /// A public field, so a test can make Version report an older host, as
            /// LoadDoesNothingForAHostOlderThanVersion3 does with 2.
            /// </summary>
            public int HostVersion = 4;
            /// <summary>
            /// Written on whatever thread calls Invoke and read by the test thread, so every access
            /// locks the list itself; the key is _clock's milliseconds and the value a string such
            /// as "123:200,120".
            /// </summary>
            public readonly List<KeyValuePair<long, string>> Calls = new List<KeyValuePair<long, string>>();
            private readonly Stopwatch _clock = Stopwatch.StartNew();

            public Host(DeviceLink device) : base(device)
            {
            }

            public override int Version
            {
                get { return HostVersion; }
            }

            public long Now
            {
                get { return _clock.ElapsedMilliseconds; }
            }

            /// <summary>
            /// Gets the calls of the given codes made since the given time: time and "code:arguments".
            /// </summary>
            public KeyValuePair<long, string>[] Since(long time, params int[] types)
            {
                lock (Calls)
                {
                    // The code is the text before the first colon, and the time bound is
                    // inclusive; the result is copied to an array inside the lock, so callers can
                    // go through it without holding it.
                    return Calls.Where(c => c.Key >= time && types.Contains(int.Parse(c.Value.Split(':')[0]))).ToArray();
                }
            }

            public override object Invoke(IPlugin invoker, int type, params object[] parameters)
            {
                lock (Calls)
                {
                    // A null parameter array is logged as no arguments, leaving only the code and
                    // the colon.
                    Calls.Add(new KeyValuePair<long, string>(Now, type + ":" + string.Join(",", parameters ?? new object[0])));
                }
                // The call is recorded before the base class handles it, so its time is the time
                // the plugin asked.
                return base.Invoke(invoker, type, parameters);
            }
        }

        /// <summary>
        /// The four send codes, so Since can pick out mouse and key commands from among the
        /// GetScreen calls.
        /// </summary>
        private static readonly int[] Sends = { MethodConst.SendMouseDown, MethodConst.SendMouseUp, MethodConst.SendKeyDown, MethodConst.SendKeyUp };

        /// <summary>
        /// Made on first use and shared by every test in the run; the Guid gives the folder a
        /// unique name.
        /// </summary>
        private static readonly Lazy<string> Plugins = new Lazy<string>(delegate
        {
            // A plugins folder holding the RemoteControlPlugin.plug the build puts beside the tests.
            string dir = Path.Combine(Path.GetTempPath(), "plugins-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(RemoteControlPluginTests).Assembly.Location), "RemoteControlPlugin.plug"), Path.Combine(dir, "RemoteControlPlugin.plug"));
            return dir;
        });

        private static IPlugin LoadPlugin(Host host)
        {
            host.LoadPlugin(Plugins.Value);
            // The plugin is looked up by its file name and its full type name.
            return host.GetPlugin("RemoteControlPlugin.plug", "RemoteControlPlugin.RemoteControlPlugin");
        }

        /// <summary>
        /// Polls every 20 ms and fails the test after 20 s; CallerLineNumber puts the caller's
        /// position into the failure message.
        /// </summary>
        private static void WaitFor(Func<bool> condition, [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < 20000, "timed out waiting at line " + line);
                Thread.Sleep(20);
            }
        }

        private static Form OpenForm(Func<Form, bool> match)
        {
            try
            {
                // Forms open and close on other threads, so the collection is copied first; if it
                // changes during the copy, the InvalidOperationException gives null and WaitFor
                // simply tries again.
                return Application.OpenForms.Cast<Form>().ToArray().FirstOrDefault(f => match(f) && f.Visible);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Types a path into the file dialog the window opens and accepts it.
        /// </summary>
        private static void AnswerFileDialog(string path)
        {
            // Mono's file dialogs open on the user's Desktop folder and refuse a path while it is
            // missing, as it is on a new machine.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            Form dialog = null;
            // The dialog is recognised by its type name, and only once it is visible.
            WaitFor(() => (dialog = OpenForm(f => f.GetType().Name == "DialogForm")) != null);
            // Mono can hang for good scrolling the name box when the typed name is one the box
            // lists (recently used files): it is selected and scrolled into view. The list is
            // emptied first.
            dialog.Invoke(new MethodInvoker(delegate
            {
                // The editable name box is the ComboBox whose style is DropDown; First throws if
                // the dialog has none.
                ComboBox name = dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                name.Items.Clear();
                name.Text = path;
                ((Button)dialog.AcceptButton).PerformClick();
            }));
        }

        /// <summary>
        /// Runs posted callbacks on the thread that owns the given control: Post maps to
        /// BeginInvoke and Send to Invoke. CreateCopy can return the same instance because the
        /// control is its only state.
        /// </summary>
        private sealed class ThreadContext : SynchronizationContext
        {
            private readonly Control _control;

            public ThreadContext(Control control)
            {
                _control = control;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                _control.BeginInvoke(d, state);
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                _control.Invoke(d, state);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }

        /// <summary>
        /// The plugin's window, opened by Load on a thread of its own; the test acts as the user.
        /// </summary>
        private sealed class Window : IDisposable
        {
            /// <summary>
            /// OnMouseDown and OnMouseUp are protected on Control, so they are fetched by
            /// reflection for Press to raise mouse events without real input.
            /// </summary>
            private static readonly MethodInfo OnMouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
            private static readonly MethodInfo OnMouseUp = typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
            public readonly Host Host;
            public Form Form;
            private readonly DeviceServer _device = new DeviceServer(true, true);
            private readonly DeviceLink _link;
            private readonly Thread _ui;
            /// <summary>
            /// Set on the UI thread; the constructor and Dispose read it to fail the test.
            /// </summary>
            private Exception _error;

            public Window()
            {
                TalmerelUI.ProgramTests.InitFrame();
                int port = Common.StandIns.FreePort();
                // Start reports success as a bool, and the test stops at once if the port could
                // not be opened.
                Assert.True(_device.Start((ushort)port));
                _link = TalmerelUI.ProgramTests.Connect(port, true);
                Host = new Host(_link);
                IPlugin plugin = LoadPlugin(Host);
                // Dispose closes the form and then joins this thread, so Load is expected to
                // return once the window has closed; the form is then disposed here, on its own
                // thread.
                _ui = new Thread(delegate()
                {
                    // Mono posts every WindowsFormsSynchronizationContext callback to the thread
                    // that made the process's first control, so the window's BackgroundWorker
                    // would report to another test's thread: it reports to this one instead.
                    WindowsFormsSynchronizationContext.AutoInstall = false;
                    try
                    {
                        using (Control poster = new Control())
                        {
                            // The control needs a handle before BeginInvoke and Invoke work on it,
                            // and it is created on this thread so callbacks run here.
                            poster.CreateControl();
                            SynchronizationContext.SetSynchronizationContext(new ThreadContext(poster));
                            plugin.Load();
                            if (Form != null)
                            {
                                Form.Dispose();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        _error = e;
                    }
                    // Restored after the catch, so it is reset even when Load throws.
                    WindowsFormsSynchronizationContext.AutoInstall = true;
                });
                // Windows Forms and its file dialogs need a single-threaded apartment.
                _ui.SetApartmentState(ApartmentState.STA);
                _ui.Start();
                // Stops waiting as soon as the UI thread has failed, so a failing Load gives its
                // own exception instead of a timeout.
                WaitFor(() => _error != null || (Form = OpenForm(f => f.Name == "FrmRemoteControl")) != null);
                Assert.Null(_error);
                // Waits until the window has asked for the screen at least twice before the test
                // starts acting.
                WaitFor(() => Host.Since(0, MethodConst.GetScreen).Length > 1);
            }

            /// <summary>
            /// Runs the action on the form's thread and waits for it to finish.
            /// </summary>
            public void Ui(MethodInvoker action)
            {
                Form.Invoke(action);
            }

            public T Find<T>(string name) where T : Control
            {
                // Searches all nested child controls; indexing [0] throws if no control has the
                // name.
                return (T)Form.Controls.Find(name, true)[0];
            }

            public ToolStripItem MacroItem(string name)
            {
                // The macro commands are items of the tsbMacro drop-down button in the tsMain
                // toolbar.
                return ((ToolStripDropDownButton)Find<ToolStrip>("tsMain").Items["tsbMacro"]).DropDownItems[name];
            }

            public void Press(string name, bool down, int x, int y)
            {
                Control control = Find<Control>(name);
                // Left button, one click, at x and y in the control's own client coordinates.
                Ui(() => (down ? OnMouseDown : OnMouseUp).Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) }));
            }

            public void Dispose()
            {
                Ui(Form.Close);
                Assert.True(_ui.Join(20000));
                _link.Dispose();
                _device.Dispose();
                // The error is checked last, so an exception thrown on the UI thread while closing
                // still fails the test.
                Assert.Null(_error);
            }
        }

        [Fact]
        public void LoadDoesNothingForAHostOlderThanVersion3()
        {
            TalmerelUI.ProgramTests.InitFrame();
            using (DeviceLink link = new DeviceLink())
            {
                // The link is never connected; only the version of 2 matters here.
                Host old = new Host(link) { HostVersion = 2 };
                LoadPlugin(old).Load();
                // Load made no call to the host at all.
                Assert.Empty(old.Calls);
            }
        }

        [Fact]
        public void WindowShowsTheDeviceScreenAndSendsKeysAndTouchesAtDeviceCoordinates()
        {
            using (Window w = new Window())
            {
                // The device's background, (20, 40, 80), as RGB565 gives it back.
                Color pixel = Color.Empty;
                w.Ui(() => pixel = ((Bitmap)w.Find<Control>("screenBox").BackgroundImage).GetPixel(700, 100));
                Assert.Equal(Color.FromArgb(16, 40, 82), pixel);

                long start = w.Host.Now;
                w.Press("ibtEnter", true, 5, 5);
                w.Press("ibtEnter", false, 5, 5);
                // Half the size on screen: box pixels are scaled to the device's 800x480.
                w.Ui(() => w.Form.ClientSize = new Size(400 + w.Find<Control>("pnControl").Width, 240 + w.Find<Control>("tsMain").Height));
                w.Press("screenBox", true, 100, 60);
                w.Press("screenBox", false, 300, 230);
                // Filtering on Sends leaves out the GetScreen calls; the Enter button sends its
                // two key codes with the same argument.
                Assert.Equal(new[] { "125:28", "126:28", "123:200,120", "124:600,460" }, w.Host.Since(start, Sends).Select(c => c.Value));
            }
        }

        [Fact]
        public void CaptureSavesTheFramesItTookAsAnAviFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".avi");
            int captured = 0;
            try
            {
                using (Window w = new Window())
                {
                    ToolStrip bar = w.Find<ToolStrip>("tsMain");
                    ToolStripButton capture = (ToolStripButton)bar.Items["tsbCapture"];
                    global::CustomControls.ScreenBox screen = w.Find<global::CustomControls.ScreenBox>("screenBox");
                    // Checking the button starts capture; frames are counted on the UI thread
                    // until there are at least two.
                    w.Ui(() => capture.Checked = true);
                    WaitFor(delegate
                    {
                        w.Ui(() => captured = screen.CapturedImageCount);
                        return captured >= 2;
                    });
                    // BeginInvoke, not Invoke: unchecking opens a modal save dialog, which would
                    // block Invoke until AnswerFileDialog answers it from this thread.
                    w.Form.BeginInvoke(new MethodInvoker(() => capture.Checked = false));
                    AnswerFileDialog(file);
                    // The progress bar is reset once the file is written.
                    WaitFor(delegate
                    {
                        int progress = -1;
                        w.Ui(() => progress = ((ToolStripProgressBar)bar.Items["tspbCapture"]).Value);
                        return progress == 0;
                    });
                    // Read after the file is written, to compare with the frame count stored in
                    // the header.
                    w.Ui(() => captured = screen.CapturedImageCount);
                }
                // The main header: total frames, width and height.
                byte[] avi = File.ReadAllBytes(file);
                Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(avi, 0, 4));
                // 48 is the 32 bytes of the RIFF, LIST and avih chunk headers plus 16 into the
                // main header, where the frame total lies; width and height follow at 64 and 68.
                Assert.Equal(captured, BitConverter.ToInt32(avi, 48));
                Assert.Equal(800, BitConverter.ToInt32(avi, 64));
                Assert.Equal(480, BitConverter.ToInt32(avi, 68));
                // The first frame's 32-bit rows are stored bottom-up, as its positive height says:
                // the device's highlighted first menu item (orange, at 300, 90) lies in the row
                // 90 from the last, where the upside-down frame has the last item (steel blue).
                int pixel = System.Text.Encoding.ASCII.GetString(avi).IndexOf("movi", StringComparison.Ordinal) + 12 + (479 - 90) * 800 * 4 + 300 * 4;
                // A 32-bit pixel is stored as blue, green, red, alpha, so +2 is red and +0 is
                // blue.
                Assert.True(avi[pixel + 2] > 200 && avi[pixel] < 60, "red " + avi[pixel + 2] + ", blue " + avi[pixel]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void MacroRecordedSavedLoadedAndReplayedSendsTheSameCommandsAtTheirRecordedOffsetsUntilTheWindowCloses()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".m3");
            // Declared outside the using, so the check after the window has closed can still reach
            // the log and the time.
            Host host;
            long again;
            try
            {
                using (Window w = new Window())
                {
                    host = w.Host;
                    long recording = w.Host.Now;
                    w.Ui(w.MacroItem("startRecordingToolStripMenuItem").PerformClick);
                    // The sleeps put gaps of about 300 ms and 600 ms between the recorded
                    // commands, and the replay is checked against these gaps.
                    Thread.Sleep(300);
                    w.Press("ibtEsc", true, 5, 5);
                    Thread.Sleep(600);
                    w.Press("ibtEsc", false, 5, 5);
                    w.Press("screenBox", true, 100, 60);
                    Thread.Sleep(300);
                    w.Press("screenBox", false, 100, 60);
                    // Stopping opens a save dialog, so it is posted with BeginInvoke while the
                    // dialog is answered from this thread.
                    w.Form.BeginInvoke(new MethodInvoker(w.MacroItem("stopRecordingToolStripMenuItem").PerformClick));
                    AnswerFileDialog(file);
                    WaitFor(() => File.Exists(file));

                    long replay = w.Host.Now;
                    w.Form.BeginInvoke(new MethodInvoker(w.MacroItem("runMacroToolStripMenuItem").PerformClick));
                    AnswerFileDialog(file);
                    // The replay is complete once its four sends are logged.
                    WaitFor(() => w.Host.Since(replay, Sends).Length == 4);

                    string[] sent = w.Host.Since(recording, Sends).Select(c => c.Value).ToArray();
                    // The recording's sends, followed by the replay's four, which must be
                    // identical.
                    Assert.Equal(new[] { "125:1", "126:1", "123:100,60", "124:100,60" }, sent.Take(4));
                    Assert.Equal(sent.Take(4), sent.Skip(4));
                    long[] recorded = w.Host.Since(recording, Sends).Select(c => c.Key).ToArray();
                    long[] replayed = w.Host.Since(replay, Sends).Select(c => c.Key).ToArray();
                    for (int i = 1; i < 4; i++)
                    {
                        // Each gap between consecutive replayed sends must be within 150 ms of its
                        // recorded gap: the recorded 600 ms gap allows 450 to 750 ms.
                        Assert.InRange((replayed[i] - replayed[i - 1]) - (recorded[i] - recorded[i - 1]), -150, 150);
                    }

                    // Replayed again once the first replay is over, the macro stops with the
                    // window after its first command.
                    WaitFor(delegate
                    {
                        bool enabled = false;
                        // The run item becomes enabled again once the first replay has ended.
                        w.Ui(() => enabled = w.MacroItem("runMacroToolStripMenuItem").Enabled);
                        return enabled;
                    });
                    again = w.Host.Now;
                    w.Form.BeginInvoke(new MethodInvoker(w.MacroItem("runMacroToolStripMenuItem").PerformClick));
                    AnswerFileDialog(file);
                    // Waits for the second replay's first send; leaving the using then closes the
                    // window while the replay is still running.
                    WaitFor(() => w.Host.Since(again, Sends).Length == 1);
                }
                Thread.Sleep(1000);
                // A second later there is still only that one send, so the replay ended when the
                // window closed.
                Assert.Single(host.Since(again, Sends));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
