/*
 * Wraps an sbyte as a 同步对象基类 with an implicit conversion back to sbyte.
 */
using System;

namespace SharpChinese.System.同步对象
{
    public class 有符号字节 : 同步对象基类
    {
        sbyte _值;

        public 有符号字节(sbyte 值)
        {
            _值 = 值;
        }

        public static implicit operator sbyte(有符号字节 有符号字节)
        {
            return 有符号字节._值;
        }

        public sbyte 值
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
        /// Only -128 to 127 converts. 更新(200) throws OverflowException, so the old value stays and
        /// no event is raised.
        /// </summary>
        public override void 更新(object 源值)
        {
            sbyte 旧值 = _值;
            try
            {
                _值 = (sbyte)Convert.ChangeType(源值, typeof(sbyte));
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
