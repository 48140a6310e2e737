using System;

namespace Talmerel.UI
{
    /// <summary>
    /// The program's entry point.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Starts the program.
        /// </summary>
        [STAThread]
        private static void Main()
        {
        }
    }
}
