/*
 * Declares delegate signatures for socket event callbacks; each passes the sender with the remote
 * and local endpoints, and all but SocketEventHandler add one or two further values.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Talmerel.NetworkConnections
{
    #region Delegate functions
    public delegate void ReceiveEventHandler(object sender, IPEndPoint remoteEndPoint, IPEndPoint localEndPoint, UInt32 type, byte[] data);
    public delegate void ConnectEventHandler(object sender, IPEndPoint remoteEndPoint, IPEndPoint localEndPoint, bool isSucceeded);
    public delegate void SocketEventHandler(object sender, IPEndPoint remoteEndPoint, IPEndPoint localEndPoint);
    /// <summary>
    /// Carries a SocketError enumeration code instead of an Exception object.
    /// </summary>
    public delegate void SocketErrorEventHandler(object sender, IPEndPoint remoteEndPoint, IPEndPoint localEndPoint, SocketError error);
    public delegate void SocketExceptionEventHandler(object sender, IPEndPoint remoteEndPoint, IPEndPoint localEndPoint, Exception exp);
    #endregion
}
