/*
 * Static wrappers through which the plugin asks its host application for data and actions. Each
 * method calls app.Invoke with the caller's plugin, a numeric id from MethodConst and an argument
 * array. It then checks the type of the untyped reply and unwraps it. If the reply is missing or
 * of another type, the method returns a fallback (null, -1 or false) and does not throw. The class
 * keeps no state, so calls are independent and can come in any order. The constants 1 to 3
 * declared here have the same values as MethodConst's GetLanguage, GetMainForm and WriteLog ids,
 * and none of the methods below uses them.
 */
using System.Windows.Forms;

namespace Talmerel.Plugin
{
    /// <summary>
    /// 方法帮助类
    /// </summary>
    internal class ServicesHelper
    {
        #region 方法ID

        /// <summary>
        /// 返回步骤描述
        /// </summary>
        public const int GetStepDescription = 1;

        /// <summary>
        /// 返回步骤命令
        /// </summary>
        public const int GetStepCommand = 2;

        /// <summary>
        /// 返回恢复命令
        /// </summary>
        public const int GetRestoreCommand = 3;

        #endregion

        #region "服务器通讯方法"

        /// <summary>
        /// 返回服务器IP地址
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        public static string GetServerIP(IApplication app, IPlugin plugin)
        {
            // No arguments are needed, so an empty array is passed. The host decides what object
            // comes back.
            object result = app.Invoke(plugin, MethodConst.GetServerIP, new object[0]);
            // A null reply and a reply of any non-string type both fall through to null, so
            // callers must handle null for either case.
            if (result != null && result is string)
            {
                return (string)result;
            }
            return null;
        }

        /// <summary>
        /// 返回登陆用户名
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        public static string GetUserName(IApplication app, IPlugin plugin)
        {
            // This follows the GetServerIP pattern with id 202. Null means the host gave no
            // string.
            object result = app.Invoke(plugin, MethodConst.GetUserName, new object[0]);
            if (result != null && result is string)
            {
                return (string)result;
            }
            return null;
        }

        /// <summary>
        /// 返回登陆密码
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        public static string GetUserPassword(IApplication app, IPlugin plugin)
        {
            // The password comes back from the host as a plain string and is returned as is. The
            // fallback is null, as with the other string getters.
            object result = app.Invoke(plugin, MethodConst.GetUserPwd, new object[0]);
            if (result != null && result is string)
            {
                return (string)result;
            }
            return null;
        }

        #endregion

        #region 方法

        /// <summary>
        /// 返回语言项
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        /// <param name="itemName">项名</param>
        /// <returns></returns>
        public static string GetLanguage(IApplication app, IPlugin plugin, string itemName)
        {
            // itemName is sent as the only argument. For example, passing "Title" sends { "Title"
            // }, and whatever string the host maps it to is returned.
            object result = app.Invoke(plugin, MethodConst.GetLanguage, new object[] { itemName });
            if (result != null && result is string)
            {
                return (string)result;
            }
            return null;
        }

        /// <summary>
        /// 返回主窗口
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        public static Form GetMainForm(IApplication app, IPlugin plugin)
        {
            object result = app.Invoke(plugin, MethodConst.GetMainForm, new object[0]);
            // The `is Form` test also accepts any subclass of Form. The reply is returned as a
            // Form reference.
            if (result != null && result is Form)
            {
                return (Form)result;
            }
            return null;
        }

        /// <summary>
        /// 写Log
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        /// <param name="log">log</param>
        public static void WriteLog(IApplication app, IPlugin plugin, string log)
        {
            // The value returned by Invoke is ignored, so the caller never learns whether the log
            // entry was written.
            app.Invoke(plugin, MethodConst.WriteLog, new object[] { log });
        }

        /// <summary>
        /// 判断是否已经连接设备
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        public static bool IsConnected(IApplication app, IPlugin plugin)
        {
            object result = app.Invoke(plugin, MethodConst.IsConnected, new object[0]);
            // `is bool` is already false for null. A null reply, a non-bool reply and a boxed
            // false all give false, and only a boxed true gives true.
            return result != null && result is bool && (bool)result;
        }

