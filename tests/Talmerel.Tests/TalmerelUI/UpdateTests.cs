/*
 * Tests the update path end to end against an update server run from a shell script on loopback.
 * UpdateServer starts the script with fixed credentials and a 9.1.0 release for the program's
 * software ID, then points FtpConnection at it. The first two tests call FtpVersionChecker and
 * FtpDownloader directly. The third copies the program's folder, points its settings at the server
 * and runs the program under a compiled Driver that hurries the update check and presses Install.
 * Helpers pump the Windows Forms message loop while waiting and run small shell tools for checks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Common;
using Common.Network;
using Common.Upgrade;
using Talmerel.MainFrame;
using Talmerel.UI;
using Xunit;

namespace Talmerel.Tests.TalmerelUI
{
    public class UpdateTests
    {
        private const string User = "talmerel", Password = "update";

        /// <summary>
        /// stubs/update-server/serve.sh on a free loopback port, serving a new folder with a
        /// version newer than the program's, for the program's ID; Dispose stops it.
        /// </summary>
        private sealed class UpdateServer : IDisposable
        {
            /// <summary>
            /// Unique per instance, so servers don't share files; Dispose deletes the folder with
            /// everything in it.
            /// </summary>
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "update-server-" + Guid.NewGuid().ToString("N"));
            public readonly int Port;
            private readonly Process _server;

            public UpdateServer()
            {
                // Binding to port 0 lets the system pick a free port, and stopping the listener at
                // once lets the script bind that same port.
                TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                // Paths are wrapped in single quotes so bash keeps them whole if they contain
                // spaces. The arguments are port, user, password, folder, software ID and the
                // version to serve.
                ProcessStartInfo info = new ProcessStartInfo("bash", string.Join(" ", "'" + Path.Combine(Talmerel.Tests.Common.StandIns.RepoRoot(), "stubs", "update-server", "serve.sh") + "'",
                    Port, User, Password, "'" + Folder + "'", Updates.SoftwareID, "9.1.0"));
                info.UseShellExecute = false;
                _server = Process.Start(info);
                // Polls until the server accepts a connection, up to 200 tries 100 ms apart, about
                // 20 s. The break leaves the loop on the first accepted connect, and that client
                // is disposed right away.
                for (int i = 0; ; i++)
                {
                    try
                    {
                        using (new TcpClient("127.0.0.1", Port))
                        {
                            break;
                        }
                    }
                    catch (SocketException)
                    {
                        Assert.True(i < 200, "the update server did not start");
                        Thread.Sleep(100);
                    }
                }
                // The checker and downloader in these tests are built without any address, so the
                // server is named only through this call.
                FtpConnection.Init("127.0.0.1", Port, User, Password);
            }

            public string VersionFile
            {
                // The version file for the program's software ID sits in a subfolder of Folder
                // named by that ID; tests rewrite it to change what the server serves.
                get { return Path.Combine(Folder, Updates.SoftwareID.ToString(), FtpVersionChecker.VersionFileName); }
            }

            public void Dispose()
            {
                // Kills the script's process and waits for it to end before the folder is deleted.
                _server.Kill();
                _server.WaitForExit();
                _server.Dispose();
                Directory.Delete(Folder, true);
            }
        }

        /// <summary>
        /// Runs the program beside it as the program starts, with the update check set to come
        /// at once; prints the Install button's text, and the message once Install is enabled,
        /// then the time it presses Install in the update window.
        /// </summary>
        private const string Driver = @"
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

static class Driver
{
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    [STAThread]
    static void Main()
    {
        bool checking = false;
        Timer poll = new Timer();
        poll.Interval = 100;
        poll.Tick += delegate
        {
            Form main = null;
            foreach (Form form in Application.OpenForms)
            {
                if (form.GetType().Name == ""FrmMain"") main = form;
            }
            if (main == null) return;
            Type frame = main.GetType().BaseType;
            Form upgrade = (Form)frame.GetField(""_updaterForm"", Private).GetValue(main);
            Button install = (Button)upgrade.Controls[""btnInstall""];
            if (!checking)
            {
                // The first check comes after 2 to 10 minutes: the timer is set to fire now, once,
                // as it does then (left repeating every millisecond, it starts checks side by side).
                object utility = frame.GetField(""_updateUtility"", Private).GetValue(main);
                System.Timers.Timer check = (System.Timers.Timer)utility.GetType().GetField(""_checktimer"", Private).GetValue(utility);
                check.AutoReset = false;
                check.Interval = 1;
                checking = true;
                Console.WriteLine(""install: "" + install.Text);
            }
            else if (install.Enabled)
            {
                poll.Stop();
                Console.WriteLine(""message: "" + upgrade.Controls[""lblMessage""].Text);
                Console.WriteLine(""pressed: "" + DateTime.Now.Ticks);
                upgrade.Show(main);
                install.PerformClick();
            }
        };
        poll.Start();
        Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ""Talmerel.UI.exe"")).EntryPoint.Invoke(null, null);
    }
}";

        private static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "updates-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Keeps the message loop running with DoEvents while waiting, so UI-thread timers and
        /// posted calls go on. The final Assert fails the test if done is still false at the time
        /// limit, 30 s by default.
        /// </summary>
        private static void PumpUntil(Func<bool> done, int milliseconds = 30000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        private static string Output(string file, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                // All output is read before WaitForExit, since waiting first could stall once the
                // output pipe's buffer is full.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        private static bool IsExecutable(string file)
        {
            // test -x exits with 0 only if the file is executable for this user.
            using (Process test = Process.Start("test", "-x '" + file + "'"))
            {
                test.WaitForExit();
                return test.ExitCode == 0;
            }
        }

        [Fact]
        public void TheCheckerReadsTheServersVersionFileAndRejectsNoneOrAnAlteredOne()
        {
            using (UpdateServer server = new UpdateServer())
            {
                FtpVersionChecker checker = new FtpVersionChecker();
                VersionInformation version;
                // The served version matches what UpdateServer passed to the script.
                Assert.True(checker.GetNewVersionInfo(Updates.SoftwareID, out version));
                Assert.Equal(Updates.SoftwareID, version.ID);
                Assert.Equal("9.1.0", version.Version);
                Assert.Equal("install.sh", version.Packages[0].Name);

                // No release is served for another ID, so the call returns false and sets version
                // to null.
                Assert.False(checker.GetNewVersionInfo(Updates.SoftwareID + 1, out version));
                Assert.Null(version);

                // Changes only the version text inside the served file; the checker must then
                // reject the file rather than report 9.2.0.
                File.WriteAllText(server.VersionFile, File.ReadAllText(server.VersionFile).Replace("9.1.0", "9.2.0"), Encoding.Unicode);
                Assert.False(checker.GetNewVersionInfo(Updates.SoftwareID, out version));
                Assert.Null(version);
            }
        }

        [Fact]
        public void TheDownloaderFetchesEveryPackageMakesTheExecutedOneExecutableAndVerifiesTheirHashes()
        {
            string dir = NewFolder();
            using (UpdateServer server = new UpdateServer())
            {
                VersionInformation version;
                Assert.True(new FtpVersionChecker().GetNewVersionInfo(Updates.SoftwareID, out version));
                FtpDownloader downloader = new FtpDownloader();
                downloader.SetDownloadInfo(dir, version);
                // Before any download Verify is false, since the packages are not in the folder
                // yet.
                Assert.False(downloader.Verify());
                // Start returns before the download ends, so progress is polled while the message
                // loop runs.
                downloader.Start();
                PumpUntil(delegate { return downloader.Progress >= 100; });
                // Progress must stop at exactly 100, never above.
                Assert.Equal(100, downloader.Progress);
                Assert.True(downloader.Verify());

                string package = Path.Combine(dir, "install.sh");
                // install.sh, the package that gets run, must come out of the download executable.
                Assert.True(IsExecutable(package));
                File.AppendAllText(package, "#");
                // One extra byte must make Verify fail, so it checks the content, not just that
                // the file is there.
                Assert.False(downloader.Verify());
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void TheProgramChecksDownloadsVerifiesAndInstallsTheNewVersionThenEnds()
        {
            // A copy of the program's folder, its settings pointing at the update server.
            string dir = NewFolder();
            // Copies the whole output folder, keeping subfolders; for example,
            // Folder/plugins/x.plug becomes dir/plugins/x.plug through the relative path after
            // Folder and its separator.
            foreach (string file in Directory.GetFiles(ProgramTests.Folder, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(dir, file.Substring(ProgramTests.Folder.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            // Loads the language list so the Install and finished texts below can be looked up as
            // the program shows them.
            ProgramTests.InitFrame();
            // A system tray (Debian's trayer), which the program's tray icon goes into, once its
            // panel is up.
            using (Process tray = Process.Start(new ProcessStartInfo("trayer") { UseShellExecute = false, RedirectStandardError = true }))
            using (UpdateServer server = new UpdateServer())
            {
                // Waits until the root window's children include one named "panel", so the tray is
                // up before the program starts.
                PumpUntil(() => Output("xwininfo", "-root -children").Contains("\"panel\""));
                ProfileFileCore settings = new ProfileFileCore(Path.Combine(dir, "Settings.xml"));
                settings.Load();
                // The program's copy points at the update server. Its device port is one where
                // nothing is started, so no device connects.
                settings["UpdatePort"] = server.Port.ToString();
                settings["DevicePort"] = Talmerel.Tests.Common.StandIns.FreePort().ToString();
                settings.Save();
                // Driver.exe goes in the copied folder, because the driver loads Talmerel.UI.exe
                // from its own base directory.
                using (ChildProgram program = new ChildProgram(Driver, Path.Combine(dir, "Driver.exe")))
                {
                    // install.sh-q: the package runs and the program is asked to close, and ends
                    // at once (a tray icon left to the finalizer at exit holds it for 40 s).
                    bool ended = program.WaitForExit(120000);
                    string output = program.Process.StandardOutput.ReadToEnd();
                    // The output goes into the failure message, so a hang shows how far the driver
                    // got.
                    Assert.True(ended, "the program did not end; it wrote: " + output);
                    Assert.Equal(0, program.Process.ExitCode);
                    // Takes the ticks after "pressed: ", which is 9 characters, up to the line
                    // end; for example, "pressed: 123\n" gives 123.
                    long pressed = long.Parse(output.Substring(output.IndexOf("pressed: ") + 9).Split('\n')[0]);
                    // The program must have ended within 20 s of Install being pressed.
                    Assert.InRange((program.Process.ExitTime - new DateTime(pressed)).TotalSeconds, 0, 20);
                    // The texts are compared with the language list's entries, so the test holds
                    // for whichever language is set.
                    Assert.Contains("install: " + FrameCommon.LanguageManager["textUpdateInstall"], output);
                    Assert.Contains("message: " + FrameCommon.LanguageManager["textUpdateFinished"], output);
                }
                // The download is kept in exactly one subfolder of updates, named from the
                // software ID followed by an underscore.
                string[] saved = Directory.GetDirectories(Path.Combine(dir, "updates"));
                Assert.Single(saved);
                Assert.StartsWith(Updates.SoftwareID + "_", Path.GetFileName(saved[0]));
                string mark = Path.Combine(saved[0], "installed.txt");
                // installed.txt may appear only after the program has ended, so the test waits for
                // it.
                PumpUntil(() => File.Exists(mark));
                Assert.StartsWith("Talmerel update installed", File.ReadAllText(mark));
                // The tray is killed before its Process is disposed, so it does not outlive the
                // test.
                tray.Kill();
            }
            // Deleted after the server is disposed; the copied folder holds the program, its
            // downloads and the mark.
            Directory.Delete(dir, true);
        }
    }
}
