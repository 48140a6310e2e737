/*
 * Splits a stepped range of integer indexes into parts that separate consumers draw from. A part
 * that runs out takes over the upper half of another part's remaining range. Calls chain as
 * 按条件(开始, 结束, 间隔).分成(份数).部份(). The resulting 动态索引 objects share one 动态索引集合, and each guards its
 * cursor and bounds with its own _locker.
 */
using System;

namespace SharpChinese
{
    public static class 动态索引生成器
    {
        public static 动态索引划分条件对象 按条件(int 开始索引, int 结束索引, int 间隔数)
        {
            return new 动态索引划分条件对象(开始索引, 结束索引, 间隔数);
        }
    }

    public class 动态索引划分条件对象
    {
        int _开始索引;
        int _结束索引;
        int _间隔数;

        internal 动态索引划分条件对象(int 开始索引, int 结束索引, int 间隔数)
        {
            _开始索引 = 开始索引;
            _结束索引 = 结束索引;
            _间隔数 = 间隔数;
        }

        public 集合索引划分成对象 分成(int 份数)
        {
            return new 集合索引划分成对象(份数, _开始索引, _结束索引, _间隔数);
        }
    }

    public class 集合索引划分成对象
    {
        int _开始索引;
        int _结束索引;
        int _间隔数;
        int _份数;

        internal 集合索引划分成对象(int 份数, int 开始索引, int 结束索引, int 间隔数)
        {
            _份数 = 份数;
            _开始索引 = 开始索引;
            _结束索引 = 结束索引;
            _间隔数 = 间隔数;
        }

        /// <summary>
        /// Throws unless 份数 is at least two, and returns null when 结束 is not above 开始. Each part
        /// starts at the first multiple of 间隔 from 开始 at or after its nominal start, and ends at
        /// the next part's nominal start; the last part ends at 结束. Example: 0 to 10 with step 2
        /// and three parts gives 单位索引数 3 and ranges [0,3), [4,6), [6,10), which hand out 0,2, then
        /// 4, then 6,8.
        /// </summary>
        public 动态索引[] 部份()
        {
            if (_份数 <= 1)
            {
                throw new Exception("份数太小");
            }
            int 单位索引数目 = _结束索引 - _开始索引;
            if (单位索引数目 <= 0)
            {
                return null; //没有任何列表或{索引列表}没有任何数据
            }

            int 单位索引数 = 单位索引数目 / _份数;
            动态索引[] 动态索引数组 = new 动态索引[_份数];

            int j;
            for (j = 0; j < _份数 - 1; j++)
            {
                动态索引数组[j] = new 动态索引(
                    _开始索引 + (int)Math.Ceiling((double)(_开始索引 + j * 单位索引数 - _开始索引) / _间隔数) * _间隔数,
                    _开始索引 + ((j + 1) * 单位索引数),
                    _间隔数);
            }

            动态索引数组[_份数 - 1] = new 动态索引(
                _开始索引 + (int)Math.Ceiling((double)(_开始索引 + ((_份数 - 1) * 单位索引数) - _开始索引) / _间隔数) * _间隔数,
                _结束索引,
                _间隔数);

            动态索引.动态索引集合 动态索引集合 = new 动态索引.动态索引集合(动态索引数组);
            foreach (动态索引 一个动态索引 in 动态索引数组)
            {
                一个动态索引.设置所有集合(动态索引集合);
            }
            return 动态索引数组;
        }
    }


    public class 动态索引
    {
        动态索引集合 _其他集合;

        int _最小索引;
        int _最大索引;
        int _间隔数;
        int _当前索引;
        internal object _locker = new object();

        internal 动态索引(int 最小索引, int 最大索引, int 间隔数)
        {
            _间隔数 = 间隔数;
            _当前索引 = _最小索引 = 最小索引;
            _最大索引 = 最大索引;
        }

        internal void 设置所有集合(动态索引集合 所有集合)
        {
            _其他集合 = 所有集合;
        }

        /// <summary>
        /// Runs on the donor, with the requesting index as argument. It splits only when the cursor
        /// is more than one step below the maximum. With min 0, cursor 2, max 10 and step 2, the
        /// midpoint is 6, so the requester gets [6,10) and the donor keeps [2,6). The two locks are
        /// taken one after the other, never together.
        /// </summary>
        internal bool 分点数据给别的集合(动态索引 别的集合)
        {
            int 别的集合_当前索引;
            int 别的集合_最小索引;
            int 别的集合_最大索引;
            lock (_locker)
            {
                if (_当前索引 < _最大索引 - _间隔数)
                {
                    int 中间索引 = (_当前索引 + (_最大索引 - _当前索引) / 2);

                    别的集合_当前索引 = 别的集合_最小索引 = (_最小索引 + (int)Math.Ceiling((double)(中间索引 - _最小索引) / _间隔数) * _间隔数);
                    别的集合_最大索引 = _最大索引;
                    _最大索引 = 中间索引;
                }
                else return false;
            }
            lock (别的集合._locker)
            {
                别的集合._当前索引 = 别的集合_当前索引;
                别的集合._最小索引 = 别的集合_最小索引;
                别的集合._最大索引 = 别的集合_最大索引 ;
                return true;
            }
        }

        /// <summary>
        /// Returns the cursor and advances it by one step. When its own range is used up, it asks
        /// the shared collection for a split. It returns false with -1 only when no part can
        /// donate.
        /// </summary>
        public bool 下一个索引(out int 索引)
        {
            lock (_locker)
            {
                if (_当前索引 < _最大索引)
                {
                    索引 = _当前索引;
                    _当前索引 += _间隔数;
                    return true;
                }
            }
            if (_其他集合.分点数据给别的集合(this))
            {
                lock (_locker)
                {
                    索引 = _当前索引;
                    _当前索引 += _间隔数;
                    return true;
                }
            }
            else
            {
                索引 = -1;
                return false;
            }
        }


        internal class 动态索引集合
        {
            动态索引[] _集合;

            internal 动态索引集合(params 动态索引[] 集合)
            {
                _集合 = 集合;
            }

            /// <summary>
            /// Tries the other parts in array order and stops at the first one that donates.
            /// </summary>
            internal bool 分点数据给别的集合(动态索引 别的集合)
            {
                for (int i = 0; i < _集合.Length; i++)
                {
                    if (_集合[i] != 别的集合 && _集合[i].分点数据给别的集合(别的集合)) return true;
                }
                return false;
            }
        }
    }
}
