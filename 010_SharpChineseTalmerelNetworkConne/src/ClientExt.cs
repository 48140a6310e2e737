/*
 * Adds extension methods on the Talmerel Client. Connecting, cancelling, disconnecting and sending
 * each forward to the matching Client call and return its result. The 当…后执行 methods attach
 * handlers to Client events. 快速发送数据 is the only method with logic of its own: it turns a byte
 * array into an offset and length.
 */
using System;
using System.Net;
using Talmerel.NetworkConnections;

namespace SharpChinese.Talmerel.NetworkConnections
{
    public static class ClientExt
    {
        /// <summary>
        /// 取消连接
        /// </summary>
        public static void 取消连接(this Client 客户端)
        {
            客户端.CancelConnect();
        }
        /// <summary>
        /// 开始连接
        /// </summary>
        public static void 连接(this Client 客户端, IPEndPoint endPoint)
        {
            客户端.Connect(endPoint);
        }
        /// <summary>
        /// 断开连接
        /// </summary>
        public static void 断开连接(this Client 客户端)
        {
            客户端.Disconnect();
        }
        public static void 强制断开连接(this Client 客户端)
        {
            // Calls the same Disconnect as 断开连接 but passes false explicitly instead of using the
            // parameterless overload.
            客户端.Disconnect(false);
        }
        /// <summary>
        /// 发送数据
        /// </summary>
        public static bool 发送数据(this Client 客户端,UInt32 数据类型)
        {
            return 客户端.Send(数据类型);
        }
        /// <summary>
        /// Sends the whole array with an Int32 timeout, while the next overload takes an explicit
        /// UInt32 offset and length.
        /// </summary>
        public static bool 发送数据(this Client 客户端, UInt32 数据类型, Byte[] 数据, Int32 超时时间)
        {
            return 客户端.Send(数据类型,数据,超时时间);
        }
        public static bool 发送数据(this Client 客户端, UInt32 数据类型, Byte[] 数据, UInt32 数据偏移量, UInt32 数据长度, Int32 超时时间)
        {
            return 客户端.Send(数据类型, 数据, 数据偏移量, 数据长度, 超时时间);
        }
        public static bool 快速发送数据(this Client 客户端, UInt32 数据类型, Byte[] 数据)
        {
            // A null array is sent with offset 0 and length 0, so Length is never read on null.
            // Otherwise the whole array goes: 12 bytes gives offset 0, length 12.
            if (数据 == null)
            {
                return 客户端.SimpleSend(数据类型, 数据, 0, 0);
            }
            else
            {
                return 客户端.SimpleSend(数据类型, 数据, 0, (UInt32)(数据.Length));
            }
        }

        /// <summary>
        /// 每次连接到服务端成功后执行一个语句
        /// </summary>
        public static void 当客户端连接后执行(this Client 客户端, ConnectEventHandler 语句)
        {
            // Uses += so each call adds another handler. Registering the same delegate twice makes
            // it run twice per connection, and nothing here removes it.
            客户端.OnConnected += 语句;
        }
        /// <summary>
        /// 每次断开连接后执行一个语句
        /// </summary>
        public static void 当客户端关闭后执行(this Client 客户端, SocketEventHandler 语句)
        {
            客户端.OnClientClosed += 语句;
        }
        public static void 当服务器关闭后执行(this Client 客户端, SocketEventHandler 语句)
        {
            客户端.OnServerClosed += 语句;
        }
        public static void 当出现Socket错误后执行(this Client 客户端, SocketErrorEventHandler 语句)
        {
            客户端.OnSocketError += 语句;
        }
        public static void 当出现未知Socket错误后执行(this Client 客户端, global::Talmerel.NetworkConnections.SocketEventHandler 语句)
        {
            客户端.OnUnknownSocketError += 语句;
        }
        public static void 当客户端接收到数据后执行(this Client 客户端, ReceiveEventHandler 语句)
        {
            客户端.OnReceived += 语句;
        }
    }
}