        /// <summary>
        /// 连接设备
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        public static void Connect(IApplication app, IPlugin plugin)
        {
            // No result is read here. To learn the connection state afterwards, a caller has to
            // call IsConnected.
            app.Invoke(plugin, MethodConst.Connect, new object[0]);
        }

        /// <summary>
        /// 返回IP
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        public static string GetDevIP(IApplication app, IPlugin plugin)
        {
            // The id used is 129 (GetDevIP), not one of the 10x ids used by the neighbouring
            // device getters.
            object result = app.Invoke(plugin, MethodConst.GetDevIP, new object[0]);
            if (result != null && result is string)
            {
                return (string)result;
            }
            return null;
        }

        /// <summary>
        /// 返回名称
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        /// <param name="IP">IP</param>
        public static string GetDevName(IApplication app, IPlugin plugin, string IP)
        {
            object result = app.Invoke(plugin, MethodConst.GetDevName, new object[] { IP });
            if (result != null && result is string)
            {
                return (string)result;
            }
            return null;
        }

        /// <summary>
        /// 返回序列号
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        /// <param name="IP">IP</param>
        public static string GetDevSN(IApplication app, IPlugin plugin, string IP)
        {
            // Same pattern as GetDevName, with id 103 and the same single IP argument.
            object result = app.Invoke(plugin, MethodConst.GetDevSN, new object[] { IP });
            if (result != null && result is string)
            {
                return (string)result;
            }
            return null;
        }

        /// <summary>
        /// 发出命令
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        /// <param name="command">命令</param>
        public static bool SendCommand(IApplication app, IPlugin plugin, string command)
        {
            object result = app.Invoke(plugin, MethodConst.SendCommand, new object[] { command });
            // The command's success is reported only through a boxed bool. Anything but a boxed
            // true, including no reply, counts as failure.
            return result != null && result is bool && (bool)result;
        }

        /// <summary>
        /// 判断文件或者文件夹是否存在
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        /// <param name="path">文件所在文件夹</param>
        /// <param name="name">文件名</param>
        public static bool FileExists(IApplication app, IPlugin plugin, string path, string name)
        {
            // The folder and the name are sent as two separate arguments, folder first. Swapping
            // them changes what the host is asked.
            object result = app.Invoke(plugin, MethodConst.FileExists, new object[] { path, name });
            return result != null && result is bool && (bool)result;
        }

        /// <summary>
        /// 枚举文件夹
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        /// <param name="path">文件夹</param>
        public static string[] ListDirectorys(IApplication app, IPlugin plugin, string path)
        {
            object result = app.Invoke(plugin, MethodConst.ListDirectorys, new object[] { path });
            // The reply must be exactly a string[]. A string[][] or an object[] holding strings
            // does not match and gives null.
            if (result != null && result is string[])
            {
                return (string[])result;
            }
            return null;
        }

        /// <summary>
        /// 枚举文件
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        /// <param name="path">文件夹</param>
        /// <param name="filter">filter</param>
        public static string[] ListFiles(IApplication app, IPlugin plugin, string path, string filter)
        {
            // The filter follows the path in the argument array. Its syntax is whatever the host
            // accepts.
            object result = app.Invoke(plugin, MethodConst.ListFiles, new object[] { path, filter });
            if (result != null && result is string[])
            {
                return (string[])result;
            }
            return null;
        }

        /// <summary>
        /// 枚举文件夹和文件
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        /// <param name="path">文件夹</param>
        /// <param name="filter">filter</param>
        public static string[][] ListFilesAndDirectorys(IApplication app, IPlugin plugin, string path, string filter)
        {
            // Only a jagged string[][] is accepted. A flat string[] reply gives null, so this call
            // cannot be swapped for ListFiles without changing the caller.
            object result = app.Invoke(plugin, MethodConst.ListFilesAndDirectorys, new object[] { path, filter });
            if (result != null && result is string[][])
            {
                return (string[][])result;
            }
            return null;
        }

        /// <summary>
        /// 获取文件
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        /// <param name="srcFile">源文件</param>
        /// <param name="desPath">目标路径</param>
        public static void GetFile(IApplication app, IPlugin plugin, string srcFile, string desPath)
        {
            // Source file first, then destination folder. The return value is discarded, so
            // nothing here reports whether the transfer worked.
            app.Invoke(plugin, MethodConst.GetFile, new object[] { srcFile, desPath });
        }

