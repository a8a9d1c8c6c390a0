/*
 * Adapts the application's ILog interface onto NLog loggers. Each constructor picks an NLog
 * logger: the shared "Default" logger, one named after a string or LoggerType, or a null logger.
 * The overloads that take header data then publish name/value pairs into NLog's global diagnostics
 * context and make sure the current info and exception log files are not empty. Every write builds
 * a LogParams, raises BeforeLogged, logs at the mapped NLog level and then raises AfterLogged;
 * handler exceptions are caught and logged instead of thrown.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Policy;
using NLog;
using NLog.Targets;
using NormeLin.Net.Logging.Contract.DataClasses;
using NormeLin.Net.Logging.Contract.Enums;
using NormeLin.Net.Logging.Contract.Interfaces;
using LogLevel = NormeLin.Net.Logging.Contract.Enums.LogLevel;
using NLogLevel = NLog.LogLevel;
using ILogger = NLog.ILogger;
using Logger = NLog.Logger;

namespace NormeLin.Net.Logging
{
    [Serializable]
    public class NLogLogger : ILog, ISerializable
    {
        private static bool _IsHeaderProcessed;
        /// <summary>
        /// Created on first construction and shared by every instance that uses the default logger.
        /// </summary>
        private static ILogger _DefaultLog;
        private ILogger _Log;

        public event EventHandler<LogEventArgs> BeforeLogged;
        public event EventHandler<LogEventArgs> AfterLogged;
        //Purpose: Initialisiert eine neue Instanz der NLogLogger-Klasse.
        public NLogLogger()
        {
            if (_DefaultLog == null)
                _DefaultLog = NLog.LogManager.GetLogger(@"Default");

            _Log = _DefaultLog;
        }

        public NLogLogger(Tuple<string, string>[] headerData) : this()
        {
            AddHeaderToLogFile(headerData);
        }

        //Purpose: Initialisiert eine neue Instanz der NLogLogger-Klasse.
        //Param. usingType: the Type, where the logger is used
        //Param. loggerName: the name to identify the logger within the LogManager
        public NLogLogger(Type usingType, string loggerName)
        {
            if (_DefaultLog == null)
                _DefaultLog = NLog.LogManager.GetLogger(@"Default");

            // A null, empty or "default" name (in any case) uses the shared default logger; any
            // other name gets NLog's logger of that name.
            if (string.IsNullOrEmpty(loggerName) || loggerName.Equals(@"default", StringComparison.InvariantCultureIgnoreCase))
                _Log = _DefaultLog;
            else
                _Log = NLog.LogManager.GetLogger(loggerName);
        }

        public NLogLogger(Type usingType, string loggerName, Tuple<string, string>[] headerData) : this(usingType, loggerName)
        {
            AddHeaderToLogFile(headerData);
        }

        //Purpose: Initialisiert eine neue Instanz der NLogLogger-Klasse.
        //Param. usingType: the Type, where the logger is used
        //Param. loggerName: the name to identify the logger within the LogManager
        /// <summary>
        ///  Initialisiert eine neue Instanz der <see cref=" NLogLogger" />-Klasse.
        /// </summary>
        /// <param name="usingType">the Type, where the logger is used</param>
        /// <param name="loggerType">the type to identify the logger within the LogManager</param>
        // ReSharper disable once MemberCanBePrivate.Global
        public NLogLogger(Type usingType, LoggerType loggerType)
        {
            if (_DefaultLog == null)
                _DefaultLog = NLog.LogManager.GetLogger(@"Default");
            // Null yields a null logger that discards output; any other type uses its enum name as
            // the NLog logger name.
            if (loggerType == LoggerType.Standard)
                _Log = _DefaultLog;
            else if (loggerType == LoggerType.Null)
                _Log = NLog.LogManager.CreateNullLogger();
            else
                _Log = NLog.LogManager.GetLogger(loggerType.ToString());
        }
        public NLogLogger(Type usingType, LoggerType loggerType, Tuple<string, string>[] headerData) : this(usingType, loggerType)
        {
            AddHeaderToLogFile(headerData);
        }

        private void AddHeaderToLogFile(Tuple<string, string>[] headerData)
        {
            // A null array skips the whole header step, including the file checks below.
            if (headerData == null) return;
            {
                foreach (var t in headerData)
                    GlobalDiagnosticsContext.Set(t.Item1, t.Item2);

                // Expects a file target named "f" in the current NLog configuration; if it is
                // missing or of another type, the cast or the FileName access throws out of the
                // constructor.
                var  loginformationtarget = (FileTarget)NLog.LogManager.Configuration.FindTargetByName(@"f");
                var  logEventInfo2 = new LogEventInfo { TimeStamp = DateTime.Now };

                // Renders the target's file-name layout for the current time, giving the file that
                // is being written to now.
                var informationFile = loginformationtarget.FileName.Render(logEventInfo2);
                // Reads the whole file to see whether it has content; only a missing or empty file
                // gets the one-line entry below.
                if (!File.Exists(informationFile) || File.ReadAllText(informationFile).Length == 0)
                {
                    var infoLoggerHeader = NLog.LogManager.GetLogger(@"HeaderLogger");
                    // What this entry looks like is decided by the NLog configuration for the
                    // HeaderLogger name.
                    infoLoggerHeader?.Info(@"-");
                }

                // Same check for the exception file target named "e", with the entry written
                // through HeaderLoggerExc.
                var  logexceptiontarget = (FileTarget)NLog.LogManager.Configuration.FindTargetByName(@"e");
                var  logEventInfo = new LogEventInfo { TimeStamp = DateTime.Now };

                var   exFile = logexceptiontarget.FileName.Render(logEventInfo);
                // ReSharper disable once InvertIf
                if (!File.Exists(exFile) || File.ReadAllText(exFile).Length == 0)
                {
                    var errorLoggerHeader = NLog.LogManager.GetLogger(@"HeaderLoggerExc");
                    errorLoggerHeader?.Info(@"-");
                }
            }
        }
        #region ILog Members


        public void Log(LogLevel level, object message, Exception exception)
        {
            // The message is turned into text up front; a null message becomes an empty string.
            var par = new LogParams(exception) { CurrentLevel = level, CurrentMessage = $"{message}" };
            OnBeforeLogged(new LogEventArgs(par));
            // Level and message are read back from par after BeforeLogged rather than taken from
            // the arguments.
            _Log.Log(TransformLevel(par.CurrentLevel), exception, par.CurrentMessage ?? "");
            OnAfterLogged(new LogEventArgs(par));
        }

        public void Log(LogLevel level, object message)
        {
            string txt;
            // Levels whose enum value is above Info get Environment.StackTrace appended after a
            // colon and a new line, so the call stack is logged even without an exception object.
            if(level > LogLevel.Info)
                txt = $"{message}:{Environment.NewLine}{Environment.StackTrace}";
            else 
                txt = $"{message}";

            var par = new LogParams(null) { CurrentLevel = level, CurrentMessage = txt };
            OnBeforeLogged(new LogEventArgs(par));
            _Log.Log(TransformLevel(par.CurrentLevel), par.CurrentMessage);
            OnAfterLogged(new LogEventArgs(par));
        }

        public void LogFormat(LogLevel level, IFormatProvider provider, string format, params object[] args)
        {
            // Handlers see the unformatted format string; NLog fills in args with the given
            // provider when it writes the event.
            var par = new LogParams(null) { CurrentLevel = level, CurrentMessage = format };
            OnBeforeLogged(new LogEventArgs(par));
            _Log.Log(TransformLevel(par.CurrentLevel), provider, par.CurrentMessage, args);
            OnAfterLogged(new LogEventArgs(par));
        }

        /// <summary>
        /// Logs a preformatted string
        /// </summary>
        /// <param name="level">The level to log (DEBUG, INFO, ERROR, FATAL)</param>
        /// <param name="format">A preformatted string for output</param>
        /// <param name="args">Arguments for the preformatted string</param>
        public void LogFormat(LogLevel level, string format, params object[] args)
        {
            var par = new LogParams(null) { CurrentLevel = level, CurrentMessage = format };
            OnBeforeLogged(new LogEventArgs(par));
            // NLog formats par.CurrentMessage with args itself, so neither event ever sees the
            // formatted text.
            _Log.Log(TransformLevel(par.CurrentLevel), par.CurrentMessage, args);
            OnAfterLogged(new LogEventArgs(par));
        }

        public bool IsEnabled(LogLevel level)
        {
            // Notice and All report false here even when Debug is enabled, although TransformLevel
            // writes them at Debug.
            switch (level)
            {
                case LogLevel.Critical: return _Log.IsFatalEnabled;
                case LogLevel.Debug: return _Log.IsDebugEnabled;
                case LogLevel.Error: return _Log.IsErrorEnabled;
                case LogLevel.Info: return _Log.IsInfoEnabled;
                case LogLevel.Warning: return _Log.IsWarnEnabled;
                case LogLevel.Notice:
                case LogLevel.All:
                default: 
                    return false;
            }
        }
        #endregion

        //Purpose: Behandelt das BeforeLogged-Event-
        //Param. e: Event-Informationen.
        protected virtual void OnBeforeLogged(LogEventArgs e)
        {
            // An exception thrown by a handler is logged as an error on this same logger and not
            // rethrown, so the write itself still happens.
            try
            { BeforeLogged?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                _Log.Error(ex, "Error on executing BeforeLogged event");
            }
        }

        //Purpose: Behandelt das AfterLogged-Event-
        //Param. e: Event-Informationen.
        protected virtual void OnAfterLogged(LogEventArgs e)
        {
            // Same handling as OnBeforeLogged: a failing handler has no effect on the write that
            // has already happened.
            try
            { AfterLogged?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                _Log.Error(ex, "Error on executing AfterLogged event");
            }
        }


        private NLogLevel TransformLevel(LogLevel applicationLogLevel)
        {
            switch (applicationLogLevel)
            {
                case LogLevel.Critical: return NLogLevel.Fatal;
                case LogLevel.Debug: return NLogLevel.Debug;
                case LogLevel.Error: return NLogLevel.Error;
                case LogLevel.Info: return NLogLevel.Info;
                case LogLevel.Warning: return NLogLevel.Warn;
                case LogLevel.Notice:
                case LogLevel.All:
                // Notice, All and any unlisted value are written at Debug.
                default: return NLogLevel.Debug;
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            
        }
    }
}
