/*
 * Contract for a named stopwatch whose Start overloads return the watch itself, so a call can be
 * chained. Restart, Print and Stop follow, one Stop taking an asserted maximum in milliseconds.
 */
namespace NormeLin.Net.Logging.Contract.StopWatch
{
    public interface IWatch
    {
        #region properties

        string Name { get; }

        #endregion
        #region Methods

        IWatch Start();

        IWatch Start(string action);

        IWatch Start(string actionFormatString, object object0);

        void Restart();

        void Restart(string action);

        void Print(string step);

        void Stop();

        void Stop(string action);

        void Stop(string action, long assertedMaxMilliSeconds);

        #endregion
    }
}
