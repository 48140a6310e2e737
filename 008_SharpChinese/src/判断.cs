/*
 * Provides a fluent if/else. 判断 wraps a condition in 判断条件操作, whose 或者/并且 build short-circuit
 * chains. 成立/不成立 evaluate the chain at once into the bool held by 判断执行操作, which runs code directly
 * with 则执行, or through 则 and 转折判断执行操作.否则 for an else branch. The __ types keep the condition as an
 * unevaluated Func<bool> and hand the branch work to 异步.可等待执行, returning its 倒数等待. Every branch
 * raises a 判断调试 event first.
 */
using System;

namespace SharpChinese
{
    /// <summary>
    /// 判断条件调试类
    /// </summary>
    public static class 判断调试
    {
        /// <summary>
        /// Static events shared by every chain in this file, raised with a null sender and
        /// EventArgs.Empty: 真执行 before a true branch runs, 假执行 on a false branch.
        /// </summary>
        public static event EventHandler 真执行;
        public static event EventHandler 假执行;

        internal static void 产生真执行事件()
        {
            // Skipping when no handler is attached avoids a NullReferenceException on invoking a
            // null event.
            if (真执行 != null)
            {
                真执行(null, EventArgs.Empty);
            }
        }

        internal static void 产生假执行事件()
        {
            if (假执行 != null)
            {
                假执行(null, EventArgs.Empty);
            }
        }
    }


    /// <summary>
    /// 判断操作类
    /// </summary>
    public static class 判断
    {
        /// <summary>
        /// 指定判断条件
        /// </summary>
        public static 判断条件操作 如果(Func<bool> 条件)
        {
            return new 判断条件操作(条件);
        }
        public static 判断条件操作 如果(bool 条件)
        {
            return new 判断条件操作(条件);
        }

        /// <summary>
        /// 判定条件的值是否为true
        /// </summary>
        public static 判断执行操作 如果是(Func<bool> 条件)
        {
            // The Func is invoked here, once, when 如果是 is called, not later when 则执行 runs.
            return new 判断执行操作(条件());
        }
        public static 判断执行操作 如果是(bool 条件)
        {
            return new 判断执行操作(条件);
        }


        /// <summary>
        /// 判定条件的值是否与预期结果不一致，或否定结果为true
        /// </summary>
        public static 判断执行操作 如果不是(Func<bool> 条件)
        {
            // Negation is applied to the value read now, so the condition is evaluated
            // immediately, like 如果是.
            return new 判断执行操作(!条件());
        }
        public static 判断执行操作 如果不是(bool 条件)
        {
            return new 判断执行操作(!条件);
        }
    }


    /// <summary>
    /// 异步非阻塞判断操作类
    /// </summary>
    public static class __判断
    {
        /// <summary>
        /// 指定判断条件
        /// </summary>
        public static __判断条件操作 如果(Func<bool> 条件)
        {
            return new __判断条件操作(条件);
        }
        public static __判断条件操作 如果(bool 条件)
        {
            // The bool is wrapped in a lambda so the deferred classes only deal with delegates;
            // its value is already fixed at this call.
            return new __判断条件操作(()=> 条件);
        }

        /// <summary>
        /// 判定条件的值是否为true
        /// </summary>
        public static __判断执行操作 如果是(Func<bool> 条件)
        {
            // Unlike 判断.如果是, the delegate is not invoked here; it is read only when the deferred
            // work built by 则执行 or 否则 calls it.
            return new __判断执行操作(条件);
        }
        public static __判断执行操作 如果是(bool 条件)
        {
            return new __判断执行操作(()=> 条件);
        }


        /// <summary>
        /// 判定条件的值是否与预期结果不一致，或否定结果为true
        /// </summary>
        public static __判断执行操作 如果不是(Func<bool> 条件)
        {
            // The negation is wrapped rather than computed, so 条件 is still called only when the
            // deferred work runs.
            return new __判断执行操作(()=> !条件());
        }
        public static __判断执行操作 如果不是(bool 条件)
        {
            return new __判断执行操作(()=> !条件);
        }
    }
}


namespace SharpChinese
{
    /// <summary>
    /// 判断条件操作类
    /// </summary>
    public class 判断条件操作
    {
        /// <summary>
        /// Holds the whole condition built so far. Each 或者/并且 wraps it into a new object and leaves
        /// this one unchanged, so a partial chain can be reused.
        /// </summary>
        private Func<bool> _条件; 

        internal 判断条件操作(Func<bool> 条件)
        {
            _条件 = 条件;
        }

        internal 判断条件操作(bool 条件)
        {
            // The closure captures a value already computed, so this condition never changes.
            _条件 = () => 条件;
        }

