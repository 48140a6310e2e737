/*
 * Wraps an int as a 同步对象基类 with an implicit conversion back to int. Only the setter skips equal
 * values.
 */
using System;

namespace SharpChinese.System.同步对象
{
    public class 整数 : 同步对象基类
    {
        int _值;

        public 整数(int 值)
        {
            _值 = 值;
        }

        public static implicit operator int(整数 整数)
        {
            return 整数._值;
        }

        public int 值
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
        /// 更新("42") stores 42 and raises the event even if 42 was already held. 更新("4x") throws
        /// inside the try and leaves the value as it was.
        /// </summary>
        public override void 更新(object 源值)
        {
            int 旧值 = _值;
            try
            {
                _值 = (int)Convert.ChangeType(源值, typeof(int));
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
