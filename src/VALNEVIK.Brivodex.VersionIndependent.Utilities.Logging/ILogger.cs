using System;

namespace VALNEVIK.Brivodex.VersionIndependent.Utilities.Logging
{
    /// <summary>
    /// Writes the messages of one class to the log.
    /// </summary>
    public interface ILogger
    {
        void ErrorException(Exception exception);

        void ErrorException(string message, Exception exception);

        void Information(string message);

        void Warning(string format, params object[] args);
    }
}
