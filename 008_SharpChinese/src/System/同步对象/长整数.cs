/*
 * Wraps a long as a 同步对象基类 with an implicit conversion back to long.
 */
using System;

namespace SharpChinese.System.同步对象
{
    public class 长整数 : 同步对象基类
    {
        long _值;

        public 长整数(long 值)
        {
            _值 = 值;
        }

        public static implicit operator long(长整数 长整数)
        {
            return 长整数._值;
        }

        public long 值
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
        /// A string such as "12.5" throws FormatException because integer parsing accepts no
        /// decimal point. The event receives the unconverted 源值.
        /// </summary>
        public override void 更新(object 源值)
        {
            long 旧值 = _值;
            try
            {
                _值 = (long)Convert.ChangeType(源值, typeof(long));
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