        /// <summary>
        /// 条件组 always holds two delegates here: the existing chain first, then the new operand.
        /// Chains nest left to right, so 如果(a).并且(b).或者(c) evaluates as (a &amp;&amp; b) || c.
        /// </summary>
        private 判断条件操作(判断类型 类型,  params Func<bool>[] 条件组)
        {
            switch (类型)
            {
                case 判断类型.And:
                    _条件 = () =>
                    {
                        foreach (var item in 条件组)
                        {
                            // Returns false at the first failing delegate without calling the
                            // rest, matching &&.
                            if (!item())
                            {
                                return false;
                            }
                        }

                        return true;
                    };
                    break;

                case 判断类型.Or:
                _条件 = () =>
                {
                    foreach (var item in 条件组)
                    {
                        // Returns true at the first true delegate without calling the rest,
                        // matching ||.
                        if (item())
                        {
                            return true;
                        }
                    }

                    return false;
                };
                break;
            }
        }

        /// <summary>
        /// 与或者条件.前后值有其一即返回真，否则返回假。
        /// </summary>
        /// <param name="条件"></param>
        public 判断条件操作 或者(Func<bool> 条件)
        {
            return new 判断条件操作(判断类型.Or, _条件, 条件);
        }

        /// <summary>
        /// 与并且条件.前后值均满足时返回真，否则返回假。
        /// </summary>
        /// <param name="条件"></param>
        public 判断条件操作 并且(Func<bool> 条件)
        {
            return new 判断条件操作(判断类型.And , _条件, 条件);
        }


        /// <summary>
        /// 与或者条件.前后值有其一即返回真，否则返回假。
        /// </summary>
        /// <param name="条件"></param>
        public 判断条件操作 或者(bool 条件)
        {
            return new 判断条件操作(判断类型.Or, _条件, () => 条件);
        }

        /// <summary>
        /// 与并且条件.前后值均满足时返回真，否则返回假。
        /// </summary>
        /// <param name="条件"></param>
        public 判断条件操作 并且(bool 条件)
        {
            return new 判断条件操作(判断类型.And , _条件,() => 条件);
        }

        /// <summary>
        /// 判定条件的值不为假
        /// </summary>
        public 判断执行操作 成立()
        {
            // 成立 and 成功 both evaluate the chain right now, and 不成立/不成功 negate it. The resulting
            // bool is all that 判断执行操作 keeps.
            return new 判断执行操作(_条件());
        }

        /// <summary>
        /// 判定条件的值与预期结果不一致，或否定结果为真
        /// </summary>
        public 判断执行操作 不成立()
        {
            return new 判断执行操作(!_条件());
        }


        /// <summary>
        /// 判定条件的值为真(非零)
        /// </summary>
        public 判断执行操作 成功()
        {
            return new 判断执行操作(_条件());
        }


        /// <summary>
        /// 判定条件的值为假(0)
        /// </summary>
        public 判断执行操作 不成功()
        {
            return new 判断执行操作(!_条件());
        }


        private enum 判断类型
        {
            And,
            Or ,
        }
    }


    /// <summary>
    /// 异步判断条件操作类
    /// </summary>
    public class __判断条件操作
    {
        private Func<bool> _条件;

        internal __判断条件操作(Func<bool> 条件)
        {
            _条件 = 条件;
        }


        /// <summary>
        /// Same short-circuit combination as 判断条件操作; nothing is evaluated until the resulting
        /// delegate is called.
        /// </summary>
        private __判断条件操作(判断类型 类型, params Func<bool>[] 条件组)
        {
            switch (类型)
            {
                case 判断类型.And:
                    _条件 = () =>
                    {
                        foreach (var item in 条件组)
                        {
                            if (!item())
                            {
                                return false;
                            }
                        }

                        return true;
                    };
                    break;

                case 判断类型.Or:
                    _条件 = () =>
                    {
                        foreach (var item in 条件组)
                        {
                            if (item())
                            {
                                return true;
                            }
                        }

                        return false;
                    };
                    break;
            }
        }

        /// <summary>
        /// 与或者条件.前后值有其一即返回真，否则返回假。
        /// </summary>
        /// <param name="条件"></param>
        public __判断条件操作 或者(Func<bool> 条件)
        {
            return new __判断条件操作(判断类型.Or, _条件, 条件);
        }

        /// <summary>
        /// 与并且条件.前后值均满足时返回真，否则返回假。
        /// </summary>
        /// <param name="条件"></param>
        public __判断条件操作 并且(Func<bool> 条件)
        {
            return new __判断条件操作(判断类型.And, _条件, 条件);
        }


        /// <summary>
        /// 与或者条件.前后值有其一即返回真，否则返回假。
        /// </summary>
        /// <param name="条件"></param>
        public __判断条件操作 或者(bool 条件)
        {
            return new __判断条件操作(判断类型.Or, _条件, () => 条件);
        }

        /// <summary>
        /// 与并且条件.前后值均满足时返回真，否则返回假。
        /// </summary>
        /// <param name="条件"></param>
        public __判断条件操作 并且(bool 条件)
        {
            return new __判断条件操作(判断类型.And, _条件, () => 条件);
        }

        /// <summary>
        /// 判定条件的值不为假
        /// </summary>
        public __判断执行操作 成立()
        {
            // Passes the delegate itself, so the chain is evaluated only when the deferred work
            // calls it, which can be later than this call.
            return new __判断执行操作(_条件);
        }

