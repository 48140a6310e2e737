using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.CSharp;
using Xunit;

namespace Talmerel.Tests
{
    /// <summary>
    /// A small C# program compiled by the test and run in a process of its own under Mono, for
    /// what only a second process shows.
    /// </summary>
    internal sealed class ChildProgram : IDisposable
    {
        public readonly Process Process;

        /// <summary>
        /// Compiles source into exe against the given assemblies and starts it; MONO_PATH finds
        /// the assemblies in the test's own folder.
        /// </summary>
        public ChildProgram(string source, string exe, params string[] references)
        {
            using (CSharpCodeProvider compiler = new CSharpCodeProvider())
            {
                CompilerParameters options = new CompilerParameters(new[] { "System.dll", "System.Windows.Forms.dll" }.Concat(references).ToArray(), exe);
                options.GenerateExecutable = true;
                CompilerResults results = compiler.CompileAssemblyFromSource(options, source);
                Assert.False(results.Errors.HasErrors, string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>()));
            }
            ProcessStartInfo info = new ProcessStartInfo("mono", "'" + exe + "'");
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.EnvironmentVariables["MONO_PATH"] = Path.GetDirectoryName(typeof(ChildProgram).Assembly.Location);
            Process = Process.Start(info);
        }

        /// <summary>
        /// Reads a line the program writes, waiting at most the given time.
        /// </summary>
        public string ReadLine(int milliseconds)
        {
            Task<string> line = Process.StandardOutput.ReadLineAsync();
            return line.Wait(milliseconds) ? line.Result : "(nothing within " + milliseconds + " ms)";
        }

        /// <summary>
        /// Waits for the program to end; false, and the program is killed, when it runs on.
        /// </summary>
        public bool WaitForExit(int milliseconds)
        {
            if (Process.WaitForExit(milliseconds))
            {
                return true;
            }
            Process.Kill();
            return false;
        }

        public void Dispose()
        {
            if (!Process.HasExited)
            {
                Process.Kill();
            }
            Process.Dispose();
        }
    }
}
