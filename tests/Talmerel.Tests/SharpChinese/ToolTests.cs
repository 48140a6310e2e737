/*
 * Checks the SharpChinese helpers and the Common types they forward to, comparing each helper with
 * the framework call or a known value. The compile helper is run on valid source with and without
 * an output name, and on invalid source. The type helpers are tried on reference, value, array and
 * inheritance cases. The message collection is filled from a background action while the test
 * thread waits on the same id, so the monitor, set, append, complete and wait calls must all use
 * one key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.CSharp;
using SharpChinese;
using SharpChinese.Common;
using SharpChinese.Common.Patterns;
using SharpChinese.Microsoft.CSharp;
using SharpChinese.System;
using SharpChinese.System.CodeDom.Compiler;
using Xunit;

namespace Talmerel.Tests.SharpChinese
{
    public class ToolTests
    {
        [Fact]
        public void CompileInMemoryLoadsTheAssemblyOrReportsErrors()
        {
            var 编译器 = new CSharpCodeProvider();
            // Valid source with a null output name still yields a loaded assembly; invoking A.F
            // through reflection returns 42, which shows the compiled code ran.
            var 结果 = 编译器.编译内存程序集("public static class A { public static int F() { return 42; } }", null, "System.dll");
            Assert.True(结果.成功());
            Assert.Equal(42, 结果.程序集().GetType("A").GetMethod("F").Invoke(null, null));

            // Given "B.dll" as the output, the loaded assembly's simple name is "B", without the
            // extension.
            结果 = 编译器.编译内存程序集("public static class B { }", "B.dll");
            Assert.True(结果.成功());
            Assert.Equal("B", 结果.程序集().GetName().Name);

            // The missing member name makes the source invalid, so the result reports failure and
            // carries at least one error.
            结果 = 编译器.编译内存程序集("public class C { int }", null);
            Assert.False(结果.成功());
            Assert.NotEmpty(结果.错误());
        }

        [Fact]
        public void TypeHelpersTellReferenceTypesArraysAndAncestry()
        {
            Assert.True(typeof(string).是引用类型());
            Assert.True(typeof(IList).是引用类型());
            Assert.False(typeof(int).是引用类型());
            Assert.True(typeof(List<int>).是<IEnumerable>());
            Assert.True(typeof(ArgumentNullException).是<Exception>());
            Assert.False(typeof(Exception).是<ArgumentNullException>());
            Assert.True(typeof(int[]).是一维数组());
            // A two-dimensional array is an array type but does not count as one-dimensional.
            Assert.False(typeof(int[,]).是一维数组());
            Assert.True(typeof(string).是跨平台基本类型());
            Assert.False(typeof(decimal).是跨平台基本类型());
        }

        [Fact]
        public void RecursionUnorderedSetsAndRandomNumbers()
        {
            // The lambda receives itself as its first argument, so 5 expands to 5*4*3*2*1 = 120,
            // with n <= 1 ending the recursion.
            Assert.Equal(120, 递归.创建<int, int>(自己 => n => n <= 1 ? 1 : n * 自己(n - 1))(5));
            // Equality ignores order, and Equals also fails when the element counts differ.
            Assert.True(new 无序集合<int>(1, 2, 3) == new 无序集合<int>(3, 2, 1));
            Assert.False(new 无序集合<int>(1, 2, 3).Equals(new 无序集合<int>(1, 2)));
            // With the same seed, the first value equals that of System.Random.
            Assert.Equal(new Random(7).Next(), 随机数生成器.创建(7).Next());
            for (int i = 0; i < 50; i++)
            {
                // The bounds 1 to 3 allow any integer taken from a value between 1.9 and 3.2, and
                // fifty draws make an out-of-range result likely to show.
                Assert.InRange(随机数生成器.随机获取在范围(1.9, 3.2).的整数(), 1, 3);
                Assert.InRange(随机数生成器.随机获取在范围(1.5, 2.5).的小数(), 1.5, 2.5);
            }
        }

        [Fact]
        public void EnvironmentAndMouse()
        {
            Assert.Equal(Environment.NewLine, 环境变量.换行符);
            Assert.Equal(System.Windows.Forms.Cursor.Position, 鼠标.当前位置);
        }

        [Fact]
        public void CommonForwardersConvertPostAndWait()
        {
            byte[] 字节 = 效率工具.结构转换为字节数组数据(1234);
            // The bytes match BitConverter.GetBytes, so they follow the machine's byte order, and
            // converting them back gives 1234.
            Assert.Equal(BitConverter.GetBytes(1234), 字节);
            Assert.Equal(1234, 效率工具.字节数组数据转换为<int>(字节));
            Assert.Equal(5678, 5678.转换为字节数组().转换为<int>());
            Assert.Equal("你好", 效率工具.字节数组数据转换为字符串(Encoding.UTF8.GetBytes("你好"), Encoding.UTF8));

            var 消息 = new global::Common.MessageCollection();
            消息.开始监控消息(1);
            Assert.False(消息.获取消息完成状态(1));
            // The background action stores {1}, appends {2} and only then marks id 1 complete, so
            // the wait on the test thread ends with both pieces in place.
            异步.执行(() => { 消息.设置数据(1, new byte[] { 1 }); 消息.添加数据(1, new byte[] { 2 }); 消息.消息完成(1); });
            Assert.True(消息.等待消息完成(1));
            Assert.Equal(new byte[] { 1, 2 }, 消息.获取数据(1));
            消息.清空();
            // After clearing, a timed wait of zero milliseconds on id 1 reports false.
            Assert.False(消息.在一定时间内等待消息完成(1, 0));

            using (var 延迟 = new global::Common.Patterns.DelayEvent<object>(20))
            using (var 已触发 = new ManualResetEvent(false))
            {
                延迟.当延迟事件触发后执行(() => 已触发.Set());
                延迟.开始监视();
                延迟.触发();
                // The 5 second wait leaves wide room over the 20 delay before the callback must
                // have run.
                Assert.True(已触发.WaitOne(5000));
                延迟.停止监视();
            }
        }
    }
}
