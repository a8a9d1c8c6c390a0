/*
 * Holds one log entry's data: an exception fixed at construction, null by default, plus a level
 * and message that stay settable.
 */
using NormeLin.Net.Logging.Contract.Enums;
using System;

namespace NormeLin.Net.Logging.Contract.DataClasses
{
    public class LogParams
    {
        public LogParams(Exception exception = null)
        {
            Exception = exception;
        }

        public Exception Exception { get; }

        public LogLevel CurrentLevel
        { get; set; }

        public string CurrentMessage { get; set; }
    }
}
