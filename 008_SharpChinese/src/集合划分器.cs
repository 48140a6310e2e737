/*
 * Splits a collection into a given number of parts through 把 → 分成 → 部份<T>. Arrays are copied into
 * separate sub-arrays. Other collections become 部分集合 views over an IList, read lazily without
 * copying. In both cases the last part absorbs any remainder.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SharpChinese
{
    /// <summary>
    /// 集合的划分器类
    /// </summary>
    public static class 集合划分器
    {
        public static 集合划分对象 把(IEnumerable 集合)
        {
            return new 集合划分对象(集合);
        }
    }
}

namespace SharpChinese
{
    /// <summary>
    /// 集合的划分对象
    /// </summary>
    public class 集合划分对象
    {
        private IEnumerable _集合;

        internal 集合划分对象(IEnumerable 集合)
        {
            _集合 = 集合;
        }

        public 集合划分成对象 分成(int 份数)
        {
            return new 集合划分成对象(_集合, 份数);
        }
    }

    /// <summary>
    /// 集合的划分成对象
    /// </summary>
    public class 集合划分成对象
    {
        private IEnumerable _集合;
        private int _份数;

        internal 集合划分成对象(IEnumerable 集合, int 份数)
        {
            _集合 = 集合;
            _份数 = 份数;
        }

        /// <summary>
        /// 将集合划分成指定的份数
        /// </summary>
        /// <typeparam name="T">详见IEnumerable<><T>的类型参数</typeparam>
        public IEnumerable<T>[] 部份<T>()
        {
            // 份数 must be at least 2; this is checked only when 部份 is called, not in 分成.
            if (_份数 <= 1)
            {
                throw new global::System.Exception("份数太小");
            }

            // On the array path each part is an independent copy, so later changes to the source
            // array do not affect the parts.
            if (_集合 is T[])//对数组分离的优化。以提高效率
            {
                var arr = (T[])_集合;

                int length = arr.Length;
                if (length <= 0)
                {
                    // An empty source gives null rather than an array of empty parts.
                    return null;
                }

                // Integer division: 10 items in 3 parts gives 3, so the parts hold 3, 3 and 4.
                // With 2 items in 3 parts it gives 0, so the first two parts are empty and the
                // last holds both.
                int eachLength = length / _份数;

                T[][] resArr = new T[_份数][];

                for (int i = 0; i < _份数 - 1; i++)
                {
                    resArr[i] = new T[eachLength];
                    global::System.Array.Copy(arr, i * eachLength, resArr[i], 0, eachLength);
                }

                //最后一部分
                resArr[_份数 - 1] = new T[length - (_份数 - 1) * eachLength];
                global::System.Array.Copy(arr, (_份数 - 1) * eachLength, resArr[_份数 - 1], 0, resArr[_份数 - 1].Length);

                return resArr;
            }
            else
            {
                IList<T> l;

                if (_集合 is IList<T>)
                {
                    // An IList<T> is used as-is, so the parts are live views: changes to the list
                    // show up when a part is enumerated.
                    l = (IList<T>)_集合;
                }
                else
                {
                    // OfType<T> keeps only elements that are T, dropping nulls and other types, so
                    // count can be lower than the source's size.
                    l = _集合.OfType<T>().ToList();
                }

                int count = l.Count;
                if (count <= 0)
                {
                    return null;
                }

                int eachCount = count / _份数;

                var resArr = new 部分集合<T>[_份数];

                for (int i = 0; i < _份数 - 1; i++)
                {
                    resArr[i] = new 部分集合<T>(l, i * eachCount, (i + 1) * eachCount);
                }

                // The last part runs to count, taking the remainder, e.g. items 6..9 when 10 items
                // are split into 3.
                resArr[_份数 - 1] = new 部分集合<T>(l, (_份数 - 1) * eachCount, count);//最后一个,包括因整除不尽而余下的部分

                return resArr;
            }
        }
    }
}

namespace SharpChinese
{
    /// <summary>
    /// 子集合
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class 部分集合<T> : IEnumerable<T>
    {
        private IList<T> _集合;
        private int _开始索引;
        private int _结束索引;//集合索引的取值为：[_开始索引，_结束索引)，包含_开始索引，但是不包含结束索引

        /// <summary>
        /// 新的子集合
        /// </summary>
        /// <param name="集合">子集合的父集合</param>
        /// <param name="开始索引">相对于父集合的开始索引</param>
        /// <param name="结束索引">相对于父集合的结束索引</param>
        internal 部分集合(IList<T> 集合, int 开始索引, int 结束索引)
        {
            _集合 = 集合;

            _开始索引 = 开始索引;

            _结束索引 = 结束索引;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Each call creates a fresh enumerator, so a part can be enumerated any number of
            // times.
            return new 部分集合遍历器(_集合, _开始索引, _结束索引);
        }

        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        //遍历器
        public class 部分集合遍历器 : IEnumerator<T>
        {
            private IList<T> _集合;
            private int _当前索引;
            private int _开始索引;
            private int _结束索引;

            internal 部分集合遍历器(IList<T> 集合, int 开始索引, int 结束索引)
            {
                _集合 = 集合;
                _开始索引 = 开始索引;
                // Starts one before the range, so the first MoveNext lands on 开始索引.
                _当前索引 = 开始索引 - 1;
                _结束索引 = 结束索引;
            }

            /// <summary>
            /// Reads the shared list at access time, not a snapshot.
            /// </summary>
            public T Current { get { return _集合[_当前索引]; } }

            public void Dispose()
            {
            }

            object global::System.Collections.IEnumerator.Current { get { return this.Current; } }

            /// <summary>
            /// 移动到下一个元素,包含第一次调用必须跳转到元素一
            /// </summary>
            public bool MoveNext()
            {
                _当前索引++;
                if (_当前索引 < _结束索引)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// 重新定位到内节开始的第一个
            /// </summary>
            public void Reset()
            {
                _当前索引 = _开始索引 - 1;
            }
        }
    }
}
