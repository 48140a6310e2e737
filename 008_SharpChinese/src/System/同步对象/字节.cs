/*
 * Wraps a Byte as a 同步对象基类 with an implicit conversion back to Byte.
 */
using System;

namespace SharpChinese.System.同步对象
{
    public class 字节 : 同步对象基类
    {
        Byte _值;

        public 字节(Byte 值)
        {
            _值 = 值;
        }

        public static implicit operator Byte(字节 字节)
        {
            return 字节._值;
        }

        public Byte 值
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
        /// A source outside 0 to 255, such as 300, makes Convert.ChangeType throw
        /// OverflowException. The catch then keeps the old byte, and no event is raised.
        /// </summary>
        public override void 更新(object 源值)
        {
            Byte 旧值 = _值;
            try
            {
                _值 = (Byte)Convert.ChangeType(源值, typeof(Byte));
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
