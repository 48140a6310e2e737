/*
 * Run builds the numbers 1 to 10 once and passes them through one SharpChinese feature after
 * another, printing one line for each result. The parallel parts call 等待 before their results are
 * read, so each printed line is final. The remote parts share the one port that 空闲端口 finds. The
 * synced value is registered, used and unregistered before the calculator is registered on that
 * same port, and the calculator is unregistered in turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.CSharp;
using SharpChinese;
using SharpChinese.Common;
using SharpChinese.Common.Patterns;
using SharpChinese.Microsoft.CSharp;
using SharpChinese.System;
using SharpChinese.System.CodeDom.Compiler;
using SharpChinese.System.同步对象;

namespace Talmerel.Examples
{
    /// <summary>
    /// Shows each purpose of SharpChinese on data it makes, one line or two each. The remote parts
    /// publish on free loopback ports found at run time.
    /// </summary>
    public static class SharpChineseExample
    {
        #region Remote object

        /// <summary>
        /// A remote object: published with 远程执行, called through a proxy.
        /// </summary>
        public class 计算器 : 远程对象基类
        {
            /// <summary>
            /// Called through the proxy in Run, so 2 and 3 sent there come back as 5.
            /// </summary>
            public int 加(int a, int b)
            {
                return a + b;
            }
        }

        #endregion

        public static int Run(string[] args)
        {
            // Every section works on these ten values, which sum to 55.
            int[] 数据 = Enumerable.Range(1, 10).ToArray();

            // Traversal: sequential (stopped by its state), counted, parallel, per-part results.
            var 访问 = new List<int>();
            // The callback sets 要求停止 when it reaches 3, so 访问 shows which elements were visited
            // once the traversal sees the flag.
            遍历器<int>.遍历(数据).对每一个元素执行((n, 状态) => { 访问.Add(n); 状态.要求停止 = n == 3; });
            Console.WriteLine("traversal stopped by its state: " + string.Join(",", 访问));
            var 计数 = new List<string>();
            // The callback receives an index and an element, printed as index:element pairs, so
            // the output shows which positions the range 从2 到7 每隔2 picked.
            遍历器<int>.计数遍历(数据).从(2).到(7).每隔(2).执行((i, n) => 计数.Add(i + ":" + n));
            Console.WriteLine("counted traversal 从2 到7 每隔2: " + string.Join(" ", 计数));
            int 总和 = 0;
            // The callbacks may run at the same time, so Interlocked.Add keeps concurrent
            // additions from being lost; with every element visited, the sum is 55.
            __遍历器<int>.遍历(数据).对每一个元素执行(n => Interlocked.Add(ref 总和, n)).等待();
            Console.WriteLine("parallel traversal sum: " + 总和);
            var 部分和 = new List<int>();
            // Each part gets its own int[1] from the factory, so its callbacks add to that part's
            // array alone; the part sums are then collected, and their total is 55 when each
            // element is counted once.
            __遍历器<int>.遍历(数据).获取部分结果<int[]>((n, 和) => 和[0] += n, () => new int[1])
                .再对每个部分结果执行(和 => 部分和.Add(和[0])).等待();
            Console.WriteLine("per-part sums: " + string.Join("+", 部分和) + " = " + 部分和.Sum());

            // Partitioning.
            var 部份 = 集合划分器.把(数据).分成(3).部份<int>();
            Console.WriteLine("集合划分器 in 3: " + string.Join(" | ", 部份.Select(p => string.Join(",", p))));
            var 索引段 = 动态索引生成器.按条件(0, 10, 2).分成(2).部份();
            Console.WriteLine("动态索引生成器 0..10 step 2 in 2: " + string.Join(" | ", 索引段.Select(段 =>
            {
                var 索引 = new List<int>();
                int i;
                // 下一个索引 reports false once the part has no more indices, which ends the loop for
                // that part.
                while (段.下一个索引(out i)) { 索引.Add(i); }
                return string.Join(",", 索引);
            })));

            // Query, both forms.
            Console.WriteLine("查询器 even: " + string.Join(",", 查询器<int>.查询(数据, n => n % 2 == 0).的元素()));
            // The results are sorted before printing so the line does not depend on the order they
            // come back in; for 1 to 10 this prints 8, 9 and 10.
            Console.WriteLine("__查询器 > 7: " + string.Join(",", __查询器<int>.查询(() => 数据, n => n > 7).的元素().OrderBy(n => n)));

            // Fluent if/else and try/catch.
            判断.如果(数据.Length > 5).并且(() => 数据[0] == 1).成立()
                .则(() => Console.WriteLine("判断: then branch")).否则(() => Console.WriteLine("判断: else branch"));
            // The lambda always throws, so the catch handler prints "boom" and the finally handler
            // runs after it.
            异常.对以下语句进行异常检测(() => { throw new InvalidOperationException("boom"); })
                .发现异常则先捕获(ex => Console.WriteLine("异常: caught " + ex.Message))
                .当检测结束时再(() => Console.WriteLine("异常: finally"));

            // Locks.
            int 受保护 = 0;
            // Both lock calls increment 受保护 once, so it reads 2 if each body runs exactly once; 等待
            // on the next line makes sure the second increment has happened before the count is
            // printed.
            new 锁().和(new 锁()).一起锁住代码(() => 受保护++);
            new __锁().__锁住代码(() => 受保护++).等待();
            Console.WriteLine("locks ran the code " + 受保护 + " times");

            // Synced values: both ways, and one way.
            var 甲 = new 整数(0);
            var 乙 = new 整数(0);
            var 丙 = new 整数(0);
            // 甲 and 乙 are linked both ways, while 丙 only follows 甲. The two assignments below run
            // in sequence, so the printed values show how each link passed them on.
            同步.同步更新(甲, 乙);
            同步.根据(甲).来更新(丙);
            甲.值 = 5;
            乙.值 = 6;
            Console.WriteLine("同步更新: 甲=" + 甲.值 + " 乙=" + 乙.值 + "; 根据/来更新: 丙=" + 丙.值);

            // Remote synced value and remote execution over loopback.
            ushort 端口 = 空闲端口();
            var 服务端值 = new 整数(0);
            同步.注册远程同步对象(服务端值).端口和名称为(端口, "共享整数");
            var 本地值 = new 整数(0);
            // The name must match the one registered on the server side, "共享整数", or the lookup
            // cannot find the object.
            同步.同步更新(本地值, 同步.从("127.0.0.1", 端口).获取远程同步对象("共享整数"));
            本地值.值 = 42;
            // 42 was set only on the local value, so the server-side value printed here shows
            // whether the link carried it across the loopback connection.
            Console.WriteLine("remote synced value on port " + 端口 + ": " + 服务端值.值);
            同步.注销远程同步对象(服务端值);
            var 计算 = new 计算器();
            // This reuses the port that the synced value used until its unregistration just above.
            远程执行.注册远程执行对象(计算).到端口(端口);
            Console.WriteLine("remote execution 2+3 = " + 远程执行.从("127.0.0.1", 端口).获取<计算器>().加(2, 3));
            远程执行.注销远程执行对象(计算);

            // Runtime compile.
            var 结果 = new CSharpCodeProvider().编译内存程序集(
                "public static class 示例 { public static int 值() { return 7 * 6; } }", "示例.dll", "System.dll");
            // The names 示例 and 值 must match the compiled source, whose method returns 7 * 6 = 42.
            Console.WriteLine("编译内存程序集: 成功=" + 结果.成功() + " 值()=" +
                结果.程序集().GetType("示例").GetMethod("值").Invoke(null, null));

            // Type helpers, recursion, unordered sets, random numbers, environment, mouse.
            Console.WriteLine("type helpers: string 是引用类型=" + typeof(string).是引用类型() + ", int 是引用类型=" +
                typeof(int).是引用类型() + ", List<int> 是<IEnumerable>=" + typeof(List<int>).是<IEnumerable>() +
                ", int[] 是一维数组=" + typeof(int[]).是一维数组() + ", double 是跨平台基本类型=" + typeof(double).是跨平台基本类型());
            // 创建 hands the lambda 自己, a way to call itself, so 5! unfolds as 5·4·3·2·1 = 120.
            Console.WriteLine("递归 5! = " + 递归.创建<int, int>(自己 => n => n <= 1 ? 1 : n * 自己(n - 1))(5));
            // The same three elements in a different order test whether == ignores order.
            Console.WriteLine("无序集合 {1,2,3} == {3,2,1}: " + (new 无序集合<int>(1, 2, 3) == new 无序集合<int>(3, 2, 1)));
            Console.WriteLine("随机数生成器 seed 1: " + 随机数生成器.创建(1).Next(100) + ", in 1..6: " +
                随机数生成器.随机获取在范围(1, 6).的整数());
            Console.WriteLine("环境变量.换行符 length: " + 环境变量.换行符.Length);
            Console.WriteLine("鼠标.当前位置: " + 鼠标.当前位置);

            // 009: forwarders over Common.
            byte[] 字节 = 效率工具.结构转换为字节数组数据(1234);
            Console.WriteLine("效率工具: " + 字节.Length + " bytes -> " + 效率工具.字节数组数据转换为<int>(字节) + ", text: " +
                效率工具.字节数组数据转换为字符串(Encoding.UTF8.GetBytes("你好"), Encoding.UTF8));
            Console.WriteLine("byte[]/object extensions: " + 5678.转换为字节数组().转换为<int>());
            var 消息 = new global::Common.MessageCollection();
            // Message 1 is watched before the async worker sets its data and completes it, so the
            // completion cannot happen before the wait below is watching for it.
            消息.开始监控消息(1);
            异步.执行(() => { 消息.设置数据(1, new byte[] { 1, 2, 3 }); 消息.消息完成(1); });
            Console.WriteLine("MessageCollection: done=" + 消息.在一定时间内等待消息完成(1, 5) + " data=" + 消息.获取数据(1).Length + " bytes");
            using (var 延迟 = new global::Common.Patterns.DelayEvent<object>(50))
            using (var 已触发 = new ManualResetEvent(false))
            {
                // The handler is attached before 开始监视 and 触发, so it is in place when the delayed
                // event fires; the wait allows up to 5000 ms for it.
                延迟.当延迟事件触发后执行(() => 已触发.Set());
                延迟.开始监视();
                延迟.触发();
                Console.WriteLine("DelayEvent fired: " + 已触发.WaitOne(5000));
                延迟.停止监视();
            }
            效率工具.写入日志("SharpChinese example ran");
            return 0;
        }

        /// <summary>
        /// A loopback port that is free right now.
        /// </summary>
        private static ushort 空闲端口()
        {
            // Port 0 lets the operating system choose a free port, which is read back from
            // LocalEndpoint; the listener is then stopped so the remote registrations can bind
            // that port.
            var 监听 = new TcpListener(IPAddress.Loopback, 0);
            监听.Start();
            ushort 端口 = (ushort)((IPEndPoint)监听.LocalEndpoint).Port;
            监听.Stop();
            return 端口;
        }
    }
}
