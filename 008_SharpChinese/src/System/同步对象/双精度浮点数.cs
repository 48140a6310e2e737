/*
 * Wraps a double as a 同步对象基类 with an implicit conversion back to double. The 值 setter reports
 * changes through 通知更改, and 更新 reports them through 触发被更改事件.
 */
using System;

namespace SharpChinese.System.同步对象
{
    public class 双精度浮点数 : 同步对象基类
    {
        double _值;

        public 双精度浮点数(double 值)
        {
            _值 = 值;
        }

        public static implicit operator double(双精度浮点数 双精度浮点数)
        {
            return 双精度浮点数._值;
        }

        public double 值
        {
            get { return _值; }
            set
            {
                // NaN != NaN is true, so assigning NaN calls 通知更改 every time, even when the value
                // is already NaN.
                if (_值 != value)
                {
                    _值 = value;
                    通知更改(_值);
                }
            }
        }
        public override void 更新(object 源值)
        {
            double 旧值 = _值;
            try
            {
                _值 = (double)Convert.ChangeType(源值, typeof(double));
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
