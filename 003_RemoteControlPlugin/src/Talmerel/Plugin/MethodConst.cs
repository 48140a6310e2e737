namespace Talmerel.Plugin
{
    /// <summary>
    /// 方法定义 1xx
    /// </summary>
    internal class MethodConst
    {
        /// <summary>
        /// 返回语言项
        /// </summary>
        public const int GetLanguage = 1;

        /// <summary>
        /// 返回主窗口
        /// </summary>
        public const int GetMainForm = 2;

        /// <summary>
        /// 写Log
        /// </summary>
        public const int WriteLog = 3;

        /// <summary>
        /// 返回软件数据文件夹位置
        /// </summary>
        public const int GetSoftwareFolder = 4;

        /// <summary>
        /// 判断是否已经连接设备
        /// </summary>
        public const int IsConnected = 100;

        /// <summary>
        /// 连接设备
        /// </summary>
        public const int Connect = 101;

        /// <summary>
        /// 断开
        /// </summary>
        public const int Disconnect = 130;

        /// <summary>
        /// 连接设备
        /// </summary>
        public const int ConnectTo = 131;

        /// <summary>
        /// 返回IP
        /// </summary>
        public const int GetDevIP = 129;

        /// <summary>
        /// 返回名称
        /// </summary>
        public const int GetDevName = 102;

        /// <summary>
        /// 返回序列号
        /// </summary>
        public const int GetDevSN = 103;

        /// <summary>
        /// 发出命令
        /// </summary>
        public const int SendCommand = 104;

        /// <summary>
        /// 判断文件或者文件夹是否存在
        /// </summary>
        public const int FileExists = 105;

        /// <summary>
        /// 枚举文件夹
        /// </summary>
        public const int ListDirectorys = 106;

        /// <summary>
        /// 枚举文件
        /// </summary>
        public const int ListFiles = 107;

        /// <summary>
        /// 枚举文件夹和文件
        /// </summary>
        public const int ListFilesAndDirectorys = 108;

        /// <summary>
        /// 获取文件
        /// </summary>
        public const int GetFile = 109;

        /// <summary>
        /// 停止获取文件
        /// </summary>
        public const int StopGet = 110;

        /// <summary>
        /// 发送文件
        /// </summary>
        public const int SendFile_MD5 = 111;

        /// <summary>
        /// 停止发送文件
        /// </summary>
        public const int StopSend = 112;

        /// <summary>
        /// 获取文件大小
        /// </summary>
        public const int GetFileLength = 113;

        /// <summary>
        /// 获取文件修改时间
        /// </summary>
        public const int GetFileDate = 114;

        /// <summary>
        /// 枚举Handset文件夹
        /// </summary>
        public const int ListHandSet = 115;

        /// <summary>
        /// 返回当前Softupdate的版本
        /// </summary>
        public const int GetSoftupdateVersion = 116;

        /// <summary>
        /// 返回当前软件的版本
        /// </summary>
        public const int GetSoftwareVersion = 117;

        /// <summary>
        /// 返回序列号
        /// </summary>
        public const int GetSerialNum = 118;

        /// <summary>
        /// 返回进度
        /// </summary>
        public const int GetSendProgress = 119;

        /// <summary>
        /// 返回进度
        /// </summary>
        public const int GetReceiveProgress = 120;

        /// <summary>
        /// 发出命令
        /// </summary>
        public const int SendCommandNative = 121;

        /// <summary>
        /// 获取屏幕截图
        /// </summary>
        public const int GetScreen = 122;

        /// <summary>
        /// 鼠标按下
        /// </summary>
        public const int SendMouseDown = 123;

        /// <summary>
        /// 鼠标弹出
        /// </summary>
        public const int SendMouseUp = 124;

        /// <summary>
        /// 按键按下
        /// </summary>
        public const int SendKeyDown = 125;

        /// <summary>
        /// 按键弹出
        /// </summary>
        public const int SendKeyUp = 126;

        /// <summary>
        /// 停止等待标志
        /// </summary>
        public const int SetStopWaitingFlag = 127;

        /// <summary>
        /// 判断远程控制是否可用
        /// </summary>
        public const int IsRemoteControlEnabled = 128;

        /// <summary>
        /// 不是TX300S打印机
        /// </summary>
        public const int NotTX300S = 1129;

        /// <summary>
        /// 返回服务器IP地址
        /// </summary>
        public const int GetServerIP = 201;

        /// <summary>
        /// 返回登陆用户名
        /// </summary>
        public const int GetUserName = 202;

        /// <summary>
        /// 返回登陆密码
        /// </summary>
        public const int GetUserPwd = 203;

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

        /// <summary>
        /// 准备断开
        /// </summary>
        public const int PrepareDisconnect = 1300;
    }
}
