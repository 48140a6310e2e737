using System;

namespace Talmerel.Plugin
{
    /// <summary>
    /// Represents an application.
    /// </summary>
    public interface IApplication
    {
        /// <summary>
        /// Gets the application version.
        /// </summary>
        int Version
        { get; }

        /// <summary>
        /// Invokes the method.
        /// </summary>
        /// <param name="invoker">The invoker plugin.</param>
        /// <param name="type">The type of the method or message to invoke.</param>
        /// <param name="parameters">The parameters of the method or messages.</param>
        /// <returns>The returned value from the method.</returns>
        object Invoke(IPlugin invoker, int type, params object[] parameters);
    }

    /// <summary>
    /// Represents a plugin for the application.
    /// </summary>
    public interface IPlugin
    {
        /// <summary>
        /// Gets or sets the host of this plugin.
        /// </summary>
        IApplication Application
        { get; set; }

        ///<summary>
        ///Gets the icon of the plugin.
        ///</summary>
        System.Drawing.Image Icon
        { get; }

        /// <summary>
        /// Gets the name of the plugin.
        /// </summary>
        string Title
        { get; }

        /// <summary>
        /// Gets a description for the plugin.
        /// </summary>
        string Description
        { get; }

        /// <summary>
        /// Gets the version of the plugin.
        /// </summary>
        int Version
        { get; }

        /// <summary>
        /// Loads the plugin.
        /// </summary>
        void Load();

        /// <summary>
        /// Invokes the method.
        /// </summary>
        /// <param name="invoker">The invoker plugin.</param>
        /// <param name="type">The type of the method or message to invoke.</param>
        /// <param name="parameters">The parameters of the method or messages.</param>
        /// <returns>The returned value from the method.</returns>
        object Invoke(IApplication invoker, int type, params object[] parameters);
    }

    /// <summary>
    /// Provides a base class for plugins.
    /// </summary>
    public class PluginBase : IPlugin
    {
        private IApplication _app;

        /// <summary>
        /// The events are kept in private fields so that Load can raise them, since the public
        /// events use custom add and remove accessors.
        /// </summary>
        private event System.ComponentModel.CancelEventHandler _loading;

        private event EventHandler _loaded;

        /// <summary>
        /// Occurs when the plugin was loading.
        /// </summary>
        public event System.ComponentModel.CancelEventHandler Loading
        {
            add { _loading += value; }
            remove { _loading -= value; }
        }

        /// <summary>
        /// Occurs when the plugin was loaded.
        /// </summary>
        public event EventHandler Loaded
        {
            add { _loaded += value; }
            remove { _loaded -= value; }
        }


        /// <summary>
        /// Gets or sets the host of this plugin.
        /// </summary>
        public IApplication Application
        {
            get { return _app; }
            set { _app = value; }
        }

        /// <summary>
        ///Gets the icon of the plugin.
        /// </summary>
        public virtual System.Drawing.Image Icon
        {
            // The base class returns null or -1 for these details. Subclasses override the ones
            // they support.
            get { return null; }
        }

        /// <summary>
        /// Gets the name of the plugin.
        /// </summary>
        public virtual string Title
        { get { return null; } }

        /// <summary>
        /// Gets the description of the plugin.
        /// </summary>
        public virtual string Description
        { get { return null; } }

        /// <summary>
        /// Gets the version of the plugin.
        /// </summary>
        public virtual int Version
        { get { return -1; } }

        /// <summary>
        /// Loads this plugin.
        /// </summary>
        public void Load()
        {
            // The handler is copied to a local before the null check, so a handler removed
            // concurrently cannot cause a null invocation.
            System.ComponentModel.CancelEventHandler nLoading = _loading;
            if (null != nLoading)
            {
                // Cancel starts as false. If any Loading handler sets it to true, LoadCore is
                // skipped and Loaded is not raised.
                System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs(false);
                nLoading(this, e);
                // When several handlers are attached, they all share one args object, so a later
                // handler can clear a cancel set by an earlier one.
                if (e.Cancel) return;
            }

            // Subclasses put their load work in LoadCore. Load itself is not virtual, which keeps
            // the event order Loading, LoadCore, Loaded.
            LoadCore();

            EventHandler nLoaded = _loaded;
            if (null != nLoaded) nLoaded(this, EventArgs.Empty);
        }

        /// <summary>
        /// Invokes the method.
        /// </summary>
        /// <param name="invoker">The invoker plugin.</param>
        /// <param name="type">The type of the method or message to invoke.</param>
        /// <param name="parameters">The parameters of the method or messages.</param>
        /// <returns>The returned value from the method.</returns>
        public virtual object Invoke(IApplication invoker, int type, params object[] parameters)
        { return null; }

