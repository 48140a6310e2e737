/*
 * Exposes the platform's newline string, Environment.NewLine, through a static property.
 */
using System;

namespace SharpChinese
{
    /// <summary>
    /// 系统环境变量
    /// </summary>
    public static class 环境变量
    {
        /// <summary>
        /// 返回换行符
        /// </summary>
        public static string 换行符
        {
            get
            {
                return Environment.NewLine;
            }
        }
    }
}
