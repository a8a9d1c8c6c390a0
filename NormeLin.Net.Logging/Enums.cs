/*
 * Declares enumerations for a per-thread logging property and two log backends numbered from 1.
 */
namespace NormeLin.Net.Logging
{
    #region Threadproperies extension
    public enum ThreadProperty
    {
        UserName
    }
    #endregion

    #region Logsystem Extension

    public enum LogSystem
    {
        Log4Net = 1,
        NLog = 2
    }

    #endregion
}
