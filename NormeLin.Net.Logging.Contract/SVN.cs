/*
 * Supplies the revision number as int and string constants, and two timestamps that are parsed
 * from fixed text on every property read.
 */
using System;
using System.Globalization;

namespace NormeLin.Net.Logging.Contract
{
    /// <summary>
    /// SVN Revision Number for the current release
    /// </summary>
    public class SVN
    {
        public const int RevisionNumber = 176439;
        public const string RevisionNumberString = "176439";
        public static DateTime? RevisionDate
        {
            get
            {
                DateTime revisionDate;
                // AssumeUniversal reads the text as UTC and, without AdjustToUniversal, returns it
                // converted to local time; a parse failure yields null instead of throwing.
                if (DateTime.TryParseExact("2024-10-29 07:41:15", "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out revisionDate))
                    return revisionDate;
                else
                    return null;
            }
        }
        public static DateTime?  InfoFrom
        {
            get
            {
                DateTime infoFrom;
                // Same parse pattern as RevisionDate.
                if (DateTime.TryParseExact("2024-10-29 07:49:04", "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out infoFrom))
                    return infoFrom;
                else
                    return null;
            }
        }
    }
}
