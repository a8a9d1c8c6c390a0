/*
 * Returns an IWatch by name; traceSubWatches defaults to false.
 */
using NormeLin.Net.Logging.Contract.StopWatch;

namespace NormeLin.Net.Logging.Contract.Interfaces
{
    public interface IWatchFactory
    {
        IWatch GetWatch(string name, bool traceSubWatches = false);
    }
}
