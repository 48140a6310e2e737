/*
 * Extension methods that give MessageCollection a second set of names: each forwards its arguments
 * unchanged to one existing method and returns whatever that returns, so all state, blocking and
 * call order are those of MessageCollection itself.
 */
using Common;

namespace SharpChinese.Common
{
	public static class MessageCollectionExt
	{
		public static void 添加数据(this MessageCollection 消息管理器, uint 类型, byte[] 数据)
		{
			消息管理器.AddData(类型, 数据);
		}

		public static void 开始监控消息(this MessageCollection 消息管理器, uint 类型)
		{
			消息管理器.BeginDoMessage(类型);
		}

		public static void 清空(this MessageCollection 消息管理器)
		{
			消息管理器.Clear();
		}

		public static byte[] 获取数据(this MessageCollection 消息管理器, uint 类型)
		{
			return 消息管理器.GetData(类型);
		}

		public static bool 获取消息完成状态(this MessageCollection 消息管理器, uint 类型)
		{
			return 消息管理器.IsMessageDone(类型);
		}

		public static void 消息完成(this MessageCollection 消息管理器, uint 类型)
		{
			消息管理器.MessageDone(类型);
		}

		public static void 设置数据(this MessageCollection 消息管理器, uint 类型, byte[] 数据)
		{
			消息管理器.SetData(类型, 数据);
		}

		public static bool 等待消息完成(this MessageCollection 消息管理器, uint 类型)
		{
			return 消息管理器.WaitFor(类型);
		}

		/// <summary>
		/// The timeout is handed straight to the two-argument WaitFor overload, with no unit or
		/// range checked here.
		/// </summary>
		public static bool 在一定时间内等待消息完成(this MessageCollection 消息管理器, uint 类型, int 超时时间)
		{
			return 消息管理器.WaitFor(类型, 超时时间);
		}
	}
}
