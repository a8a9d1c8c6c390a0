/*
 * Times a named span and writes each Start, Restart, intermediate Print and Stop through an ILog,
 * keying every line by a per-instance id, the current user name and the watch name. The log level
 * grows with elapsed time against three thresholds held in static fields. Watches created with
 * tracing enabled subscribe to a static event. Every Stop on any watch first unsubscribes that
 * watch and then raises the event, so each other watch still listening counts the stopped watch's
 * name and lists those counts in its own Stop line.
 */
using NormeLin.Net.Logging.Contract.Enums;
using NormeLin.Net.Logging.Contract.Interfaces;
using NormeLin.Net.Logging.Contract.StopWatch;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Claims;
using System.Text;

namespace NormeLin.Net.Logging.StopWatch
{
    public class LogWatch : IWatch
    {
        private static int _GlobalCounter = 0;
        /// <summary>
        /// The logger is shared by all instances, and each constructor replaces it with the logger
        /// it receives.
        /// </summary>
        private static ILog _Logger = LogManager.GetLog(typeof(LogWatch));

        /// <summary>
        /// These thresholds are static like the logger, so each constructed watch resets them for
        /// all watches.
        /// </summary>
        private static long _MSInfo = 100;
        private static long _MSWarning = 500;
        private static long _MSCritical = 1000;

        private int _ID;
        private long _LastMilliseconds;
        private string _Name;
        private string _UserName;
        private Stopwatch _Watch = new Stopwatch();
        /// <summary>
        /// Counts stops per name of other watches that stopped while this one was listening; it is
        /// only filled when tracing is on.
        /// </summary>
        private Dictionary<string, int> _SubWatchesStats = new Dictionary<string, int>(50);

        internal LogWatch(ILog logger, string name,
            long infoLevel, long warningLevel, long criticalLevel, bool traceSubWatches)
        {
            // The increment is atomic, so concurrent constructions still get distinct ids,
            // starting at 1.
            _ID = System.Threading.Interlocked.Increment(ref _GlobalCounter);

            _Logger = logger;
            _Name = name;
            _MSInfo = infoLevel;
            _MSCritical = criticalLevel;
            _MSWarning = warningLevel;

            _UserName = ClaimsPrincipal.Current?.Identity?.Name;

            // Subscribes this instance to the stops of every other watch until its own Stop
            // removes it.
            if (traceSubWatches)
                SubWatchStop += Watch_SubWatchAppeared;
        }

        private delegate void WatchStopAppeared(IWatch sender);

        /// <summary>
        /// The empty handler means Invoke never meets a null event, even after every watch has
        /// unsubscribed.
        /// </summary>
        private static event WatchStopAppeared SubWatchStop = delegate { };

        private void Watch_SubWatchAppeared(IWatch sender)
        {
            // A watch with the same name is not counted, and that includes this watch itself.
            if (sender.Name.Equals(Name))
                return;

            // Watches stop on other threads too, so the counts are changed and read under a lock.
            lock (_SubWatchesStats)
            {
                if (_SubWatchesStats.ContainsKey(sender.Name))
                {
                    _SubWatchesStats[sender.Name]++;
                }
                else
                    _SubWatchesStats[sender.Name] = 1;
            }
        }

        private void StopAppeared()
        {
            SubWatchStop.Invoke(this);
        }

        public string Name => _Name;

        /// <summary>
        /// Maps elapsed milliseconds to a level using exclusive upper bounds; with the defaults, 99
        /// gives Info, 100 to 499 give Warning, 500 to 999 give Error, and 1000 or more give
        /// Critical.
        /// </summary>
        private LogLevel GetLevel(long milliSeconds)
        {
            if (milliSeconds < _MSInfo)
                return LogLevel.Info;
            if (milliSeconds < _MSWarning)
                return LogLevel.Warning;
            if (milliSeconds < _MSCritical)
                return LogLevel.Error;

            return LogLevel.Critical;
        }

        /// <summary>
        /// Does not reset the stopwatch, so a Start after Stop resumes from the earlier elapsed
        /// time.
        /// </summary>
        public IWatch Start()
        {
            _LastMilliseconds = 0;
            _Watch.Start();
            _Logger.LogFormat(LogLevel.Info, "{0}.{1}.{2}.Start {3:mm:ss.fff}", _ID, _UserName, _Name, DateTime.Now);
            return this;
        }

        public IWatch Start(string action)
        {
            _LastMilliseconds = 0;
            _Watch.Start();
            _Logger.LogFormat(LogLevel.Info, "{0}.{1}.{2}.{3}.Start {4:mm:ss.fff}", _ID, _UserName, _Name, action, DateTime.Now);
            return this;
        }

