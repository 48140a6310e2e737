/*
 * Wraps a DateTime as a 同步对象基类 with an implicit conversion back to DateTime. ToString formats it
 * with the current culture.
 */
using System;

namespace SharpChinese.System.同步对象
{
    public class 日期时间 : 同步对象基类
    {
        DateTime _值;

        public 日期时间(DateTime 值)
        {
            _值 = 值;
        }

        public static implicit operator DateTime(日期时间 日期时间)
        {
            return 日期时间._值;
        }

        public DateTime 值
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
        /// A null source throws InvalidCastException because DateTime is a value type, and a string
        /// is parsed with the current culture. Either failure keeps the old value.
        /// </summary>
        public override void 更新(object 源值)
        {
            DateTime 旧值 = _值;
            try
            {
                _值 = (DateTime)Convert.ChangeType(源值, typeof(DateTime));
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
