/*
 * Adds to CSharpCodeProvider one call that compiles C# source text into a library assembly
 * generated in memory, with optional references and an optional output name. It returns the
 * CompilerResults for the caller to inspect.
 */
using System.CodeDom.Compiler;
using Microsoft.CSharp;

namespace SharpChinese.Microsoft.CSharp
{
    /// <summary>
    /// CSharpCodeProvider扩展类
    /// </summary>
    public static class CSharpCodeProviderExt
    {
        /// <summary>
        /// 编译并加载至内存。若不需要加载，则设置目标程序集名称为null
        /// </summary>
        /// <param name="编译器"></param>
        /// <param name="代码">需要编译的C#代码</param>
        /// <param name="目标程序集名称"></param>
        /// <param name="引用Dll"></param>
        /// <returns></returns>
        public static CompilerResults 编译内存程序集(
            this CSharpCodeProvider 编译器,
            string 代码,
            string 目标程序集名称,
            params string[] 引用Dll)
        {
            var cp = new CompilerParameters();

            // 引用Dll is null only when a caller passes null explicitly; then no references are
            // added.
            if (引用Dll != null)
            {
                foreach (var item in 引用Dll)
                {
                    cp.ReferencedAssemblies.Add(item);
                }
            }

            cp.GenerateExecutable = false;
            cp.GenerateInMemory = true;
            cp.IncludeDebugInformation = false;
            // OutputAssembly is set only when a name is given; otherwise it keeps its default.
            if (!string.IsNullOrEmpty(目标程序集名称))
            {
                cp.OutputAssembly = 路径.临时随机目录加上(目标程序集名称);
            }

            // Compile errors do not throw; they come back in the returned CompilerResults.Errors.
            return 编译器.CompileAssemblyFromSource(cp, 代码);

        }
    }
}
