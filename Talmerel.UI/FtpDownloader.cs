using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Common;
using Common.Network;
using Common.Upgrade;

namespace Talmerel.UI
{
    /// <summary>
    /// Downloads a version's packages from the update server through FtpConnection (which must be
    /// initialised first), one after another on a background thread, from the software's folder
    /// on the server (see FtpVersionChecker). Pause takes effect before the next package.
    /// </summary>
    public class FtpDownloader : IDownloader
    {
        #region Fields

        private const int ExecutableMode = 493; // rwxr-xr-x (0755)

        private readonly object _lock = new object();
        private readonly ManualResetEvent _running = new ManualResetEvent(true);
        private string _savePath;
        private VersionInformation _version;
        private Thread _worker;
        private volatile bool _stop;
        private volatile bool _finished;
        private long _total;
        private long _done;
        private string _current;

        #endregion

        #region Native

        [DllImport("libc", EntryPoint = "chmod", SetLastError = true)]
        private static extern int NativeChmod(string path, int mode);

        #endregion

        #region Properties

        /// <summary>
        /// Gets the share of the packages' sizes downloaded, from 0 to 100; 100 only once every
        /// package is saved.
        /// </summary>
        public float Progress
        {
            get
            {
                if (_finished)
                {
                    return 100;
                }
                long bytes;
                string current;
                long total;
                lock (_lock)
                {
                    bytes = _done;
                    current = _current;
                    total = _total;
                }
                if (total <= 0)
                {
                    return 0;
                }
                if (Utility.IsNotNull(current))
                {
                    FileInfo info = new FileInfo(current);
                    if (info.Exists)
                    {
                        bytes += info.Length;
                    }
                }
                return Math.Min(99, bytes * 100f / total);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the folder the packages are saved in and the version whose packages are downloaded.
        /// </summary>
        public void SetDownloadInfo(string savePath, VersionInformation version)
        {
            lock (_lock)
            {
                _savePath = savePath;
                _version = version;
            }
        }

        /// <summary>
        /// Downloads every package again from the start, after the download under way (if any)
        /// has stopped.
        /// </summary>
        public void Start()
        {
            Stop();
            if (Utility.IsNotNull(_worker))
            {
                _worker.Join();
            }
            lock (_lock)
            {
                _stop = false;
                _finished = false;
                _done = 0;
                _current = null;
                _total = 0;
                if (Utility.IsNull(_version))
                {
                    return;
                }
                foreach (VersionInformation.Package package in _version.Packages)
                {
                    _total += package.Size;
                }
                _running.Set();
                _worker = new Thread(Download);
                _worker.IsBackground = true;
                _worker.Name = "Update download";
                _worker.Start(new object[] { _savePath, _version });
            }
        }

        public void Pause()
        {
            _running.Reset();
        }

        public void Continue()
        {
            _running.Set();
        }

        /// <summary>
        /// Stops the download after the package under way.
        /// </summary>
        public void Stop()
        {
            _stop = true;
            _running.Set();
        }

        /// <summary>
        /// Tells whether every package is saved and its MD5 matches the version's.
        /// </summary>
        public bool Verify()
        {
            string savePath;
            VersionInformation version;
            lock (_lock)
            {
                savePath = _savePath;
                version = _version;
            }
            if (Utility.IsNull(version))
            {
                return false;
            }
            foreach (VersionInformation.Package package in version.Packages)
            {
                string file = Path.Combine(savePath, package.Name);
                if (!File.Exists(file) || Utility.HashFile(file) != package.Hash)
                {
                    return false;
                }
            }
            return true;
        }

        private void Download(object state)
        {
            string savePath = (string)((object[])state)[0];
            VersionInformation version = (VersionInformation)((object[])state)[1];
            try
            {
                foreach (VersionInformation.Package package in version.Packages)
                {
                    _running.WaitOne();
                    if (_stop)
                    {
                        return;
                    }
                    string file = Path.Combine(savePath, package.Name);
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    lock (_lock)
                    {
                        _current = file;
                    }
                    FtpConnection.Download(FtpVersionChecker.ServerPath(version.ID, package.Name), file);
                    if (IsExecuted(version, package.Name))
                    {
                        MakeExecutable(file);
                    }
                    lock (_lock)
                    {
                        _done += package.Size;
                        _current = null;
                    }
                }
                _finished = true;
            }
            catch (Exception e)
            {
                Utility.WriteLog("Update download failed: " + e.Message);
            }
        }

        /// <summary>
        /// Tells whether an Execute action of the version runs the package ("-q" at the end of the
        /// parameter only asks the program to close).
        /// </summary>
        private static bool IsExecuted(VersionInformation version, string name)
        {
            foreach (VersionInformation.Action action in version.Actions)
            {
                if (action.Type == VersionInformation.ActionType.Execute
                    && (action.Para == name || action.Para == name + "-q"))
                {
                    return true;
                }
            }
            return false;
        }

        private static void MakeExecutable(string file)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix && NativeChmod(file, ExecutableMode) != 0)
            {
                throw new IOException("chmod failed on " + file + ": error " + Marshal.GetLastWin32Error());
            }
        }

        #endregion
    }
}
