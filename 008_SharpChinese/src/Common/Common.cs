/*
 * Builds recursive delegates from non-recursive ones. The caller passes a function that receives
 * "itself" and returns the body, and 创建 ties the two together for one to four arguments.
 */
using System;

namespace SharpChinese.Common
{
    /// <summary>
    /// 递归类
    /// </summary>
    public static class 递归
    {
        public static Func<T, TResult> 创建<T, TResult>(Func<Func<T, TResult>, Func<T, TResult>> f)
        {
            // 创建(f) is called only inside the lambda, once x arrives, so building the delegate
            // does not recurse forever. Each call makes a fresh self-reference for f. For f = self
            // => n => n <= 1 ? 1 : n * self(n - 1), calling with 3 gives 3 * 2 * 1 = 6.
            return x => f(创建(f))(x);
        }


        public static Func<T1, T2, TResult> 创建<T1, T2, TResult>(Func<Func<T1, T2, TResult>, Func<T1, T2, TResult>> f)
        {
            return (x1, x2) => f(创建(f))(x1, x2);
        }


        public static Func<T1, T2, T3, TResult> 创建<T1, T2, T3, TResult>(Func<Func<T1, T2, T3, TResult>, Func<T1, T2, T3, TResult>> f)
        {
            return (x1, x2, x3) => f(创建(f))(x1, x2, x3);
        }


        public static Func<T1, T2, T3, T4, TResult> 创建<T1, T2, T3, T4, TResult>(Func<Func<T1, T2, T3, T4, TResult>, Func<T1, T2, T3, T4, TResult>> f)
        {
            return (x1, x2, x3, x4) => f(创建(f))(x1, x2, x3, x4);
        }
    }
}
