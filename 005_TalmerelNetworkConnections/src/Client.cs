/*
 * Runs a TCP client that connects on a pool thread and reads the server's empty connect frame
 * within NORMAL_TIME_OUT. Only after that frame does it pass the socket to an internal Server
 * object, which does all later receiving, sending and closing. The Server's events are re-raised
 * with this client as sender. _locker guards _socket, _remote and the _connected and _closing
 * flags. A non-null _socket marks a connect in progress or a live connection, and only LinkClosed
 * or a failed ConnectCore clears it. _closed lets Disconnect wait for the close notification.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Talmerel.NetworkConnections
{
    /// <summary>
    /// 连接到Server的客户端, 与Server使用同一种帧协议.
    /// 连接成功并收到服务端的连接确认帧(MSG_CONNECT)后, Socket交给内部的Server对象管理:
    /// 接收, MD5校验, 应答, 出错重发, 等待确认的发送都由Server的同一份代码完成.
    /// </summary>
    public class Client : IDisposable
    {
        #region Fields

        /// <summary>
        /// One keep-alive setting, turned into bytes and applied to each socket once its connect
        /// completes.
        /// </summary>
        private static readonly TCP_KeepAlive KeepAliveSetting = new TCP_KeepAlive(true, DataConst.KEEPALIVE_TIMEOUT, DataConst.KEEPALIVE_INTERVAL);

        /// <summary>
        /// 管理已连接Socket的Server对象, 它从不侦听.
        /// </summary>
        private readonly Server _link = new Server();
        private readonly object _locker = new object();

        /// <summary>
        /// 已设置表示没有连接, 或连接已关闭且关闭事件已触发.
        /// </summary>
        private readonly ManualResetEventSlim _closed = new ManualResetEventSlim(true);

        /// <summary>
        /// 正在连接或已连接的Socket, 空闲时为null.
        /// </summary>
        private Socket _socket;
        private IPEndPoint _remote;
        private bool _connected;
        private bool _closing;
        private bool _isDisposed;

        #endregion

        #region Events

        /// <summary>
        /// 连接操作完成时发生, isSucceeded指示是否已连接并收到服务端的连接确认.
        /// </summary>
        public event ConnectEventHandler OnConnected;

        /// <summary>
        /// 本端断开连接后发生.
        /// </summary>
        public event SocketEventHandler OnClientClosed;

        /// <summary>
        /// 服务端关闭连接或连接中断后发生.
        /// </summary>
        public event SocketEventHandler OnServerClosed;

        /// <summary>
        /// Socket发生错误(包括发送错误)时发生, 带有错误代码.
        /// </summary>
        public event SocketErrorEventHandler OnSocketError;

        /// <summary>
        /// Socket发生未知错误时发生.
        /// </summary>
        public event SocketEventHandler OnUnknownSocketError;

        /// <summary>
        /// 收到数据时发生, 按接收顺序在同一个执行线程上触发.
        /// </summary>
        public event ReceiveEventHandler OnReceived;

        #endregion

        #region Constructors

        /// <summary>
        /// 初始化Client类型的新实例.
        /// </summary>
        public Client()
        {
            // Re-raised with this client, not the internal Server, as sender.
            _link.OnReceived += (sender, remote, local, type, data) =>
            {
                ReceiveEventHandler evt = OnReceived;
                if (evt != null)
                {
                    evt(this, remote, local, type, data);
                }
            };
            // Send errors and socket errors both surface as OnSocketError.
            _link.OnSocketError += LinkSocketError;
            _link.OnSendError += LinkSocketError;
            _link.OnUnknownSocketError += (sender, remote, local) =>
            {
                SocketEventHandler evt = OnUnknownSocketError;
                if (evt != null)
                {
                    evt(this, remote, local);
                }
            };
            // This notification is the only place that sets _connected back to false.
            _link.OnClientClosed += LinkClosed;
        }

        #endregion

        #region Methods

        /// <summary>
        /// 开始连接服务端; 结果由OnConnected事件通知. 已在连接或已连接时不做任何事.
        /// </summary>
        /// <param name="endPoint">服务端端点.</param>
        public void Connect(IPEndPoint endPoint)
        {
            Socket socket;
            lock (_locker)
            {
                // A non-null _socket means a connect is still running or a connection is live, so
                // a second Connect returns without any notice. After Dispose, nothing starts.
                if (_isDisposed == true || _socket != null)
                {
                    return;
                }

                socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                // Stored before the work is queued, so CancelConnect can close it and ConnectCore
                // can check that it is still the current socket.
                _socket = socket;
            }

            ThreadPool.QueueUserWorkItem(_ => ConnectCore(socket, endPoint));
        }

        /// <summary>
        /// 取消正在进行的连接操作; OnConnected随后以失败通知.
        /// </summary>
        public void CancelConnect()
        {
            lock (_locker)
            {
                // Only a socket that is not yet connected is closed. This makes the pending
                // connect or header Receive in ConnectCore fail, and ConnectCore then reports the
                // failure.
                if (_socket != null && _connected == false)
                {
                    _socket.Close();
                }
            }
        }

        /// <summary>
        /// 断开连接, 已收到的数据事件先执行完毕(最多等待NORMAL_TIME_OUT).
        /// </summary>
        public void Disconnect()
        {
            Disconnect(true);
        }

        /// <summary>
        /// 断开连接, 并等待OnClientClosed事件执行完毕.
        /// </summary>
        /// <param name="waitForEvents">为true则已收到的数据事件先执行完毕, 为false则立即关闭并丢弃它们.</param>
        public void Disconnect(bool waitForEvents)
        {
            IPEndPoint remote;
            lock (_locker)
            {
                // Only the first caller goes on to close and wait. A second Disconnect, or one
                // made with no connection, returns at once.
                if (_connected == false || _closing == true)
                {
                    return;
                }

                _closing = true;
                remote = _remote;
            }

            _link.CloseWaitMs = waitForEvents ? DataConst.NORMAL_TIME_OUT : 0;
            _link.CloseClient(remote);
            // Waits for LinkClosed to set _closed, but at most LONG_TIME_OUT, and returns either
            // way.
            _closed.Wait(DataConst.LONG_TIME_OUT);
        }

        /// <summary>
        /// 发送不带数据的帧, 在NORMAL_TIME_OUT内收到服务端确认则为true.
        /// </summary>
        /// <param name="type">发送的数据类型.</param>
        public bool Send(uint type)
        {
            return Send(type, null, 0, 0, DataConst.NORMAL_TIME_OUT);
        }

        /// <summary>
        /// 发送数据, 在超时之内收到服务端确认则为true.
        /// </summary>
        /// <param name="type">发送的数据类型.</param>
        /// <param name="data">发送的数据, 可为null.</param>
        /// <param name="millisecondsTimeout">等待服务端确认的超时, -1为无限等待.</param>
        public bool Send(uint type, byte[] data, int millisecondsTimeout)
        {
            // A null array sends a frame with offset and length 0.
            return Send(type, data, 0, (uint)(data == null ? 0 : data.Length), millisecondsTimeout);
        }

        /// <summary>
        /// 发送数据的一部分, 在超时之内收到服务端确认则为true; 偏移与长度超出数组时为false.
        /// </summary>
        /// <param name="type">发送的数据类型.</param>
        /// <param name="data">发送的数据, 可为null.</param>
        /// <param name="offset">偏移数据索引.</param>
        /// <param name="length">发送的字节数.</param>
        /// <param name="millisecondsTimeout">等待服务端确认的超时, -1为无限等待.</param>
        public bool Send(uint type, byte[] data, uint offset, uint length, int millisecondsTimeout)
        {
            IPEndPoint remote = ConnectedEndPoint();
            if (remote == null)
            {
                return false;
            }

            // The Server knows the connection by the endpoint's string, the same key passed to
            // AddConnection. It does the range check and the wait for the reply.
            return _link.Send(remote.ToString(), type, data, offset, length, millisecondsTimeout);
        }

        /// <summary>
        /// 发送而不等待服务端确认; data为null时offset与length应为0.
        /// </summary>
        /// <param name="type">发送的数据类型.</param>
        /// <param name="data">发送的数据, 可为null.</param>
        /// <param name="offset">偏移数据索引.</param>
        /// <param name="length">发送的字节数.</param>
        public bool SimpleSend(uint type, byte[] data, uint offset, uint length)
        {
            IPEndPoint remote = ConnectedEndPoint();
            if (remote == null)
            {
                return false;
            }

            byte[] part = null;
            if (data != null)
            {
                // Widening to ulong keeps the sum from wrapping. In uint, offset 0xFFFFFFFF with
                // length 2 would wrap to 1 and pass the check.
                if (offset + (ulong)length > (ulong)data.Length)
                {
                    return false;
                }

                // Only the requested range is copied, because the Server's SimpleSend takes no
                // offset or length.
                part = new byte[length];
                Array.Copy(data, offset, part, 0, length);
            }

            return _link.SimpleSend(remote, type, part);
        }

        /// <summary>
        /// 连接, 等待连接确认帧, 然后把Socket交给_link并通知结果.
        /// </summary>
        private void ConnectCore(Socket socket, IPEndPoint endPoint)
        {
            // One deadline covers both the TCP connect and the read of the connect frame.
            DateTime deadline = DateTime.Now.AddMilliseconds(DataConst.NORMAL_TIME_OUT);
            bool succeeded = false;
            IPEndPoint remote = null;
            IPEndPoint local = null;
            try
            {
                socket.ReceiveBufferSize = DataConst.RECEIVE_BUFFER_SIZE;
                socket.SendBufferSize = DataConst.SEND_BUFFER_SIZE;

                IAsyncResult result = socket.BeginConnect(endPoint, null, null);
                // On timeout, WaitOne is false and succeeded stays false. The socket is then
                // closed below, which ends the pending connect.
                if (result.AsyncWaitHandle.WaitOne(RemainingMs(deadline)) == true)
                {
                    socket.EndConnect(result);
                    socket.IOControl(IOControlCode.KeepAliveValues, KeepAliveSetting.ToBytes(), null);
                    remote = socket.RemoteEndPoint as IPEndPoint;
                    local = socket.LocalEndPoint as IPEndPoint;

                    // 连接确认帧不带MD5, 先于任何校验检查它.
                    byte[] head = new byte[DataConst.SIZE_OF_FRAMEHEADER];
                    int read = 0;
                    // count starts at 1 so the loop runs. A 0 from Receive means the server
                    // closed, and the loop stops short of a full header.
                    int count = 1;
                    while (read < head.Length && count > 0)
                    {
                        // Each Receive gets only the time that is left. A receive timeout throws
                        // and ends in the catch as a failure.
                        socket.ReceiveTimeout = RemainingMs(deadline);
                        count = socket.Receive(head, read, head.Length - read, SocketFlags.None);
                        read += count;
                    }
                    // Set back to no timeout before the Server takes over the socket.
                    socket.ReceiveTimeout = 0;

                    FrameHeader frameHeader = new FrameHeader(head);
                    // Succeeds only for a complete header with the application flag, type
                    // MSG_CONNECT and no payload.
                    succeeded = read == head.Length &&
                        frameHeader.ApplicationFlag == DataConst.APP_FLAG &&
                        frameHeader.Type == DefinedMessages.MSG_CONNECT &&
                        frameHeader.DataLength == 0;
                }
            }
            catch
            {
                succeeded = false;
            }

            lock (_locker)
            {
                // Checked again under the lock. A Dispose, a CancelConnect that closed the socket,
                // or a socket that is no longer current turns even a good handshake into a
                // failure.
                if (succeeded == true && _isDisposed == false && _socket == socket && socket.Connected == true)
                {
                    _remote = remote;
                    _connected = true;
                    _closing = false;
                    // Reset so that a later Disconnect blocks until LinkClosed sets it again.
                    _closed.Reset();
                    // Handed over inside the lock, so no Send can see _connected true before the
                    // Server has the connection.
                    _link.AddConnection(socket, remote.ToString(), false);
                }
                else
                {
                    succeeded = false;
                    // The slot is freed only if it still belongs to this attempt.
                    if (_socket == socket)
                    {
                        _socket = null;
                    }
                }
            }

            if (succeeded == false)
            {
                try
                {
                    try
                    {
                        // Shutdown on a socket that never connected or was already closed may
                        // throw. That error is ignored, and Close still runs.
                        socket.Shutdown(SocketShutdown.Both);
                    }
                    catch
                    {
                    }
                }
                finally
                {
                    socket.Close(DataConst.CLOSE_TIME_OUT);
                }
            }

            ConnectEventHandler evt = OnConnected;
            if (evt != null)
            {
                try
                {
                    // Falls back to the requested endpoint when the connect failed before
                    // RemoteEndPoint was read. Subscriber exceptions are swallowed here on the
                    // pool thread.
                    evt(this, remote ?? endPoint, local, succeeded);
                }
                catch { }
            }
        }

        private static int RemainingMs(DateTime deadline)
        {
            // Never below 1, since a ReceiveTimeout of 0 means no timeout. A deadline already
            // passed still gives 1 ms, and 250.7 ms left gives 250.
            return Math.Max(1, (int)(deadline - DateTime.Now).TotalMilliseconds);
        }

        /// <summary>
        /// 已连接时返回服务端端点, 否则为null.
        /// </summary>
        private IPEndPoint ConnectedEndPoint()
        {
            lock (_locker)
            {
                return _connected == true ? _remote : null;
            }
        }

        /// <summary>
        /// _link报告连接已关闭: 由本端Disconnect引起则为OnClientClosed, 否则为OnServerClosed.
        /// </summary>
        private void LinkClosed(object sender, IPEndPoint remote, IPEndPoint local)
        {
            bool byClient;
            lock (_locker)
            {
                // _closing is true only when Disconnect started this close. Any other close is
                // reported as a server close.
                byClient = _closing;
                _socket = null;
                _connected = false;
                _closing = false;
            }

            SocketEventHandler evt = byClient ? OnClientClosed : OnServerClosed;
            if (evt != null)
            {
                evt(this, remote, local);
            }

            // Set after the handler returns, so Disconnect waits for the handler to finish unless
            // its own wait times out.
            _closed.Set();
        }

        private void LinkSocketError(object sender, IPEndPoint remote, IPEndPoint local, SocketError error)
        {
            SocketErrorEventHandler evt = OnSocketError;
            if (evt != null)
            {
                evt(this, remote, local, error);
            }
        }

        /// <summary>
        /// 取消连接, 立即断开, 并释放内部的Server对象及其线程.
        /// </summary>
        public void Dispose()
        {
            lock (_locker)
            {
                if (_isDisposed == true)
                {
                    return;
                }
            }

            CancelConnect();
            // Closes without waiting for queued receive events. If only a connect was pending,
            // this returns at once.
            Disconnect(false);

            lock (_locker)
            {
                // Set after Disconnect, which would still have run anyway. A ConnectCore that
                // finishes later sees the flag and reports failure.
                _isDisposed = true;
            }

            _link.Dispose();
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
