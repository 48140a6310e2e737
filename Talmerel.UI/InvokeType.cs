namespace Talmerel.UI
{
    /// <summary>
    /// Codes of the host's own services that plugins ask for through IApplication.Invoke.
    /// They travel through the same int as MethodConst's codes, so none shares a value with those.
    /// </summary>
    public enum InvokeType
    {
        /// <summary>
        /// Returns the text of a language item; the parameter is the item name.
        /// </summary>
        LocalLanguageText = 1001,

        /// <summary>
        /// Returns whether the remote-control plugin may open its window, as a bool.
        /// </summary>
        RemoteControlPluginIsAllow = 1002,

        /// <summary>
        /// Tells the user that the remote-control plugin may not be used now.
        /// </summary>
        ShowRemoteControlPluginNotAllow = 1003
    }
}
