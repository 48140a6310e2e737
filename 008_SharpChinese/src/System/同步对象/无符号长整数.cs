/*
 * Wraps a ulong as a 同步对象基类 with an implicit conversion back to ulong.
 */
using System;

namespace SharpChinese.System.同步对象
{
    public class 无符号长整数 : 同步对象基类
    {
        ulong _值;

        public 无符号长整数(ulong 值)
        {
            _值 = 值;
        }

        public static implicit operator ulong(无符号长整数 无符号长整数)
        {
            return 无符号长整数._值;
        }

        public ulong 值
        {
            get { return _值; }
            set
            {
                if (_值 != value)
                {
                    _值 = value;
                    通知更改(_值);
                }
            }
        }
        /// <summary>
        /// A double source is rounded to the nearest integer with ties to even, so 2.5 becomes 2. A
        /// negative source throws, and the old value is kept.
        /// </summary>
        public override void 更新(object 源值)
        {
            ulong 旧值 = _值;
            try
            {
                _值 = (ulong)Convert.ChangeType(源值, typeof(ulong));
                触发被更改事件(旧值, 源值);
            }
            catch
            {
                _值 = 旧值;
            }
        }

        public override string ToString()
        {
            return _值.ToString();
        }
    }

}
