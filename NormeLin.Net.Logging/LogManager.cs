/*
 * Chooses and builds the ILog instances the application logs through, keeping all of its state in
 * static fields shared by every caller. The static constructor runs Init, which selects NLog and
 * stores header data; GetLog then creates an NLogLogger for NLog, or a do-nothing DebugLogger for
 * any other system or whenever construction throws. The string overload fills in build and
 * operating-system header values on first use when none were given, while the LoggerType overload
 * only honours types registered through AddLogger. SetThreadProperty writes per-thread values into
 * NLog's mapped diagnostics context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using NormeLin.Net.Logging.Contract;
using NormeLin.Net.Logging.Contract.DataClasses;
using NormeLin.Net.Logging.Contract.Enums;
using NormeLin.Net.Logging.Contract.Interfaces;

namespace NormeLin.Net.Logging
{
    /// <summary>
    /// Central administrator level for application wide logging
    /// </summary>
    public class LogManager
    {
        public static string BookingLogger = "BookingLogger";

        /// <summary>
        /// Selects the branch that GetLog and SetThreadProperty take; Init sets it to NLog, and any
        /// other value yields DebugLogger instances.
        /// </summary>
        public static LogSystem _System;

        #region Singleton variables and constructors

        /// <summary>
        /// Logger types enabled through AddLogger, kept free of duplicates; shared by all callers
        /// and read by the LoggerType overload of GetLog.
        /// </summary>
        static  List<LoggerType>   TypeList = new List<LoggerType>();

        /// <summary>
        /// Name/value pairs passed to each new NLogLogger; when this is an empty array,
        /// GetLog(Type, string) replaces it with build and OS details.
        /// </summary>
        static  Tuple<string, string>[] _HeaderData;

        /// <summary>
        /// Runs once before the class is first used, so _System is NLog and _HeaderData is an empty
        /// array even if no instance is ever made.
        /// </summary>
        static LogManager()
        {
            Init(new Tuple<string, string>[] { });
        }

        /// <summary>
        /// Der Standardkonstruktor
        /// </summary>
        public LogManager()
        {
            // Instance constructors overwrite the static header data, so creating a LogManager
            // changes what every later GetLog call passes on.
            _HeaderData = new Tuple<string, string>[0];
        }
        public LogManager(Tuple<string, string>[] headerData)
        {
            _HeaderData = headerData;
        }

        #endregion

        /// <summary>
        /// Internal fallback logger which discards all messages
        /// </summary>
        internal class DebugLogger : ILog
        {
            public event EventHandler<LogEventArgs> BeforeLogged;
            public event EventHandler<LogEventArgs> AfterLogged;

            /// <summary>
            /// Reports every level as enabled, although every write below is discarded.
            /// </summary>
            public bool IsEnabled(LogLevel level)
            {
                return true;
            }

            public void Log(LogLevel level, object message)
            {
            }

            public void Log(LogLevel level, object message, Exception exception)
            {

            }

            public void LogFormat(LogLevel level, string format, params object[] args)
            {
                try
                {
                }
                catch
                {
                }
            }

            public void LogFormat(LogLevel level, IFormatProvider provider, string format, params object[] args)
            {
                try
                {
                }
                catch
                {
                }
            }
        }




        // ReSharper disable once InconsistentNaming
        public IEnumerable<LoggerType> ActivatedLoggers => TypeList.ToArray();

        public static void Init(Tuple<string, string>[] headerData)
        {
            // Resets the system to NLog on every call, which SetThreadProperty relies on when it
            // falls back to Init.
            _System = LogSystem.NLog;
            _HeaderData = headerData;
        }

        /// <summary>
        /// Generates an instance of a given logging system
        /// </summary>
        /// <param name="usingType">Type, which will be logged ('Whoever called the logger')</param>
        /// <param name="loggerName">The name of the buildLogger, which bundles logs for recognition (like 'SecurityLog' for logging for security)</param>
        /// <returns>An <see cref="ILog"/> implementation</returns>
        public static ILog GetLog(Type usingType, string loggerName = null)
        {
            try
            {

                switch (_System)
                {
                    case LogSystem.NLog:
                        // Filled only when empty, and the new array stays in the static field, so
                        // later calls and the LoggerType overload reuse it; a null array throws
                        // here and the catch returns a DebugLogger.
                        if (_HeaderData.Length == 0)
                           _HeaderData =  new Tuple<string, string>[]
                            {
                                new Tuple<string, string>("VersionString", BuildInfo.cVersionString),
                                new Tuple<string, string>("INTERNE_KENNUNG", BuildInfo.cINTERNE_KENNUNG),
                                new Tuple<string, string>("FeatureLizenz", BuildInfo.cFeatureLizenz),
                                new Tuple<string, string>("RELEASE_NUMMER",BuildInfo.cRELEASE_NUMMER),
                                new Tuple<string, string>("BUILDNAME",BuildInfo.cBUILDNAME),
                                new Tuple<string, string>("WINDOWSVERSION",OSInfo.Edition
                                                                                       + " Name:" + OSInfo.Name
                                                                                      + " Version:" +OSInfo.Version?.ToString()
                                                                                     + " ServicePack:" +OSInfo.ServicePack),
                                new Tuple<string, string>("RevisionNumber",SVN.RevisionNumberString),
                                new Tuple<string, string>("RevisionDate",$"{SVN.RevisionDate}")
                            };
                        // The NLogLogger constructor can throw, for example when the configured
                        // file targets are missing; that lands in the catch below, so setup
                        // failures never reach the caller.
                        return new NLogLogger(usingType, loggerName, _HeaderData);
                    case LogSystem.Log4Net:
                    default:
                        return new DebugLogger();
                }
            }
            catch
            {
                return new DebugLogger();
            }
        }

        /// <summary>
        /// Generates an instance of a given logging system
        /// </summary>
        /// <param name="usingType">Type, which will be logged ('Whoever called the logger')</param>
        /// <param name="loggertype">The loggerType</param>
        /// <returns>An <see cref="ILog"/> implementation</returns>
        public static ILog GetLog(Type usingType, LoggerType loggertype)
        {
            try
            {

                switch (_System)
                {
                    case LogSystem.NLog:
                        // A logger type not registered through AddLogger is mapped to Null, which
                        // gives an NLog null logger that drops everything.
                        return new NLogLogger(usingType, TypeList.Contains(loggertype)? loggertype: LoggerType.Null, _HeaderData);
                    case LogSystem.Log4Net:
                    default:
                        return new DebugLogger();
                }
            }
            catch
            {
                return new DebugLogger();
            }
        }

        public static void AddLogger(LoggerType logger)
        {
            // Duplicates are ignored, so a single RemoveLogger call is enough to disable a type.
            if (!TypeList.Contains(logger)) TypeList.Add(logger);
        }

        public static void RemoveLogger(LoggerType logger)
        {
            if (TypeList.Contains(logger)) TypeList.Remove(logger);
        }

        public static void SetThreadProperty(ThreadProperty key, string value)
        {
            switch(_System)
            {
                // Re-runs Init, which switches _System to NLog, and returns without storing the
                // value.
                case LogSystem.Log4Net:
                    Init(_HeaderData);
                    break;
                case LogSystem.NLog:
                    // NLog's mapped diagnostics context is per thread, so the value, stored under
                    // the key's enum name, is seen only by log events written on the calling
                    // thread.
                    NLog.MappedDiagnosticsContext.Set(key.ToString(), value);
                    break;
                default:
                    Init(_HeaderData);
                    // Init has just set _System to NLog, so this recursive call takes the NLog
                    // case and ends there.
                    SetThreadProperty(key, value);
                    break;
            }
        }
    }
}
