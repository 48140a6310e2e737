/*
 * Runs a handler on one background thread for values queued through Execute. Execute adds a value
 * to the locked queue and signals _do. The worker takes the whole queue as one batch, calls the
 * handler on each item and ignores any exception, then sleeps on _do for up to 3 seconds if
 * nothing is pending. Stop clears _keepRunning, wakes the worker, waits on _stop (which the worker
 * sets as it exits) and then drops anything still queued. Start and Stop are serialized on
 * _startLocker, and nothing is handled until Start has run.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Talmerel.NetworkConnections
{
    /// <summary>
    ///  Using an backgroud thread to execute an action when an event is after through Execute(T parameter). 
    /// </summary>
    /// <typeparam name="T">The type of event.</typeparam>
    internal class EventExecuter<T> : IDisposable
    {
        #region Consts

        /// <summary>
        /// Upper bound on an idle wait, so the worker rechecks the queue and _keepRunning at least
        /// this often even without a signal.
        /// </summary>
        private const int DO_WAIT_TIME_MS = 3000;
        /// <summary>
        /// Stop(false), and therefore Dispose, gives the worker this long to finish; Stop(true)
        /// allows STOP_WAIT_LONG_MS. After the timeout Stop carries on either way.
        /// </summary>
        private const int STOP_WAIT_SHORT_MS = 500;
        private const int STOP_WAIT_LONG_MS = 10000;

        #endregion

        #region Fields

        private Action<T> _handler;
        /// <summary>
        /// Shared by callers and the worker; every access locks on the queue object itself.
        /// </summary>
        private readonly Queue<T> _eventQueue = new Queue<T>();

        /// <summary>
        /// Wakes the worker; Execute and Stop set it, and the worker resets it after each pass.
        /// _stop is set only when the worker's loop ends.
        /// </summary>
        private ManualResetEventSlim _do = new ManualResetEventSlim(false);
        private ManualResetEventSlim _stop = new ManualResetEventSlim(false);

        private Thread _executingThread;

        /// <summary>
        /// Volatile so the worker loop sees Stop's write without taking a lock.
        /// </summary>
        private volatile bool _keepRunning;
        private volatile bool _executing;
        private readonly object _startLocker = new object();

        #endregion

        #region Constructors

        public EventExecuter(Action<T> handler)
        {
            _handler = handler;
        }

        #endregion

        #region Methods

        public int QueueEventCount
        {
            get
            {
                lock (_eventQueue)
                {
                    return _eventQueue.Count;
                }
            }
        }

        /// <summary>
        /// Returns true without making a second thread if already running; returns false only if
        /// creating or starting the thread throws.
        /// </summary>
        public bool Start()
        {
            lock (_startLocker)
            {
                if (_keepRunning)
                {
                    return true;
                }

                _keepRunning = true;
                // Clears the previous run's exit signal so a later Stop waits for this thread, not
                // for one that has already ended.
                _stop.Reset();
                try
                {
                    _executingThread = new Thread(new ThreadStart(this.DoEvent));
                    _executingThread.Start();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        /// <summary>
        /// Has no effect when not running. ClearEvents runs after the wait whether or not the
        /// worker has finished, so queued items that were never handled are discarded.
        /// </summary>
        public void Stop(bool wait)
        {
            lock (_startLocker)
            {
                if (_keepRunning)
                {
                    _keepRunning = false;
                    // Wakes the worker from its idle wait so it sees _keepRunning is false
                    // straight away.
                    _do.Set();

                    try
                    {
                        if (wait)
                        {
                            _stop.Wait(STOP_WAIT_LONG_MS);
                        }
                        else
                        {
                            _stop.Wait(STOP_WAIT_SHORT_MS);
                        }
                    }
                    catch { }

                    ClearEvents();
                }
            }
        }

        /// <summary>
        /// Does not start the worker; items queued before Start stay queued and are handled once
        /// the thread runs.
        /// </summary>
        public void Execute(T data)
        {
            Enqueue(data);
            _do.Set();
        }

        public bool KeepRunning
        {
            get
            {
                return _keepRunning;
            }
        }

        public bool IsExcuting
        {
            get
            {
                return _executing;
            }
        }

        private void DoEvent()
        {
            while (_keepRunning)
            {
                _executing = true;
                // Takes the whole batch at once so the lock is not held while the handler runs;
                // items queued during the batch wait for the next pass.
                T[] datas = Dequeue();
                if (datas != null)
                {
                    foreach (T data in datas)
                    {
                        // When stopping mid-batch, the remaining items are dropped, because they
                        // have already been removed from the queue.
                        if (!_keepRunning)
                        {
                            _executing = false;
                            break;
                        }
                        try
                        {
                            _handler.Invoke(data);
                        }
                        catch { }
                    }
                }
                _executing = false;

                try
                {
                    // A Set from Execute that arrives during the batch is cleared here, but its
                    // item is still caught by the count check below, which then skips the wait.
                    _do.Reset();
                }
                catch { }

                if (!_keepRunning)
                {
                    break;
                }

                if (this.QueueEventCount == 0)
                {
                    try
                    {
                        _do.Wait(DO_WAIT_TIME_MS);
                    }
                    catch { }
                }
            }
            // Lets a waiting Stop return before its timeout.
            _stop.Set();
        }

        private void Enqueue(T data)
        {
            lock (_eventQueue)
            {
                _eventQueue.Enqueue(data);
            }
        }

        /// <summary>
        /// Returns the items in arrival order and empties the queue, or null when it is empty.
        /// Example: a queue holding a, b, c gives [a, b, c] and leaves the queue empty.
        /// </summary>
        private T[] Dequeue()
        {
            lock (_eventQueue)
            {
                if (_eventQueue.Count > 0)
                {
                    T[] datas = _eventQueue.ToArray();
                    _eventQueue.Clear();
                    return datas;
                }
                else
                {
                    return null;
                }
            }
        }

        private void ClearEvents()
        {
            lock (_eventQueue)
            {
                _eventQueue.Clear();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        private bool _isDisposed = false;
        /// <summary>
        /// Stops with the short wait, then disposes both events. The flag makes repeated calls,
        /// including one from the finalizer, do nothing.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!this._isDisposed)
            {
                this.Stop(false);
                this._do.Dispose();
                this._stop.Dispose();
            }
            _isDisposed = true;

        }

        ~EventExecuter()
        {
            Dispose(false);
        }

        #endregion
    }
}