        /// <summary>
        /// Overrides to load the plugin.
        /// </summary>
        protected virtual void LoadCore() { }
    }

    /// <summary>
    /// Provides a base implementation for the application.
    /// </summary>
    public class ApplicationBase : IApplication
    {
        /// <summary>
        /// Gets the version of this application.
        /// </summary>
        public virtual int Version
        { get { return -1; } }

        /// <summary>
        /// Invokes the method.
        /// </summary>
        /// <param name="invoker">The invoker plugin.</param>
        /// <param name="type">The type of the method or message to invoke.</param>
        /// <param name="parameters">The parameters of the method or messages.</param>
        /// <returns>The returned value from the method.</returns>
        public virtual object Invoke(IPlugin invoker, int type, params object[] parameters)
        { return null; }

        /// <summary>
        /// Loads the plugins in the specified directory.
        /// </summary>
        /// <param name="path">The path where the plugins are stored.</param>
        public void LoadPlugin(string path)
        {
            System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(path);
            System.AppDomain.CurrentDomain.AppendPrivatePath(path);
            // Any earlier load is discarded first, so after this call the dictionary holds only
            // the plugins found in this directory.
            _pluginDic.Clear();

            foreach (System.IO.FileInfo file in dir.GetFiles("*.plug"))
            {
                // Adds the package's own folder as a probing path, so assemblies a plugin depends
                // on can be found beside it. Removing 5 characters strips the ".plug" extension,
                // for example "C:\p\Foo.plug" gives "C:\p\Foo".
                System.AppDomain.CurrentDomain.AppendPrivatePath(file.FullName.Remove(file.FullName.Length - 5));
                System.Reflection.Assembly ass = System.Reflection.Assembly.LoadFile(file.FullName);

                // GetTypes throws if any type in the package cannot be loaded, which ends the scan
                // for this file and for every file after it.
                Type[] ts = ass.GetTypes();
                foreach (Type t in ts)
                {
                    Type[] tfs = t.GetInterfaces();
                    if (tfs != null)
                    {
                        bool found = false;
                        for (int i = 0; i < tfs.Length; i++)
                            if (ReferenceEquals(tfs[i], typeof(IPlugin)))
                            {
                                found = true;
                                break;
                            }
                        if (found && !t.IsAbstract)
                        {
                            // CreateInstance needs a public parameterless constructor. Abstract
                            // types and interfaces that implement IPlugin are skipped, since they
                            // cannot be instantiated.
                            IPlugin plugin = (IPlugin)System.Activator.CreateInstance(t);
                            // The host is linked before the plugin is stored and before any Load
                            // call, so plugins can reach Application during loading.
                            plugin.Application = this;
                            // The key is the package file name, ": " and the full type name, for
                            // example "Foo.plug: Ns.MyPlugin". GetPlugin and IsPluginExist rebuild
                            // keys in the same format, so all three must change together.
                            _pluginDic[file.Name + ": " + t.FullName] = plugin;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets all plugins of this application.
        /// </summary>
        public IPlugin[] AllPlugins
        {
            get
            {
                // Returns null rather than an empty array when no plugins are loaded, so callers
                // must check for null before iterating.
                if (_pluginDic.Count > 0)
                {
                    IPlugin[] plugins = new IPlugin[_pluginDic.Count];
                    // The array is a snapshot, so later reloads do not change it.
                    _pluginDic.Values.CopyTo(plugins, 0);
                    return plugins;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets a specific plugin by file name &amp; type name.
        /// </summary>
        /// <param name="pluginFileName">The file name of the plugin.</param>
        /// <param name="pluginTypeName">The name of the plugin type.</param>
        /// <returns>The plugin if it exist; otherwise, <c>null</c>.</returns>
        public IPlugin GetPlugin(string pluginFileName, string pluginTypeName)
        {
            // Returns null for an unknown key instead of throwing.
            if (_pluginDic.ContainsKey(pluginFileName + ": " + pluginTypeName))
                return _pluginDic[pluginFileName + ": " + pluginTypeName];
            return null;
        }

        /// <summary>
        /// Checks whether a specific plugin exist.
        /// </summary>
        /// <param name="pluginFileName">The file name of the plugin.</param>
        /// <param name="pluginTypeName">The name of the plugin type.</param>
        /// <returns><c>true</c> if the specific plugin exists; otherwise, <c>false</c>.</returns>
        public bool IsPluginExist(string pluginFileName, string pluginTypeName)
        { return _pluginDic.ContainsKey(pluginFileName + ": " + pluginTypeName); }

        System.Collections.Generic.Dictionary<string, IPlugin> _pluginDic = new System.Collections.Generic.Dictionary<string, IPlugin>();
    }
}
