/*
 * Checks the SharpChinese queries 查询器 and __查询器 over sequences of int. The plain query filters a
 * sequence by type and by a predicate, and gives its matches as an array, a first match or a
 * sequence. The __ form takes a function that returns the data, searches it in parts and gathers
 * their results in any order, so the tests sort before comparing. One test compiles a small
 * program and runs it under mono, so that an exception on a pool thread would end that process
 * with a nonzero exit code.
 */
using System;
using System.Collections;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.CSharp;
using SharpChinese;
using Xunit;

namespace Talmerel.Tests.SharpChinese
{
    public class QueryTests
    {
        private static readonly int[] 数据 = Enumerable.Range(1, 10).ToArray();

        [Fact]
        public void QueryGivesMatchesAsArrayFirstOrSequenceAndSkipsTheActionWithoutAMatch()
        {
            // The string "2" is not an int and is dropped; of 1, 3 and 4, only 3 and 4 are greater
            // than 1.
            var 查询 = 查询器<int>.查询(new ArrayList { 1, "2", 3, 4 }, n => n > 1);
            Assert.Equal(new[] { 3, 4 }, 查询.的元素());
            Assert.Equal(3, 查询.的一个元素());
            Assert.Equal(new[] { 3, 4 }, 查询.的元素集合());

            var 无 = 查询器<int>.查询(数据, n => n > 10);
            Assert.Null(无.的元素());
            // Without a match the array form gives null, the single form throws
            // InvalidOperationException and the then-run form skips its action.
            Assert.ThrowsAny<InvalidOperationException>(() => 无.的一个元素());
            bool 执行了 = false;
            无.的一个元素然后执行(n => 执行了 = true);
            Assert.False(执行了);
        }

        [Fact]
        public void ParallelQueryGathersTheMatchesOfEveryPart()
        {
            var 查询 = __查询器<int>.查询(() => 数据, n => n % 3 == 0);
            Assert.Equal(new[] { 3, 6, 9 }, 查询.的元素().OrderBy(n => n));

            int[] 结果 = null;
            查询.的元素然后执行(r => 结果 = r).等待();
            Assert.Equal(new[] { 3, 6, 9 }, 结果.OrderBy(n => n));

            var 每个 = new ConcurrentBag<int>();
            // The per-element action may run on several threads, hence the ConcurrentBag.
            查询.的元素然后对每个元素执行(每个.Add).等待();
            Assert.Equal(new[] { 3, 6, 9 }, 每个.OrderBy(n => n));

            Assert.Null(__查询器<int>.查询(() => 数据, n => n > 10).的元素());
        }

        [Fact]
        public void ParallelFirstMatchFindsTheMatchOfAnyPart()
        {
            Assert.Equal(10, __查询器<int>.查询(() => 数据, n => n == 10).的一个元素());
            // Without a match the parallel single form gives 0, the default int, rather than
            // throwing.
            Assert.Equal(0, __查询器<int>.查询(() => 数据, n => n > 10).的一个元素());
            int 找到 = 0;
            __查询器<int>.查询(() => 数据, n => n == 10).的一个元素然后执行(n => 找到 = n).等待();
            Assert.Equal(10, 找到);
        }

        [Fact]
        public void ParallelFirstMatchDoesNotThrowOnWorkerThreadsForPartsWithoutAMatch()
        {
            // The test host swallows exceptions on pool threads, a plain process dies of them.
            string 库 = typeof(__查询器<int>).Assembly.Location;
            string 程序 = Path.Combine(Path.GetTempPath(), "first-" + Guid.NewGuid().ToString("N") + ".exe");
            var 参数 = new CompilerParameters(new[] { "System.dll", "System.Core.dll", 库 }, 程序) { GenerateExecutable = true };
            var 结果 = new CSharpCodeProvider().CompileAssemblyFromSource(参数,
                "class P { static void Main() { var d = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };" +
                " SharpChinese.__查询器<int>.查询(() => d, n => n == 10).的一个元素();" +
                " SharpChinese.__查询器<int>.查询(() => d, n => n > 10).的一个元素然后执行(n => { }).等待();" +
                " System.Threading.Thread.Sleep(200); } }");
            Assert.False(结果.Errors.HasErrors);
            var 启动 = new ProcessStartInfo("mono", "\"" + 程序 + "\"") { UseShellExecute = false, RedirectStandardError = true };
            // MONO_PATH lets the child process load the library from the tests' folder.
            启动.EnvironmentVariables["MONO_PATH"] = Path.GetDirectoryName(库);
            using (var 进程 = Process.Start(启动))
            {
                // Standard error is read to the end before WaitForExit, so a full pipe cannot
                // block the child; it also becomes the assert's message.
                string 错误 = 进程.StandardError.ReadToEnd();
                Assert.True(进程.WaitForExit(30000));
                Assert.True(进程.ExitCode == 0, 错误);
            }
            File.Delete(程序);
        }

        [Fact]
        public void ParallelFirstMatchThenRunSkipsTheActionWhenNothingMatches()
        {
            int 调用 = 0;
            __查询器<int>.查询(() => 数据, n => n > 10).的一个元素然后执行(n => 调用++).等待();
            Assert.Equal(0, 调用);
        }
    }
}
