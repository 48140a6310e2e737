/*
 * Contract that looks up newer version info by integer id and reports success.
 */
namespace Common.Upgrade
{
    public interface IVersionChecker
    {
        bool GetNewVersionInfo(int id, out VersionInformation version);
    }
}
