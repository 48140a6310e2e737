using System;
using System.Net;
using Common;
using Talmerel.NetworkConnections;

namespace Talmerel.UI
{
    /// <summary>
    /// The link to the device: a Client connected to the device's address, over which each call
    /// travels as a frame whose type is the call's code and whose data holds the parameters, each
    /// marshalled with Utility.Obj2Bytes. The device answers with a frame of the same type.
    /// </summary>
    public class DeviceLink : IDisposable
    {
        #region Fields

        private readonly Client _client = new Client();
        private readonly MessageCollection _messages = new MessageCollection();
        private volatile bool _isConnected;

        #endregion

        #region Constructors

        public DeviceLink()
        {
            _client.OnConnected += delegate(object sender, IPEndPoint remote, IPEndPoint local, bool isSucceeded)
            {
                SetConnected(isSucceeded);
            };
            _client.OnServerClosed += delegate(object sender, IPEndPoint remote, IPEndPoint local)
            {
                SetConnected(false);
            };
            _client.OnClientClosed += delegate(object sender, IPEndPoint remote, IPEndPoint local)
            {
                SetConnected(false);
            };
            _client.OnReceived += delegate(object sender, IPEndPoint remote, IPEndPoint local, uint type, byte[] data)
            {
                _messages.SetData(type, data);
                _messages.MessageDone(type);
            };
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether the device is connected.
        /// </summary>
        public bool IsConnected
        {
            get { return _isConnected; }
        }

        /// <summary>
        /// Gets the device's address.
        /// </summary>
        public IPEndPoint EndPoint { get; private set; }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the device is connected or the connection is lost, on a worker thread.
        /// </summary>
        public event EventHandler ConnectionChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Starts connecting to the device; ConnectionChanged tells the outcome.
        /// </summary>
        public void Connect(IPEndPoint endPoint)
        {
            EndPoint = endPoint;
            _client.Connect(endPoint);
        }

        /// <summary>
        /// Sends a call to the device and waits for its answer.
        /// </summary>
        /// <param name="type">the call's code</param>
        /// <param name="returnType">byte[] for the raw answer, else the type it is marshalled from</param>
        /// <param name="parameters">the call's parameters, in order</param>
        /// <returns>the answer, or null when the call got none</returns>
        public object Call(int type, Type returnType, params object[] parameters)
        {
            if (!_isConnected)
            {
                return null;
            }
            byte[] data = new byte[0];
            foreach (object parameter in parameters)
            {
                byte[] bytes = Utility.Obj2Bytes(parameter);
                Array.Resize(ref data, data.Length + bytes.Length);
                Array.Copy(bytes, 0, data, data.Length - bytes.Length, bytes.Length);
            }
            _messages.BeginDoMessage((uint)type);
            if (!_client.Send((uint)type, data, DataConst.NORMAL_TIME_OUT) ||
                !_messages.WaitFor((uint)type, DataConst.NORMAL_TIME_OUT / 1000))
            {
                return null;
            }
            byte[] answer = _messages.GetData((uint)type);
            return returnType == typeof(byte[]) ? answer : Utility.Bytes2Obj(answer, returnType);
        }

        /// <summary>
        /// Disconnects and releases the link.
        /// </summary>
        public void Dispose()
        {
            _client.Disconnect(false);
            _client.Dispose();
        }

        private void SetConnected(bool connected)
        {
            _isConnected = connected;
            EventHandler handler = ConnectionChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
