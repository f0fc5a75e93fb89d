using System;
using System.Diagnostics;

namespace DALSALIN.MAUI.AppTelemetry
{
    /// <summary>
    /// Writes each entry to the trace listeners as one line: level, source type and method, then the
    /// message and exception. A failure while logging is swallowed.
    /// </summary>
    public class TelemetryService : ITelemetryService
    {
        public void Error(Exception exception, Type source, string method = null) =>
            Write("Error", source, method, exception?.Message, exception);

        public void Error(string message, Exception exception, Type source = null, string method = null) =>
            Write("Error", source, method, message, exception);

        public void Debug(string message, Type source, string method = null) =>
            Write("Debug", source, method, message, null);

        public void UserEvent(string name) =>
            Write("UserEvent", null, null, name, null);

        private static void Write(string level, Type source, string method, string message, Exception exception)
        {
            try
            {
                Trace.WriteLine($"{DateTime.UtcNow:o} {level} {source?.FullName}.{method}: {message}{(exception is null ? string.Empty : Environment.NewLine + exception)}", "DALSALIN");
            }
            catch
            {
                // Logging must never break the caller.
            }
        }
    }
}
