/*
 * Wraps try/catch/finally in a fluent API. 异常.对以下语句进行异常检测 stores an action in 异常检测操作. 发现异常则捕获 and
 * 发现异常则 run it at once with a catch, while the 发现异常则先 forms return 异常检测结束操作, which runs nothing
 * until 当检测结束时再 adds a finally step. The __ types put the same try logic into an action for
 * 异步.可等待执行 and return 倒数等待. 异常调试 events report success or failure of each run.
 */
using System;
using System.CodeDom.Compiler;

namespace SharpChinese
{
    /// <summary>
    /// 异常检测调试类。
    /// </summary>
    public static class 异常调试
    {
        /// <summary>
        /// Static events shared by all checks: 无异常执行 after code that did not throw, 异常执行 before the
        /// handler runs.
        /// </summary>
        public static event EventHandler 无异常执行;
        public static event EventHandler 异常执行;

        internal static void 产生无异常执行事件()
        {
            if (无异常执行 != null)
            {
                无异常执行(null, EventArgs.Empty);
            }
        }

        internal static void 产生异常执行事件()
        {
            if (异常执行 != null)
            {
                异常执行(null, EventArgs.Empty);
            }
        }
    }
}



namespace SharpChinese
{
    /// <summary>
    /// 异常检测操作类
    /// </summary>
    public static class 异常
    {
        /// <summary>
        /// 直接执行代码,忽略执行过程中所发生的异常
        /// </summary>
        /// <param name="执行代码"></param>
        public static void 忽略异常执行(Action 执行代码)
        {
            try
            {
                // Every exception is swallowed and no debug event is raised; the method returns
                // normally either way.
                执行代码();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 指定要异常检测的代码
        /// </summary>
        /// <param name="执行代码"></param>
        public static 异常检测操作 对以下语句进行异常检测(Action 执行代码)
        {
            // Only stores the action; nothing runs until a 发现异常则 method or 当检测结束时再 is called.
            return new 异常检测操作(执行代码);
        }

    }


    /// <summary>
    /// 异常检测操作类
    /// </summary>
    public class 异常检测操作
    {
        private Action _检测代码;
        internal 异常检测操作(Action 执行代码)
        {
            _检测代码 = 执行代码;
        }

        /// <summary>
        /// 执行代码时如果发生异常，则进行异常处理。执行异常捕获后面的操作。
        /// </summary>
        /// <param name="异常处理代码"></param>
        public 异常检测结束操作 发现异常则先捕获(Action<Exception> 异常处理代码)
        {
            // Defers execution: the code runs only when 当检测结束时再 is called on the returned object.
            return new 异常检测结束操作(_检测代码, 异常处理代码);
        }

        /// <summary>
        /// 执行代码时如果发生异常，则进行异常处理。执行异常捕获后面的操作。
        /// </summary>
        /// <param name="异常处理代码"></param>
        public 异常检测结束操作 发现异常则先(Action 异常处理代码)
        {
            return new 异常检测结束操作(_检测代码, 异常处理代码);
        }

        /// <summary>
        /// 执行代码时如果发生异常，则进行异常处理。执行完成。
        /// </summary>
        /// <param name="异常处理代码"></param>
        public void 发现异常则捕获(Action<Exception> 异常处理代码)
        {
            try
            {
                _检测代码();
                // The success event is raised inside the try, so an exception thrown by one of its
                // handlers also lands in the catch and triggers the failure path.
                异常调试.产生无异常执行事件();
            }
            catch (Exception ex)
            {
                异常调试.产生异常执行事件();
                // Exceptions thrown by the handler itself are not caught here and reach the
                // caller.
                异常处理代码(ex);
            }
        }

        /// <summary>
        /// 执行代码时如果发生异常，则进行异常处理。执行完成。
        /// </summary>
        /// <param name="异常处理代码"></param>
        public void 发现异常则(Action 异常处理代码)
        {
            try
            {
                // Same flow as 发现异常则捕获, but the handler receives no exception object.
                _检测代码();
                异常调试.产生无异常执行事件();
            }
            catch
            {
                异常调试.产生异常执行事件();
                异常处理代码();
            }
        }
    }


    /// <summary>
    /// 非阻塞异常检测操作类
    /// </summary>
    public static class __异常
    {
        /// <summary>
        /// 指定要异常检测的代码
        /// </summary>
        /// <param name="执行代码"></param>
        public static __异常检测操作 对以下语句进行异常检测(Action 执行代码)
        {
            return new __异常检测操作(执行代码);
        }
    }


    /// <summary>
    /// 非阻塞异常检测操作类
    /// </summary>
    public class __异常检测操作
    {
        private Action _检测代码;
        internal __异常检测操作(Action 执行代码)
        {
            _检测代码 = 执行代码;
        }

        /// <summary>
        /// 执行代码时如果发生异常，则进行异常处理。执行异常捕获后面的操作。
        /// </summary>
        /// <param name="异常处理代码"></param>
        public __异常检测结束操作 发现异常则先捕获(Action<Exception> 异常处理代码)
        {
            return new __异常检测结束操作(_检测代码, 异常处理代码);
        }

        /// <summary>
        /// 执行代码时如果发生异常，则进行异常处理。执行异常捕获后面的操作。
        /// </summary>
        /// <param name="异常处理代码"></param>
        public __异常检测结束操作 发现异常则先(Action 异常处理代码)
        {
            return new __异常检测结束操作(_检测代码, 异常处理代码);
        }

        /// <summary>
        /// 执行代码时如果发生异常，则进行异常处理。执行完成。
        /// </summary>
        /// <param name="异常处理代码"></param>
        public 倒数等待 发现异常则捕获(Action<Exception> 异常处理代码)
        {
            // The whole try/catch runs inside the deferred action, so exceptions from 检测代码 never
            // reach the caller of this method.
            return 异步.可等待执行(() =>
            {
                try
                {
                    _检测代码();
                    异常调试.产生无异常执行事件();
                }
                catch (Exception ex)
                {
                    异常调试.产生异常执行事件();
                    异常处理代码(ex);
                }
            });

        }

        /// <summary>
        /// 执行代码时如果发生异常，则进行异常处理。执行完成。
        /// </summary>
        /// <param name="异常处理代码"></param>
        public 倒数等待 发现异常则(Action 异常处理代码)
        {
            return 异步.可等待执行(() =>
            {
                try
                {
                    _检测代码();
                    异常调试.产生无异常执行事件();
                }
                catch
                {
                    异常调试.产生异常执行事件();
                    异常处理代码();
                }
            });

        }
    }



    /// <summary>
    /// 异常检测结束操作类
    /// </summary>
    public class 异常检测结束操作
    {
        private Action _检测代码;
        private Action<Exception> _异常处理代码;
        internal 异常检测结束操作(Action 执行代码, Action<Exception> 异常处理代码)
        {
            _检测代码 = 执行代码;
            _异常处理代码 = 异常处理代码;
        }

        internal 异常检测结束操作(Action 执行代码, Action 异常处理代码)
        {
            _检测代码 = 执行代码;
            // Adapts a parameterless handler to Action<Exception>, so 当检测结束时再 has one call path;
            // the exception object is discarded.
            _异常处理代码 = (ex) =>
            {
                异常处理代码();
            };
        }

        /// <summary>
        /// 检测完成时再进行的操作
        /// </summary>
        public void 当检测结束时再(Action 结束处理代码)
        {
            try
            {
                _检测代码();
                异常调试.产生无异常执行事件();
            }
            catch (Exception ex)
            {
                异常调试.产生异常执行事件();
                _异常处理代码(ex);
            }
            finally
            {
                // Runs after success, after the handler, and also when the handler itself throws.
                结束处理代码();
            }
        }
    }


    /// <summary>
    /// 非阻塞异常检测结束操作类
    /// </summary>
    public class __异常检测结束操作
    {
        private Action _检测代码;
        private Action<Exception> _异常处理代码;
        internal __异常检测结束操作(Action 执行代码, Action<Exception> 异常处理代码)
        {
            _检测代码 = 执行代码;
            _异常处理代码 = 异常处理代码;
        }

        internal __异常检测结束操作(Action 执行代码, Action 异常处理代码)
        {
            _检测代码 = 执行代码;
            _异常处理代码 = (ex) =>
            {
                异常处理代码();
            };
        }


        /// <summary>
        /// 检测完成时再进行的操作
        /// </summary>
        public 倒数等待 当检测结束时再(Action 结束处理代码)
        {
            // The try/catch/finally runs as one deferred action, so 结束处理代码 follows the handler on
            // the same run.
            return 异步.可等待执行(() =>
            {
                try
                {
                    _检测代码();
                    异常调试.产生无异常执行事件();
                }
                catch (Exception ex)
                {
                    异常调试.产生异常执行事件();
                    _异常处理代码(ex);
                }
                finally
                {
                    结束处理代码();
                }
            });

        }
    }

}
