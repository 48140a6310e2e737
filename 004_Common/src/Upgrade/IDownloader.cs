/*
 * Contract for a pausable download of a VersionInformation to a save path, with verification and a
 * float progress reading.
 */
using System;

namespace Common.Upgrade
{
    public interface IDownloader
    {
        void Start();

        void Pause();

        void Continue();

        void Stop();

        bool Verify();

        void SetDownloadInfo(string savePath, VersionInformation version);

        float Progress
        {
            get;
        }
    }
}
