/*
 * Exposes fixed revision constants and two timestamps parsed from fixed strings on each read,
 * returning null if parsing fails.
 */
using System;
using System.Globalization;

namespace NormeLin.Net.Logging
{
    public class SVN
    {
        public const int RevisionNumber = 176439;
        public const string RevisionNumberString = @"176439";

        // ReSharper disable once UnusedMember.Global
        public static DateTime? RevisionDate
        {
            get
            {
                // AssumeUniversal without AdjustToUniversal treats the text as UTC and returns it
                // converted to local time, so the hour returned depends on the machine's time
                // zone.
                if (DateTime.TryParseExact(@"2024-10-29 07:41:15", "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var result))
                    return result;
                
                return null;
            }
        }
        // ReSharper disable once UnusedMember.Global
        public static DateTime? InfoFrom
        {
            get
            {
                if (DateTime.TryParseExact(@"2024-10-29 07:49:04", "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var result))
                    return result;

                return null;
            }
        }
    }
}
