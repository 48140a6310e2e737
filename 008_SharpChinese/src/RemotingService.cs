using System.Runtime.Remoting;

namespace SharpChinese
{
    /// <summary>
    /// Remoting服务: publishes remote objects under a name, and withdraws them.
    /// </summary>
    public static class Remoting服务
    {
        /// <summary>
        /// 以名称发布远程对象
        /// </summary>
        public static void 注册服务对象(string 名称, 远程对象基类 对象)
        {
            RemotingServices.Marshal(对象, 名称);
        }

        /// <summary>
        /// 停止发布远程对象
        /// </summary>
        public static void 注销服务对象(远程对象基类 对象)
        {
            RemotingServices.Disconnect(对象);
        }
    }
}
