// Stand-in for the maker's PelneMex library, which no registry serves: its system log writes
// each line, with a timestamp, to standard error.
using System;

namespace PelneMex
{
    /// <summary>
    /// System log: timestamped error and exception lines on standard error.
    /// </summary>
    public static class SystemLog
    {
        /// <summary>
        /// Writes an error line.
        /// </summary>
        public static void ERROUT(string message)
        {
            Console.Error.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {message}");
        }

        /// <summary>
        /// Writes an exception and its stack.
        /// </summary>
        public static void ExceptionLog(Exception e)
        {
            ERROUT(e.ToString());
        }
    }
}
