using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Cyvotra.Common
{
    /// <summary>
    /// Traces entering and leaving the methods of the services in debug builds.
    /// </summary>
    public static class DebugHelper
    {
        /// <summary>
        /// Traces that the calling method was entered.
        /// </summary>
        /// <param name="memberName">Name of the calling method (given by the compiler).</param>
        /// <param name="filePath">Source file of the calling method (given by the compiler).</param>
        [Conditional("TRACE_CALLS")]
        public static void TraceEnter([CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "")
        {
            // Caller info is filled in at compile time, and the path is cut to the file name:
            // "src/Foo.cs" entered in Bar traces "Enter Foo.Bar".
            Debug.WriteLine("Enter " + System.IO.Path.GetFileNameWithoutExtension(filePath) + "." + memberName);
        }

        /// <summary>
        /// Traces that the calling method is left.
        /// </summary>
        /// <param name="memberName">Name of the calling method (given by the compiler).</param>
        /// <param name="filePath">Source file of the calling method (given by the compiler).</param>
        [Conditional("TRACE_CALLS")]
        public static void TraceExit([CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "")
        {
            // Because of Conditional, calls and their argument evaluation are removed unless
            // TRACE_CALLS is defined where they are made.
            Debug.WriteLine("Exit " + System.IO.Path.GetFileNameWithoutExtension(filePath) + "." + memberName);
        }
    }
}
