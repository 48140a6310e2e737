/*
 * Base for objects shared by reference across .NET Remoting, giving each instance a fresh GUID
 * string as its identity.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.InteropServices;

namespace SharpChinese
{
    public abstract class 远程对象基类 : MarshalByRefObject,可标识类接口
    {
        public 远程对象基类()
        {
            this._ID = Guid.NewGuid().ToString();
        }

        [Obsolete("Don't use it", false)]
        public string ID { get { return this._ID; } }

        [Obsolete("Don't use it", false)]
        public override object InitializeLifetimeService()
        {
            // A null lease means the remoting lifetime service never expires this object, instead
            // of dropping it after the default lease time.
            return null;
        }

        [Obsolete("Don't use it", false)]
        public string 获取标识符()
        {
            return this._ID;
        }

        private string _ID;
    }
}
