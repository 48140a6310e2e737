/*
 * Runs a filter over a collection that is fetched on demand, by splitting it into parts, filtering
 * each part in its own action, and then joining the partial results. Every public method follows
 * the same path: it calls the stored collection getter, asks 集合划分器 for about one part per
 * processor, builds one action per part that applies the stored condition, and hands the actions
 * to 异步.执行. A 倒数等待 created with count 1 coordinates completion: the outer task adds the part
 * count, and each part action and the outer task itself call 减一 in finally blocks, so the adds and
 * subtracts balance even when a step throws or exits early. The array and single-element methods
 * block on 等待 before returning, while the …然后执行 variants return the 倒数等待 at once and leave the
 * final step to the callback given to it.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace SharpChinese
{
    /// <summary>
    /// 异步查询执行操作
    /// </summary>
    public class __查询执行操作<T>
    {
        /// <summary>
        /// Stores the getter and the condition only; the getter is not called until a query method
        /// runs, so each call sees the collection as it is at that moment.
        /// </summary>
        internal __查询执行操作(Func<IEnumerable> 集合获取代码, Func<T, bool> 条件)
        {
            this._集合获取代码 = 集合获取代码;
            this._条件 = 条件;
        }

        /// <summary>
        /// 获取符合条件的数组
        /// </summary>
        /// <returns>满足条件的一个数组，条件集合长度为0时返回null</returns>
        public T[] 的元素()
        {
            // With no getter there is nothing to query, so null is returned without starting any
            // work.
            if (this._集合获取代码 == null) return null;
            // Stays null unless the outer task reaches the partitioning step; it then gets one
            // slot per part, each filled by that part's action.
            T[][] 结果列表 = null;

            倒数等待 等待对象 = new 倒数等待(1);
            异步.执行(() =>
            {
                try
                {
                    IEnumerable 集合 = this._集合获取代码();

                    // A null collection or a null partition result ends the task early; the
                    // finally still calls 减一, so 等待 returns and the method yields null.
                    if (集合 == null) return;

                    int 最大线程数量 = Environment.ProcessorCount;
                    // A single-processor machine still asks for two parts.
                    if (最大线程数量 == 1) 最大线程数量++;

                    var 划分集合 = 集合划分器.把(集合).分成(最大线程数量).部份<T>();
                    if (划分集合 == null) return;

                    // Trace with 4 parts: the count starts at 1, 加(4) makes it 5, and the four
                    // part actions plus the outer finally bring it back to 0.
                    等待对象.加(划分集合.Length);

                    Action[] 执行代码 = new Action[划分集合.Length];
                    结果列表 = new T[划分集合.Length][];
                    for (int i = 0; i < 执行代码.Length; i++)
                    {
                        var 部分集合 = 划分集合[i];
                        // Copies i so each action writes to its own slot; otherwise the lambda
                        // would capture the for-loop variable, which all iterations share.
                        int 当前索引 = i;
                        执行代码[i] = () =>
                        {
                            try
                            {
                                // ToArray runs the condition over the whole part inside the
                                // action, so the filtering cost falls on the part's action and not
                                // on the caller.
                                var 结果集合 = 部分集合.Where<T>(this._条件);
                                var 结果 = 结果集合.ToArray();
                                结果列表[当前索引] = 结果;
                            }
                            finally
                            {
                                // Kept in finally so that a throwing condition still counts the
                                // part as done.
                                等待对象.减一();
                            }
                        };
                    }
                    异步.执行(执行代码);
                }
                finally
                {
                    等待对象.减一();
                }
            });

            // Blocks the caller until the count is back to zero.
            等待对象.等待();

            if (结果列表 == null) return null;

            // Example: part results of lengths 3, 0 and 2 give 总长度 5, and the copies land at
            // offsets 0 and 3, keeping the part order.
            int 总长度 = 0;
            for (int i = 0; i < 结果列表.Length; i++)
            {
                总长度 += 结果列表[i].Length;
            }

            // If no part has a match, the result is null and not an empty array.
            if (总长度 == 0) return null;

            T[] 结果 = new T[总长度];
            int 当前长度 = 0;
            for (int i = 0; i < 结果列表.Length; i++)
            {
                if (结果列表[i].Length > 0)
                {
                    Array.Copy(结果列表[i], 0, 结果, 当前长度, 结果列表[i].Length);
                    当前长度 += 结果列表[i].Length;
                }
            }
            return 结果;
        }

        /// <summary>
        /// 获取满足条件的元素，并执行代码
        /// </summary>
        /// <param name="代码">用来执行的代码</param>
        /// <returns>用来对异步等待的倒数等待对象，如果不需要特别等待执行结果，可忽略</returns>
        public 倒数等待 的元素然后执行(Action<T[]> 代码)
        {
            if (this._集合获取代码 == null) return null;
            T[][] 结果列表 = null;

            // This callback repeats the joining step of 的元素 and passes the joined array to 代码. The
            // method itself never calls 代码, and 代码 is skipped when the collection or partition is
            // null or nothing matched.
            倒数等待 等待对象 = new 倒数等待(1,() => 
            {
                if (结果列表 == null) return;

                int 总长度 = 0;
                for (int i = 0; i < 结果列表.Length; i++)
                {
                    总长度 += 结果列表[i].Length;
                }

                if (总长度 == 0) return;

                T[] 结果 = new T[总长度];
                int 当前长度 = 0;
                for (int i = 0; i < 结果列表.Length; i++)
                {
                    if (结果列表[i].Length > 0)
                    {
                        Array.Copy(结果列表[i], 0, 结果, 当前长度, 结果列表[i].Length);
                        当前长度 += 结果列表[i].Length;
                    }
                }
                代码(结果); 
            });
            异步.执行(() =>
            {
                try
                {
                    IEnumerable 集合 = this._集合获取代码();
                    if (集合 == null) return;
                    int 最大线程数量 = Environment.ProcessorCount;
                    if (最大线程数量 == 1) 最大线程数量++;
                    var 划分集合 = 集合划分器.把(集合).分成(最大线程数量).部份<T>();
                    if (划分集合 == null) return;
                    等待对象.加(划分集合.Length);
                    Action[] 执行代码 = new Action[划分集合.Length];
                    结果列表 = new T[划分集合.Length][];
                    for (int i = 0; i < 执行代码.Length; i++)
                    {
                        var 部分集合 = 划分集合[i];
                        int 当前索引 = i;
                        执行代码[i] = () =>
                        {
                            try
                            {
                                var 结果集合 = 部分集合.Where<T>(this._条件);
                                var 结果 = 结果集合.ToArray();
                                结果列表[当前索引] = 结果;
                            }
                            finally
                            {
                                等待对象.减一();
                            }
                        };
                    }
                    异步.执行(执行代码);
                }
                finally
                {
                    等待对象.减一();
                }
            });

            // Returns at once; a caller that needs 代码 to have run must wait on the returned
            // object.
            return 等待对象;
        }

        /// <summary>
        /// 获取满足条件的元素，并对每个元素执行代码
        /// </summary>
        /// <param name="代码">用来执行代码的方法</param>
        /// <returns>用来对异步等待的倒数等待对象，如果不需要特别等待执行结果，可忽略</returns>
        public 倒数等待 的元素然后对每个元素执行(Action<T> 代码)
        {
            // No per-part storage is kept here; matches go straight to 代码.
            if (this._集合获取代码 == null) return null;
            倒数等待 等待对象 = new 倒数等待(1);
            异步.执行(() =>
            {
                try
                {
                    IEnumerable 集合 = this._集合获取代码();
                    if (集合 == null) return;
                    int 最大线程数量 = Environment.ProcessorCount;
                    if (最大线程数量 == 1) 最大线程数量++;
                    var 划分集合 = 集合划分器.把(集合).分成(最大线程数量).部份<T>();
                    if (划分集合 == null) return;
                    等待对象.加(划分集合.Length);
                    Action[] 执行代码 = new Action[划分集合.Length];
                    
                    for (int i = 0; i < 执行代码.Length; i++)
                    {
                        var 部分集合 = 划分集合[i];
                        执行代码[i] = () =>
                        {
                            try
                            {
                                var 结果集合 = 部分集合.Where<T>(this._条件);
                                foreach (var item in 结果集合)
                                {
                                    // 代码 is called from inside the part actions, once per match;
                                    // if parts run at the same time, it must cope with concurrent
                                    // calls.
                                    代码(item);
                                }
                            }
                            finally
                            {
                                等待对象.减一();
                            }
                        };
                    }
                    异步.执行(执行代码);
                }
                finally
                {
                    等待对象.减一();
                }
            });
            return 等待对象;
        }

        /// <summary>
        /// 获取条件集合中满足条件的第一个元素
        /// </summary>
        /// <returns>满足条件的元素</returns>
        public T 的一个元素()
        {
            // Unlike the array methods, a missing getter throws instead of returning a default.
            if (this._集合获取代码 == null) throw new Exception("Can not get the collection");
            // Holder shared by all parts for the match that gets stored.
            对象马甲<T> 结果 = new 对象马甲<T>();

            倒数等待 等待对象 = new 倒数等待(1);
            异步.执行(() =>
            {
                try
                {
                    IEnumerable 集合 = this._集合获取代码();
                    if (集合 == null) return;
                    int 最大线程数量 = Environment.ProcessorCount;
                    if (最大线程数量 == 1) 最大线程数量++;
                    var 划分集合 = 集合划分器.把(集合).分成(最大线程数量).部份<T>();
                    if (划分集合 == null) return;
                    等待对象.加(划分集合.Length);
                    Action[] 执行代码 = new Action[划分集合.Length];
                    for (int i = 0; i < 执行代码.Length; i++)
                    {
                        var 部分集合 = 划分集合[i];
                        执行代码[i] = () =>
                        {
                            try
                            {
                                // Each part checks the holder before filtering and again after a
                                // short spin, and stops if another part has already stored a
                                // match. So the returned element is not guaranteed to be the first
                                // match in the original order.
                                if (结果.已设置) return;
                                var 结果集合 = 部分集合.Where<T>(this._条件);
                                global::System.Threading.Thread.SpinWait(10);
                                if (结果.已设置) return;
                                // Where is lazy and the loop breaks at once, so the condition runs
                                // only until this part's first match.
                                foreach (var 元素 in 结果集合) { 结果.对象 = 元素; break; }
                            }
                            finally
                            {
                                等待对象.减一();
                            }
                        };
                    }
                    异步.执行(执行代码);
                }
                finally
                {
                    等待对象.减一();
                }
            });

            等待对象.等待();

            return (T)结果;
        }

        /// <summary>
        /// 获取条件集合中满足条件的元素，并执行代码
        /// </summary>
        /// <param name="代码">用来执行代码的方法</param>
        /// <returns>用来对异步等待的倒数等待对象，如果不需要特别等待执行结果，可忽略</returns>
        public 倒数等待 的一个元素然后执行(Action<T> 代码)
        {
            if (this._集合获取代码 == null) throw new Exception("Can not get the collection");
            对象马甲<T> 结果 = new 对象马甲<T>();

            // The callback calls 代码 only if some part stored a match.
            倒数等待 等待对象 = new 倒数等待(1, () =>
            {
                if (结果.已设置) 代码((T)结果);
            });
            异步.执行(() =>
            {
                try
                {
                    IEnumerable 集合 = this._集合获取代码();
                    if (集合 == null) return;
                    int 最大线程数量 = Environment.ProcessorCount;
                    if (最大线程数量 == 1) 最大线程数量++;
                    var 划分集合 = 集合划分器.把(集合).分成(最大线程数量).部份<T>();
                    if (划分集合 == null) return;
                    等待对象.加(划分集合.Length);
                    Action[] 执行代码 = new Action[划分集合.Length];
                    for (int i = 0; i < 执行代码.Length; i++)
                    {
                        var 部分集合 = 划分集合[i];
                        执行代码[i] = () =>
                        {
                            try
                            {
                                if (结果.已设置) return;
                                var 结果集合 = 部分集合.Where<T>(this._条件);
                                global::System.Threading.Thread.SpinWait(10);
                                if (结果.已设置) return;
                                foreach (var 元素 in 结果集合) { 结果.对象 = 元素; break; }
                            }
                            finally
                            {
                                等待对象.减一();
                            }
                        };
                    }
                    异步.执行(执行代码);
                }
                finally
                {
                    等待对象.减一();
                }
            });

            return 等待对象;
        }

        private Func<IEnumerable> _集合获取代码;
        private Func<T, bool> _条件;
    }
}
