namespace Talmerel.NetworkConnections
{
	public static class DataConst
	{
        public const string APP_FLAG = "CX180";     //Application identification string
        public const int SIZE_OF_FRAMEHEADER = 32;  //Protocol header size
        /// <summary>
        /// Header plus largest packet is 32 + 65503 = 65535, the largest value a 16-bit length can
        /// hold.
        /// </summary>
        public const int MAX_SIZE_OF_PACKET = 65503;//Max packet size transfered by protocol
        /// <summary>
        /// Twice the send buffer, 2 * 65536.
        /// </summary>
        public const int RECEIVE_BUFFER_SIZE = 131072;
        public const int SEND_BUFFER_SIZE = 65536;

		/// <summary>
		/// Milliseconds; 10000 / 1000 allows ten keepalive intervals before timing out.
		/// </summary>
		public const int KEEPALIVE_TIMEOUT = 10 * 1000;
		public const int KEEPALIVE_INTERVAL = 1 * 1000;

        public const ushort DB_PORT = 18000;    //Database connection require port
        public const ushort PG_PORT = 19000;    //Playback connection require port
        public const ushort MS_PORT = 20000;    //Message connection require port
        public const ushort TP_PORT = 20001;    //Plugin communication only port
        public const ushort OD_PORT = 21000;    //Video Relay connection require port
        public const ushort UPGRADE_PORT = 9999;//PC Upgrade only port

        /// <summary>
        /// All timeouts here are in milliseconds.
        /// </summary>
        public const int SHORT_TIME_OUT = 5 * 1000;
        public const int NORMAL_TIME_OUT = 8 * 1000;
        public const int LONG_TIME_OUT = 10 * 1000;
        public const int CLOSE_TIME_OUT = 500;
	}
}