        /// <summary>
        /// 停止获取文件
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        public static void StopGet(IApplication app, IPlugin plugin)
        {
            // `new object[] { }` is an empty argument array, the same as `new object[0]` used
            // elsewhere.
            app.Invoke(plugin, MethodConst.StopGet, new object[] { });
        }

        /// <summary>
        /// 发送文件
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        /// <param name="srcFile">源文件</param>
        /// <param name="desPath">目标路径</param>
        public static void SendFile_MD5(IApplication app, IPlugin plugin, string srcFile, string desPath)
        {
            // Source first, then destination, as in GetFile. Any reply from the host is discarded.
            app.Invoke(plugin, MethodConst.SendFile_MD5, new object[] { srcFile, desPath });
        }

        /// <summary>
        /// 停止发送文件
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        public static void StopSend(IApplication app, IPlugin plugin)
        {
            // An empty argument array is passed, and nothing comes back to the caller.
            app.Invoke(plugin, MethodConst.StopSend, new object[] { });
        }

        /// <summary>
        /// 获取文件大小
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public static int GetFileLength(IApplication app, IPlugin plugin, string fileName)
        {
            // The reply must be a boxed int. A boxed long, even one holding a small value such as
            // 10L, fails `is int` and gives -1.
            object result = app.Invoke(plugin, MethodConst.GetFileLength, new object[] { fileName });
            if (result != null && result is int)
            {
                return (int)result;
            }
            // -1 is used because a real length is never negative, so it cannot be confused with an
            // empty file of length 0.
            return -1;
        }

        /// <summary>
        /// 获取文件修改时间
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public static string GetFileDate(IApplication app, IPlugin plugin, string fileName)
        {
            // The modification time comes back as a string, not a DateTime. Its format is whatever
            // the host sends.
            object result = app.Invoke(plugin, MethodConst.GetFileDate, new object[] { fileName });
            if (result != null && result is string)
            {
                return (string)result;
            }
            return null;
        }

        /// <summary>
        /// 枚举Handset文件夹
        /// </summary>
        /// <returns></returns>
        public static string[] ListHandSet(IApplication app, IPlugin plugin, string[] filter)
        {
            // Unlike the other wrappers, the filter array itself becomes the argument array. For {
            // "a", "b" }, the host gets two separate arguments, not one array argument.
            object result = app.Invoke(plugin, MethodConst.ListHandSet, filter);
            if (result != null && result is string[])
            {
                return (string[])result;
            }
            return null;
        }

        /// <summary>
        /// 返回当前Softupdate的版本
        /// </summary>
        public static int GetSoftupdateVersion(IApplication app, IPlugin plugin)
        {
            object result = app.Invoke(plugin, MethodConst.GetSoftupdateVersion, new object[] { });
            // The version is an int, and -1 marks a missing or non-int reply.
            if (result != null && result is int)
            {
                return (int)result;
            }
            return -1;
        }

        /// <summary>
        /// 返回当前软件的版本
        /// </summary>
        public static string GetSoftwareVersion(IApplication app, IPlugin plugin)
        {
            // Unlike GetSoftupdateVersion, this version comes back as a string, and null marks a
            // missing reply.
            object result = app.Invoke(plugin, MethodConst.GetSoftwareVersion, new object[] { });
            if (result != null && result is string)
            {
                return (string)result;
            }
            return null;
        }

        /// <summary>
        /// 返回当前的序列号
        /// </summary>
        public static string GetSerialNum(IApplication app, IPlugin plugin)
        {
            // The serial number is read from the host as a string. Null means no string was
            // returned.
            object result = app.Invoke(plugin, MethodConst.GetSerialNum, new object[] { });
            if (result != null && result is string)
            {
                return (string)result;
            }
            return null;
        }

        /// <summary>
        /// 返回进度
        /// </summary>
        public static double GetSendProgress(IApplication app, IPlugin plugin)
        {
            object result = app.Invoke(plugin, MethodConst.GetSendProgress, new object[] { });
            // The reply must be a boxed double. A boxed int such as 50 or a float fails the type
            // test and gives -1.
            if (result != null && result is double)
            {
                return (double)result;
            }
            // The int literal -1 is converted to the double -1.0, which lies outside any
            // non-negative progress value.
            return -1;
        }

