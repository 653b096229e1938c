using System;
using System.Diagnostics;
using System.Globalization;

namespace VALNEVIK.Brivodex.VersionIndependent.Utilities.Logging
{
    /// <summary>
    /// Hands out loggers that write through System.Diagnostics.Trace, so the host program decides
    /// where the log goes through its trace listeners.
    /// </summary>
    public static class LogManager
    {
        /// <summary>
        /// A logger named after the class that calls this method.
        /// </summary>
        public static ILogger GetCurrentClassLogger()
        {
            var callingType = new StackFrame(1, false).GetMethod().DeclaringType;
            return new TraceLogger(callingType != null ? callingType.FullName : "RF");
        }

        private class TraceLogger : ILogger
        {
            private readonly string name;

            public TraceLogger(string name)
            {
                this.name = name;
            }

            public void ErrorException(Exception exception)
            {
                Trace.TraceError("{0}: {1}", name, exception);
            }

            public void ErrorException(string message, Exception exception)
            {
                Trace.TraceError("{0}: {1} {2}", name, message, exception);
            }

            public void Information(string message)
            {
                Trace.TraceInformation("{0}: {1}", name, message);
            }

            public void Warning(string format, params object[] args)
            {
                Trace.TraceWarning("{0}: {1}", name, string.Format(CultureInfo.InvariantCulture, format, args));
            }
        }
    }
}
