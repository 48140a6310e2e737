/*
 * Wraps a Boolean as a 同步对象基类 with an implicit conversion back to bool.
 */
using System;

namespace SharpChinese.System.同步对象
{
    public class 布尔值 : 同步对象基类
    {
        Boolean _值;

        public 布尔值(Boolean 值)
        {
            _值 = 值;
        }

        public static implicit operator bool(布尔值 布尔值)
        {
            return 布尔值._值;
        }

        public Boolean 值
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
        /// Convert.ChangeType turns the number 1 into true and parses "True" or "false". It throws
        /// FormatException for the string "1", and on that failure the old value stays and no event
        /// is raised.
        /// </summary>
        public override void 更新(object 源值)
        {
            Boolean 旧值 = _值;
            try
            {
                _值 = (Boolean)Convert.ChangeType(源值, typeof(Boolean));
                触发被更改事件(旧值,源值);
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