        /// <summary>
        /// 返回进度
        /// </summary>
        public static double GetReceiveProgress(IApplication app, IPlugin plugin)
        {
            object result = app.Invoke(plugin, MethodConst.GetReceiveProgress, new object[] { });
            // Same rules as GetSendProgress, using id 120.
            if (result != null && result is double)
            {
                return (double)result;
            }
            return -1;
        }

        /// <summary>
        /// 发出命令
        /// </summary>
        /// <param name="app">主程序</param>
        /// <param name="plugin">插件</param>
        /// <param name="command">命令</param>
        public static int SendCommandNative(IApplication app, IPlugin plugin, string command)
        {
            // The reply must be a boxed int. A missing or non-int reply returns -1, and a host
            // reply of -1 looks the same.
            object result = app.Invoke(plugin, MethodConst.SendCommandNative, new object[] { command });
            if (result != null && result is int)
            {
                return (int)result;
            }
            return -1;
        }

        /// <summary>
        /// 获取屏幕截图
        /// </summary>
        public static byte[] GetScreen(IApplication app, IPlugin plugin)
        {
            object result = app.Invoke(plugin, MethodConst.GetScreen, new object[] { });
            // The screenshot comes back as a raw byte[]. The image encoding is decided by the
            // host, and null means no byte array arrived.
            if (result != null && result is byte[])
            {
                return (byte[])result;
            }
            return null;
        }

        /// <summary>
        /// 鼠标按下
        /// </summary>
        public static void SendMouseDown(IApplication app, IPlugin plugin, int x, int y)
        {
            // The coordinates are boxed as ints, x first and then y. Nothing is returned to the
            // caller.
            app.Invoke(plugin, MethodConst.SendMouseDown, new object[] { x, y });
        }

        /// <summary>
        /// 鼠标弹出
        /// </summary>
        public static void SendMouseUp(IApplication app, IPlugin plugin, int x, int y)
        {
            // The argument order is the same as in SendMouseDown: x, then y.
            app.Invoke(plugin, MethodConst.SendMouseUp, new object[] { x, y });
        }

        /// <summary>
        /// 按键按下
        /// </summary>
        public static void SendKeyDown(IApplication app, IPlugin plugin, int keyCode)
        {
            // The key code is sent as a single boxed int, and any reply is discarded.
            app.Invoke(plugin, MethodConst.SendKeyDown, new object[] { keyCode });
        }

        /// <summary>
        /// 按键弹出
        /// </summary>
        public static void SendKeyUp(IApplication app, IPlugin plugin, int keyCode)
        {
            // This mirrors SendKeyDown with id 126 and the same single key-code argument.
            app.Invoke(plugin, MethodConst.SendKeyUp, new object[] { keyCode });
        }

        /// <summary>
        /// 停止等待标志
        /// </summary>
        public static void SetStopWaitingFlag(IApplication app, IPlugin plugin, bool stop)
        {
            // The flag is sent as a single boxed bool. Passing false also goes to the host, so the
            // call can set the flag either way.
            app.Invoke(plugin, MethodConst.SetStopWaitingFlag, new object[] { stop });
        }

        /// <summary>
        /// 判断远程控制是否可用
        /// </summary>
        public static bool IsRemoteControlEnable(IApplication app, IPlugin plugin)
        {
            object result = app.Invoke(plugin, MethodConst.IsRemoteControlEnabled, new object[] { });
            // Only a boxed true means enabled. A missing or non-bool reply counts as not enabled.
            return result != null && result is bool && (bool)result;
        }

        /// <summary>
        /// 不是TX300S打印机
        /// </summary>
        public static bool NotTX300S(IApplication app, IPlugin plugin)
        {
            // This uses id 1129, and as with the other bool queries, anything but a boxed true
            // gives false.
            object result = app.Invoke(plugin, MethodConst.NotTX300S, new object[] { });
            return result != null && result is bool && (bool)result;
        }

        #endregion
    }
}