        /// <summary>
        /// 判定条件的值与预期结果不一致，或否定结果为真
        /// </summary>
        public __判断执行操作 不成立()
        {
            // The negation stays inside a lambda so evaluation remains deferred.
            return new __判断执行操作(()=> !_条件());
        }


        /// <summary>
        /// 判定条件的值为真(非零)
        /// </summary>
        public __判断执行操作 成功()
        {
            return new __判断执行操作(_条件);
        }


        /// <summary>
        /// 判定条件的值为假(0)
        /// </summary>
        public __判断执行操作 不成功()
        {
            return new __判断执行操作(()=> !_条件());
        }


        private enum 判断类型
        {
            And,
            Or,
        }
    }


    /// <summary>
    /// 判断条件执行操作类
    /// </summary>
    public class 判断执行操作
    {
        /// <summary>
        /// A fixed result; this object never re-evaluates the condition.
        /// </summary>
        private bool _可以执行;
        internal 判断执行操作(bool 可以执行)
        {
            _可以执行 = 可以执行;
        }
        /// <summary>
        /// 条件满足时执行
        /// </summary>
        public void 则执行(Action 执行代码)
        {
            if (_可以执行)
            {
                // The debug event fires before the user code, so a handler sees it even if 执行代码
                // then throws.
                判断调试.产生真执行事件();
                执行代码();
            }
            else
            {
                 判断调试.产生假执行事件();
            }

        }

        /// <summary>
        /// 条件满足时的执行方式
        /// </summary>
        /// <param name="执行代码"></param>
        public 转折判断执行操作 则(Action 执行代码)
        {
            // Nothing runs here; the branch is chosen in 转折判断执行操作.否则, so a chain ending with 则 and
            // no 否则 runs neither branch.
            return new 转折判断执行操作(_可以执行, 执行代码);

        }
    }

    /// <summary>
    /// 异步判断条件执行操作类
    /// </summary>
    public class __判断执行操作
    {
        /// <summary>
        /// Still an unevaluated condition, called inside the deferred action.
        /// </summary>
        private Func<bool> _可以执行;
        internal __判断执行操作(Func<bool> 可以执行)
        {
            _可以执行 = 可以执行;
        }

        /// <summary>
        /// 条件满足时执行
        /// </summary>
        public 倒数等待 则执行(Action 执行代码)
        {
            // The condition is read inside the action given to 异步.可等待执行, so it reflects state at
            // the time that action runs, not at this call.
            return 异步.可等待执行(()=>{
                if (_可以执行())
                {
                   判断调试.产生真执行事件();
                    执行代码();
                }
                else
                {
                    判断调试.产生假执行事件();
                }
            });
        }

        /// <summary>
        /// 条件满足时的执行方式
        /// </summary>
        /// <param name="执行代码"></param>
        public __转折判断执行 则(Action 执行代码)
        {
            // As with the synchronous 则, neither branch runs until 否则 is called.
            return new __转折判断执行(_可以执行 , 执行代码);

        }
    }


    /// <summary>
    /// 转折判断执行操作类
    /// </summary>
    public class 转折判断执行操作
    {
        private bool _可以执行;
        private Action _真执行代码;
        internal 转折判断执行操作(bool 可以执行,Action 真执行代码)
        {
            _可以执行 = 可以执行;
            _真执行代码 = 真执行代码;
        }

        /// <summary>
        /// 条件不满足时的执行方式。紧跟 如果 判定条件 则 执行方法 方法之后。
        /// </summary>
        /// <param name="假执行代码"></param>
        public void 否则(Action 假执行代码)
        {
            
            // Exactly one branch runs, each preceded by its debug event.
            if (_可以执行)
            {
                判断调试.产生真执行事件();
                _真执行代码();
            }
            else
            {
                 判断调试.产生假执行事件();
                假执行代码();
            }
        }

    }


    /// <summary>
    /// 转折判断执行操作类
    /// </summary>
    public class __转折判断执行
    {
        private Func<bool> _可以执行;
        private Action _真执行代码;
        internal __转折判断执行(Func<bool> 可以执行, Action 真执行代码)
        {
            _可以执行 = 可以执行;
            _真执行代码 = 真执行代码;
        }

        /// <summary>
        /// 条件不满足时的执行方式。紧跟 假如 判定条件 则 执行方法 方法之后。
        /// </summary>
        /// <param name="假执行代码"></param>
        public 倒数等待 否则(Action 假执行代码)
        {
            // Both the condition and the chosen branch run inside the deferred action; the caller
            // gets back the 倒数等待 that 异步.可等待执行 returns.
            return 异步.可等待执行(()=>
                {
                    if (_可以执行())
                    {
                        判断调试.产生真执行事件();
                        _真执行代码();
                    }
                    else
                    {
                        判断调试.产生假执行事件();
                        假执行代码();
                    }
                });
        }

    }

}
