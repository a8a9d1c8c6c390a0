/*
 * Carries the LogParams of one log call to ILog's BeforeLogged and AfterLogged handlers.
 */
using System;

namespace NormeLin.Net.Logging.Contract.DataClasses
{
    public class LogEventArgs : EventArgs
    {
        public LogEventArgs(LogParams paramsToReport)
        {
            ParamsToReport = paramsToReport;
        }

        public LogParams ParamsToReport { get; }
    }
}
