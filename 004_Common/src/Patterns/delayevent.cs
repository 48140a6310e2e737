/*
 * Debounces values passed to Raise: OnEvent fires only when a timer tick finds exactly one pending
 * value and no Raise within the last 90% of the interval. Raise enqueues under a lock and records
 * the time. Each tick stops the timer, trims or takes from the queue, invokes the handler outside
 * the lock, and restarts the timer unless Stop has been called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Timers;

namespace Common.Patterns
{
    public class DelayEvent<T> : IDisposable
    {
        public event DelayEventHandler<T> OnEvent;
        private object _objQueue = new object();
        private Queue<T> _eventqueue = new Queue<T>();
        private bool _keepRunning = true;
        private bool _isDisposed = false;
        private DateTime _last = DateTime.MinValue;

        private System.Timers.Timer _timer;
        public DelayEvent(int milliSecondsDelayTime)
        {
            _timer = new Timer();
            _timer.Interval = milliSecondsDelayTime;
            _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
        }
        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _timer.Stop();
            try
            {
                T t = default(T);
                bool flag = false;
                lock (_objQueue)
                {
                    // With several values waiting, all but the newest are dropped and nothing
                    // fires on this tick. Example with a 1000 ms interval: Raise calls at 0, 200
                    // and 400 ms leave three values for the 1000 ms tick, which keeps only the
                    // third; the next tick at about 2000 ms sees 1600 ms > 900 ms and fires it.
                    if (_eventqueue.Count > 1)
                    {
                        while (_eventqueue.Count > 1)
                        {
                            _eventqueue.Dequeue();
                        }
                    }
                    else if (_eventqueue.Count > 0)
                    {
                        if ((DateTime.Now - _last).TotalMilliseconds > (_timer.Interval * 0.9))
                        {
                            t = _eventqueue.Dequeue();
                            flag = true;
                        }
                    }
                }
                if (flag)
                {
                    // Called outside the lock, so Raise on other threads is not blocked while
                    // handlers run.
                    DelayEventHandler<T> handler = OnEvent;
                    if (Utility.IsNotNull(handler))
                    {
                        handler(this, t);
                    }
                }
            }
            finally
            {
                if (_keepRunning)
                {
                    _timer.Start();
                }
            }
        }

        public void Start()
        {
            _timer.Start();
        }

        /// <summary>
        /// Closing the timer makes it unusable, so a stopped DelayEvent cannot be started again;
        /// clearing _keepRunning keeps an in-flight tick from restarting it.
        /// </summary>
        public void Stop()
        {
            _keepRunning = false;
            _timer.Stop();
            _timer.Close();
        }

        public void Raise(T data)
        {
            lock (_objQueue)
            {
                _eventqueue.Enqueue(data);
                _last = DateTime.Now;
            }
        }

        #region IDisposable 成員

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Stop runs only on the first call, whether it comes from Dispose or the finalizer.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                Stop();
            }
            _isDisposed = true;
        }

        ~DelayEvent()
        {
            Dispose(false);
        }

        #endregion
    }
}
