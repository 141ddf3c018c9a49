using System;
namespace uDPI.Log
{
    public enum LogType
    {
        Application,
        Traffic
    }

    /// <summary>
    /// Interface for logging different messages.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Logs the debug message.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="type">Log type.</param>
        void Debug(string message, LogType type = LogType.Application);

        /// <summary>
        /// Logs the informational message.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="type">Log type.</param>
        void Info(string message, LogType type = LogType.Application);

        /// <summary>
        /// Logs the warning message.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="type">Log type.</param>
        void Warning(string message, LogType type = LogType.Application);

        /// <summary>
        /// Logs the error message.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="type">Log type.</param>
        void Error(string message, LogType type = LogType.Application);

        /// <summary>
        /// Logs the fatal message.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="type">Log type.</param>
        void Fatal(string message, LogType type = LogType.Application);

        /// <summary>
        /// Logs the error message along with the exception.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="ex">Exception to log.</param>
        /// <param name="type">Log type.</param>
        void Exception(string message, Exception ex, LogType type = LogType.Application);

        /// <summary>
        /// Enter Block
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="type">Log type.</param>
        void EnterBlockMessage(string message, LogType type = LogType.Application);

        /// <summary>
        /// Leave Block
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="type">Log type.</param>
        void LeaveBlockMessage(string message, LogType type = LogType.Application);
    }
}
