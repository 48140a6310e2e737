/*
 * Extension form of Utility.Obj2Bytes that can be called on any object.
 */
using Common;

namespace SharpChinese.System
{
	public static class ObjectExt
	{
		public static byte[] 转换为字节数组(this object 数据)
		{
			return global::Common.Utility.Obj2Bytes(数据);
		}
	}
}
