using System.Reflection;
using System.CodeDom.Compiler;

namespace SharpChinese.System.CodeDom.Compiler
{
    /// <summary>
    /// CompilerResults扩展类
    /// </summary>
    public static class CompilerResultsExt
    {
        /// <summary>
        /// 判断编译是否成功
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool 成功(this CompilerResults result)
        {
            // Only errors count; warnings in Errors do not make this return false.
            return !result.Errors.HasErrors;
        }

        /// <summary>
        /// 已编译的用户程序集
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static Assembly 程序集(this CompilerResults result)
        {
            // Reading CompiledAssembly after a failed compile throws, so check 成功 first.
            return result.CompiledAssembly;
        }

        /// <summary>
        /// 编译器输出的错误和警告的集合
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static CompilerErrorCollection 错误(this CompilerResults result)
        {
            return result.Errors;
        }
    }
}
