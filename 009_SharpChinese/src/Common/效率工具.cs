/*
 * Static helpers that forward logging and byte conversions to Common.Utility, adding only a typed
 * cast on results.
 */
using Common;
using System.Text;

namespace SharpChinese.Common
{
	public static class 效率工具
	{
		public static void 写入日志(string 文本)
		{
			global::Common.Utility.WriteLog(文本);
		}

		public static string 字节数组数据转换为字符串(byte[] 字节数组数据, Encoding 编码方式)
		{
			return global::Common.Utility.Bytes2String(字节数组数据, 编码方式);
		}

		public static T 字节数组数据转换为<T>(byte[] 字节数组数据)
		{
			// If Bytes2Obj returns an object of another type, this cast throws
			// InvalidCastException.
			return (T)global::Common.Utility.Bytes2Obj(字节数组数据, typeof(T));
		}

		public static byte[] 结构转换为字节数组数据(object 数据)
		{
			return global::Common.Utility.Obj2Bytes(数据);
		}
	}
}
