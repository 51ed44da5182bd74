using System;
using System.Diagnostics;

namespace Syletix.Mobile.Core
{
    /// <summary>
    /// Writes the app's errors to the trace listeners the host sets up.
    /// </summary>
    public class Logger
    {
        public static Logger Instance { get; } = new Logger();

        public void LogError(Exception exception, string message)
        {
            Trace.TraceError($"{message}: {exception}");
        }
    }
}
