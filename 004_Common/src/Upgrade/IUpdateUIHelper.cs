/*
 * Contract for a UI that shows version info, starts a download and finishes.
 */
using System.Windows.Forms;

namespace Common.Upgrade
{
    public interface IUpdateUIHelper
    {
        void SetVersionInfo(VersionInformation version);

        void StartDownload();

        void Finish();
    }
}
