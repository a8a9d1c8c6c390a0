/*
 * Creates stopwatches according to static settings shared by every factory instance.
 * RefreshSettings stores a logger name and three millisecond thresholds. GetWatch returns a
 * LogWatch bound to that named log, a DebugWatch when the name is "debug" in any case, or
 * otherwise a NullWatch. The static constructor ends by calling RefreshSettings with no arguments,
 * so watches are NullWatch until a name is set.
 */
using System;
using NormeLin.Net.Logging.Contract.Interfaces;
using NormeLin.Net.Logging.Contract.StopWatch;

namespace NormeLin.Net.Logging.StopWatch
{
    public class WatchFactory :  IWatchFactory
    {
        private static ILog _Logger;
        private static string _LoggerName;
        private static long _MSInfo;
        private static long _MSWarning;
        private static long _MSCritical;

        static WatchFactory()
        {
             
            _Logger = LogManager.GetLog(typeof(LogWatch));
            RefreshSettings();
        }

        public static void RefreshSettings(string loggerName = null, long? infoLevel = default(long?), long? warningLevel = default(long?), long? criticalLevel = default(long?))
        {
            _LoggerName = loggerName;
            // Null, empty and "debug" all clear the logger; GetWatch separates the debug case by
            // rereading _LoggerName.
            if (string.IsNullOrEmpty(loggerName) || _LoggerName.Equals("debug", StringComparison.InvariantCultureIgnoreCase))
                _Logger = null;
            else
                _Logger = LogManager.GetLog(typeof(LogWatch), _LoggerName);
            // Thresholds not given fall back to 100, 500 and 2000 ms.
            _MSInfo = infoLevel ?? 100;
            _MSWarning = warningLevel ?? 500;
            _MSCritical = criticalLevel ?? 2000;
        }
        public static string GetSettings()
        {
            return string.Format("{0},{1},{2},{3}", _LoggerName, _MSInfo, _MSWarning, _MSCritical);
        }
        public IWatch GetWatch(string name, bool traceSubWatches = false)
        {
            if (_Logger != null)
                return new LogWatch(_Logger, name, _MSInfo, _MSWarning, _MSCritical, traceSubWatches);
            else if ("debug".Equals(_LoggerName, StringComparison.InvariantCultureIgnoreCase))
                return new DebugWatch(name, _MSInfo, _MSWarning, _MSCritical);
            else
                return new NullWatch();
        }
    }
}
