/*
 * Names three logger kinds, with Null as the default value zero.
 */
namespace NormeLin.Net.Logging.Contract.Enums
{
    public enum LoggerType
    {
        Null, Standard, Booking
    }
}
