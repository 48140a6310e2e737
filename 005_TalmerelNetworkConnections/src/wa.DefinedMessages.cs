/*
 * Defines three unsigned 32-bit message codes numbered upward from zero.
 */
namespace Talmerel.NetworkConnections
{
	public static class DefinedMessages
	{
		public const uint MSG_DATA_CORRECT = 0x00000000;
		public const uint MSG_DATA_ERROR = 0x00000001;
		public const uint MSG_CONNECT = 0x00000002;
	}
}
