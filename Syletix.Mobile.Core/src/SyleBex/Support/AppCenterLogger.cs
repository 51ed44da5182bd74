using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace SyleBex.Support
{
    /// <summary>
    /// Usage events (e.g. a task timer started or stopped) with the user and their properties,
    /// written to the trace listeners the host sets up.
    /// </summary>
    public static class AppCenterLogger
    {
        public static void LogEvent(string name, string userId, Dictionary<string, string> properties)
        {
            Trace.TraceInformation($"{name} (user {userId}): {string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"))}");
        }
    }
}
