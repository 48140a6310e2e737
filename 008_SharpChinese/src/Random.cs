using System;

namespace SharpChinese
{
    /// <summary>
    /// 随机数生成器类
    /// </summary>
    public static class 随机数生成器
    {
        private static readonly Random _随机 = new Random();

        public static Random 创建(int 种子)
        {
            return new Random(种子);
        }

        /// <summary>
        /// 获取非负的随机整数
        /// </summary>
        public static int 获取随机数()
        {
            // A single shared Random is used, so calls close together return different values.
            lock (_随机) { return _随机.Next(); }
        }

        /// <summary>
        /// 随机获取在指定范围内的随机数
        /// </summary>
        /// <param name="最小值">范围最小值</param>
        /// <param name="最大值">范围最大值</param>
        /// <returns></returns>
        public static 随机数获取对象 随机获取在范围(double 最小值, double 最大值)
        {
            return new 随机数获取对象(最小值, 最大值);
        }
    }
}


namespace SharpChinese
{
    /// <summary>
    /// 随机数获取对象
    /// </summary>
    public class 随机数获取对象
    {
        private static readonly Random _随机 = new Random();
        private double _最小值;
        private double _最大值;
        public 随机数获取对象(double 最小值, double 最大值)
        {
            _最小值 = 最小值;
            _最大值 = 最大值;
        }

        /// <summary>
        /// 生成指定范围的整数随机数
        /// </summary>
        /// <returns></returns>
        public int 的整数()
        {
            // Both bounds are truncated to int and the upper bound is made inclusive, e.g. (1.9,
            // 5.2) gives 1..5. A maximum of int.MaxValue overflows when 1 is added.
            lock (_随机) { return _随机.Next((int)_最小值, (int)_最大值 + 1); }
        }

        /// <summary>
        /// 生成指定范围的小数随机数
        /// </summary>
        /// <returns></returns>
        public double 的小数()
        {
            // The result lies in [最小值, 最大值), because NextDouble never reaches 1.
            lock (_随机) { return _最小值 + (_随机.NextDouble() * (_最大值 - _最小值)); }
        }
    }

}
