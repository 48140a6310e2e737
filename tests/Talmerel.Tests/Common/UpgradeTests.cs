/*
 * Checks the instance count that UpdateUtility keeps in a named shared-memory block across
 * processes, the part-by-part version comparison, and the version file's round trip and its
 * rejection of edited text. The cross-process test builds a small console program from
 * InstanceSource against a copy of Common.dll. It runs two copies under mono with the same id and
 * reads the count with ShareMemory after each one joins or leaves.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using Common;
using Common.Upgrade;
using Microsoft.CSharp;
using Xunit;

namespace Talmerel.Tests.Common
{
    public class UpgradeTests
    {
        /// <summary>
        /// The program joins with the id from its first argument, prints ready, and calls Stop only
        /// after reading a line, so the test decides when each copy leaves.
        /// </summary>
        private const string InstanceSource =
            "class Instance { static void Main(string[] a) {" +
            " var u = new Common.Upgrade.UpdateUtility(int.Parse(a[0]), \"1.0\", \"\", null, null, null);" +
            " System.Console.WriteLine(\"ready\"); System.Console.ReadLine(); u.Stop(); } }";

        /// <summary>
        /// Opens the block by name and reads its first four bytes as the count; Open and Read must
        /// both succeed.
        /// </summary>
        private static int Count(string name)
        {
            ShareMemory memory = new ShareMemory();
            Assert.True(memory.Open(name));
            byte[] data;
            Assert.True(memory.Read(out data, 0, 4));
            memory.Close();
            return BitConverter.ToInt32(data, 0);
        }

        private static Process StartInstance(string exe, int id)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "'" + exe + "' " + id);
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            Process process = Process.Start(info);
            // Waiting for ready means the copy's UpdateUtility exists before the count is read.
            Assert.Equal("ready", process.StandardOutput.ReadLine());
            return process;
        }

        [Fact]
        public void InstancesAreCountedAcrossProcessesAndTheBlockGoesWithTheLastHolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "instances-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Common.dll sits beside Instance.exe so the program can load it from its own folder.
            File.Copy(typeof(ShareMemory).Assembly.Location, Path.Combine(dir, "Common.dll"));
            CompilerParameters options = new CompilerParameters(new[] { "System.dll", "System.Windows.Forms.dll", Path.Combine(dir, "Common.dll") });
            options.GenerateExecutable = true;
            options.OutputAssembly = Path.Combine(dir, "Instance.exe");
            Assert.False(new CSharpCodeProvider().CompileAssemblyFromSource(options, InstanceSource).Errors.HasErrors);
            // The block's name is Base64: it ends in '=' and may hold '/' or '+'.
            int id = new Random().Next(1000000, int.MaxValue);
            string name = Utility.DesEncrypt(id.ToString());

            UpdateUtility mine = new UpdateUtility(id, "1.0", dir, null, null, null);
            Assert.Equal(1, Count(name));
            using (Process closes = StartInstance(options.OutputAssembly, id))
            using (Process dies = StartInstance(options.OutputAssembly, id))
            {
                Assert.Equal(3, Count(name));
                // An empty line lets this copy call Stop and exit, so the count falls from 3 to 2;
                // this process's Stop then leaves 1.
                closes.StandardInput.WriteLine();
                Assert.True(closes.WaitForExit(10000));
                Assert.Equal(2, Count(name));
                mine.Stop();
                Assert.Equal(1, Count(name));
                // The last holder is killed, so it never calls Stop; the block must still be gone
                // once that process ends.
                dies.Kill();
                dies.WaitForExit();
            }
            Assert.False(ShareMemory.IsExists(name));
            Assert.False(new ShareMemory().Open(name));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void VersionCompareComparesEveryPartNumerically()
        {
            Assert.Equal(1, Utility.VersionCompare("1.2.1", "1.2"));
            Assert.Equal(-1, Utility.VersionCompare("1.2", "1.2.1"));
            // Parts compare as numbers: 10 is above 9, though as text 1.10 sorts before 1.9.
            Assert.Equal(1, Utility.VersionCompare("1.10", "1.9"));
            Assert.Equal(0, Utility.VersionCompare("2.0.3", "2.0.3"));
            // An empty version is below 1.0, and null equals empty.
            Assert.Equal(-1, Utility.VersionCompare("", "1.0"));
            Assert.Equal(0, Utility.VersionCompare(null, ""));
        }

        [Fact]
        public void VersionInformationReadsBackWhatItWroteAndRejectsAlteredText()
        {
            string file = Path.GetTempFileName();
            VersionInformation written = new VersionInformation(7, "Talmerel", "2.1.0", new DateTime(2024, 5, 6, 7, 8, 9),
                new[] { new VersionInformation.Package("setup.exe", 1234, "ABCDEF") },
                new[] { new VersionInformation.Action(VersionInformation.ActionType.Execute, "setup.exe") });
            written.WriteToFile(file);

            VersionInformation read = VersionInformation.FromFile(file);
            Assert.Equal(written.ToString(), read.ToString());
            Assert.Equal("2.1.0", read.Version);

            // The file is rewritten as UTF-16 with the version changed, and FromFile must then
            // give null.
            File.WriteAllText(file, File.ReadAllText(file).Replace("2.1.0", "2.2.0"), System.Text.Encoding.Unicode);
            Assert.Null(VersionInformation.FromFile(file));
            File.Delete(file);
        }

        [Fact]
        public void VersionInformationWithoutPackagesReadsBack()
        {
            string file = Path.GetTempFileName();
            VersionInformation written = new VersionInformation(7, "Talmerel", "2.1.0", new DateTime(2024, 5, 6, 7, 8, 9),
                new VersionInformation.Package[0], new VersionInformation.Action[0]);
            written.WriteToFile(file);

            VersionInformation read = VersionInformation.FromFile(file);
            // Deleted before the asserts so the temp file goes even when one of them fails.
            File.Delete(file);
            Assert.NotNull(read);
            Assert.Empty(read.Packages);
            // The constructor that takes text must parse what ToString gives.
            Assert.Equal("2.1.0", new VersionInformation(written.ToString()).Version);
        }
    }
}
