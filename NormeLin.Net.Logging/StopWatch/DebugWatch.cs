/*
 * Times a named span with a System.Diagnostics.Stopwatch behind the IWatch interface and logs
 * almost nothing. Start, Restart and Print only move the stopwatch and the last-print mark, and
 * they ignore any action text passed to them. The one exception is the Stop overload that takes a
 * limit: it creates an NLogLogger and writes one Info entry when the elapsed time reached that
 * limit. The constructor copies the three thresholds into static fields, so the most recent
 * construction sets them for every instance.
 */
using NormeLin.Net.Logging.Contract.Enums;
using NormeLin.Net.Logging.Contract.StopWatch;
using System.Diagnostics;
using System.Security.Claims;

namespace NormeLin.Net.Logging.StopWatch
{
    public class DebugWatch : IWatch
    {
        private static int _GlobalCounter = 0;

        private int _ID;
        private long _LastMilliseconds;
        private string _Name;
        private string _UserName;
        private Stopwatch _Watch = new Stopwatch();
        public string Name => _Name;

        internal DebugWatch(string name, long infoLevel, long warningLevel, long criticalLevel)
        {
            // The id is the next value of a counter shared by all instances, so the first watch
            // gets 1.
            _ID = _GlobalCounter = _GlobalCounter + 1;

            _Name = name;
            _MSInfo = infoLevel;
            _MSCritical = criticalLevel;
            _MSWarning = warningLevel;

            // This is null when there is no current principal or identity.
            _UserName = ClaimsPrincipal.Current?.Identity?.Name;
        }

        private static long _MSInfo = 100;
        private static long _MSWarning = 500;
        private static long _MSCritical = 1000;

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

        public void Print(string step)
        {
            _LastMilliseconds = _Watch.ElapsedMilliseconds;
        }

        public void Restart()
        {
            _Watch.Reset();
            _LastMilliseconds = 0;
            _Watch.Start();
        }

        public void Restart(string action)
        {
            _Watch.Reset();
            _LastMilliseconds = 0;
            _Watch.Start();
        }

        /// <summary>
        /// Start does not reset the stopwatch, so a Start after Stop resumes from the earlier
        /// elapsed time; Restart begins from zero.
        /// </summary>
        public IWatch Start()
        {
            _LastMilliseconds = 0;
            _Watch.Start();
            return this;
        }

        public IWatch Start(string action)
        {
            _LastMilliseconds = 0;
            _Watch.Start();
            return this;
        }

        public void Stop()
        {
            _Watch.Stop();
        }

        public void Stop(string action)
        {
            _Watch.Stop();
        }

        public void Stop(string action, long assertedMaxMilliSeconds)
        {
            _Watch.Stop();

            NLogLogger logger = new NLogLogger();

            // The entry is written only when the time equals or exceeds the limit; with a limit of
            // 200, 199ms writes nothing and 200ms writes the entry.
            if (_Watch.ElapsedMilliseconds >= assertedMaxMilliSeconds)
                logger.Log(LogLevel.Info, "Zu lange Ausführungszeit");
        }

        public IWatch Start(string actionFormatString, object object0)
        {
            _LastMilliseconds = 0;
            _Watch.Start();
            return this;
        }
    }
}
