/*
 * Polls a version checker on a randomized timer, decides whether a newer package set must be
 * freshly downloaded, resumed, or is already complete, and hands that work to the downloader and
 * UI helper; Install later verifies the downloaded packages by hash and launches their setup
 * programs. A named shared-memory integer, whose name comes from Utility.DesEncrypt of the
 * software ID, counts running instances: the constructor increments it, Stop decrements it, and
 * the timer skips checking while more than one instance is counted. Start must be called after
 * construction to arm the timer. Polling ends once a download or a finished update is handed off,
 * because _run is cleared and the timer is then not re-armed.
 */
using System;
using System.Timers;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Common.Upgrade
{
	public class UpdateUtility : IDisposable
	{
		private readonly int SoftwareID = 0;//software's ID
		private readonly string SoftwareVer;

		private IDownloader _downloader = null;
		private IUpdateUIHelper _updater = null;
		private IVersionChecker _checker = null;

        /// <summary>
        /// In milliseconds; each arming picks Random.Next(CheckInterval / 5, CheckInterval), so the
        /// wait is between 120000 and 599999 ms, since the upper bound is exclusive.
        /// </summary>
        private readonly int CheckInterval = 10 * 60 * 1000;//10 minutes
		private System.Timers.Timer _checktimer=new System.Timers.Timer();
		/// <summary>
		/// Guarded by _objRun; the Elapsed handler's finally block re-arms the timer only while
		/// this is true.
		/// </summary>
		private bool _run = false;
		private object _objRun = new object();
		private Random _randomInterval = new Random((int)DateTime.Now.Ticks);

		/// <summary>
		/// Set by the timer handler when a version is chosen for download or finishing; Install
		/// reads it later.
		/// </summary>
		private VersionInformation _latestVersion;

        public event EventHandler OnAppCloseRequest = null;

		private string _savePath;

		/// <summary>
		/// Holds a 4-byte int count of live instances sharing the same software ID.
		/// </summary>
		private ShareMemory _shareMem = new ShareMemory();
		public UpdateUtility(int id,string version,string savePath,IUpdateUIHelper updater,IDownloader downloader,IVersionChecker checker)
		{
			_checktimer.Elapsed += new ElapsedEventHandler(_checktimer_Elapsed);
			this.SoftwareID = id;
			this.SoftwareVer = version;
			this._savePath = savePath;
			this._downloader = downloader;
			this._updater = updater;
			this._checker = checker;
			string name = Utility.DesEncrypt(SoftwareID.ToString());
			// The first instance creates the segment with count 1; later instances open it and add
			// one.
			if (!ShareMemory.IsExists(name))
			{
				_shareMem.Create(name);
				_shareMem.Write(Utility.Obj2Bytes(1));
			}
			else
			{
				_shareMem.Open(name);
				byte[] count;
				if (_shareMem.Read(out count, 0, 4))
				{
					int c = (int)Utility.Bytes2Obj(count, typeof(int));
					_shareMem.Write(Utility.Obj2Bytes(c + 1));
				}
			}
		}

		public void Start()
		{
			lock (_objRun)
			{
				_run = true;
			}
			// Stop closes the timer and nulls it, so a restart must build a new timer and
			// subscribe Elapsed again.
			if (_checktimer == null)
			{
				_checktimer = new System.Timers.Timer();
				_checktimer.Elapsed += new ElapsedEventHandler(_checktimer_Elapsed);
			}
			_checktimer.Interval = this._randomInterval.Next(CheckInterval / 5, CheckInterval);
			_checktimer.Start();
		}

		public void Stop()
		{
			if(_downloader!=null)
			{
				_downloader.Stop();
			}
			lock(_objRun)
			{
				_run = false;
			}
			if(_checktimer!=null)
			{
				_checktimer.Close();
				_checktimer = null;
			}
			// Decrementing lets a remaining single instance pass the count check and resume
			// checking.
			byte[] count;
			if (_shareMem.Read(out count, 0, 4))
			{
				int c = (int)Utility.Bytes2Obj(count, typeof(int));
				_shareMem.Write(Utility.Obj2Bytes(c - 1));
			}
			_shareMem.Close();
		}

        public void Install()
        {
            // Nothing is installed unless a chosen version exists and is newer than the running
            // SoftwareVer.
            if (!Utility.IsNotNull(_latestVersion) || Utility.VersionCompare(_latestVersion.Version, SoftwareVer) <= 0)
                return;
            //launch the setup application
            string savePath = _savePath + _latestVersion.ID.ToString() + "_" + _latestVersion.Date.Year.ToString() + "_" + _latestVersion.Date.Month.ToString() + "_" + _latestVersion.Date.Day.ToString() + "_" + _latestVersion.Date.Hour.ToString() + "_" + _latestVersion.Date.Minute.ToString() + "_" + _latestVersion.Date.Second.ToString() + System.IO.Path.DirectorySeparatorChar;
            // Every package must resolve inside the folder, exist, and match its hash; any failure
            // restarts polling through Start and abandons the install.
            foreach (VersionInformation.Package package in _latestVersion.Packages)
            {
                if (!IsInsideFolder(savePath, package.Name))
                {
                    Start();
                    return;
                }
                if (System.IO.File.Exists(savePath + package.Name))
                {
                    string hash = Utility.HashFile(savePath + package.Name);
                    if (hash != package.Hash)
                    {
                        Start();
                        return;
                    }
                    continue;
                }
                Start();
                return;
            }
            // Copy and Delete actions are ignored. An Execute parameter ending in "-q" has those
            // two characters stripped (for example "setup.exe-q" becomes "setup.exe"), is
            // launched, and then OnAppCloseRequest is raised so the host can exit.
            foreach (VersionInformation.Action action in _latestVersion.Actions)
            {
                switch (action.Type)
                {
                    case VersionInformation.ActionType.Copy:
                        break;
                    case VersionInformation.ActionType.Delete:
                        break;
                    case VersionInformation.ActionType.Execute:
                        if (action.Para.EndsWith("-q"))
                        {
                            string fileName = action.Para.Substring(0, action.Para.Length - 2);
                            if (!IsInsideFolder(savePath, fileName))
                            {
                                // Returns rather than breaks, so the remaining actions are skipped
                                // as well.
                                return;
                            }
                            string para = savePath + fileName;
                            try
                            {
                                System.Diagnostics.Process.Start(para);
                            }
                            catch
                            {
                                MessageBox.Show("Install failed, please manually run " + para + " to install.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                // A failed "-q" launch stops all further actions, while a failed
                                // plain launch only shows the message and moves on.
                                return;
                            }
                            EventHandler cb = OnAppCloseRequest;
                            if (Utility.IsNotNull(cb))
                            {
                                cb(this, null);
                            }
                        }
                        else
                        {
                            if (!IsInsideFolder(savePath, action.Para))
                            {
                                break;
                            }
                            string para = savePath + action.Para;
                            try
                            {
                                System.Diagnostics.Process.Start(para);
                            }
                            catch
                            {
                                MessageBox.Show("Install failed, please manually run " + para + " to install.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                        break;
                }
            }
        }

		/// <summary>
		/// Returns true only when the resolved path is strictly longer than the resolved folder and
		/// starts with it, ignoring case. Empty names, names resolving to the folder itself, and
		/// names such as "..\x.exe" that climb out all return false, as does any exception from
		/// GetFullPath.
		/// </summary>
		private static bool IsInsideFolder(string folder, string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				return false;
			}
			try
			{
				string basePath = Path.GetFullPath(folder);
				string fullPath = Path.GetFullPath(folder + fileName);
				return fullPath.Length > basePath.Length && fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception)
			{
				return false;
			}
		}

		private void _checktimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// If the count cannot be read or exceeds 1, the handler returns before stopping the
			// timer, so the auto-resetting timer fires again after the same interval.
			byte[] count;
			//avoid update conflict
			if (_shareMem.Read(out count, 0, 4))
			{
				int c = (int)Utility.Bytes2Obj(count, typeof(int));
				if(c>1)
				{
					return;
				}
			}
			else
			{
				return;
			}
			// Stopping first keeps a slow check from overlapping the next tick; the finally block
			// restarts it with a fresh random interval.
			_checktimer.Stop();
			try
			{
				VersionInformation curVersionInfo = null;
				VersionInformation lastVersionInfo = null;
				if (_checker.GetNewVersionInfo(SoftwareID, out curVersionInfo))
				{
                    // Information for another ID is ignored, and polling continues.
                    if (curVersionInfo.ID != SoftwareID)
                    {
                        return;
                    }
					_updater.SetVersionInfo(curVersionInfo);
					// The folder name joins ID, year, month, day, hour, minute and second without
					// zero padding; it must match the path built in Install so both use the same
					// folder.
					string savePath = _savePath + curVersionInfo.ID.ToString() + "_" + curVersionInfo.Date.Year.ToString() + "_" + curVersionInfo.Date.Month.ToString() + "_" + curVersionInfo.Date.Day.ToString() + "_" + curVersionInfo.Date.Hour.ToString() + "_" + curVersionInfo.Date.Minute.ToString() + "_" + curVersionInfo.Date.Second.ToString() + System.IO.Path.DirectorySeparatorChar;

					bool newPackage = false;
					// Cleared when a saved package is missing or shorter than its recorded Size,
					// meaning the earlier download is incomplete and should be resumed.
					bool needdownload = true;
					if (System.IO.File.Exists(savePath + "Info.xml"))
					{
						lastVersionInfo = VersionInformation.FromFile(savePath + "Info.xml");
						if (Utility.IsNotNull(lastVersionInfo))
						{
							// A server version newer than the saved Info.xml means the saved
							// packages are stale.
							if (Utility.VersionCompare(curVersionInfo.Version, lastVersionInfo.Version) > 0)
							{
								newPackage = true;
							}
							else
							{
								foreach (VersionInformation.Package package in lastVersionInfo.Packages)
								{
									if (System.IO.File.Exists(savePath + package.Name))
									{
										FileInfo info = new FileInfo(savePath + package.Name);
										if (info.Length < package.Size)
										{
											needdownload = false;
											break;
										}
										continue;
									}
									needdownload = false;
									break;
								}

							}
						}
						else
						{
							// An unreadable Info.xml falls back to comparing against the running
							// version.
							if (Utility.VersionCompare(curVersionInfo.Version, SoftwareVer) > 0)
							{
								newPackage = true;
							}
						}
					}
					else
					{
						if (Utility.VersionCompare(curVersionInfo.Version, SoftwareVer) > 0)
						{
							newPackage = true;
						}
					}
					// A new version gets an emptied folder and a fresh Info.xml before
					// downloading, and polling stops.
					if (newPackage)
					{
						_latestVersion = curVersionInfo;
						if (Directory.Exists(savePath))
						{
							Directory.Delete(savePath, true);
						}
						Directory.CreateDirectory(savePath);
						curVersionInfo.WriteToFile(savePath + "Info.xml");
						_downloader.SetDownloadInfo(savePath, _latestVersion);
						_updater.StartDownload();
						lock(_objRun)
						{
							_run = false;
						}
						return;
					}
					else if (!needdownload)
					{
						_latestVersion = lastVersionInfo;
						_downloader.SetDownloadInfo(savePath, _latestVersion);
						_updater.StartDownload();
						lock(_objRun)
						{
							_run = false;
						}
						return;
					}
					else
					{
						// All saved packages are present at full size: if they are newer than the
						// running version, the helper is told to finish and polling stops;
						// otherwise polling continues.
						_latestVersion = lastVersionInfo;
						if (Utility.IsNotNull(_latestVersion) && Utility.VersionCompare(_latestVersion.Version, SoftwareVer) > 0)
						{
							_updater.Finish();
							lock(_objRun)
							{
								_run = false;
							}
						}
					}
				}
			}
			catch (Exception exce)
			{
				// Exceptions are logged and do not stop polling, because the finally block still
				// re-arms the timer.
				Common.Utility.WriteLog("Exception in check version: " + exce.ToString());
			}
			finally
			{
				lock(_objRun)
				{
					if(_run)
					{
						_checktimer.Interval = this._randomInterval.Next(CheckInterval / 5, CheckInterval);
						_checktimer.Start();
					}
				}
			}
		}

		/// <summary>
		/// The finalizer and Dispose both route through Dispose(bool).
		/// </summary>
		~UpdateUtility()
		{
			Dispose(false);
		}
		private bool _isDisposed = false;
		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected void Dispose(bool disposing)
		{
			// _isDisposed makes Stop run at most once, whichever path disposes first, so the
			// shared count is decremented only once.
			if(!_isDisposed)
			{
				Stop();
			}
			_isDisposed = true;
		}

		#endregion
	}
}
