namespace CustomControls.Properties
{
    /// <summary>
    /// Strongly typed access to the images in Resources.resx (blank placeholders in this build).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager _resourceManager;
        private static global::System.Globalization.CultureInfo _resourceCulture;

        internal Resources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (_resourceManager == null)
                    _resourceManager = new global::System.Resources.ResourceManager("CustomControls.Properties.Resources", typeof(Resources).Assembly);
                return _resourceManager;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return _resourceCulture; }
            set { _resourceCulture = value; }
        }

        internal static global::System.Drawing.Bitmap DeleteDisable
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("DeleteDisable", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Delete1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Delete1", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Delete
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Delete", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Delete2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Delete2", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap button
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("button", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Button1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Button1", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Button3
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Button3", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap User
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("User", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap ComboButton
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ComboButton", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap ComboButton1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ComboButton1", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Check
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Check", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Check1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Check1", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Check2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Check2", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Radio
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Radio", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Radio1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Radio1", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Radio2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Radio2", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap PannelTop
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PannelTop", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap MessageBox
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("MessageBox", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Logo
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Logo", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Info
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Info", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Alarm
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Alarm", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Question
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Question", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Error
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Error", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap ShutDown1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ShutDown1", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap ShutDown2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ShutDown2", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap ShutDown3
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ShutDown3", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Mark1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Mark1", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Mark2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Mark2", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Mark3
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Mark3", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Mark4
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Mark4", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Mark5
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Mark5", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap MarkV1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("MarkV1", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap MarkV2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("MarkV2", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap MarkV3
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("MarkV3", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap MarkH1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("MarkH1", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap MarkH2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("MarkH2", _resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Parentheses
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Parentheses", _resourceCulture); }
        }
    }
}
