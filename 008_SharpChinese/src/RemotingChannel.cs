using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;

namespace SharpChinese
{
    /// <summary>
    /// Remoting频道: one registered TCP channel per port.
    /// </summary>
    public static class Remoting频道
    {
        private static readonly object _锁 = new object();
        private static Dictionary<ushort, TcpChannel> _所有Tcp频道;

        /// <summary>
        /// 已注册的Tcp频道, 按端口; 还没有频道时为null
        /// </summary>
        public static Dictionary<ushort, TcpChannel> 所有Tcp频道
        {
            get { return _所有Tcp频道; }
        }

        /// <summary>
        /// 获取(必要时注册)端口上的Tcp频道; 端口为0时在一个空闲端口上监听, 以便远端回调本进程的对象
        /// </summary>
        public static TcpChannel 获取Tcp频道(ushort 端口)
        {
            lock (_锁)
            {
                TcpChannel 频道;
                if (_所有Tcp频道 != null && _所有Tcp频道.TryGetValue(端口, out 频道)) { return 频道; }
                IDictionary 属性 = new Hashtable();
                属性["name"] = "tcp" + 端口;
                属性["port"] = (int)端口;
                // Sync chains are passed to remote objects by reference, which needs the full level.
                var 服务端 = new BinaryServerFormatterSinkProvider();
                服务端.TypeFilterLevel = TypeFilterLevel.Full;
                频道 = new TcpChannel(属性, new BinaryClientFormatterSinkProvider(), 服务端);
                ChannelServices.RegisterChannel(频道, false);
                if (_所有Tcp频道 == null) { _所有Tcp频道 = new Dictionary<ushort, TcpChannel>(); }
                _所有Tcp频道[端口] = 频道;
                return 频道;
            }
        }
    }
}
