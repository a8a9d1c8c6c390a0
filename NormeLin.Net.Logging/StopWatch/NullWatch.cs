/*
 * Provides an IWatch that measures and logs nothing: every member is empty or constant, so it can
 * replace a real watch without callers checking for null.
 */
using NormeLin.Net.Logging.Contract.StopWatch;

namespace NormeLin.Net.Logging.StopWatch
{
    public class NullWatch : IWatch
    {
        #region  IWatch Members   ============================================================================
        public string Name { get { return "NullWatch"; } }
        public void Print(string step) { }
        public void Restart() { }
        public void Restart(string action) { }
        /// <summary>
        /// Each Start overload returns this rather than a new watch, so chained calls such as
        /// Start(...).Stop(...) still work on the same object.
        /// </summary>
        public IWatch Start() { return this; }
        public IWatch Start(string action) { return this; }
        public IWatch Start(string actionFormatString, object arg) { return this; }
        public void Stop() { }
        public void Stop(string action) { }
        public void Stop(string action, long assertedMaxMilliSeconds) { }
        #endregion
    }
}
