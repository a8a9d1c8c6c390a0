namespace NormeLin.Net.Logging.Contract.Enums
{
    /// <summary>
    /// Specifies the reporting level.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// The gaps between values leave room for levels in between. A higher number means more
        /// severe, so thresholds can compare numerically.
        /// </summary>
        All = 0, Debug = 1, Info = 3, Notice = 4, Warning = 5, Error = 10, Critical = 15
    }
}
