/*
 * Wraps DelayEvent<object> so callers can raise, start, stop and subscribe without supplying its
 * object arguments.
 */
using Common.Patterns;
using System;

namespace SharpChinese.Common.Patterns
{
	public static class DelayEventExt
	{
		public static void 触发(this DelayEvent<object> 延迟事件)
		{
			延迟事件.Raise(null);
		}

		public static void 开始监视(this DelayEvent<object> 延迟事件)
		{
			延迟事件.Start();
		}

		public static void 停止监视(this DelayEvent<object> 延迟事件)
		{
			延迟事件.Stop();
		}

		public static void 当延迟事件触发后执行(this DelayEvent<object> 延迟事件, Action 语句)
		{
			// The lambda discards both handler arguments, so the action sees neither sender nor
			// payload.
			延迟事件.OnEvent += new DelayEventHandler<object>((object 对象, object 参数) => 语句());
		}
	}
}
