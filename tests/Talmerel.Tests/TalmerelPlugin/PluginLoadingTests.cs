/*
 * Tests plugin discovery and the plugin load sequence. A helper compiles small plugin sources at
 * run time with CodeDom into .plug files in fresh temp folders, and ApplicationBase.LoadPlugin is
 * pointed at such a folder. The tests then query the created plugins by file name and full type
 * name. The last test drives PluginBase.Load directly through a subclass that counts LoadCore
 * calls, recording the order of the Loading and Loaded events.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using Microsoft.CSharp;
using Talmerel.Plugin;
using Xunit;

namespace Talmerel.Tests.TalmerelPlugin
{
    public class PluginLoadingTests
    {
        private const string PluginSource =
            "namespace Sample { public class HelloPlugin : Talmerel.Plugin.PluginBase " +
            "{ public override string Title { get { return \"Hello\"; } } } }";

        /// <summary>
        /// Creates a uniquely named temp folder and, if asked, compiles PluginSource into
        /// Hello.plug there. The reference to IPlugin's assembly lets the source derive from
        /// PluginBase, and any compile error fails the test at once.
        /// </summary>
        private static string MakePluginFolder(bool withPlugin)
        {
            string dir = Path.Combine(Path.GetTempPath(), "plugins-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            if (withPlugin)
            {
                CompilerParameters options = new CompilerParameters();
                options.ReferencedAssemblies.Add(typeof(IPlugin).Assembly.Location);
                options.ReferencedAssemblies.Add("System.dll");
                options.OutputAssembly = Path.Combine(dir, "Hello.plug");
                CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(options, PluginSource);
                Assert.False(results.Errors.HasErrors);
            }
            return dir;
        }

        [Fact]
        public void LoadPluginCreatesEachPluginWithTheHostAndKeysItByFileAndType()
        {
            ApplicationBase host = new ApplicationBase();
            host.LoadPlugin(MakePluginFolder(true));

            IPlugin[] all = host.AllPlugins;
            Assert.Single(all);
            Assert.Equal("Hello", all[0].Title);
            Assert.Same(host, all[0].Application);
            // Plugins are looked up by the .plug file's name and the type's full name; a wrong
            // file or a wrong type gives null or false.
            Assert.Same(all[0], host.GetPlugin("Hello.plug", "Sample.HelloPlugin"));
            Assert.True(host.IsPluginExist("Hello.plug", "Sample.HelloPlugin"));
            Assert.False(host.IsPluginExist("Hello.plug", "Sample.Other"));
            Assert.Null(host.GetPlugin("Other.plug", "Sample.HelloPlugin"));

            // Loading a folder with no plugins leaves AllPlugins null, not an empty array, so the
            // second load does not keep the first folder's plugin.
            host.LoadPlugin(MakePluginFolder(false));
            Assert.Null(host.AllPlugins);
        }

        [Fact]
        public void LoadPluginSkipsAbstractPluginTypesAndInterfaces()
        {
            string dir = MakePluginFolder(false);
            CompilerParameters options = new CompilerParameters();
            options.ReferencedAssemblies.Add(typeof(IPlugin).Assembly.Location);
            options.OutputAssembly = Path.Combine(dir, "Base.plug");
            // One file holds an interface, an abstract class and a concrete class; only the
            // concrete one can be created, so it is the single plugin expected.
            Assert.False(new CSharpCodeProvider().CompileAssemblyFromSource(options,
                "namespace Sample { public interface IMore : Talmerel.Plugin.IPlugin { } " +
                "public abstract class BasePlugin : Talmerel.Plugin.PluginBase { } " +
                "public class RealPlugin : BasePlugin { } }").Errors.HasErrors);

            ApplicationBase host = new ApplicationBase();
            host.LoadPlugin(dir);

            Assert.Single(host.AllPlugins);
            Assert.True(host.IsPluginExist("Base.plug", "Sample.RealPlugin"));
        }

        /// <summary>
        /// Counts LoadCore calls so the Loaded handler can show whether LoadCore had already run.
        /// </summary>
        private class CountingPlugin : PluginBase
        {
            public int LoadCoreCalls;

            protected override void LoadCore()
            {
                LoadCoreCalls++;
            }
        }

        [Fact]
        public void LoadRaisesLoadingThenLoadCoreThenLoadedAndStopsWhenCancelled()
        {
            CountingPlugin plugin = new CountingPlugin();
            string order = "";
            plugin.Loading += (s, e) => order += "loading,";
            // Reading the count inside Loaded gives "loaded(1)" rather than "loaded(0)", which
            // shows LoadCore ran before Loaded was raised.
            plugin.Loaded += (s, e) => order += "loaded(" + plugin.LoadCoreCalls + ")";
            plugin.Load();
            Assert.Equal("loading,loaded(1)", order);

            // This handler is added after the logging one, so the second Load still appends
            // "loading," before the cancel takes effect. After that it neither calls LoadCore nor
            // raises Loaded.
            plugin.Loading += (s, e) => e.Cancel = true;
            plugin.Load();
            Assert.Equal(1, plugin.LoadCoreCalls);
            Assert.Equal("loading,loaded(1)loading,", order);
        }
    }
}
