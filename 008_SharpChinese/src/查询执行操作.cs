/*
 * Applies a stored condition to a stored non-generic collection on the caller's thread, in one
 * sequential pass per call.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace SharpChinese
{
    /// <summary>
    /// 查询执行操作
    /// </summary>
    public class 查询执行操作<T>
    {
        internal 查询执行操作(IEnumerable 集合, Func<T, bool> 条件)
        {
            this._集合 = 集合;
            this._条件 = 条件;
        }

        /// <summary>
        /// 获取符合条件的数组
        /// </summary>
        /// <returns>满足条件的一个数组，没有符合条件的元素时返回null</returns>
        public T[] 的元素()
        {
            IEnumerable<T> 集合;
            // A collection that already is IEnumerable<T> is used as it is; otherwise OfType<T>
            // keeps only elements that are T and drops other elements and nulls without error.
            if (this._集合 is IEnumerable<T>)
                集合 = (IEnumerable<T>)this._集合;
            else
                集合 = this._集合.OfType<T>();
            var 结果 = 集合.Where<T>(this._条件).ToArray();
            // An empty result becomes null here, unlike 的元素然后执行, which passes an empty array to
            // 代码.
            if (结果.Length == 0) return null;
            return 结果;
        }

        /// <summary>
        /// 获取满足条件的数组，并执行代码
        /// </summary>
        /// <param name="代码">用来执行的代码</param>
        public void 的元素然后执行(Action<T[]> 代码)
        {
            IEnumerable<T> 集合;
            if (this._集合 is IEnumerable<T>)
                集合 = (IEnumerable<T>)this._集合;
            else
                集合 = this._集合.OfType<T>();
            var 结果 = 集合.Where<T>(this._条件).ToArray();
            代码(结果);
        }

        /// <summary>
        /// 获取符合条件的元素
        /// </summary>
        /// <returns>满足条件的第一个元素，没有符合条件的元素时抛出异常</returns>
        public T 的一个元素()
        {
            IEnumerable<T> 集合;
            if (this._集合 is IEnumerable<T>)
                集合 = (IEnumerable<T>)this._集合;
            else
                集合 = this._集合.OfType<T>();
            // First throws InvalidOperationException when nothing matches.
            var 结果 = 集合.Where<T>(this._条件).First<T>();
            return 结果;
        }

        /// <summary>
        /// 获取集合中符合条件的元素，并执行代码，如果条件集合中没有符合条件的元素，
        /// 将不会执行代码
        /// </summary>
        /// <param name="代码">用来执行的代码</param>
        public void 的一个元素然后执行(Action<T> 代码)
        {
            IEnumerable<T> 集合;
            if (this._集合 is IEnumerable<T>)
                集合 = (IEnumerable<T>)this._集合;
            else
                集合 = this._集合.OfType<T>();
            var 结果集合 = 集合.Where<T>(this._条件);
            T 结果;
            // Any exception from First, including one thrown by the condition, makes the method
            // return without calling 代码.
            try
            {
                结果 = 结果集合.First<T>();
            }
            catch
            {
                return;
            }
            代码(结果);
        }

        /// <summary>
        /// 获取满足条件的元素集合
        /// </summary>
        /// <returns>满足条件的元素的枚举器</returns>
        public IEnumerable<T> 的元素集合()
        {
            IEnumerable<T> 集合;
            if (this._集合 is IEnumerable<T>)
                集合 = (IEnumerable<T>)this._集合;
            else
                集合 = this._集合.OfType<T>();
            // Nothing is evaluated here; the condition runs each time the caller enumerates the
            // result.
            var 结果 = 集合.Where<T>(this._条件);
            return 结果;
        }

        private IEnumerable _集合;
        private Func<T, bool> _条件;
    }
}
