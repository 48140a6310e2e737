/*
 * Runs a TCP server that accepts clients and reads each one's traffic as frames: a fixed-size
 * header, followed by a payload when the header gives one. Each frame's MD5 is checked and
 * answered with a correct or error reply, and verified frames go to a per-client EventExecuter
 * that raises OnReceived. Send builds a frame and waits on that client's SendState until a
 * matching correct reply arrives; a matching error reply makes the receive side resend the frame.
 * Clients are keyed by socket handle across several dictionaries, with _socketHandles mapping the
 * remote endpoint text to that handle. StartListening or StartListeningV6 must succeed before any
 * client connects.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Net;

namespace Talmerel.NetworkConnections
{
    public class Server : IDisposable
    {
        /// <summary>
        /// Built once and shared by every accepted socket; AcceptCallback hands its byte form to
        /// IOControl for KeepAliveValues, and a socket that rejects it is dropped.
        /// </summary>
        private readonly static TCP_KeepAlive KeepAliveSetting = new TCP_KeepAlive(true, DataConst.KEEPALIVE_TIMEOUT, DataConst.KEEPALIVE_INTERVAL);

        // 事件类
            /// <summary>
            /// 发送状态, 用于保存状态与提供锁同步机制.
            /// 该类型专门用于在服务器端对指定客户端的消息回复.
            /// </summary>
            private class SendState
            {
                /// <summary>
                /// 上次已发送的数据.
                /// </summary>
                public byte[] LastSentBytes;

                /// <summary>
                /// 字段指示发送是否成功, 这依赖于是否已经收到远程主机的确认应答.
                /// </summary>
                public volatile bool SendSucceeded=false;

                /// <summary>
                /// 读写类型专属的发送操作访问锁.
                /// </summary>
                public readonly Object SendLocker=new object();

                /// <summary>
                /// 信标, 用来指示发送操作是否完成, 已设置则表示完成.
                /// </summary>
                public readonly ManualResetEventSlim SendDone=new ManualResetEventSlim(false);
            }

            /// <summary>
            /// Carries a socket and its SocketException through an EventExecuter, which takes one
            /// object per item; used for socket, send and accept errors.
            /// </summary>
            private class SocketExceptionData
            {
                public Socket Handle;
                public SocketException Exp;
            }

            /// <summary>
            /// Like SocketExceptionData but with any Exception; Enabled carries the isClient flag,
            /// which tells RaiseUnknownSocketErrorEventCore to check Connected and read the remote
            /// endpoint.
            /// </summary>
            private class SocketBoolData
            {
                public Socket Handle;
                public Exception Exp;
                public bool Enabled;
            }

        // 事件
            /// <summary>
            /// 当Server对象接收到用户的连接时发生.
            /// </summary>
            public event SocketEventHandler OnClientConnected
            {
                // Lock-free subscription: read the current delegate, build the combined one, and
                // publish it with CompareExchange only if the field still holds what was read; if
                // another thread changed it first, retry from the value that thread left. Raisers
                // copy the field to a local before invoking, so each call sees one complete list.
                add
                {
                    SocketEventHandler origEvt = _onClientConnectedEvent;
                    SocketEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        SocketEventHandler newEvt = (SocketEventHandler)Delegate.Combine(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onClientConnectedEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
                // Same retry loop with Delegate.Remove; removing a handler that was never added
                // leaves the list unchanged, and removing the last one leaves null, which every
                // raiser tests for.
                remove
                {
                    SocketEventHandler origEvt = _onClientConnectedEvent;
                    SocketEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        SocketEventHandler newEvt = (SocketEventHandler)Delegate.Remove(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onClientConnectedEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
            }
        
            /// <summary>
            /// 当Server对象监听关闭时发生.
            /// </summary>
            public event SocketEventHandler OnServerClosed
            {
                // Raised from RaiseServerClosedEventCore when re-arming the accept finds the
                // listener disposed; same compare-exchange loop as OnClientConnected.
                add
                {
                    SocketEventHandler origEvt = _onServerClosedEvent;
                    SocketEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        SocketEventHandler newEvt = (SocketEventHandler)Delegate.Combine(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onServerClosedEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
                remove
                {
                    SocketEventHandler origEvt = _onServerClosedEvent;
                    SocketEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        SocketEventHandler newEvt = (SocketEventHandler)Delegate.Remove(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onServerClosedEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
            }

            /// <summary>
            /// 当Server检查到有已关闭的客户端时发生.
            /// </summary>
            public event SocketEventHandler OnCheckClientClosed
            {
                // Raised only by CheckConnection and GetClientEndPointCount, just before the
                // close, for sockets found with Connected false while CanCheckConnection is on.
                add
                {
                    SocketEventHandler origEvt = _onCheckClientClosedEvent;
                    SocketEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        SocketEventHandler newEvt = (SocketEventHandler)Delegate.Combine(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onCheckClientClosedEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
                remove
                {
                    SocketEventHandler origEvt = _onCheckClientClosedEvent;
                    SocketEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        SocketEventHandler newEvt = (SocketEventHandler)Delegate.Remove(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onCheckClientClosedEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
            }

            /// <summary>
            /// 当Server对象接收到有客户端连接关闭时发生.
            /// </summary>
            public event SocketEventHandler OnClientClosed
            {
                // Raised last in RaiseClientClosedEventCore, after the client's state is removed
                // and its socket closed; the endpoints passed were read before closing.
                add
                {
                    SocketEventHandler origEvt = _onClientClosedEvent;
                    SocketEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        SocketEventHandler newEvt = (SocketEventHandler)Delegate.Combine(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onClientClosedEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
                remove
                {
                    SocketEventHandler origEvt = _onClientClosedEvent;
                    SocketEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        SocketEventHandler newEvt = (SocketEventHandler)Delegate.Remove(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onClientClosedEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
            }

            /// <summary>
            /// 当Server对象的Socket发生未知错误时发生.
            /// </summary>
            public event SocketEventHandler OnUnknownSocketError
            {
                // Backed by _onSocketErrorEvent, not _onSocketErrorCodeEvent; raised by
                // RaiseUnknownSocketErrorEventCore together with OnSocketExceptionError.
                add
                {
                    SocketEventHandler origEvt = _onSocketErrorEvent;
                    SocketEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        SocketEventHandler newEvt = (SocketEventHandler)Delegate.Combine(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onSocketErrorEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
                remove
                {
                    SocketEventHandler origEvt = _onSocketErrorEvent;
                    SocketEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        SocketEventHandler newEvt = (SocketEventHandler)Delegate.Remove(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onSocketErrorEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
            }

            /// <summary>
            /// 当Server对象的Socket发生错误时, 带有附加异常说明的事件.
            /// </summary>
            public event SocketExceptionEventHandler OnSocketExceptionError
            {
                // Raised from the same data as OnUnknownSocketError, with the exception added.
                add
                {
                    SocketExceptionEventHandler origEvt = _onSocketExceptionErrorEvent;
                    SocketExceptionEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        SocketExceptionEventHandler newEvt = (SocketExceptionEventHandler)Delegate.Combine(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onSocketExceptionErrorEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
                remove
                {
                    SocketExceptionEventHandler origEvt = _onSocketExceptionErrorEvent;
                    SocketExceptionEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        SocketExceptionEventHandler newEvt = (SocketExceptionEventHandler)Delegate.Remove(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onSocketExceptionErrorEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
            }

            /// <summary>
            /// 当Server对象的Socket发生错误时发生, 带有错误代码.
            /// </summary>
            public event SocketErrorEventHandler OnSocketError
            {
                // Backed by _onSocketErrorCodeEvent; raised for receive-side socket errors while
                // the client still reports Connected, and the client is closed right after.
                add
                {
                    SocketErrorEventHandler origEvt = _onSocketErrorCodeEvent;
                    SocketErrorEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        SocketErrorEventHandler newEvt = (SocketErrorEventHandler)Delegate.Combine(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onSocketErrorCodeEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
                remove
                {
                    SocketErrorEventHandler origEvt = _onSocketErrorCodeEvent;
                    SocketErrorEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        SocketErrorEventHandler newEvt = (SocketErrorEventHandler)Delegate.Remove(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onSocketErrorCodeEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
            }

            /// <summary>
            /// 当发送数据发生错误时发生.
            /// </summary>
            public event SocketErrorEventHandler OnSendError
            {
                // Raised from RaiseSendErrorEventCore when Send catches a SocketException other
                // than ConnectionReset and the client is still connected.
                add
                {
                    SocketErrorEventHandler origEvt = _onSendErrorEvent;
                    SocketErrorEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        SocketErrorEventHandler newEvt = (SocketErrorEventHandler)Delegate.Combine(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onSendErrorEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
                remove
                {
                    SocketErrorEventHandler origEvt = _onSendErrorEvent;
                    SocketErrorEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        SocketErrorEventHandler newEvt = (SocketErrorEventHandler)Delegate.Remove(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onSendErrorEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
            }

            /// <summary>
            /// 当Accept操作发生错误时发生.
            /// </summary>
            public event SocketErrorEventHandler OnAcceptError
            {
                // Raised when re-arming AcceptAsync throws a SocketException; the remote endpoint
                // passed is always null.
                add
                {
                    SocketErrorEventHandler origEvt = _onAcceptErrorEvent;
                    SocketErrorEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        SocketErrorEventHandler newEvt = (SocketErrorEventHandler)Delegate.Combine(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onAcceptErrorEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
                remove
                {
                    SocketErrorEventHandler origEvt = _onAcceptErrorEvent;
                    SocketErrorEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        SocketErrorEventHandler newEvt = (SocketErrorEventHandler)Delegate.Remove(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onAcceptErrorEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
            }

            /// <summary>
            /// 当Server对象收到数据时发生.
            /// </summary>
            public event ReceiveEventHandler OnReceived
            {
                // Raised on the client's own executer for each frame whose MD5 checked out, except
                // header-only correct and error replies; data is null for frames without payload.
                add
                {
                    ReceiveEventHandler origEvt = _onReceivedEvent;
                    ReceiveEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        ReceiveEventHandler newEvt = (ReceiveEventHandler)Delegate.Combine(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onReceivedEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
                remove
                {
                    ReceiveEventHandler origEvt = _onReceivedEvent;
                    ReceiveEventHandler assumEvt;

                    do
                    {
                        assumEvt = origEvt;
                        ReceiveEventHandler newEvt = (ReceiveEventHandler)Delegate.Remove(assumEvt, value);
                        origEvt = System.Threading.Interlocked.CompareExchange(ref _onReceivedEvent, newEvt, assumEvt);
                    }
                    while (origEvt != assumEvt);
                }
            }
        
        // 成员 - 事件处理
            // 事件
            private SocketEventHandler _onClientConnectedEvent;
            private SocketEventHandler _onServerClosedEvent;
            private SocketEventHandler _onCheckClientClosedEvent;
            private SocketEventHandler _onClientClosedEvent;
            /// <summary>
            /// Holds the handlers of OnUnknownSocketError.
            /// </summary>
            private SocketEventHandler _onSocketErrorEvent;
            private SocketExceptionEventHandler _onSocketExceptionErrorEvent;
            /// <summary>
            /// Holds the handlers of OnSocketError.
            /// </summary>
            private SocketErrorEventHandler _onSocketErrorCodeEvent;
            private SocketErrorEventHandler _onSendErrorEvent;
            private SocketErrorEventHandler _onAcceptErrorEvent;
            private ReceiveEventHandler _onReceivedEvent;

            // 字段
            readonly EventExecuter<Socket> _serverCloseExe;
            /// <summary>
            /// Paired with RaiseClientClosedEventCore; every close request for a client, from any
            /// path, is handed to this one executer.
            /// </summary>
            readonly EventExecuter<Socket> _clientCloseExe;
            readonly EventExecuter<SocketBoolData> _unknownSocketErrorExe;
            readonly EventExecuter<SocketExceptionData> _socketErrorExe;
            readonly EventExecuter<SocketExceptionData> _sendErrorExe;
            /// <summary>
            /// Paired with RaiseAcceptErrorEventCore; it carries the listener socket, not a client.
            /// </summary>
            readonly EventExecuter<SocketExceptionData> _acceptErrorExe;

        // 成员
            private Socket _listeningSocket;
            /// <summary>
            /// Set once by Dispose; it is also the loop condition of CheckConnection, which looks
            /// at it after each one-second sleep.
            /// </summary>
            private bool _isDisposed;
            /// <summary>
            /// Upper bound in milliseconds that RaiseClientClosedEventCore waits for a closing
            /// client's queued OnReceived events to drain; 0 or less means no wait.
            /// </summary>
            private int _closeWaitMs;
            /// <summary>
            /// Background thread running CheckConnection, started in the constructor whether or not
            /// anything listens.
            /// </summary>
            private Thread _checkConnectionThread;
            /// <summary>
            /// Volatile because the check thread reads it while callers set it through
            /// CanCheckConnection.
            /// </summary>
            private volatile bool _canCheckConnection;
            /// <summary>
            /// Guards _listeningSocket so starting and stopping cannot overlap.
            /// </summary>
            private readonly object _startLocker = new object();
            /// <summary>
            /// Maps the remote endpoint's ToString() text to the socket handle that keys every
            /// other per-client map; public methods find clients through it.
            /// </summary>
            private ConcurrentDictionary<string, Int64> _socketHandles = new ConcurrentDictionary<string, Int64>();
            /// <summary>
            /// Each client's receive SocketAsyncEventArgs, kept so StopListening and
            /// RaiseClientClosedEventCore can dispose it.
            /// </summary>
            private ConcurrentDictionary<Int64, SocketAsyncEventArgs> _receiveArgs = new ConcurrentDictionary<Int64, SocketAsyncEventArgs>();
            /// <summary>
            /// Handle to socket for registered clients; a plain Dictionary, locked on itself.
            /// </summary>
            private readonly Dictionary<Int64, Socket> _connectedSockets = new Dictionary<Int64, Socket>();
            /// <summary>
            /// One SendState per client handle, replaced on each AddConnection.
            /// </summary>
            private readonly Dictionary<Int64, SendState> _sendStates = new Dictionary<Int64, SendState>();
            /// <summary>
            /// One OnReceived executer per client handle, created in AddConnection and removed on
            /// close.
            /// </summary>
            private readonly Dictionary<Int64, EventExecuter<EventData>> _executers = new Dictionary<Int64, EventExecuter<EventData>>();
            /// <summary>
            /// Reused for every accept; AcceptCallback hands the same object back to AcceptAsync
            /// each time.
            /// </summary>
            private SocketAsyncEventArgs _acceptArg = new SocketAsyncEventArgs();

        /// <summary>
        /// 初始化Server类型的新实例.
        /// </summary>
        public Server()
        {
            // Executers are built and started here, before any listener exists, so errors and
            // closes raised later find a running consumer.
            _serverCloseExe = new EventExecuter<Socket>(RaiseServerClosedEventCore);
            _clientCloseExe = new EventExecuter<Socket>(RaiseClientClosedEventCore);
            _unknownSocketErrorExe = new EventExecuter<SocketBoolData>(RaiseUnknownSocketErrorEventCore);
            _socketErrorExe = new EventExecuter<SocketExceptionData>(RaiseSocketErrorEventCore);
            _sendErrorExe = new EventExecuter<SocketExceptionData>(RaiseSendErrorEventCore);
            _acceptErrorExe = new EventExecuter<SocketExceptionData>(RaiseAcceptErrorEventCore);

            _serverCloseExe.Start();
            _clientCloseExe.Start();
            _unknownSocketErrorExe.Start();
            _socketErrorExe.Start();
            _sendErrorExe.Start();
            _acceptErrorExe.Start();

            // A background thread, so the check loop does not keep the process alive; it idles
            // while CanCheckConnection is false.
            _checkConnectionThread = new Thread(CheckConnection);
            _checkConnectionThread.IsBackground = true;
            _checkConnectionThread.Start();

            // Subscribed once; accepts on _acceptArg that complete asynchronously land in
            // AcceptCallback, while synchronous completions are queued to it by hand.
            _acceptArg.Completed += new EventHandler<SocketAsyncEventArgs>(AcceptCallback);
        }

        /// <summary>
        /// 获取指定客户端连接的事件数.
        /// </summary>
        /// <param name="endPoint">客户端连接.</param>
        /// <returns>小于0则说明错误.</returns>
        public int GetEventCount(System.Net.IPEndPoint endPoint)
        {
            // Every failure, from a null endpoint to a client without an executer, returns -1,
            // which is the only error value.
            if (endPoint == null)
            {
                return -1;
            }

            String key = null;

            try
            {
                // The same text form that AcceptCallback stores as the key in _socketHandles.
                key = endPoint.ToString();
            }
            catch
            {
                key = null;
            }

            if (key == null)
            {
                return -1;
            }

            Int64 handle = -1;
            if (_socketHandles.TryGetValue(key, out handle) == false)
            {
                return -1;
            }

            EventExecuter<EventData> executer = null;
            // _executers is a plain Dictionary, so reads take its lock too.
            lock (_executers)
            {
                if (_executers.TryGetValue(handle, out executer) == false)
                {
                    return -1;
                }
            }

            if (executer == null)
            {
                return -1;
            }

            // Read outside the lock, so the count can change while the executer drains.
            return executer.QueueEventCount;
        }
        
        /// <summary>
        /// 启动侦听端口.
        /// </summary>
        /// <param name="port"></param>
        public Boolean StartListening(UInt16 port)
        {
            // Only one listener at a time: a second call while one exists returns false without
            // touching it.
            lock(_startLocker)
            {
                if(_listeningSocket != null)
                    return false;

                IPEndPoint ipe = new IPEndPoint(IPAddress.Any, port);
                Socket listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                listener.ReceiveBufferSize = 1024 * 128; // 最高支持128K接收缓冲
                listener.SendBufferSize = 1024 * 64; // 最高发送支持64K
                try
                {
                    // Shared address use must be set before Bind; Listen(100) sets a backlog of
                    // 100 pending connections.
                    listener.ExclusiveAddressUse = false;
                    listener.Bind(ipe);
                    listener.Listen(100);
                }
                catch
                {
                    // On a bind or listen failure the socket is closed and false returned, leaving
                    // _listeningSocket null so a later call can retry.
                    try
                    {
                        listener.Shutdown(SocketShutdown.Both);
                    }
                    catch
                    {
                    }

                    listener.Close();

                    return false;
                }
                
                // 异步等待接入连接.
                try
                {
                    // AcceptAsync returns false when the accept finished synchronously, and then
                    // Completed is not raised; the callback is queued to the thread pool instead
                    // of running inside _startLocker.
                    if (listener.AcceptAsync(_acceptArg) == false)
                    {
                        SocketAsyncEventArgs arg = _acceptArg;
                        System.Threading.ThreadPool.UnsafeQueueUserWorkItem(_ =>
                            {
                                AcceptCallback(listener, arg);
                            }, null);
                    }
                }
                catch
                {
                    try
                    {
                        listener.Shutdown(SocketShutdown.Both);
                    }
                    catch
                    {
                    }

                    listener.Close();

                    return false;
                }

                _listeningSocket = listener;

                return true;
            }
        }

        /// <summary>
        /// 启动侦听V6端口.
        /// </summary>
        /// <param name="port"></param>
        public Boolean StartListeningV6(UInt16 port)
        {
            lock (_startLocker)
            {
                if (_listeningSocket != null)
                    return false;

                IPEndPoint ipe = new IPEndPoint(IPAddress.IPv6Any, port);
                Socket listener = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                // Clearing IPv6Only makes this a dual-stack socket that also accepts IPv4 clients,
                // seen as IPv4-mapped IPv6 addresses, so their endpoint keys use that mapped text
                // and lookups must pass the same form.
                listener.SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.IPv6Only, 0);
                listener.ReceiveBufferSize = 1024 * 128; // 最高支持128K接收缓冲
                listener.SendBufferSize = 1024 * 64; // 最高发送支持64K
                try
                {
                    listener.ExclusiveAddressUse = false;
                    listener.Bind(ipe);
                    listener.Listen(100);
                }
                catch
                {
                    try
                    {
                        listener.Shutdown(SocketShutdown.Both);
                    }
                    catch
                    {
                    }

                    listener.Close();

                    return false;
                }

                // 异步等待接入连接.
                try
                {
                    // Same synchronous-completion handling as in StartListening.
                    if (listener.AcceptAsync(_acceptArg) == false)
                    {
                        SocketAsyncEventArgs arg = _acceptArg;
                        System.Threading.ThreadPool.UnsafeQueueUserWorkItem(_ =>
                        {
                            AcceptCallback(listener, arg);
                        }, null);
                    }
                }
                catch
                {
                    try
                    {
                        listener.Shutdown(SocketShutdown.Both);
                    }
                    catch
                    {
                    }

                    listener.Close();

                    return false;
                }

                _listeningSocket = listener;

                return true;
            }
        }

        /// <summary>
        /// 停止侦听端口.
        /// </summary>
        public void StopListening()
        {
            // Tears everything down under _startLocker in this order: listener, OnReceived
            // executers, pending Send waits, client sockets, then the lookup maps and receive
            // args. No OnClientClosed is raised here; later close requests for these clients find
            // no registration and stop in RaiseClientClosedEventCore.
            lock(_startLocker)
            {
                if (_listeningSocket == null)
                    return;

                try
                {
                    _listeningSocket.Shutdown(SocketShutdown.Both);
                }
                catch
                {
                }

                // Close with a timeout waits up to that many seconds for unsent data before
                // releasing the socket.
                _listeningSocket.Close(DataConst.CLOSE_TIME_OUT);
                _listeningSocket = null;

                // Stop all executers
                lock(_executers)
                {
                    foreach (var E in _executers.Values)
                    {
                        // The same Stop(false) that the close path uses, but here queued events
                        // get no time to drain first.
                        E.Stop(false);
                    }
                    _executers.Clear();
                }

                // Clear send events
                lock(_sendStates)
                {
                    foreach (var item in _sendStates.Values)
                    {
                        // Set before Dispose so a Send blocked in Wait wakes up; it then reads
                        // SendSucceeded, still false, and returns false.
                        item.SendDone.Set();

                        item.SendDone.Dispose();
                    }
                    _sendStates.Clear();
                }

                // clear all old clients
                lock (_connectedSockets)
                {
                    foreach (Socket client in _connectedSockets.Values)
                    {
                        try
                        {
                            // A failed Shutdown reaches continue, but the finally block still
                            // runs, so each client is closed either way.
                            try
                            {
                                client.Shutdown(SocketShutdown.Both);
                            }
                            catch
                            {
                                continue;
                            }
                        }
                        finally
                        {
                            client.Close(DataConst.CLOSE_TIME_OUT);
                        }
                    }
                    _connectedSockets.Clear();
                }

                // Cleared after the sockets are closed, so IsClientConnected reports false for
                // every former client from here on.
                _socketHandles.Clear();

                // A ConcurrentDictionary can be enumerated without a lock; each receive argument
                // is disposed before the map is emptied.
                foreach (var item in _receiveArgs.Values)
                {
                    item.Dispose();
                }
                _receiveArgs.Clear();
            }
        }

        /// <summary>
        /// 关闭Server对象的侦听.
        /// </summary>
        /// <param name="disposing">音是否处理了Dispose方法.</param>
        protected void Dispose(Boolean disposing)
        {
            // Runs once; setting _isDisposed first also ends CheckConnection's loop at its next
            // one-second check.
            if (_isDisposed == false)
            {
                _isDisposed = true;

                // StopListening runs while the shared executers still exist; the per-client
                // executers are stopped and dropped there.
                StopListening();
                _checkConnectionThread.Abort();

                // Disposes the six shared executers and the accept argument.
                _acceptErrorExe.Dispose();
                _clientCloseExe.Dispose();
                _serverCloseExe.Dispose();
                _sendErrorExe.Dispose();
                _socketErrorExe.Dispose();
                _unknownSocketErrorExe.Dispose();
                _acceptArg.Dispose();
            }
        }

        /// <summary>
        /// 发送操作.
        /// </summary>
        /// <param name="endPoint">接收端点.</param>
        /// <param name="type">发送的数据类型.</param>
        public bool Send(System.Net.IPEndPoint endPoint, uint type)
        {
            // A timeout of -1 makes SendDone.Wait block until a reply or a teardown releases it;
            // with no data, only a header frame of this type goes out.
            return Send(endPoint, type, null, 0, 0, -1);
        }

        /// <summary>
        /// 发送操作.
        /// </summary>
        /// <param name="endPoint">接收端点.</param>
        /// <param name="type">发送的数据类型.</param>
        /// <param name="millisecondsTimeout">接收远程主机确认时的超时设置</param>
        public bool Send(System.Net.IPEndPoint endPoint, uint type, int millisecondsTimeout)
        {
            // Header-only frame, with the given wait limit.
            return Send(endPoint, type, null, 0, 0, millisecondsTimeout);
        }

        /// <summary>
        /// 发送操作.
        /// </summary>
        /// <param name="endPoint">接收端点.</param>
        /// <param name="type">发送的数据类型.</param>
        /// <param name="data">发送的数据。</param>
        public bool Send(System.Net.IPEndPoint endPoint, uint type, byte[] data)
        {
            // Sends all of data; null is sent as a header-only frame with length 0.
            return Send(endPoint, type, data, 0, (uint)(data == null ? 0 : data.Length), -1);
        }

        /// <summary>
        /// 发送操作.
        /// </summary>
        /// <param name="endPoint">接收端点.</param>
        /// <param name="type">发送的数据类型.</param>
        /// <param name="data">发送的数据。</param>
        /// <param name="millisecondsTimeout">接收远程主机确认时的超时设置</param>
        public bool Send(System.Net.IPEndPoint endPoint, uint type, byte[] data, int millisecondsTimeout)
        {
            // As above, with a wait limit; 0 returns at once unless the reply has already arrived.
            return Send(endPoint, type, data, 0, (uint)(data == null ? 0 : data.Length), millisecondsTimeout);
        }

        /// <summary>
        /// 发送原始数据流, 此方法需要两个端点的应用方才能有正确的使用, 否则会造成数据解析混乱.
        /// </summary>
        /// <param name="endPoint">对方端点.</param>
        /// <param name="type">数据类型.</param>
        /// <param name="data">数据.</param>
        /// <param name="offset">偏移数据索引.</param>
        /// <param name="length">数据包含的元素数.</param>
        /// <param name="millisecondsTimeout">毫秒超时限制，该超时之内未收到请求，则数据发不出.</param>
        public bool Send(System.Net.IPEndPoint endPoint, uint type, byte[] data, uint offset, uint length, int millisecondsTimeout)
        {
            // Turns the endpoint into the text key used by _socketHandles; a null endpoint or a
            // failing ToString gives false.
            if (endPoint == null)
            {
                return false;
            }

            String key = null;

            try
            {
                key = endPoint.ToString();
            }
            catch
            {
                return false;
            }

            if (key == null)
            {
                return false;
            }

            return Send(key, type, data, offset, length, millisecondsTimeout);
        }

        /// <summary>
        /// 发送原始数据流, 此方法需要两个端点的应用方才能有正确的使用, 否则会造成数据解析混乱.
        /// </summary>
        /// <param name="endPoint">对方端点.</param>
        /// <param name="type">数据类型.</param>
        /// <param name="data">数据.</param>
        /// <param name="offset">偏移数据索引.</param>
        /// <param name="length">数据包含的元素数.</param>
        /// <param name="millisecondsTimeout">毫秒超时限制，该超时之内未收到请求，则数据发不出.</param>
        public bool Send(string endPoint, uint type, byte[] data, uint offset, uint length, int millisecondsTimeout)
        {
            // endPoint must match the stored key text exactly, that is, the string an IPEndPoint
            // produces for the client's address and port.
            Socket client = null;
            Int64 key = -1;
            if (_socketHandles.TryGetValue(endPoint, out key) == false)
            {
                return false;
            }

            lock (_connectedSockets)
            {
                if (_connectedSockets.TryGetValue(key, out client) == false)
                {
                    return false;
                }
            }

            if (client == null)
            {
                return false;
            }
            // A registered but disconnected socket is handed to the close path, which removes it
            // from every map, and the send fails.
            if (client.Connected == false)
            {
                RaiseClientClosedEvent(client);

                return false;
            }

            SendState state = null;
            // The SendState comes from AddConnection and is gone once the client has been closed.
            if (_sendStates.TryGetValue(key, out state) == false)
            {
                return false;
            }
            if (state == null)
            {
                return false;
            }

            // SendLocker allows one send per client at a time, so LastSentBytes and SendDone
            // describe the single frame in flight.
            lock (state.SendLocker)
            {
                byte[] frame;

                #region 构造帧 frame
                {
                    try
                    {
                        // Header-only frame: length 0, the given type, and an empty hash field
                        // filled in below.
                        if (data == null)
                        {
                            frame = new byte[DataConst.SIZE_OF_FRAMEHEADER];

                            // Head
                            {
                                FrameHeader head = new FrameHeader(DataConst.APP_FLAG, 0, type, default(MD5Hash));
                                Array.Copy(head.ToBytes(), frame, DataConst.SIZE_OF_FRAMEHEADER);
                            }

                            // The hash covers the frame from DataStartIndex onward and is then
                            // written into the first HashSize bytes of the frame.
                            var hashCode = MD5Hash.ComputeHash(frame, FrameHeader.DataStartIndex, (DataConst.SIZE_OF_FRAMEHEADER - FrameHeader.DataStartIndex));

                            if (hashCode == null)
                            {
                                return false;
                            }
                            
                            Array.Copy(hashCode, frame, FrameHeader.HashSize);
                        }
                        else
                        {
                            // Summed as ulong so a large offset cannot wrap: offset 4294967295
                            // with length 2 gives 4294967297, which exceeds any array length,
                            // where uint would wrap to 1. For example, 10 bytes with offset 2 and
                            // length 5 pass, since 7 ≤ 10.
                            if (offset + (ulong)length > (ulong)data.Length)
                            {
                                return false;
                            }

                            // The frame is header then payload: with length 5, the payload fills
                            // frame[SIZE_OF_FRAMEHEADER] through frame[SIZE_OF_FRAMEHEADER + 4].
                            frame = new byte[length + DataConst.SIZE_OF_FRAMEHEADER];
                            // Head
                            {
                                FrameHeader head = new FrameHeader(DataConst.APP_FLAG, length, type, default(MD5Hash));
                                Array.Copy(head.ToBytes(), frame, DataConst.SIZE_OF_FRAMEHEADER);
                            }
                            // Data
                            {
                                Array.Copy(data, offset, frame, DataConst.SIZE_OF_FRAMEHEADER, length);
                            }
                            // Hash
                            {
                                // Same rule as the header-only case, now spanning the header tail
                                // and the payload; the receiver hashes the matching bytes to check
                                // the frame.
                                var hashCode = MD5Hash.ComputeHash(frame, FrameHeader.DataStartIndex, (frame.Length - FrameHeader.DataStartIndex));

                                if (hashCode == null)
                                {
                                    return false;
                                }

                                Array.Copy(hashCode, frame, FrameHeader.HashSize);
                            }
                        }
                    }
                    catch
                    {
                        // Any failure while building, such as an allocation failure, returns false
                        // before anything is sent.
                        return false;
                    }
                }
                #endregion

                try
                {
                    // The frame is recorded and the event reset before sending, because the reply
                    // can reach the receive thread before CoreSend returns; ReceiveCallback
                    // matches that reply against LastSentBytes.
                    state.LastSentBytes = frame;
                    state.SendSucceeded = false;
                    state.SendDone.Reset();

                    // CoreSend returns -1 on a socket error it does not retry and 0 for a null
                    // socket, so anything short of the full length fails the send.
                    if (CoreSend(client, frame) != frame.Length)
                    {
                        return false;
                    }

                    // The reply may already have set SendSucceeded during CoreSend, and then no
                    // wait is needed.
                    if (state.SendSucceeded == true)
                    {
                        // 已经收到了远方主机应答
                        return true;
                    }
                    else
                    {
                        // 未收到远方主机应答, 继续等待
                        state.SendDone.Wait(millisecondsTimeout);
                    }

                    // Wait's own result is ignored and the flag decides: a timeout, or a teardown
                    // that sets SendDone without a correct reply, returns false. An error reply
                    // only triggers a resend, and a later correct reply can still release the
                    // wait.
                    return state.SendSucceeded == true;
                }
                catch (SocketException se)
                {
                    // A reset from the peer is treated as a disconnect; other socket errors are
                    // reported through OnSendError.
                    if (se.SocketErrorCode == SocketError.ConnectionReset)
                    {
                        RaiseClientClosedEvent(client);
                    }
                    else
                    {
                        RaiseSendErrorEvent(client, se);
                    }
                }
                catch (ObjectDisposedException)
                {
                    // provide the opportunity to release second time
                    RaiseClientClosedEvent(client);
                }
                catch (Exception ex)
                {
                    // Any other failure goes to the unknown-error path with the client flag set,
                    // which closes the client if it no longer reports Connected.
                    RaiseUnknownSocketErrorEvent(client, ex, true);
                }
            }

            // Reached only after one of the catch blocks ran.
            return false;
        }

        /// <summary>
        /// 发送而不管远端主机确认与否.
        /// </summary>
        /// <param name="endPoint">接收端点.</param>
        /// <param name="type">发送的数据类型.</param>
        /// <param name="data">发送的数据。</param>
        public bool SimpleSend(System.Net.IPEndPoint endPoint, uint type, Byte[] data)
        {
            // Fire-and-forget variant: the frame is sent once and no correct reply is awaited; it
            // always sends the whole of data, with no offset or length.
            if (endPoint == null)
            {
                return false;
            }
            
            String key = null;

            try
            {
                key = endPoint.ToString();
            }
            catch
            {
                return false;
            }

            Int64 handle = -1;
            if (_socketHandles.TryGetValue(key, out handle) == false)
            {
                return false;
            }

            Socket client = null;
            lock(_connectedSockets)
            {
                if(_connectedSockets.TryGetValue(handle, out client) == false)
                {
                    return false;
                }
            }
            
            if(client == null)
            {
                return false;
            }
            if(client.Connected == false)
            {
                RaiseClientClosedEvent(client);

                return false;
            }

            SendState state = null;
            if (_sendStates.TryGetValue(handle, out state) == false)
            {
                return false;
            }

            if(state == null)
            {
                return false;
            }

            // Takes the same per-client SendLocker as Send, so it waits while an acknowledged Send
            // to the same client is still waiting for its reply.
            lock(state.SendLocker)
            {
                Byte[] frame;

                #region 构造帧 frame
                {
                    try
                    {
                        if (data == null)
                        {
                            frame = new byte[DataConst.SIZE_OF_FRAMEHEADER];

                            // Head
                            {
                                FrameHeader head = new FrameHeader(DataConst.APP_FLAG, 0, type, default(MD5Hash));
                                Array.Copy(head.ToBytes(), frame, DataConst.SIZE_OF_FRAMEHEADER);
                            }

                            var hashCode = MD5Hash.ComputeHash(frame, FrameHeader.DataStartIndex, (DataConst.SIZE_OF_FRAMEHEADER - FrameHeader.DataStartIndex));
                            if (hashCode == null)
                            {
                                return false;
                            }

                            Array.Copy(hashCode, frame, FrameHeader.HashSize);
                        }
                        else
                        {
                            // A zero-length array gives the same frame size as null but takes this
                            // branch and skips the copy.
                            frame = new byte[data.Length + DataConst.SIZE_OF_FRAMEHEADER];

                            // Head
                            {
                                FrameHeader head = new FrameHeader(DataConst.APP_FLAG, (UInt32)data.Length, type, default(MD5Hash));
                                Array.Copy(head.ToBytes(), frame, DataConst.SIZE_OF_FRAMEHEADER);
                            }
                            // Data
                            {
                                if (data.Length > 0)
                                {
                                    Array.Copy(data, 0, frame, DataConst.SIZE_OF_FRAMEHEADER, data.Length);
                                }
                            }
                            // Hash
                            {
                                var hashCode = MD5Hash.ComputeHash(frame, FrameHeader.DataStartIndex, (frame.Length - FrameHeader.DataStartIndex));
                                if (hashCode == null)
                                {
                                    return false;
                                }
                                Array.Copy(hashCode, frame, FrameHeader.HashSize);
                            }
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }
                #endregion

                Boolean ret = false;

                // The send runs through ClientSocketInvoke so exceptions become close or error
                // events; a false result means one of them was raised.
                if (ClientSocketInvoke(client, true, () =>
                {
                    // Clearing LastSentBytes means replies to this frame match nothing, so an
                    // error reply triggers no resend and SendSucceeded keeps its earlier value.
                    state.LastSentBytes = null;
                    if (CoreSend(client, frame) == frame.Length)
                    {
                        ret = true;
                    }
                }) == false)
                {
                    return false;
                }

                return ret;
            }
        }
        
        /// <summary>
        /// 查询上次发送的数据是否已成功接收.
        /// </summary>
        /// <param name="clientEndPoint">客户端端点</param>
        /// <returns></returns>
        public Boolean IsSendSucceeded(System.Net.IPEndPoint clientEndPoint)
        {
            // Reports the flag for the client's last acknowledged Send. The flag is reset at the
            // start of each Send and on reconnect, SimpleSend leaves it alone, and an unknown
            // client gives false.
            if(clientEndPoint == null)
            {
                return false;
            }

            String key = clientEndPoint.ToString();

            Int64 handle = -1;
            if(_socketHandles.TryGetValue(key, out handle) == false)
            {
                return false;
            }

            SendState state;
            lock (_sendStates)
            {
                if (_sendStates.TryGetValue(handle, out state) == true)
                {
                    return state.SendSucceeded;
                }
                else
                {
                    return false;
                }
            }
        }
        
        /// <summary>
        /// 获取已连接的客户端端点
        /// </summary>
        public IPEndPoint[] GetClientEndPointList()
        {
            // Returns null when no client is registered, but an empty array when clients are
            // registered and none is still connected with a readable IPEndPoint.
            List<IPEndPoint> clientEndPoints = new List<IPEndPoint>();

            lock(_connectedSockets)
            {
                if(_connectedSockets.Count == 0)
                {
                    return null;
                }

                foreach (Socket client in _connectedSockets.Values)
                {
                    // Connected or RemoteEndPoint can throw on a socket being torn down; such a
                    // client is simply left out.
                    try
                    {
                        if(client.Connected == true)
                        {
                            IPEndPoint endPointInstance = client.RemoteEndPoint as IPEndPoint;

                            if(endPointInstance != null)
                            {
                                clientEndPoints.Add(endPointInstance);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return clientEndPoints.ToArray();
        }

        /// <summary>
        /// 获取已连接的客户端端点计数.
        /// </summary>
        public Int32 GetClientEndPointCount()
        {
            // Counts registered sockets that still report Connected. When CanCheckConnection is
            // on, the disconnected ones are passed to the close path while the lock is held.
            Int32 ret = 0;

            lock (_connectedSockets)
            {
                List<Socket> invalidClient = new List<Socket>();

                foreach (Socket client in _connectedSockets.Values)
                {
                    try
                    {
                        if (client.Connected)
                        {
                            ret += 1;
                        }
                        else
                        {
                            invalidClient.Add(client);
                        }
                    }
                    catch
                    {
                    }
                }

                if (_canCheckConnection)
                {
                    foreach(var item in invalidClient)
                    {
                        // The same pair CheckConnection raises: OnCheckClientClosed runs right
                        // here on this thread, then the close is handed to its executer.
                        RaiseCheckClientClosedEvent(item);
                        RaiseClientClosedEvent(item);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 关闭指定客户端连接.
        /// </summary>
        /// <param name="clientEndPoint">客户端端点</param>
        public void CloseClient(System.Net.IPEndPoint clientEndPoint)
        {
            // Closes through the same path as a detected disconnect, so OnClientClosed is raised
            // and every map entry for the client removed; a null or unknown endpoint is ignored.
            if(clientEndPoint == null)
            {
                return;
            }

            string key = clientEndPoint.ToString();

            Int64 handle = -1;
            if(_socketHandles.TryGetValue(key, out handle) == false)
            {
                return;
            }

            Socket client = null;
            lock(_connectedSockets)
            {
                if(_connectedSockets.TryGetValue(handle, out client) == false)
                {
                    return;
                }
            }

            if(client != null)
            {
                RaiseClientClosedEvent(client);
            }
        }

        /// <summary>
        /// 检测客户端是否已连接
        /// </summary>
        /// <param name="clientEndPoint"></param>
        /// <returns></returns>
        public bool IsClientConnected(System.Net.IPEndPoint clientEndPoint)
        {
            // Checks registration only: true from AddConnection until RaiseClientClosedEventCore
            // or StopListening removes the key, even if the socket has already dropped.
            if(clientEndPoint == null)
            {
                return false;
            }

            return _socketHandles.ContainsKey(clientEndPoint.ToString());
        }
        
        /// <summary>
        /// 获取或设置检查是否有端点退出的等待时间.
        /// </summary>
        public int CloseWaitMs
        {
            get
            {
                return _closeWaitMs;
            }
            // Read once per close; with 300, a closing client's executer gets about 300 ms to
            // drain, polled every 100 ms.
            set
            {
                _closeWaitMs = value;
            }
        }

        /// <summary>
        /// 获取或设置是否启用检查远程主机是否主动关闭了连接.
        /// </summary>
        public bool CanCheckConnection
        {
            get
            {
                return _canCheckConnection;
            }
            // Turning it on makes CheckConnection scan every 30 seconds and lets
            // GetClientEndPointCount close disconnected clients.
            set
            {
                _canCheckConnection = value;
            }
        }

        /// <summary>
        /// 获取当前实例主机的IP端点.
        /// </summary>
        public System.Net.IPEndPoint ServerIPEndPoint
        {
            // Pairs this machine's first IPv4 address, from a DNS lookup of its own name, with the
            // listener's port. If the lookup fails or finds no IPv4 address, IPAddress.Any is
            // used.
            get
            {
                IPAddress ipAddr = IPAddress.Any;
                try
                {
                    var hosts = System.Net.Dns.GetHostAddresses(System.Environment.MachineName);
                    if (hosts != null)
                    {
                        foreach (var item in hosts)
                        {
                            if (item.AddressFamily == AddressFamily.InterNetwork)
                            {
                                ipAddr = item;

                                break;
                            }
                        }
                    }
                }
                catch
                {
                    ipAddr = IPAddress.Any;
                }

                IPEndPoint ret;
                try
                {
                    // Throws when _listeningSocket is null, and the catch then uses port 1.
                    ret = new IPEndPoint(ipAddr, (_listeningSocket.LocalEndPoint as IPEndPoint).Port);
                }
                catch
                {
                    ret = new IPEndPoint(ipAddr, 1);
                }
                
                return ret;
            }
        }
        
        /// <summary>
        /// 检查Client是否早已经关闭.
        /// </summary>
        private void CheckConnection()
        {
            // 在程序未结束时，不断予以检测
            
            while (_isDisposed == false)
            {
                try
                {
                    // With checking off, continue jumps to the finally block, so the thread still
                    // sleeps 30 seconds before looking again.
                    if (_canCheckConnection == false)
                    {
                        continue;
                    }

                    // Dead sockets are gathered under the lock and handled after it is released,
                    // so event handlers do not run while it is held.
                    List<Socket> invalidClient = new List<Socket>();

                    lock(_connectedSockets)
                    {
                        // 只在有数据时检查
                        if(_connectedSockets.Count == 0)
                        {
                            // An empty table also jumps straight to the sleep in finally.
                            continue;
                        }

                        foreach(Socket client in _connectedSockets.Values)
                        {
                            try
                            {
                                if (client.Connected == false)
                                {
                                    invalidClient.Add(client);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    foreach(Socket client in invalidClient)
                    {
                        RaiseCheckClientClosedEvent(client);
                        RaiseClientClosedEvent(client);
                    }
                }
                catch
                {
                }
                finally
                {
                    // 检查频度为每30秒一次
                    for (int i = 0; i < 30; ++i)
                    {
                        // Thirty one-second sleeps give one scan every 30 seconds, while a Dispose
                        // is noticed within about a second.
                        System.Threading.Thread.Sleep(1000);

                        if (_isDisposed)
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Writes a whole buffer under a lock on the socket object, retrying on TryAgain,
        /// WouldBlock or Interrupted. Any other SocketException ends the loop and returns -1, and a
        /// null socket or buffer returns 0. ObjectDisposedException and other non-socket exceptions
        /// pass to the caller, which compares the result with the buffer length.
        /// </summary>
        private Int32 CoreSend(Socket socket, byte[] data)
        {
            if (socket == null)
                return 0;
            if (data == null)
                return 0;

            Int32 ret = -1;
            while (true)
            {
                try
                {
                    // Replies go out from the receive thread while other threads send: one frame
                    // at a time, so a large frame sent in parts is not interleaved with another.
                    lock (socket)
                    {
                        ret = socket.Send(data);
                    }
                }
                catch(SocketException ex)
                {
                    // These errors mean the call can be repeated; the whole buffer is sent again,
                    // since a throwing Send leaves ret unchanged.
                    if (ex.SocketErrorCode == SocketError.TryAgain ||
                        ex.SocketErrorCode == SocketError.WouldBlock ||
                        ex.SocketErrorCode == SocketError.Interrupted)
                    {
                        continue;
                    }
                }

                break;
            }

            return ret;
        }

        /// <summary>
        /// 异步接收连接回调.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        private void AcceptCallback(Object sender, SocketAsyncEventArgs arg)
        {
            // On a failed accept, the half-made socket is closed and AcceptSocket cleared before
            // re-arming, because a reused SocketAsyncEventArgs with a non-null AcceptSocket would
            // accept into that socket.
            if (arg.SocketError != SocketError.Success)
            {
                if (arg.AcceptSocket != null)
                {
                    arg.AcceptSocket.Close();
                    arg.AcceptSocket = null;
                }

                // 安排下次连接
                if (_listeningSocket != null)
                {
                    // After StopListening, _listeningSocket is null and no new accept is issued,
                    // which ends the accept loop.
                    StartAccept(_listeningSocket, arg);
                }

                return;
            }
            
            // 取出已接入的连接
            var clientTemp = arg.AcceptSocket;
            // Cleared at once so the same argument can be handed back to AcceptAsync.
            arg.AcceptSocket = null;
            
            // 设置KeepAlive属性
            try
            {
                // Applies the shared keep-alive timing; a socket that refuses it is shut down and
                // closed without being registered or announced.
                clientTemp.IOControl(IOControlCode.KeepAliveValues, KeepAliveSetting.ToBytes(), null);
            }
            catch
            {
                try
                {
                    try
                    {
                        clientTemp.Shutdown(SocketShutdown.Both);
                    }
                    catch
                    {
                    }
                }
                finally
                {
                    clientTemp.Close(DataConst.CLOSE_TIME_OUT);
                }

                // 安排下次连接
                StartAccept(_listeningSocket, arg);

                return;
            }
            
            String key = null;
            try
            {
                // The RemoteEndPoint text becomes this client's key in _socketHandles; a socket
                // whose endpoint cannot be read is dropped as above.
                key = clientTemp.RemoteEndPoint.ToString();
            }
            catch
            {
                try
                {
                    try
                    {
                        clientTemp.Shutdown(SocketShutdown.Both);
                    }
                    catch
                    {
                    }
                }
                finally
                {
                    clientTemp.Close(DataConst.CLOSE_TIME_OUT);
                }

                // 安排下次连接
                StartAccept(_listeningSocket, arg);

                return;
            }

            // 安排下次连接
            StartAccept(_listeningSocket, arg);

            // The next accept is armed before registration, so setting up this client does not
            // hold up the next connection; true asks AddConnection to send a connect frame.
            AddConnection(clientTemp, key, true);
        }

        /// <summary>
        /// 登记已连接的Socket并开始接收数据; Client也用它接管已连接到服务端的Socket.
        /// </summary>
        /// <param name="clientTemp">已连接的Socket.</param>
        /// <param name="key">远程端点的字符串形式.</param>
        /// <param name="acceptConnection">是否回应一次连接确认.</param>
        internal void AddConnection(Socket clientTemp, String key, Boolean acceptConnection)
        {
            // 收集此用户的连接信息, 准备尽快接收数据.
            var handle = clientTemp.Handle.ToInt64();
            // The OS handle value keys all per-client maps; a later connection with the same
            // endpoint text overwrites this entry. Handle values can be reused after a socket
            // closes, so entries under the handle are replaced below.
            _socketHandles[key] = handle;

            // 每次连接时都重置: 防止用户乱复用Client实例而不关闭.
            lock(_sendStates)
            {
                SendState state;
                if (_sendStates.TryGetValue(handle, out state) == true)
                {
                    // A leftover state under this handle is released first, waking any Send still
                    // waiting on it, and then a fresh state with SendSucceeded false replaces it.
                    state.SendDone.Set();
                    state.SendDone.Dispose();
                }
                _sendStates[handle] = new SendState();
            }

            // 构造执行者
            lock(_executers)
            {
                EventExecuter<EventData> executer;
                // An existing executer for the handle is reused; Start is called in both cases.
                if(_executers.TryGetValue(handle, out executer) == false)
                {
                    executer = new EventExecuter<EventData>(this.RaiseReceivedEventCore);
                    _executers[handle] = executer;
                }

                executer.Start();
            }

            // 处理接收
            if (ClientSocketInvoke(clientTemp, true, () =>
                {
                    // Receiving begins with a buffer exactly one frame header long;
                    // ReceiveCallback replaces it once the header gives the payload length.
                    StateObject state = new StateObject(DataConst.SIZE_OF_FRAMEHEADER, clientTemp);

                    SocketAsyncEventArgs arg_ex = new SocketAsyncEventArgs();
                    arg_ex.UserToken = state;

                    // Stored before ReceiveAsync so the close path can find and dispose it even if
                    // the first receive fails at once.
                    _receiveArgs[handle] = arg_ex;

                    arg_ex.SetBuffer(state.Buffer, 0, DataConst.SIZE_OF_FRAMEHEADER);
                    arg_ex.Completed += new EventHandler<SocketAsyncEventArgs>(ReceiveCallback);

                    // A synchronous completion raises no Completed event, so the callback is
                    // called directly.
                    if (clientTemp.ReceiveAsync(arg_ex) == false)
                    {
                        ReceiveCallback(clientTemp, arg_ex);
                    }
                }) == false)
            {
                // If arming the receive failed, ClientSocketInvoke has already raised a close or
                // an error, and the client is neither added to _connectedSockets nor announced.
                return;
            }

            // 回应一次连接确认
            if (acceptConnection == true)
            {
                // Sends a header-only MSG_CONNECT frame with an empty hash.
                this.AcceptConnection(clientTemp);
            }

            lock (this._connectedSockets)
            {
                // Registered last, after the receive is armed; until then
                // RaiseClientClosedEventCore ignores close requests for this socket because its
                // registration check fails.
                this._connectedSockets[handle] = clientTemp;
            }

            // OnClientConnected runs inline on the accepting thread, not through an executer, and
            // only when the remote endpoint can be read; handler exceptions are swallowed.
            var acceptH = _onClientConnectedEvent;
            if (acceptH != null)
            {
                IPEndPoint remote;
                IPEndPoint local;
                try
                {
                    remote = clientTemp.RemoteEndPoint as IPEndPoint;
                }
                catch
                {
                    remote = null;
                }
                try
                {
                    local = clientTemp.LocalEndPoint as IPEndPoint;
                }
                catch
                {
                    local = null;
                }

                if (remote != null)
                {
                    try
                    {
                        acceptH(this, remote, local);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Re-arms the shared accept argument. A synchronous completion is queued to the pool
        /// rather than called directly, so a burst of ready connections does not recurse through
        /// AcceptCallback. A disposed listener is reported as OnServerClosed, other failures as
        /// accept or unknown errors, and in each of those cases accepting stops.
        /// </summary>
        private void StartAccept(Socket listener, SocketAsyncEventArgs arg)
        {
            try
            {
                if (listener.AcceptAsync(arg) == false)
                {
                    System.Threading.ThreadPool.UnsafeQueueUserWorkItem(_ =>
                    {
                        AcceptCallback(listener, arg);
                    }, null);
                }
            }
            catch (SocketException se)
            {
                RaiseAcceptErrorEvent(listener, se);
            }
            catch (ObjectDisposedException)
            {
                RaiseServerClosedEvent(listener);
            }
            catch (Exception ex)
            {
                RaiseUnknownSocketErrorEvent(listener, ex, false);
            }
        }

        /// <summary>
        /// 接收数据回调.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        private void ReceiveCallback(Object sender, SocketAsyncEventArgs arg)
        {
            // Each client's receive loop: state.Buffer is filled from ReadOffset up to BufferSize
            // over as many receives as needed, first for a header and then, if the header gives a
            // payload, for the payload. Each completed frame is dispatched, and the argument is
            // re-armed with a fresh header-sized StateObject.
            var state = arg.UserToken as StateObject;
            if (state == null)
            {
                return;
            }

            var handler = state.WorkSocket;

            if (arg.SocketError != SocketError.Success)
            {
                // Retryable errors reissue the receive for the bytes still missing and keep what
                // has already arrived.
                if (arg.SocketError == SocketError.TryAgain ||
                    arg.SocketError == SocketError.WouldBlock ||
                    arg.SocketError == SocketError.Interrupted)
                {
                    // 可以解决的问题, 安排下次
                    ClientSocketInvoke(handler, true, () =>
                        {
                            arg.SetBuffer(state.Buffer, state.ReadOffset, state.BufferSize - state.ReadOffset);

                            if (handler.ReceiveAsync(arg) == false)
                            {
                                ReceiveCallback(handler, arg);
                            }
                        });
                    return;
                }
                else if (arg.SocketError == SocketError.ConnectionReset)
                {
                    // A reset peer is closed without an error event.
                    RaiseClientClosedEvent(handler);

                    return;
                }

                // Other errors are reported with their code, and RaiseSocketErrorEventCore then
                // closes the client.
                RaiseSocketErrorEvent(handler, new SocketException((Int32)arg.SocketError));

                return;
            }

            // 当前接从HostHost中接收数据
            Int32 bytesRead = arg.BytesTransferred;
            // A successful receive of zero bytes means the peer shut down its side.
            if (bytesRead == 0)
            {
                // 套接字断开连接
                RaiseClientClosedEvent(handler);

                return;
            }
            
            // Partial read: with a header of H bytes and 3 received so far, ReadOffset becomes 3
            // and the next receive asks for H - 3 bytes into the same buffer.
            if (state.ReadOffset + bytesRead < state.BufferSize)
            {
                // 未完整, 继续读
                ClientSocketInvoke(handler, true, () =>
                    {
                        state.ReadOffset += bytesRead;
                        arg.SetBuffer(state.Buffer, state.ReadOffset, state.BufferSize - state.ReadOffset);

                        if (handler.ReceiveAsync(arg) == false)
                        {
                            ReceiveCallback(handler, arg);
                        }
                    });
                return;
            }
            else if (state.ReadOffset + bytesRead == state.BufferSize)
            {
                // 已接收完毕
                if (state.IsHeadFrame == true)
                {
                    // The header is parsed from the completed buffer; an unknown application flag
                    // is reported, and the receive is not re-armed.
                    state.FrameHeader = new FrameHeader(state.Buffer);

                    // 判断是否是正确的头
                    if (state.FrameHeader.ApplicationFlag != DataConst.APP_FLAG)
                    {
                        RaiseUnknownSocketErrorEvent(handler, new Exception("server receive unknown app flag, error"), true);
                        return;
                    }

                    if (state.FrameHeader.DataLength > 0)
                    {
                        // Lengths above Int32.MaxValue - 16 are refused before the cast to int
                        // below.
                        if (state.FrameHeader.DataLength > (UInt32)(Int32.MaxValue - 16))
                        {
                            RaiseUnknownSocketErrorEvent(handler, new Exception("server receive data size error"), true);
                            return;
                        }

                        // 带有数据, 继续读取数据部分
                        state.BufferSize = (Int32)state.FrameHeader.DataLength + FrameHeader.DataSize;
                        try
                        {
                            // In the payload buffer the header bytes from DataStartIndex come
                            // first, then the payload. With DataLength 1000 the buffer is 1000 +
                            // DataSize bytes, and reading resumes at offset DataSize, so 1000
                            // bytes remain to fetch.
                            state.Buffer = new byte[state.BufferSize];
                        }
                        catch (OutOfMemoryException ex)
                        {
                            RaiseUnknownSocketErrorEvent(handler, ex, true);
                            return;
                        }
                        Array.Copy(state.FrameHeader.ToBytes(), FrameHeader.DataStartIndex, state.Buffer, 0, FrameHeader.DataSize);
                        state.ReadOffset = FrameHeader.DataSize;
                        state.IsHeadFrame = false;

                        ClientSocketInvoke(handler, true, () =>
                            {
                                arg.SetBuffer(state.Buffer, state.ReadOffset, state.BufferSize - state.ReadOffset);

                                if (handler.ReceiveAsync(arg) == false)
                                {
                                    ReceiveCallback(handler, arg);
                                }
                            });
                        return;
                    }

                    // Header-only reply frames are not delivered: a correct reply whose hash
                    // matches the last sent frame marks the pending Send as succeeded and wakes
                    // it.
                    if (state.FrameHeader.Type == DefinedMessages.MSG_DATA_CORRECT)
                    {
                        // 判断是否收到了回应请求
                        SendState sendState = null;
                        lock (_sendStates)
                        {
                            if (_sendStates.TryGetValue(handler.Handle.ToInt64(), out sendState) == false)
                            {
                                sendState = null;
                            }
                        }

                        if (sendState != null)
                        {
                            byte[] buffer = sendState.LastSentBytes;
                            if (buffer != null)
                            {
                                // Compares the hash echoed in the reply with an MD5Hash built from
                                // the stored frame; a null LastSentBytes, as SimpleSend leaves it,
                                // matches nothing.
                                if (state.FrameHeader.MD5Hash == new MD5Hash(buffer))
                                {
                                    sendState.SendSucceeded = true;
                                    sendState.SendDone.Set();
                                }
                            }
                        }
                    }
                    else if (state.FrameHeader.Type == DefinedMessages.MSG_DATA_ERROR)
                    {
                        // An error reply naming the last sent frame makes the server send that
                        // frame again, without touching the pending Send's wait.
                        SendState sendState = null;
                        lock (_sendStates)
                        {
                            if (_sendStates.TryGetValue(handler.Handle.ToInt64(), out sendState) == false)
                            {
                                sendState = null;
                            }
                        }

                        if (sendState != null)
                        {
                            byte[] buffer = sendState.LastSentBytes;
                            if (buffer != null)
                            {
                                if (state.FrameHeader.MD5Hash == new MD5Hash(buffer))
                                {
                                    ClientSocketInvoke(handler, true, () =>
                                    {
                                        // The resend runs on the receive side while the waiting
                                        // Send still holds SendLocker; its result is not checked.
                                        CoreSend(handler, buffer);
                                    });
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other header-only frame is checked and delivered with null data.
                        RaiseReceivedEvent(handler, state);
                    }
                }
                else
                {
                    // Payload frames of every type, reply types included, are checked and
                    // delivered.
                    RaiseReceivedEvent(handler, state);
                }
                
                // 再次安排接收
                ClientSocketInvoke(handler, true, () =>
                    {
                        // A new StateObject for each frame, so the next frame starts as a header
                        // read at offset 0 in a header-sized buffer.
                        StateObject state_ex = new StateObject(DataConst.SIZE_OF_FRAMEHEADER, handler);
                        arg.UserToken = state_ex;
                        arg.SetBuffer(state_ex.Buffer, 0, DataConst.SIZE_OF_FRAMEHEADER);
                        if (handler.ReceiveAsync(arg) == false)
                        {
                            ReceiveCallback(handler, arg);
                        }
                    });

                return;
            }

            // Reached when ReadOffset plus bytesRead exceeds BufferSize; it is reported as a size
            // error and the loop stops.
            RaiseUnknownSocketErrorEvent(handler, new Exception("server receive data size error"), true);
        }

        /// <summary>
        /// 确认收到数据包.
        /// </summary>
        private void Reply(Socket handler, MD5Hash hash, Boolean successful)
        {
            // Builds a header-only reply of type correct or error carrying the received frame's
            // hash, which the sender compares with its own last frame; send failures are ignored.
            UInt32 type = successful ? DefinedMessages.MSG_DATA_CORRECT : DefinedMessages.MSG_DATA_ERROR;

            FrameHeader head = new FrameHeader(DataConst.APP_FLAG, 0, type, hash);
            var data = head.ToBytes();
            try
            {
                CoreSend(handler, data);
            }
            catch
            {
            }
        }
        
        private void AcceptConnection(Socket handler)
        {
            // A header-only MSG_CONNECT frame with an empty hash, sent once when a connection is
            // accepted; failures are ignored.
            FrameHeader head = new FrameHeader(DataConst.APP_FLAG, 0, DefinedMessages.MSG_CONNECT, default(MD5Hash));
            var data = head.ToBytes();
            try
            {
                CoreSend(handler, data);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 触发OnReceived事件.
        /// </summary>
        /// <param name="handler"></param>
        /// <param name="state"></param>
        private void RaiseReceivedEvent(Socket handler, StateObject state)
        {
            // 计算MD5
            Byte[] md5 = state.IsHeadFrame == true ?
                MD5Hash.ComputeHash(state.Buffer, FrameHeader.DataStartIndex, FrameHeader.DataSize) : MD5Hash.ComputeHash(state.Buffer, 0, state.BufferSize);

            // A header-only frame is hashed over DataSize bytes from DataStartIndex, and a payload
            // frame over its whole buffer, which starts with those same header bytes; the result
            // is compared with the hash in the header. A failed hash computation is answered with
            // an error reply.
            if (md5 == null)
            {
                Reply(handler, state.FrameHeader.MD5Hash, false);
                return;
            }

            if ((new MD5Hash(md5) == state.FrameHeader.MD5Hash) == true)
            {
                // data stays null for header-only frames.
                Byte[] data = null;
                if (state.IsHeadFrame == false)
                {
                    // 取出数据部分
                    data = new byte[(long)state.BufferSize - (long)FrameHeader.DataSize];
                    // The payload is copied out from after the DataSize header bytes: a buffer of
                    // DataSize + 1000 yields 1000 bytes.
                    Array.Copy(state.Buffer, FrameHeader.DataSize, data, 0, data.Length);
                }

                IPEndPoint remote;
                IPEndPoint local;
                try
                {
                    remote = handler.RemoteEndPoint as IPEndPoint;
                }
                catch
                {
                    remote = null;
                }
                try
                {
                    local = handler.LocalEndPoint as IPEndPoint;
                }
                catch
                {
                    local = null;
                }

                EventExecuter<EventData> executer = null;
                lock (this._executers)
                {
                    // Finds this client's executer by handle; if the client was closed in the
                    // meantime, the frame is dropped but still acknowledged below.
                    if (this._executers.TryGetValue(handler.Handle.ToInt64(), out executer) == false)
                    {
                        executer = null;
                    }
                }

                if (executer != null)
                {
                    executer.Execute(new EventData(remote, local, data, state.FrameHeader.Type));
                }

                // 回应收到数据成功
                Reply(handler, state.FrameHeader.MD5Hash, true);
            }
            else
            {
                // A mismatch sends an error reply with the received hash, asking the sender to
                // resend, and nothing is delivered.
                Reply(handler, state.FrameHeader.MD5Hash, false);
            }
        }

        /// <summary>
        /// 接收到已验证的数据, 并执行触发事件操作的处理函数.
        /// </summary>
        /// <param name="data"></param>
        private void RaiseReceivedEventCore(EventData data)
        {
            // Runs on the client's executer; the handler list is copied once, so a concurrent
            // unsubscribe does not affect this call.
            ReceiveEventHandler evt = _onReceivedEvent;
            if (evt != null)
            {
                evt(this, data.Remote, data.Local, data.Type, data.Data);
            }
        }

        private void RaiseUnknownSocketErrorEvent(Socket socket, Exception exp, bool isClient)
        {
            // isClient travels as Enabled; listener errors pass false, so their Connected state is
            // not consulted.
            _unknownSocketErrorExe.Execute(
                new SocketBoolData()
                {
                    Handle = socket,
                    Enabled = isClient,
                    Exp = exp
                }
                );
        }

        private void RaiseUnknownSocketErrorEventCore(SocketBoolData data)
        {
            // For a client socket that no longer reports Connected, the error becomes a close
            // instead; listener errors and connected clients raise both error events.
            Boolean enabled = data.Enabled;
            Socket socket = data.Handle;
            Exception exp = data.Exp;

            Boolean isOK = true;
            if (enabled == true)
            {
                isOK = socket.Connected;
            }

            if (isOK == true)
            {
                var socketErrEvt = _onSocketErrorEvent;
                var socketExpErrEvt = _onSocketExceptionErrorEvent;

                if (socketErrEvt != null || socketExpErrEvt != null)
                {
                    IPEndPoint remote;
                    if (enabled == true)
                    {
                        try
                        {
                            remote = socket.RemoteEndPoint as IPEndPoint;
                        }
                        catch
                        {
                            remote = null;
                        }
                    }
                    else
                    {
                        // Listener sockets have no remote endpoint, so null is passed.
                        remote = null;
                    }

                    IPEndPoint local;
                    try
                    {
                        local = socket.LocalEndPoint as IPEndPoint;
                    }
                    catch
                    {
                        local = null;
                    }

                    if (socketErrEvt != null)
                    {
                        socketErrEvt(this, remote, local);
                    }
                    if (socketExpErrEvt != null)
                    {
                        socketExpErrEvt(this, remote, local, exp);
                    }
                }
            }
            else
            {
                RaiseClientClosedEvent(socket);
            }
        }

        /// <summary>
        /// 调用OnCheckClientClosedEvent事件.
        /// </summary>
        /// <param name="client"></param>
        private void RaiseCheckClientClosedEvent(Socket client)
        {
            // Runs directly on the caller's thread, not through an executer, and before the close
            // removes the client, so the endpoints can still be read.
            IPEndPoint remote;
            try
            {
                remote = client.RemoteEndPoint as IPEndPoint;
            }
            catch
            {
                remote = null;
            }
            IPEndPoint local;
            try
            {
                local = client.LocalEndPoint as IPEndPoint;
            }
            catch
            {
                local = null;
            }

            SocketEventHandler evt2 = _onCheckClientClosedEvent;

            if (evt2 != null)
            {
                evt2(this, remote, local);
            }
        }

        private void RaiseClientClosedEvent(Socket client)
        {
            // Every close request for a client goes through this one executer; repeats for a
            // socket already closed stop at the registration check in the Core method.
            _clientCloseExe.Execute(client);
        }

        private void RaiseClientClosedEventCore(Socket client)
        {
            // Handle is read before anything closes the socket, and the value keys every
            // per-client map below.
            var handle = client.Handle.ToInt64();
            // A closed socket's handle is given to the next one: go on only for this very socket.
            Socket registered;
            if (this._connectedSockets.TryGetValue(handle, out registered) == false || registered != client)
            {
                return;
            }

            // 读取事件
            var clientCloseH = this._onClientClosedEvent;
            // Endpoints are read before closing because RemoteEndPoint throws on a closed socket;
            // they are passed to OnClientClosed at the end.
            IPEndPoint remote;
            IPEndPoint local;
            try
            {
                remote = client.RemoteEndPoint as IPEndPoint;
            }
            catch
            {
                remote = null;
            }
            try
            {
                local = client.LocalEndPoint as IPEndPoint;
            }
            catch
            {
                local = null;
            }

            // 清理数据
            if (remote != null)
            {
                Int64 tempKey = -1;
                // The endpoint key is removed only if the remote endpoint could be read; otherwise
                // the text key stays in _socketHandles.
                this._socketHandles.TryRemove(remote.ToString(), out tempKey);
            }
            
            EventExecuter<EventData> executer = null;
            lock (this._executers)
            {
                if (this._executers.TryGetValue(handle, out executer) == false)
                {
                    executer = null;
                }
                else
                {
                    this._executers.Remove(handle);
                }
            }
            // The executer is taken out of the map first, so no new frames reach it, and then gets
            // up to CloseWaitMs to finish its queued events.
            if (executer != null)
            {
                // 至队列中的消息全部完成或达到最大等待时间再停止消息处理器.
                if (this._closeWaitMs > 0)
                {
                    var start = DateTime.Now;

                    // Polls every 100 ms: with CloseWaitMs 250, the loop exits after the third
                    // sleep at about 300 ms, even if events remain.
                    while (executer.QueueEventCount > 0 || executer.IsExcuting == true)
                    {
                        System.Threading.Thread.Sleep(100);

                        var span = DateTime.Now - start;

                        if (span.TotalMilliseconds >= this._closeWaitMs)
                            break;
                    }
                }

                executer.Stop(false);
            }

            SendState state = null;
            lock (this._sendStates)
            {
                if (this._sendStates.TryGetValue(handle, out state) == false)
                {
                    state = null;
                }
                else
                {
                    this._sendStates.Remove(handle);
                }
            }
            // Releasing SendDone wakes a Send waiting on this client, which then returns false.
            if (state != null)
            {
                state.SendDone.Set();

                state.SendDone.Dispose();
            }

            lock (this._connectedSockets)
            {
                this._connectedSockets.Remove(handle);
            }
            
            // Shutdown errors are ignored; Close in the finally block runs in every case.
            try
            {
                try
                {
                    client.Shutdown(SocketShutdown.Both);
                }
                catch
                {
                }
            }
            finally
            {
                client.Close(DataConst.CLOSE_TIME_OUT);
            }

            SocketAsyncEventArgs arg;
            // The receive argument is disposed after the socket is closed.
            if (_receiveArgs.TryRemove(handle, out arg) == true)
            {
                arg.Dispose();
            }

            // Handlers get the endpoints captured before closing; either may be null.
            if (clientCloseH != null)
            {
                clientCloseH(this, remote, local);
            }
        }

        /// <summary>
        /// 触发OnSocketError事件.
        /// </summary>
        /// <param name="client"></param>
        /// <param name="se"></param>
        private void RaiseSocketErrorEvent(Socket client, SocketException se)
        {
            _socketErrorExe.Execute(
                new SocketExceptionData()
                {
                    Handle = client,
                    Exp = se
                }
                );
        }

        private void RaiseSocketErrorEventCore(SocketExceptionData data)
        {
            Socket client = data.Handle;
            SocketException se = data.Exp;

            // 通常是远方关闭连接导致的
            if (client.Connected == true)
            {
                // The code event fires only while the socket still reports Connected; the client
                // is closed afterwards in every case.
                SocketErrorEventHandler evt = _onSocketErrorCodeEvent;
                if (evt != null)
                {
                    IPEndPoint remote;
                    try
                    {
                        remote = client.RemoteEndPoint as IPEndPoint;
                    }
                    catch
                    {
                        remote = null;
                    }
                    IPEndPoint local;
                    try
                    {
                        local = client.LocalEndPoint as IPEndPoint;
                    }
                    catch
                    {
                        local = null;
                    }

                    evt(this, remote, local, se.SocketErrorCode);
                }
            }

            RaiseClientClosedEvent(client);
        }

        /// <summary>
        /// 发生Send操作错误时调用的方法.
        /// </summary>
        /// <param name="client">发送错误的客户端对象.</param>
        /// <param name="se">相应的Socket异常.</param>
        private void RaiseSendErrorEvent(Socket client, SocketException se)
        {
            _sendErrorExe.Execute(
                new SocketExceptionData()
                {
                    Handle = client,
                    Exp = se
                }
                );
        }

        private void RaiseSendErrorEventCore(SocketExceptionData data)
        {
            Socket client = data.Handle;
            SocketException se = data.Exp;

            // Unlike a receive error, a send error on a connected client is only reported and the
            // client stays open; a disconnected one is closed without the event.
            if (client.Connected == true)
            {
                SocketErrorEventHandler evt = _onSendErrorEvent;

                if (evt != null)
                {
                    IPEndPoint remote;
                    try
                    {
                        remote = client.RemoteEndPoint as IPEndPoint;
                    }
                    catch
                    {
                        remote = null;
                    }
                    IPEndPoint local;
                    try
                    {
                        local = client.LocalEndPoint as IPEndPoint;
                    }
                    catch
                    {
                        local = null;
                    }
                    
                    evt(this, remote, local, se.SocketErrorCode);
                }
            }
            else
            {
                RaiseClientClosedEvent(client);
            }
        }

        /// <summary>
        /// 发生Accept操作错误时调用的方法.
        /// </summary>
        /// <param name="server">发生错误的侦听对象.</param>
        /// <param name="se">相应的Socket异常.</param>
        private void RaiseAcceptErrorEvent(Socket server, SocketException se)
        {
            _acceptErrorExe.Execute(
                new SocketExceptionData()
                {
                    Handle = server,
                    Exp = se
                }
                );
        }

        private void RaiseAcceptErrorEventCore(SocketExceptionData data)
        {
            // Reports the listener's local endpoint and the error code; nothing here re-arms
            // accepting after this error.
            SocketErrorEventHandler evt = _onAcceptErrorEvent;
            if (evt != null)
            {
                IPEndPoint localPoint;
                try
                {
                    localPoint = data.Handle.LocalEndPoint as IPEndPoint;
                }
                catch
                {
                    localPoint = null;
                }

                evt(this, null, localPoint, data.Exp.SocketErrorCode);
            }
        }

        /// <summary>
        /// 发生Server关闭时调用的方法.
        /// </summary>
        private void RaiseServerClosedEvent(Socket server)
        {
            _serverCloseExe.Execute(server);
        }

        private void RaiseServerClosedEventCore(Socket server)
        {
            // Remote is null; reading the local endpoint can fail on a disposed listener, and then
            // null is passed.
            SocketEventHandler evt = _onServerClosedEvent;
            if (evt != null)
            {
                IPEndPoint localPoint;
                try
                {
                    localPoint = server.LocalEndPoint as IPEndPoint;
                }
                catch
                {
                    localPoint = null;
                }

                evt(this, null, localPoint);
            }
        }

        /// <summary>
        /// 在客户端Socket上执行操作, 并处理其中发生的异常.
        /// </summary>
        /// <param name="client"></param>
        /// <param name="disconnectWhenUnknownError"></param>
        /// <param name="action"></param>
        /// <returns>操作成功完成则为true.</returns>
        private bool ClientSocketInvoke(Socket client, bool disconnectWhenUnknownError, Action action)
        {
            // Routes failures to the usual paths. ConnectionReset and ObjectDisposedException
            // close the client, other socket errors go to the socket-error path (which also
            // closes), and anything else goes to the unknown-error path with
            // disconnectWhenUnknownError as its client flag. No exception escapes, and false tells
            // the caller the action did not complete.
            try
            {
                action();

                return true;
            }
            catch (SocketException se)
            {
                // 通常是远方关闭连接导致的
                if (se.SocketErrorCode == SocketError.ConnectionReset)
                {
                    RaiseClientClosedEvent(client);
                }
                else
                {
                    RaiseSocketErrorEvent(client, se);
                }

                return false;
            }
            catch (ObjectDisposedException)
            {
                RaiseClientClosedEvent(client);

                return false;
            }
            catch (Exception ex)
            {
                RaiseUnknownSocketErrorEvent(client, ex, disconnectWhenUnknownError);

                return false;
            }
        }

        /// <summary>
        /// Implements the Dispose() method.
        /// </summary>
        public void Dispose()
        {
            // Finalization is suppressed after a full dispose.
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Server object's destructor.
        /// </summary>
        ~Server()
        {
            // The finalizer runs the same teardown as Dispose, since Dispose(bool) does not read
            // its argument.
            Dispose(false);
        }
    }
}
