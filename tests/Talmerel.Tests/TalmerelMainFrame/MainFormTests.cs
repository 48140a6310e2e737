/*
 * Tests the main window through a MainForm subclass that adds two top buttons and exposes the
 * protected page methods. The tests cover page history, page events, status drawing, enabling,
 * exception reporting and the update form. NewFrame writes a fresh language file and passes it to
 * FrameCommon.Init before the frame is created and shown. Each test disposes its frame so that the
 * process-wide exception handlers are removed. Pixel checks paint into bitmaps through Render, and
 * waits on asynchronous work pump the message loop through PumpUntil.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Common;
using Common.Upgrade;
using Talmerel.MainFrame;
using Xunit;

namespace Talmerel.Tests.TalmerelMainFrame
{
    public class MainFormTests
    {
        /// <summary>A main window as the program makes one: top buttons and pages.</summary>
        private class Frame : MainForm
        {
            /// <summary>
            /// Both buttons are kept so the tests can read and set their Enabled state after the
            /// frame has changed it.
            /// </summary>
            private readonly TopButton _first = new TopButton();
            private readonly TopButton _second = new TopButton();

            public Frame()
            {
                // With Manual, Show places the window at its Location instead of choosing a
                // position itself.
                StartPosition = FormStartPosition.Manual;
                _first.Text = "First";
                _second.Text = "Second";
                AddTopButton(_first);
                AddTopButton(_second);
            }

            public bool FirstEnabled
            {
                get { return _first.Enabled; }
            }

            public bool SecondEnabled
            {
                get { return _second.Enabled; }
                set { _second.Enabled = value; }
            }

            public void Add(PageBase page)
            {
                AddPage(page);
            }

            public void Home(string name)
            {
                SetHomePage(name);
            }

            /// <summary>
            /// MainForm hooks process-wide exception handlers for good, being the program's one
            /// main window; the tests make many, so each unhooks its own when disposed.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                Application.ThreadException -= (ThreadExceptionEventHandler)Handler(typeof(ThreadExceptionEventHandler), "Application_ThreadException");
                AppDomain.CurrentDomain.UnhandledException -= (UnhandledExceptionEventHandler)Handler(typeof(UnhandledExceptionEventHandler), "CurrentDomain_UnhandledException");
                base.Dispose(disposing);
            }

            private Delegate Handler(Type type, string name)
            {
                // Delegates compare equal when their target and method match, so a delegate built
                // on this instance for MainForm's private handler removes the one MainForm added.
                return Delegate.CreateDelegate(type, this, typeof(MainForm).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance));
            }

            public Bitmap Render()
            {
                // Painting goes through OnPaint into a bitmap of the client size, so pixels can be
                // compared without capturing the screen.
                Bitmap bmp = new Bitmap(ClientSize.Width, ClientSize.Height);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    OnPaint(new PaintEventArgs(g, ClientRectangle));
                }
                return bmp;
            }
        }

        private class RecordingPage : PageBase
        {
            /// <summary>
            /// Each entry records the event and, for the two show events, the page's Visible value
            /// at that moment.
            /// </summary>
            public readonly List<string> Log = new List<string>();

            public RecordingPage(string name)
            {
                Name = name;
                OnInit += delegate { Log.Add("init"); };
                OnBeforShow += delegate { Log.Add("beforeShow visible=" + Visible); };
                OnShown += delegate { Log.Add("shown visible=" + Visible); };
            }
        }

        private static Frame NewFrame()
        {
            // A new directory per call keeps frames from sharing a language file.
            string dir = Path.Combine(Path.GetTempPath(), "mainframe-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (Language language = new Language())
            {
                language.NewLanguage("English");
                // The status test later makes English the current language and expects pixels
                // inside the status box to change.
                language["textStatus"] = "Device status";
                language.SaveLanguages(Path.Combine(dir, "Language.xml"));
            }
            FrameCommon.Init(Path.Combine(dir, "Language.xml"));
            Frame frame = new Frame();
            frame.Show();
            // Messages queued by Show are handled before the test starts using the frame.
            Application.DoEvents();
            return frame;
        }

        private static Control Find(Control parent, string name)
        {
            // Searches all nested controls; Find returns an empty array when nothing matches, so
            // indexing it throws IndexOutOfRangeException.
            return parent.Controls.Find(name, true)[0];
        }

        private static void PumpUntil(Func<bool> done)
        {
            // Polls every 10 ms for up to 10 seconds while pumping messages, and the final assert
            // makes a timeout fail the test.
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        [Fact]
        public void PagesKeepABrowserHistoryAndTheBackAndForwardButtonsFollowIt()
        {
            using (Frame frame = NewFrame())
            {
                foreach (string name in new[] { "A", "B", "C" })
                {
                    frame.Add(new RecordingPage(name));
                }
                Control back = Find(frame, "ibtPre");
                Control forward = Find(frame, "ibtNext");
                // Home shows A; each Goto then leaves the old page in the back history, so after
                // A, B, C the previous page is B.
                frame.Home("A");
                frame.Goto("B");
                frame.Goto("C");
                Assert.Equal("C", frame.CurrentPageName);
                Assert.Equal("B", frame.PreviousPageName);
                Assert.True(back.Enabled);
                Assert.False(forward.Enabled);
                Assert.False(frame["B"].Visible);
                Assert.True(frame["C"].Visible);

                frame.GoBack();
                frame.GoBack();
                // Two steps back from C pass through B to A, which has nothing before it, so back
                // turns off and forward turns on.
                Assert.Equal("A", frame.CurrentPageName);
                Assert.False(back.Enabled);
                Assert.True(forward.Enabled);

                frame.GoForward();
                Assert.Equal("B", frame.CurrentPageName);
                Assert.True(back.Enabled);
                Assert.True(forward.Enabled);

                // Going to a page drops the forward list.
                frame.Goto("A");
                Assert.False(forward.Enabled);
                frame.GoForward();
                // With the forward list empty, GoForward leaves the current page at A.
                Assert.Equal("A", frame.CurrentPageName);

                // Clearing the log turns off back but leaves every added page registered.
                frame.ClearPageLog();
                Assert.False(back.Enabled);
                Assert.True(frame.ContainsPage("C"));
                Assert.False(frame.ContainsPage("D"));
            }
        }

        [Fact]
        public void APageGetsItsInitThenBeforeShowWhileHiddenThenShown()
        {
            using (Frame frame = NewFrame())
            {
                RecordingPage home = new RecordingPage("Home");
                RecordingPage page = new RecordingPage("Page");
                frame.Add(home);
                frame.Add(page);
                frame.Home("Home");
                frame.Goto("Page");
                // The before-show event fires while the page is still hidden and the shown event
                // fires once it is visible; the home page went through the same order when Home
                // showed it, and Goto then hid it.
                Assert.Equal(new[] { "init", "beforeShow visible=False", "shown visible=True" }, page.Log);
                Assert.Equal(new[] { "init", "beforeShow visible=False", "shown visible=True" }, home.Log);
                Assert.False(home.Visible);
            }
        }

        [Fact]
        public void StatusItemsAndTextAreDrawnIntoTheStatusBox()
        {
            using (Frame frame = NewFrame())
            {
                // The status box: 20 right of the panel's left edge, 100 high, 10 above its bottom.
                Rectangle box = new Rectangle(35, frame.ClientSize.Height - 125, frame.ClientSize.Width - 55, 100);
                // For an 800 by 600 client area, the box above spans x 35 to 779 and y 475 to 574.
                // Each render below adds one change: first a status item, then a current language.
                Bitmap empty = frame.Render();
                StatusCollection.StatusItem item = new StatusCollection.StatusItem("ip");
                item.ItemText = "Address:";
                item.ItemValue = "127.0.0.1";
                frame.Status.AddItem(item);
                Bitmap withItem = frame.Render();
                FrameCommon.LanguageManager.CurrentLanguage = "English";
                Bitmap withText = frame.Render();

                // Each change must alter pixels inside the box and none outside it.
                Assert.True(Differs(empty, withItem, box, true));
                Assert.False(Differs(empty, withItem, box, false));
                Assert.True(Differs(withItem, withText, box, true));
                Assert.False(Differs(withItem, withText, box, false));
            }
        }

        private static bool Differs(Bitmap a, Bitmap b, Rectangle box, bool inside)
        {
            // Loops over a's size and stops at the first pixel that differs on the chosen side of
            // the box; both bitmaps come from Render on the same frame, so their sizes match.
            for (int y = 0; y < a.Height; y++)
            {
                for (int x = 0; x < a.Width; x++)
                {
                    if (box.Contains(x, y) == inside && a.GetPixel(x, y) != b.GetPixel(x, y))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        [Fact]
        public void DisablingTheFrameDisablesItsButtonsAndEnablingRestoresEachOne()
        {
            using (Frame frame = NewFrame())
            {
                frame.Add(new RecordingPage("A"));
                frame.Add(new RecordingPage("B"));
                frame.Home("A");
                frame.Goto("B");
                // The second button is turned off before the frame is disabled, so re-enabling the
                // frame must leave it off.
                frame.SecondEnabled = false;
                Control back = Find(frame, "ibtPre");
                Control forward = Find(frame, "ibtNext");
                List<Control> top = new List<Control>();
                // Only direct children are scanned; image buttons other than back and forward are
                // taken as the two top buttons.
                foreach (Control c in frame.Controls)
                {
                    if (c is global::CustomControls.ImageButton && c != back && c != forward)
                    {
                        top.Add(c);
                    }
                }

                frame.FrameEnabled = false;
                Assert.False(back.Enabled || forward.Enabled || top[0].Enabled || top[1].Enabled);
                Assert.False(frame.FirstEnabled);

                frame.FrameEnabled = true;
                // Back comes on again because the history holds A, while forward stays off because
                // nothing lies ahead of B.
                Assert.True(back.Enabled);
                Assert.False(forward.Enabled);
                Assert.True(top[0].Enabled && frame.FirstEnabled);
                Assert.False(top[1].Enabled || frame.SecondEnabled);
            }
        }

        [Fact]
        public void AnExceptionOnTheUIThreadIsLoggedAndShownInTheExceptionForm()
        {
            using (Frame frame = NewFrame())
            {
                string mark = "boom-" + Guid.NewGuid().ToString("N");
                // Thrown once from a paint handler, inside the window's message handling.
                bool thrown = false;
                // The flag makes only the first paint throw, so later repaints don't raise the
                // exception again.
                frame.Paint += delegate
                {
                    if (!thrown)
                    {
                        thrown = true;
                        throw new InvalidOperationException(mark);
                    }
                };
                // Invalidate only queues a paint, so the exception is raised while PumpUntil pumps
                // messages, not on this line.
                frame.Invalidate();
                FrmException shown = null;
                PumpUntil(delegate
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        shown = shown ?? form as FrmException;
                    }
                    return shown != null;
                });
                TextBox text = (TextBox)Find(shown, "txtException");
                // The text names the catching event, the exception type and the message; it must
                // be read-only and must not contain "Talmerel.", which any stack trace through
                // this test's namespace would include.
                Assert.Contains("Application.ThreadException: System.InvalidOperationException: " + mark, text.Text);
                Assert.True(text.ReadOnly);
                Assert.DoesNotContain("Talmerel.", text.Text);
                shown.Close();
                // The same line is also written to log.txt in the application's startup folder.
                string log = File.ReadAllText(Path.Combine(Application.StartupPath, "log.txt"));
                Assert.Contains("Application.ThreadException: System.InvalidOperationException: " + mark, log);
            }
        }

        private class Downloader : IDownloader
        {
            public float Progress { get; set; }
            public int Starts;
            /// <summary>
            /// The first Verify returns false and the second true; a third call would throw,
            /// because the queue is then empty.
            /// </summary>
            public Queue<bool> Verifies = new Queue<bool>(new[] { false, true });
            /// <summary>
            /// Counting starts shows whether a failed check led to a new download.
            /// </summary>
            public void Start() { Starts++; }
            public void Pause() { }
            public void Continue() { }
            public void Stop() { }
            public bool Verify() { return Verifies.Dequeue(); }
            public void SetDownloadInfo(string savePath, VersionInformation version) { }
        }

        private class Checker : IVersionChecker
        {
            /// <summary>
            /// Reports no newer version.
            /// </summary>
            public bool GetNewVersionInfo(int id, out VersionInformation version)
            {
                version = null;
                return false;
            }
        }

        [Fact]
        public void TheUpdateFormShowsTheDownloadsProgressAndFinishAndASecondInitThrows()
        {
            using (Frame frame = NewFrame())
            {
                Downloader downloader = new Downloader();
                string dir = Path.Combine(Path.GetTempPath(), "updates-" + Guid.NewGuid().ToString("N"));
                frame.InitUpdateUtility(7, "1.0", dir, downloader, new Checker());
                // The update form is held in a private MainForm field, so reflection reads it to
                // reach the form's controls.
                Form upgrade = (Form)typeof(MainForm).GetField("_updaterForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frame);
                ProgressBar progress = (ProgressBar)Find(upgrade, "pbProgress");
                Control message = Find(upgrade, "lblMessage");
                Control pause = Find(upgrade, "btnPause");
                Control install = Find(upgrade, "btnInstall");
                try
                {
                    // The texts are passed by position; "Downloading" and "Finished" are the ones
                    // the message label shows below.
                    frame.SetTextForUpdateUtility("started", "stopped", "Pause", "Start", "Install", "Product:", "Downloading", "Checking", "Check failed", "Finished");
                    // The version's id 7 matches the id given to InitUpdateUtility, and its
                    // product name fills the product label.
                    frame.SetVersionInfo(new VersionInformation(7, "Talmerel", "2.0", DateTime.Now, new VersionInformation.Package[0], new VersionInformation.Action[0]));
                    Assert.Equal("Talmerel", Find(upgrade, "lblProductName").Text);

                    frame.StartDownload();
                    Assert.Equal(1, downloader.Starts);
                    Assert.Equal("Downloading", message.Text);
                    Assert.True(pause.Enabled);
                    Assert.False(install.Enabled);

                    downloader.Progress = 40;
                    // The bar follows the downloader's Progress without any call from the test, so
                    // messages are pumped until it shows 40.
                    PumpUntil(delegate { return progress.Value == 40; });

                    // The first copy fails verification and is downloaded again.
                    downloader.Progress = 100;
                    // At 100 the first Verify fails and the download starts again; the second
                    // Verify passes, so Starts becomes 2 and the form ends finished, with install
                    // on and pause off.
                    PumpUntil(delegate { return message.Text == "Finished"; });
                    Assert.Equal(2, downloader.Starts);
                    Assert.Equal(100, progress.Value);
                    Assert.True(install.Enabled);
                    Assert.False(pause.Enabled);

                    // Initialising the frame's update utility a second time throws.
                    Assert.Throws<Exception>(() => frame.InitUpdateUtility(7, "1.0", dir, downloader, new Checker()));
                }
                finally
                {
                    // Stops checking and disposes the update form whether or not the asserts
                    // passed.
                    frame.StopUpdateChecking();
                    upgrade.Dispose();
                }
            }
        }
    }
}
