/*
 * A round-robin sequence: items are enqueued in order, and Next returns the front item and
 * re-enqueues it at the back, so A, B, C repeats as A, B, C, A, and so on. One lock object guards
 * the inner queue for Add, Clear and Next.
 */
using System.Collections.Generic;

namespace Common.Patterns
{
    public class CircleQueue<T>
    {
        private object _objQueue = new object();
        private Queue<T> _queue = new Queue<T>();

        public void Add(params T[] data)
        {
            if (Utility.IsNotNull(data))
            {
                lock (_objQueue)
                {
                    foreach (T t in data)
                    {
                        _queue.Enqueue(t);
                    }
                }
            }
        }

        public void Clear()
        {
            lock (_objQueue)
            {
                _queue.Clear();
            }
        }

        /// <summary>
        /// Throws InvalidOperationException from Dequeue when the queue is empty.
        /// </summary>
        public T Next
        {
            get
            {
                T val;
                lock (_objQueue)
                {
                    val = _queue.Dequeue();
                    _queue.Enqueue(val);
                }
                return val;
            }
        }
    }
}
