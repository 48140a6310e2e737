/*
 * Gives a file path inside a newly created, randomly named temporary directory.
 */
using System.IO;

namespace SharpChinese
{
    /// <summary>
    /// 路径
    /// </summary>
    public static class 路径
    {
        /// <summary>
        /// 在新建的随机临时目录中的文件路径
        /// </summary>
        public static string 临时随机目录加上(string 文件名)
        {
            var 目录 = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Only the directory is created here, not the file.
            Directory.CreateDirectory(目录);
            return Path.Combine(目录, 文件名);
        }
    }
}
