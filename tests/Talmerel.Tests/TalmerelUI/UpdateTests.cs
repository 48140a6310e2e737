using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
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
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// stubs/update-server/serve.sh on a free loopback port, serving a new folder with a
        /// version newer than the program's, for the program's ID; Dispose stops it.
        /// </summary>
        private sealed class UpdateServer : IDisposable
        {
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "update-server-" + Guid.NewGuid().ToString("N"));
            public readonly int Port;
            private readonly Process _server;

            public UpdateServer()
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                ProcessStartInfo info = new ProcessStartInfo("bash", string.Join(" ", "'" + Path.Combine(Talmerel.Tests.Common.StandIns.RepoRoot(), "stubs", "update-server", "serve.sh") + "'",
                    Port, User, Password, "'" + Folder + "'", Updates.SoftwareID, "9.1.0"));
                info.UseShellExecute = false;
                _server = Process.Start(info);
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
                FtpConnection.Init("127.0.0.1", Port, User, Password);
            }

            public string VersionFile
            {
                get { return Path.Combine(Folder, Updates.SoftwareID.ToString(), FtpVersionChecker.VersionFileName); }
            }

            public void Dispose()
            {
                _server.Kill();
                _server.WaitForExit();
                _server.Dispose();
                Directory.Delete(Folder, true);
            }
        }

        /// <summary>The program's main window; MainForm's process-wide exception handlers are unhooked on dispose.</summary>
        private sealed class Main : FrmMain
        {
            public Main(TalmerelApplication host, DeviceLink device) : base(host, device)
            {
            }

            protected override void Dispose(bool disposing)
            {
                Application.ThreadException -= (ThreadExceptionEventHandler)Handler(typeof(ThreadExceptionEventHandler), "Application_ThreadException");
                AppDomain.CurrentDomain.UnhandledException -= (UnhandledExceptionEventHandler)Handler(typeof(UnhandledExceptionEventHandler), "CurrentDomain_UnhandledException");
                base.Dispose(disposing);
            }

            private Delegate Handler(Type type, string name)
            {
                return Delegate.CreateDelegate(type, this, typeof(MainForm).GetMethod(name, Private));
            }
        }

        private static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "updates-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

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

        private static bool IsExecutable(string file)
        {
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
                Assert.True(checker.GetNewVersionInfo(Updates.SoftwareID, out version));
                Assert.Equal(Updates.SoftwareID, version.ID);
                Assert.Equal("9.1.0", version.Version);
                Assert.Equal("install.sh", version.Packages[0].Name);

                Assert.False(checker.GetNewVersionInfo(Updates.SoftwareID + 1, out version));
                Assert.Null(version);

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
                Assert.False(downloader.Verify());
                downloader.Start();
                PumpUntil(delegate { return downloader.Progress >= 100; });
                Assert.Equal(100, downloader.Progress);
                Assert.True(downloader.Verify());

                string package = Path.Combine(dir, "install.sh");
                Assert.True(IsExecutable(package));
                File.AppendAllText(package, "#");
                Assert.False(downloader.Verify());
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void TheProgramsMainWindowChecksDownloadsVerifiesAndInstallsTheNewVersion()
        {
            string dir = NewFolder();
            FrameCommon.Init(Path.Combine(Path.GetDirectoryName(typeof(FrmMain).Assembly.Location), "Languages", "Languages.xml"));
            using (UpdateServer server = new UpdateServer())
            using (DeviceLink device = new DeviceLink())
            {
                ProfileFileCore settings = new ProfileFileCore(Path.Combine(dir, "Settings.xml"));
                settings["UpdateServer"] = "127.0.0.1";
                settings["UpdatePort"] = server.Port.ToString();
                settings["UpdateUser"] = User;
                settings["UpdatePassword"] = Password;
                Main main = new Main(new TalmerelApplication(device), device);
                main.Show();
                Updates.Start(main, settings, dir);
                Form upgrade = (Form)typeof(MainForm).GetField("_updaterForm", Private).GetValue(main);
                Button install = (Button)upgrade.Controls["btnInstall"];
                Control message = upgrade.Controls["lblMessage"];
                try
                {
                    Assert.Equal(FrameCommon.LanguageManager["textUpdateInstall"], install.Text);
                    // The first check comes after 2 to 10 minutes: the timer is set to fire now.
                    object utility = typeof(MainForm).GetField("_updateUtility", Private).GetValue(main);
                    System.Timers.Timer timer = (System.Timers.Timer)utility.GetType().GetField("_checktimer", Private).GetValue(utility);
                    Assert.True(timer.Enabled);
                    timer.Interval = 1;

                    PumpUntil(delegate { return install.Enabled; });
                    Assert.Equal(FrameCommon.LanguageManager["textUpdateFinished"], message.Text);
                    string[] saved = Directory.GetDirectories(dir);
                    Assert.Single(saved);
                    Assert.StartsWith(Updates.SoftwareID + "_", Path.GetFileName(saved[0]));

                    // Else Install shows a modal message box, which would hold the test.
                    Assert.True(IsExecutable(Path.Combine(saved[0], "install.sh")));
                    upgrade.Show(main);
                    Application.DoEvents();
                    install.PerformClick();
                    // install.sh-q: the package runs and the program is asked to close.
                    string mark = Path.Combine(saved[0], "installed.txt");
                    PumpUntil(delegate { return File.Exists(mark) && main.IsDisposed; });
                    Assert.StartsWith("Talmerel update installed", File.ReadAllText(mark));
                }
                finally
                {
                    main.StopUpdateChecking();
                    upgrade.Dispose();
                    main.Dispose();
                }
            }
            Directory.Delete(dir, true);
        }
    }
}
