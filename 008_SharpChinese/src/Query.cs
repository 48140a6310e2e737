/*
 * Pairs a collection, or a function that yields one, with an element test, and returns the pair as
 * a query operation object.
 */
using System;
using System.Collections;

namespace SharpChinese
{
    /// <summary>
    /// 查询器: 在集合中查询满足条件的元素
    /// </summary>
    public static class 查询器<T>
    {
        public static 查询执行操作<T> 查询(IEnumerable 集合, Func<T, bool> 条件)
        {
            return new 查询执行操作<T>(集合, 条件);
        }
    }

    /// <summary>
    /// __查询器: 线程池中分部份查询; 集合获取代码在查询执行时调用
    /// </summary>
    public static class __查询器<T>
    {
        /// <summary>
        /// The collection function is only stored here, not called.
        /// </summary>
        public static __查询执行操作<T> 查询(Func<IEnumerable> 集合获取代码, Func<T, bool> 条件)
        {
            return new __查询执行操作<T>(集合获取代码, 条件);
        }
    }
}
