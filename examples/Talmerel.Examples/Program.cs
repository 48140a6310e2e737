using System;
using System.Linq;
using System.Reflection;

namespace Talmerel.Examples
{
    /// <summary>
    /// Runs the example of one library: the first argument names it (the class
    /// <c>&lt;Name&gt;Example</c> in this project), the rest are handed to its <c>Run</c> method.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            Type[] examples = typeof(Program).Assembly.GetTypes().Where(t => t.Name.EndsWith("Example")).ToArray();
            Type example = args.Length > 0
                ? examples.FirstOrDefault(t => string.Equals(t.Name, args[0] + "Example", StringComparison.OrdinalIgnoreCase))
                : null;
            if (example == null)
            {
                Console.WriteLine("usage: Talmerel.Examples.exe <library> [arguments]; libraries: " +
                    string.Join(", ", examples.Select(t => t.Name.Substring(0, t.Name.Length - 7))));
                return 1;
            }
            MethodInfo run = example.GetMethod("Run", BindingFlags.Public | BindingFlags.Static);
            object result = run.Invoke(null, new object[] { args.Skip(1).ToArray() });
            return result is int ? (int)result : 0;
        }
    }
}
