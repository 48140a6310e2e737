/*
 * Checks the control-flow helpers of SharpChinese, each through its plain form and its __ form,
 * which is awaited with 等待. The tests cover chained conditions with two branches, a condition that
 * is read only when it is checked, and exception checks with a handler and an end action. They
 * also count the static 异常调试 events raised for code that throws and for code that does not. The
 * last test checks lock sets that hold every object while their code runs.
 */
using System;
using System.Threading;
using SharpChinese;
using Xunit;

namespace Talmerel.Tests.SharpChinese
{
    public class FlowTests
    {
        [Fact]
        public void IfChainsGroupFromTheLeftAndRunOneBranch()
        {
            string 分支 = null;
            // The conditions are combined from the left; with these values the first branch runs.
            判断.如果(false).或者(true).并且(() => true).成立().则(() => 分支 = "则").否则(() => 分支 = "否则");
            Assert.Equal("则", 分支);
            判断.如果(() => true).并且(false).成立().则(() => 分支 = "则").否则(() => 分支 = "否则");
            Assert.Equal("否则", 分支);
            // A true condition here skips the action, so 分支 keeps its earlier value.
            判断.如果不是(true).则执行(() => 分支 = "则执行");
            Assert.Equal("否则", 分支);
        }

        [Fact]
        public void AsyncIfReadsItsConditionWhenItRuns()
        {
            int 值 = 0;
            string 分支 = null;
            // The condition is a lambda, and 值 changes only after the chain is built, so the first
            // branch running shows the condition was read when the chain ran.
            var 操作 = __判断.如果(() => 值 > 0).成立().则(() => 分支 = "则");
            值 = 1;
            操作.否则(() => 分支 = "否则").等待();
            Assert.Equal("则", 分支);
        }

        [Fact]
        public void TryRunsTheHandlerOnlyOnThrowAndTheEndActionAlways()
        {
            Exception 捕获 = null;
            int 结束 = 0;
            异常.对以下语句进行异常检测(() => { throw new InvalidOperationException("x"); })
                .发现异常则先捕获(ex => 捕获 = ex).当检测结束时再(() => 结束++);
            Assert.IsType<InvalidOperationException>(捕获);
            // Nothing throws, so the handler that would clear 捕获 is skipped, while the end action
            // runs a second time.
            __异常.对以下语句进行异常检测(() => { }).发现异常则先(() => 捕获 = null).当检测结束时再(() => 结束++).等待();
            Assert.NotNull(捕获);
            Assert.Equal(2, 结束);
        }

        [Fact]
        public void NoExceptionEventIsRaisedOnlyForCodeThatDoesNotThrow()
        {
            int 无异常 = 0, 有异常 = 0;
            EventHandler 无 = (s, e) => 无异常++, 有 = (s, e) => 有异常++;
            // These events are static, so the handlers are removed in finally to keep them out of
            // other tests.
            异常调试.无异常执行 += 无;
            异常调试.异常执行 += 有;
            try
            {
                Action 抛出 = () => { throw new Exception(); };
                异常.对以下语句进行异常检测(抛出).发现异常则捕获(ex => { });
                异常.对以下语句进行异常检测(抛出).发现异常则(() => { });
                异常.对以下语句进行异常检测(抛出).发现异常则先(() => { }).当检测结束时再(() => { });
                __异常.对以下语句进行异常检测(抛出).发现异常则捕获(ex => { }).等待();
                __异常.对以下语句进行异常检测(抛出).发现异常则(() => { }).等待();
                __异常.对以下语句进行异常检测(抛出).发现异常则先(() => { }).当检测结束时再(() => { }).等待();
                Assert.Equal(0, 无异常);
                // Each of the six throwing forms raises 异常执行 once and never 无异常执行.
                Assert.Equal(6, 有异常);
                异常.对以下语句进行异常检测(() => { }).发现异常则捕获(ex => { });
                __异常.对以下语句进行异常检测(() => { }).发现异常则(() => { }).等待();
                // The two forms whose code does not throw each raise 无异常执行 once.
                Assert.Equal(2, 无异常);
            }
            finally
            {
                异常调试.无异常执行 -= 无;
                异常调试.异常执行 -= 有;
            }
        }

        [Fact]
        public void LockSetsHoldEveryLockWhileTheCodeRuns()
        {
            object a = new object(), b = new object(), c = new object();
            bool 全部持有 = false;
            new 锁(a).和(new 锁(b)).和(new 锁(c)).一起锁住代码(() =>
                全部持有 = Monitor.IsEntered(a) && Monitor.IsEntered(b) && Monitor.IsEntered(c));
            Assert.True(全部持有);

            int 调用线程 = Thread.CurrentThread.ManagedThreadId, 执行线程 = 调用线程, 次数 = 0;
            new __锁().__锁住代码(() => 执行线程 = Thread.CurrentThread.ManagedThreadId).等待();
            new __锁().和(new __锁()).一起锁住代码(() => 次数++).等待();
            // The __ form ran its code on a thread other than the caller's.
            Assert.NotEqual(调用线程, 执行线程);
            Assert.Equal(1, 次数);
        }
    }
}
