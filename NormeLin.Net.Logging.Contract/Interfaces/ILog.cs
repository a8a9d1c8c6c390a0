/*
 * Logger contract: entries are written at a LogLevel from an object message, optionally with an
 * exception, or from a format string with arguments and an optional provider. IsEnabled checks a
 * level; two events hand LogEventArgs to subscribers.
 */
using NormeLin.Net.Logging.Contract.DataClasses;
using NormeLin.Net.Logging.Contract.Enums;
using System;

namespace NormeLin.Net.Logging.Contract.Interfaces
{
    public interface ILog
    {
        #region Methods

        void Log(LogLevel level, object message, Exception exception);

        void Log(LogLevel level, object message);

        void LogFormat(LogLevel level, IFormatProvider provider, string format, params object[] args);

        void LogFormat(LogLevel level, string format, params object[] args);

        bool IsEnabled(LogLevel level);

        #endregion

        #region Events
        event EventHandler<LogEventArgs> BeforeLogged;

        event EventHandler<LogEventArgs> AfterLogged;

        #endregion
    }
}
