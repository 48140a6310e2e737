/*
 * Wraps a UInt16 as a 同步对象基类 with an implicit conversion back to UInt16.
 */
using System;

namespace SharpChinese.System.同步对象
{
    public class 无符号短整数 : 同步对象基类
    {
        UInt16 _值;

        public 无符号短整数(UInt16 值)
        {
            _值 = 值;
        }

        public static implicit operator UInt16(无符号短整数 无符号短整数)
        {
            return 无符号短整数._值;
        }

        public UInt16 值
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
        /// Only 0 to 65535 converts. A source of 70000 throws OverflowException, which keeps the
        /// old value and raises no event.
        /// </summary>
        public override void 更新(object 源值)
        {
            UInt16 旧值 = _值;
            try
            {
                _值 = (UInt16)Convert.ChangeType(源值, typeof(UInt16));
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
