using System;
using Common;
using Common.Network;
using Talmerel.MainFrame;

namespace Talmerel.UI
{
    /// <summary>
    /// Sets the main window's automatic update going: the update server from the settings, the
    /// program's software ID and version, and the texts from the program's language.
    /// </summary>
    public static class Updates
    {
        #region Fields

        /// <summary>
        /// The ID the update server knows the program by.
        /// </summary>
        public const int SoftwareID = 1101;

        /// <summary>
        /// The program's version, compared with the server's.
        /// </summary>
        public const string SoftwareVersion = "1.0.0";

        #endregion

        #region Methods

        /// <summary>
        /// Points FtpConnection at the update server of the settings (UpdateServer, UpdatePort,
        /// UpdateUser, UpdatePassword; by default 127.0.0.1:2121), gives the window a version
        /// checker and a downloader saving into savePath, and starts the checking.
        /// </summary>
        public static void Start(MainForm form, ProfileFileCore settings, string savePath)
        {
            FtpConnection.Init(settings["UpdateServer"] ?? "127.0.0.1",
                settings.ContainsKey("UpdatePort") ? int.Parse(settings["UpdatePort"]) : 2121,
                settings["UpdateUser"] ?? "anonymous", settings["UpdatePassword"] ?? string.Empty);
            form.InitUpdateUtility(SoftwareID, SoftwareVersion, savePath, new FtpDownloader(), new FtpVersionChecker());
            Language language = FrameCommon.LanguageManager;
            form.SetTextForUpdateUtility(language["msgUpdateDownloading"], language["msgUpdateDownloaded"],
                language["textUpdatePause"], language["textUpdateStart"], language["textUpdateInstall"],
                language["textUpdateProduct"], language["textUpdateDownloading"], language["textUpdateChecking"],
                language["textUpdateCheckFailed"], language["textUpdateFinished"]);
            form.StartUpdateChecking();
        }

        #endregion
    }
}
