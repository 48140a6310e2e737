using System;
using System.Threading;

namespace SharpChinese
{
    /// <summary>
    /// 异步: runs work on thread-pool threads.
    /// </summary>
    public static class 异步
    {
        /// <summary>
        /// 在线程池中执行代码
        /// </summary>
        public static void 执行(Action 代码)
        {
            ThreadPool.QueueUserWorkItem((状态) => 代码());
        }

        /// <summary>
        /// 在线程池中分别执行每段代码
        /// </summary>
        public static void 执行(Action[] 代码组)
        {
            foreach (var 代码 in 代码组)
            {
                执行(代码);
            }
        }

        /// <summary>
        /// 在线程池中执行代码, 返回的倒数等待在代码结束后归零
        /// </summary>
        public static 倒数等待 可等待执行(Action 代码)
        {
            var 等待对象 = new 倒数等待(1);
            执行(() =>
            {
                try { 代码(); }
                finally { 等待对象.减一(); }
            });
            return 等待对象;
        }
    }
}
