/*
 * Exposes the Talmerel Server through extension methods. 开始监听 and 停止监听 control listening on a
 * port, and the 当…后执行 methods add handlers to Server events with +=. The rest forward sends,
 * connection checks and closes to the server. Every per-client call names its client by
 * IPEndPoint.
 */
using System;
using System.Net;
using Talmerel.NetworkConnections;

namespace SharpChinese.Talmerel.NetworkConnections
{
    public static class ServerExt
    {
        /// <summary>
        /// 开始监听某个端口
        /// </summary>
        public static Boolean 开始监听(this Server 服务器,UInt16 端口号)
        {
            // Returns StartListening's Boolean unchanged; the port is a UInt16, so it ranges from
            // 0 to 65535.
            return 服务器.StartListening(端口号);
        }
        /// <summary>
        /// 关闭正在监听的端口
        /// </summary>
        public static void 停止监听(this Server 服务器)
        {
            服务器.StopListening();
        }
        /// <summary>
        /// 设置每当有客户端断开时执行的函数
        /// </summary>
        public static void 当客户端断开后执行(this Server 服务器, global::Talmerel.NetworkConnections.SocketEventHandler 语句)
        {
            // Handlers accumulate: each call adds one more subscriber, and none is removed here.
            服务器.OnClientClosed += 语句;
        }
        public static void 当有新客户端连接后执行(this Server 服务器, global::Talmerel.NetworkConnections.SocketEventHandler 语句)
        {
            服务器.OnClientConnected += 语句;
        }
        public static void 当收到数据后执行(this Server 服务器, global::Talmerel.NetworkConnections.ReceiveEventHandler 语句)
        {
            服务器.OnReceived += 语句;
        }
        public static void 当服务器意外关闭后执行(this Server 服务器, global::Talmerel.NetworkConnections.SocketEventHandler 语句)
        {
            服务器.OnServerClosed += 语句;
        }
        public static void 当遇到Socket错误后执行(this Server 服务器, global::Talmerel.NetworkConnections.SocketErrorEventHandler 语句)
        {
            服务器.OnSocketError += 语句;
        }
        public static void 当遇到未知错误后执行(this Server 服务器, global::Talmerel.NetworkConnections.SocketEventHandler 语句)
        {
            服务器.OnUnknownSocketError += 语句;
        }
        /// <summary>
        /// The four 发送数据 overloads differ only in whether a byte array and an Int32 timeout are
        /// passed, and each returns Send's result as is.
        /// </summary>
        public static Boolean 发送数据(this Server 服务器, IPEndPoint 远程地址, UInt32 数据类型)
        {
            return 服务器.Send(远程地址,数据类型);
        }
        public static Boolean 发送数据(this Server 服务器, IPEndPoint 远程地址, UInt32 数据类型, Int32 超时时间)
        {
            return 服务器.Send(远程地址, 数据类型, 超时时间);
        }
        public static Boolean 发送数据(this Server 服务器, IPEndPoint 远程地址, UInt32 数据类型, Byte[] 数据)
        {
            return 服务器.Send(远程地址, 数据类型, 数据);
        }
        public static Boolean 发送数据(this Server 服务器, IPEndPoint 远程地址, UInt32 数据类型, Byte[] 数据, Int32 超时时间)
        {
            return 服务器.Send(远程地址, 数据类型, 数据, 超时时间);
        }
        /// <summary>
        /// Unlike the client's 快速发送数据, the array goes to SimpleSend directly, with no null check or
        /// offset and length.
        /// </summary>
        public static Boolean 快速发送数据(this Server 服务器, IPEndPoint 远程地址, UInt32 数据类型, Byte[] 数据)
        {
            return 服务器.SimpleSend(远程地址, 数据类型, 数据);
        }
        /// <summary>
        /// Lets a caller test an endpoint with IsClientConnected before sending to it or closing
        /// it.
        /// </summary>
        public static Boolean 包含客户端(this Server 服务器, IPEndPoint 远程地址)
        {
            return 服务器.IsClientConnected(远程地址);
        }
        public static void 关闭客户端(this Server 服务器, IPEndPoint 远程地址)
        {
            服务器.CloseClient(远程地址);
        }
    }
}
