/*
 * Extension form of Utility.Bytes2Obj on byte arrays, cast to the requested type.
 */
using Common;

namespace SharpChinese.System
{
	public static class ByteArrayExt
	{
		public static T 转换为<T>(this byte[] 字节数组数据)
		{
			return (T)global::Common.Utility.Bytes2Obj(字节数组数据, typeof(T));
		}
	}
}
