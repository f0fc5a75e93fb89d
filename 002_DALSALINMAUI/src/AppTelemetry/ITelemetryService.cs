using System;

namespace DALSALIN.MAUI.AppTelemetry
{
    /// <summary>
    /// Logs errors, debug traces and user events. It is called inside catch blocks, so no member
    /// may throw.
    /// </summary>
    public interface ITelemetryService
    {
        void Error(Exception exception, Type source, string method = null);

        void Error(string message, Exception exception, Type source = null, string method = null);

        void Debug(string message, Type source, string method = null);

        /// <summary>
        /// Records a user event, such as the page the user opened.
        /// </summary>
        void UserEvent(string name);
    }
}
