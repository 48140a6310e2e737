/*
 * Checks SharpChinese value syncing, both within the process and across processes, and remote
 * execution. 整数 and 字符串 values are linked either both ways with 同步.同步更新 or one way with
 * 根据(...).来更新. For remote syncing, a value is registered on a port and a name, then reached from a
 * child process built from 调用方 and run through ChildProgram. 远程执行 publishes a 计算器 on a port, and
 * each test unregisters it in finally and closes the TCP channel opened for that port.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Threading.Tasks;
using SharpChinese;
using SharpChinese.System.同步对象;
using Xunit;

namespace Talmerel.Tests.SharpChinese
{
    public class SyncTests
    {
        /// <summary>
        /// The object the remote execution tests publish; 加 returns a + b.
        /// </summary>
        public class 计算器 : 远程对象基类
        {
            public int 加(int a, int b) { return a + b; }
        }

        private static ushort 空闲端口()
        {
            // Port 0 makes the system pick a free port, which is read back and released for the
            // test to use.
            var 监听 = new TcpListener(IPAddress.Loopback, 0);
            监听.Start();
            ushort 端口 = (ushort)((IPEndPoint)监听.LocalEndpoint).Port;
            监听.Stop();
            return 端口;
        }

        /// <summary>
        /// Stops listening on the port the test opened.
        /// </summary>
        private static void 关闭频道(ushort 端口)
        {
            // 所有Tcp频道 is keyed by port; the channel is unregistered and its entry removed.
            ChannelServices.UnregisterChannel(Remoting频道.所有Tcp频道[端口]);
            Remoting频道.所有Tcp频道.Remove(端口);
        }

        [Fact]
        public void SyncedValuesFollowEachOtherAndOneWayOnlyFromTheSource()
        {
            var 甲 = new 整数(0);
            var 乙 = new 整数(0);
            var 丙 = new 字符串("");
            object 新值 = null;
            乙.被更改 += (s, 原值, 值) => 新值 = 值;
            同步.同步更新(甲, 乙);
            同步.根据(甲).来更新(丙);
            甲.值 = 5;
            // 甲 and 乙 are linked both ways, so 乙 follows 甲 and its 被更改 event receives the new
            // value 5.
            Assert.Equal(5, 乙.值);
            Assert.Equal(5, 新值);
            // One way from the int 甲 to the string 丙 gives the text "5".
            Assert.Equal("5", 丙.值);
            乙.值 = 7;
            Assert.Equal(7, 甲.值);
            丙.值 = "9";
            // A change to 丙 does not flow back to its source, so 甲 keeps 7.
            Assert.Equal(7, 甲.值);
            丙.Dispose();
        }

        [Fact]
        public void GroupsSharingTwoValuesAllFollowAChange()
        {
            var 甲 = new 整数(0);
            var 乙 = new 整数(0);
            var 丙 = new 整数(0);
            var 丁 = new 整数(0);
            同步.同步更新(甲, 乙);
            // This second group shares 甲 and 乙 with the first, and 丙 and 丁 forward to each other.
            同步.同步更新(甲, 乙, 丙);
            同步.根据(丙).来更新(丁);
            同步.根据(丁).来更新(丙);
            // Forwarding between the groups must come to an end.
            Assert.True(Task.Run(() => 甲.值 = 5).Wait(10000));
            Assert.Equal(new[] { 5, 5, 5, 5 }, new[] { 甲.值, 乙.值, 丙.值, 丁.值 });
        }

        /// <summary>
        /// The caller's side of remote sync, in a process of its own: syncs a local value with the
        /// one published on SYNC_PORT, sets it to 99, and once told prints the value it then holds.
        /// </summary>
        private const string 调用方 = @"
using System;
using SharpChinese;
using SharpChinese.System.同步对象;

static class 调用方
{
    static int Main(string[] 参数)
    {
        ushort 端口 = SYNC_PORT;
        var 本地值 = new 整数(0);
        同步.同步更新(本地值, 同步.从(""127.0.0.1"", 端口).获取远程同步对象(""同步测试""));
        本地值.值 = 99;
        Console.WriteLine(""set"");
        Console.ReadLine();
        Console.WriteLine(本地值.值);
        return 0;
    }
}";

        [Fact]
        public void RemoteSyncedValueFollowsAnotherProcessBothWaysAndCanBeRegisteredAgainAfterUnregistering()
        {
            ushort 端口 = 空闲端口();
            var 服务端值 = new 整数(0);
            string 程序 = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".exe");
            try
            {
                同步.注册远程同步对象(服务端值).端口和名称为(端口, "同步测试");
                // SYNC_PORT in the source is replaced by the real port before the child program is
                // compiled.
                using (ChildProgram 调用 = new ChildProgram(调用方.Replace("SYNC_PORT", 端口.ToString()), 程序, typeof(同步).Assembly.Location))
                {
                    Assert.Equal("set", 调用.ReadLine(20000));
                    // The child printed "set" after setting 99, so the change has already reached
                    // the server's value.
                    Assert.Equal(99, 服务端值.值);
                    服务端值.值 = 55;
                    调用.Process.StandardInput.WriteLine();
                    // The empty line lets the child go on and print its value, which now shows the
                    // server's 55: syncing works both ways.
                    Assert.Equal("55", 调用.ReadLine(20000));
                    Assert.True(调用.WaitForExit(20000));
                    Assert.Equal(0, 调用.Process.ExitCode);
                }

                同步.注销远程同步对象(服务端值);
                // Once unregistered, the name can no longer be reached on the port.
                Assert.ThrowsAny<Exception>(() => 同步.从("127.0.0.1", 端口).获取远程单向同步对象("同步测试"));
                同步.注册远程同步对象(服务端值).端口和名称为(端口, "同步测试");
                // Registering again works, and an update through the one-way object sets the
                // server's value to 8.
                同步.从("127.0.0.1", 端口).获取远程单向同步对象("同步测试").更新(8);
                Assert.Equal(8, 服务端值.值);
            }
            finally
            {
                // Runs even when an assert fails, so the value, the port and the program file do
                // not outlast the test.
                同步.注销远程同步对象(服务端值);
                关闭频道(端口);
                File.Delete(程序);
            }
        }

        [Fact]
        public void RemoteExecutionIsPublishedWhenRegisteredAgainAfterItsPortWasBusy()
        {
            ushort 端口 = 空闲端口();
            var 计算 = new 计算器();
            var 占用 = new TcpListener(IPAddress.Any, 端口);
            占用.Start();
            try
            {
                // The listener on the port makes registration throw; once it stops, the same
                // registration succeeds and the call returns 2 + 3.
                Assert.ThrowsAny<Exception>(() => 远程执行.注册远程执行对象(计算).到端口(端口));
                占用.Stop();
                远程执行.注册远程执行对象(计算).到端口(端口);
                Assert.Equal(5, 远程执行.从("127.0.0.1", 端口).获取<计算器>().加(2, 3));
            }
            finally
            {
                // Stopped again here in case the test failed before the first Stop.
                占用.Stop();
                远程执行.注销远程执行对象(计算);
                关闭频道(端口);
            }
        }

        [Fact]
        public void RemoteExecutionCallsThePublishedObjectUntilItIsUnregistered()
        {
            ushort 端口 = 空闲端口();
            var 计算 = new 计算器();
            try
            {
                远程执行.注册远程执行对象(计算).到端口(端口);
                Assert.Equal(5, 远程执行.从("127.0.0.1", 端口).获取<计算器>().加(2, 3));
                远程执行.注销远程执行对象(计算);
                // Once unregistered, getting the object from the port throws.
                Assert.ThrowsAny<Exception>(() => 远程执行.从("127.0.0.1", 端口).获取<计算器>());
            }
            finally
            {
                远程执行.注销远程执行对象(计算);
                关闭频道(端口);
            }
        }
    }
}
