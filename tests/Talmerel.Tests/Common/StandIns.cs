/*
 * Runs the server script under bash for the lifetime of the object: three loopback ports are
 * picked by FreePort as the fields initialise and passed with the folder and login on the command
 * line. The constructor returns only once every port accepts a connection. RepoRoot locates the
 * script by walking up from the test assembly's folder, and other tests use it to find files under
 * stubs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Talmerel.Tests.Common
{
    /// <summary>
    /// Starts stubs/start-servers.sh (FTP, SMTP and POP3 on 127.0.0.1, on free ports, with one
    /// login) in a fresh folder; Dispose closes the script's input, which stops the servers.
    /// </summary>
    internal sealed class StandIns : IDisposable
    {
        public const string User = "tester", Password = "secret";
        public readonly int FtpPort = FreePort(), SmtpPort = FreePort(), Pop3Port = FreePort();
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "common-standins-" + Guid.NewGuid().ToString("N"));
        private readonly Process _script;

        public StandIns()
        {
            // Arguments in order: script, FTP, SMTP and POP3 ports, folder, user, password; paths
            // are single-quoted so bash keeps any spaces inside one argument.
            ProcessStartInfo info = new ProcessStartInfo("bash", string.Join(" ", Quote(Path.Combine(RepoRoot(), "stubs", "start-servers.sh")),
                FtpPort, SmtpPort, Pop3Port, Quote(Folder), User, Password));
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            _script = Process.Start(info);
            foreach (int port in new[] { FtpPort, SmtpPort, Pop3Port })
            {
                WaitForPort(port);
            }
        }

        public string MailFolder
        {
            get { return Path.Combine(Folder, "mail"); }
        }

        public void Dispose()
        {
            _script.StandardInput.Close();
            _script.WaitForExit(10000);
            _script.Dispose();
            Directory.Delete(Folder, true);
        }

        public static string RepoRoot()
        {
            string dir = Path.GetDirectoryName(typeof(StandIns).Assembly.Location);
            while (!File.Exists(Path.Combine(dir, "stubs", "start-servers.sh")))
            {
                // Trimming a trailing separator makes GetDirectoryName step up one level; if no
                // folder up to the root holds the script, GetDirectoryName gives null and
                // Path.Combine throws.
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }

        private static string Quote(string s)
        {
            return "'" + s + "'";
        }

        internal static int FreePort()
        {
            // Port 0 lets the system choose a free loopback port, which is read back before the
            // listener stops.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void WaitForPort(int port)
        {
            // Up to 101 attempts, 100 ms apart, about ten seconds, before the last SocketException
            // is rethrown.
            for (int i = 0; ; i++)
            {
                try
                {
                    using (TcpClient client = new TcpClient("127.0.0.1", port))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    if (i >= 100)
                        throw;
                    Thread.Sleep(100);
                }
            }
        }
    }
}
