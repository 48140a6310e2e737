namespace SharpChinese
{
    /// <summary>
    /// 对象马甲: holds one value that threads may race to set; the first set wins.
    /// </summary>
    public class 对象马甲<T>
    {
        private readonly object _锁 = new object();
        private volatile bool _已设置;
        private T _对象;

        public 对象马甲() { }

        /// <summary>
        /// 对象是否已设置
        /// </summary>
        public bool 已设置
        {
            get { return _已设置; }
        }

        /// <summary>
        /// 包装的对象; 只有第一次设置有效, 未设置时为默认值
        /// </summary>
        public T 对象
        {
            get { lock (_锁) { return _对象; } }
            set
            {
                lock (_锁)
                {
                    if (_已设置) { return; }
                    _对象 = value;
                    _已设置 = true;
                }
            }
        }

        public static implicit operator T(对象马甲<T> 马甲)
        {
            return 马甲.对象;
        }
    }
}
