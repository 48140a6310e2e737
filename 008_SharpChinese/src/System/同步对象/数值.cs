/*
 * Wraps a Decimal as a 同步对象基类 with an implicit conversion back to Decimal.
 */
using System;

namespace SharpChinese.System.同步对象
{
    public class 数值 : 同步对象基类
    {
        Decimal _值;

        public 数值(Decimal 值)
        {
            _值 = 值;
        }

        public static implicit operator Decimal(数值 数值)
        {
            return 数值._值;
        }

        public Decimal 值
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
        /// A double NaN or infinity cannot become a Decimal, so the conversion throws and nothing
        /// changes. If 触发被更改事件 throws, the restore to 旧值 undoes the assignment that was already
        /// made.
        /// </summary>
        public override void 更新(object 源值)
        {
            Decimal 旧值 = _值;
            try
            {
                _值 = (Decimal)Convert.ChangeType(源值, typeof(Decimal));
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
