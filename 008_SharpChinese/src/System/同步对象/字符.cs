/*
 * Wraps a Char as a 同步对象基类 with an implicit conversion back to Char.
 */
using System;

namespace SharpChinese.System.同步对象
{
    public class 字符 : 同步对象基类
    {
        Char _值;

        public 字符(Char 值)
        {
            _值 = 值;
        }

        public static implicit operator Char(字符 字符)
        {
            return 字符._值;
        }

        public Char 值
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
        /// Convert.ChangeType accepts a one-character string or an integer code, but throws for a
        /// longer string or a double. Any exception, including one from 触发被更改事件, is swallowed, and
        /// the previous character is put back.
        /// </summary>
        public override void 更新(object 源值)
        {
            Char 旧值 = _值;
            try
            {
                _值 = (Char)Convert.ChangeType(源值, typeof(Char));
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
