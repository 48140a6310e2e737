using System;
using Common;
using Common.Network;
using Common.Upgrade;

namespace Talmerel.UI
{
    /// <summary>
    /// Reads the newest version's information from the update server through FtpConnection (which
    /// must be initialised first). The server holds, for each software ID, a folder named by the ID
    /// with the version file and the version's packages.
    /// </summary>
    public class FtpVersionChecker : IVersionChecker
    {
        #region Fields

        /// <summary>
        /// The name of the version file in the software's folder on the server.
        /// </summary>
        public const string VersionFileName = "VersionInfo.xml";

        #endregion

        #region Methods

        /// <summary>
        /// Gets the path on the server of a file in the folder of a software ID.
        /// </summary>
        public static string ServerPath(int id, string fileName)
        {
            return id.ToString() + "/" + fileName;
        }

        /// <summary>
        /// Reads the version file the server holds for the ID; false when there is none, it can't
        /// be read or its Secure value doesn't match its text.
        /// </summary>
        public bool GetNewVersionInfo(int id, out VersionInformation version)
        {
            version = null;
            string text = FtpConnection.ReadFile(ServerPath(id, VersionFileName));
            if (Utility.IsNull(text))
            {
                return false;
            }
            try
            {
                version = new VersionInformation(text);
                return true;
            }
            catch (Exception e)
            {
                Utility.WriteLog("Invalid version file: " + e.Message);
                return false;
            }
        }

        #endregion
    }
}