        public IWatch Start(string actionFormatString, object object0)
        {
            _LastMilliseconds = 0;
            _Watch.Start();
            // The action text is built from the caller's format string and one argument before the
            // log call.
            _Logger.LogFormat(LogLevel.Info, "{0}.{1}.{2}.{3}.Start {4:mm:ss.fff}",
                _ID, _UserName, _Name, string.Format(actionFormatString, object0), DateTime.Now);
            return this;
        }

        public void Restart()
        {
            // Logs the span that is ending, with its level taken from that span, before the
            // stopwatch is cleared and started again.
            _Logger.LogFormat(GetLevel(_Watch.ElapsedMilliseconds),
                "{0}.{1}.{2}.Restart {3:mm:ss.fff}, {4}ms",
                _ID, _UserName, _Name, DateTime.Now, _Watch.ElapsedMilliseconds);
            _Watch.Reset();
            _LastMilliseconds = 0;
            _Watch.Start();
        }

        public void Restart(string action)
        {
            _Logger.LogFormat(GetLevel(_Watch.ElapsedMilliseconds),
                "{0}.{1}.{2}.{3}.Restart {4:mm:ss.fff}, {5}ms",
                _ID, _UserName, _Name, action, DateTime.Now, _Watch.ElapsedMilliseconds);
            _Watch.Reset();
            _LastMilliseconds = 0;
            _Watch.Start();
        }

        public void Print(string step)
        {
            // The level comes from the total elapsed time, but the logged figure is the time since
            // the last Print or start; with the defaults, Prints at 120ms and 180ms log 120ms and
            // 60ms, both at Warning.
            _Logger.LogFormat(GetLevel(_Watch.ElapsedMilliseconds),
                "{0}.{1}.{2}.{3} {4}ms",
                _ID, _UserName, _Name, step, _Watch.ElapsedMilliseconds - _LastMilliseconds);
            _LastMilliseconds = _Watch.ElapsedMilliseconds;
        }

        public void Stop()
        {
            _Watch.Stop();
            // A null trace formats as an empty string, so without counts the line ends at the
            // millisecond value.
            _Logger.LogFormat(GetLevel(_Watch.ElapsedMilliseconds), "{0}.{1}.{2}.Stop: {3}ms{4}",
            _ID, _UserName, _Name, _Watch.ElapsedMilliseconds, GetSubwatchTrace());
            // Unsubscribing before raising the event keeps this watch from counting its own stop;
            // the counts are not cleared, so a further Stop lists them again.
            SubWatchStop -= Watch_SubWatchAppeared;
            StopAppeared();
        }

        public void Stop(string action)
        {
            _Watch.Stop();
            _Logger.LogFormat(GetLevel(_Watch.ElapsedMilliseconds), "{0}.{1}.{2}.{3}.Stop {4}ms{5}",
                _ID, _UserName, _Name, action, _Watch.ElapsedMilliseconds, GetSubwatchTrace());
            SubWatchStop -= Watch_SubWatchAppeared;
            StopAppeared();
        }

        public void Stop(string action, long assertedMaxMilliSeconds)
        {
            _Watch.Stop();
            // Works like the other Stop overloads but shows the asserted limit next to the
            // measured time; the limit does not affect the level.
            _Logger.LogFormat(GetLevel(_Watch.ElapsedMilliseconds), "{0}.{1}.{2}.{3}.Stop {4}ms (Soll < {5}){6}",
                _ID, _UserName, _Name, action, _Watch.ElapsedMilliseconds,
                assertedMaxMilliSeconds, GetSubwatchTrace());
            SubWatchStop -= Watch_SubWatchAppeared;
            StopAppeared();
        }

        /// <summary>
        /// Returns null when nothing was counted; otherwise it returns a header line followed by
        /// one "name (count)" entry per name, so a Db watch that stopped twice adds "Db (2)".
        /// </summary>
        public string GetSubwatchTrace()
        {
            lock (_SubWatchesStats)
            {
                if (_SubWatchesStats.Count > 0)
                {
                    StringBuilder sb = new StringBuilder(_SubWatchesStats.Count * 100);
                    sb.AppendLine("Subwatches:");
                    foreach (KeyValuePair<string, int> pair in _SubWatchesStats)
                        sb.AppendFormat("\r\n{0} ({1})", pair.Key, pair.Value);

                    return sb.ToString();
                }
            }

            return null;
        }
    }
}
