/*
 * Holds one network event: remote and local endpoints, a numeric type and a byte payload, all
 * fixed after construction. The payload is copied on the way in and again on every read of Data.
 */
using System;
using System.Net;

namespace Talmerel.NetworkConnections
{
    public class EventData
    {
        private readonly IPEndPoint _local;

        // 数据
        private readonly byte[] _data;

        // 远程地址
        private readonly IPEndPoint _remote;

        // 数据类型
        private readonly uint _type;

        // 构造方法
        public EventData(IPEndPoint remote, IPEndPoint local, byte[] data, uint type)
        {
            _remote = remote;
            _local = local;
            _type = type;
            if (data == null)
            {
                _data = null;
                return;
            }
            // Copying here keeps later writes to the caller's array from reaching this event; a
            // null payload skips the copy and stays null.
            _data = new byte[data.Length];
            Array.Copy(data, _data, data.Length);
        }

        // 远程地址
        public IPEndPoint Remote
        {
            get { return _remote; }
        }

        // 本机地址
        public IPEndPoint Local
        {
            get { return _local; }
        }

        // 返回数据的类型
        public uint Type
        {
            get { return _type; }
        }

        // 返回数据
        public byte[] Data
        {
            get
            {
                // 无数据
                if (_data == null)
                {
                    return null;
                }
                // 数据为空
                if (_data.Length == 0)
                {
                    return new byte[0];
                }
                // Each read returns a new array, so a caller that edits it leaves the stored bytes
                // and other readers untouched.
                var result = new byte[_data.Length];
                Array.Copy(_data, result, result.Length);
                return result;
            }
        }
    }
}
