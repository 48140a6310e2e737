/*
 * Wraps a StringBuilder as a 同步对象基类 with an implicit conversion to String. Each edit locks the
 * builder itself and then calls 通知更改 after the lock is released, so the string passed may already
 * contain edits made by other threads. 瘦身延时追加 instead defers its notice through a one-shot Timer,
 * which Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace SharpChinese.System.同步对象
{
    public class 字符串 : 同步对象基类, IDisposable
    {
        StringBuilder _值;

        public 字符串(String 值)
        {
            _值 = new StringBuilder(值);
        }

        public static implicit operator String(字符串 字符串)
        {
            return 字符串._值.ToString();
        }

        public String 值
        {
            get { return _值.ToString(); }
            set
            {
                if (_值.ToString() != value)
                {
                    lock (_值)
                    {
                        _值.Remove(0, _值.Length);
                        _值.Append(value);
                    }
                    通知更改(_值.ToString());
                }
            }
        }

        /// <summary>
        /// Keeps only the last 长度 characters. For "abcdef" and 长度 4 it removes two characters from
        /// the front, leaving "cdef". When the text is already short enough, nothing changes and no
        /// notice is sent.
        /// </summary>
        public void 瘦身(int 长度)
        {
            if (_值.Length > 长度)
            {
                lock (_值)
                {
                    _值.Remove(0, _值.Length - 长度);
                }
                通知更改(_值.ToString());
            }
        }
        public void 追加(string 值)
        {
            lock (_值)
            {
                _值.Append(值);
            }
            通知更改(_值.ToString());
        }

        /// <summary>
        /// Trims before appending, so the result can exceed 长度 by the length of 值.
        /// </summary>
        public void 瘦身追加(int 长度, string 值)
        {
            lock (_值)
            {
                if (_值.Length > 长度)
                {
                    _值.Remove(0, _值.Length - 长度);
                }
                _值.Append(值);
            }
            通知更改(_值.ToString());
        }

        Timer _timer;
        public void 瘦身延时追加(int 长度, int 延时, string 值)
        {
            lock (_值)
            {
                if (_值.Length > 长度)
                {
                    _值.Remove(0, _值.Length - 长度);
                }
                _值.Append(值);
            }

            // The timer is created on first use. Each call restarts it with no period, so calls
            // closer together than 延时 milliseconds yield a single notice. That notice carries the
            // text as it stands when the timer fires, read under the lock.
            if (_timer == null)
            {
                _timer = new Timer((o) =>
                {
                    string 文本;
                    lock (_值)
                    {
                        文本 = _值.ToString();
                    }
                    通知更改(文本);
                });
            }
            
            _timer.Change(延时, Timeout.Infinite);
        }

        /// <summary>
        /// Null becomes an empty string. The event fires even when the text is unchanged, and it
        /// receives the old text together with the raw 源值.
        /// </summary>
        public override void 更新(object 源值)
        {
            String 旧值 = _值.ToString();
            
            lock (_值)
            {
                _值.Remove(0, _值.Length);
                _值.Append(源值 == null ? String.Empty : 源值.ToString());
            }

            触发被更改事件(旧值, 源值);
        }

        public override string ToString()
        {
            return _值.ToString();
        }


        private volatile bool _已经回收;
        public void Dispose()
        {
            if (!_已经回收 && _timer != null)
            {
                _timer.Dispose();
            }
            _已经回收 = true;
            GC.SuppressFinalize(this);
        }
    }

}
