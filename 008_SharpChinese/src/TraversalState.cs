namespace SharpChinese
{
    /// <summary>
    /// 遍历状态: handed to the traversal code; setting 要求停止 ends the traversal. One object is
    /// shared by all threads of a parallel traversal.
    /// </summary>
    public class 遍历状态
    {
        private volatile bool _要求停止;

        public 遍历状态() { }

        /// <summary>
        /// 要求停止遍历
        /// </summary>
        public bool 要求停止
        {
            get { return _要求停止; }
            set { _要求停止 = value; }
        }
    }
}
