using System;
using System.Threading;

namespace SharpChinese
{
    /// <summary>
    /// 倒数等待: a count that work adds to and takes from; 等待 blocks until it reaches zero.
    /// The optional action runs once, on the thread whose decrement reaches zero, before the
    /// waiters are released.
    /// </summary>
    public class 倒数等待
    {
        private readonly object _锁 = new object();
        private int _计数;
        private bool _已归零;
        private Action _归零执行代码;

        public 倒数等待(int 计数) : this(计数, null) { }

        public 倒数等待(int 计数, Action 归零执行代码)
        {
            _计数 = 计数;
            _已归零 = 计数 <= 0;
            _归零执行代码 = 归零执行代码;
        }

        /// <summary>
        /// 增加计数
        /// </summary>
        public void 加(int 数量)
        {
            lock (_锁) { _计数 += 数量; }
        }

        /// <summary>
        /// 计数减一; the decrement that reaches zero runs the action, then releases 等待.
        /// </summary>
        public void 减一()
        {
            lock (_锁)
            {
                _计数--;
                if (_计数 != 0) { return; }
            }
            try
            {
                if (_归零执行代码 != null) { _归零执行代码(); }
            }
            finally
            {
                lock (_锁)
                {
                    _已归零 = true;
                    Monitor.PulseAll(_锁);
                }
            }
        }

        /// <summary>
        /// 阻塞直到计数归零
        /// </summary>
        public void 等待()
        {
            lock (_锁)
            {
                while (!_已归零) { Monitor.Wait(_锁); }
            }
        }
    }
}
