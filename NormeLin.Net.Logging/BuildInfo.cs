/*
 * Holds compile-time constants that identify this build (branch, release, version, licence type,
 * timestamp parts) and a few static checks built on them. IsUpdate tests the branch,
 * IsFinallyReleased adds the release-candidate flag, and RunOnLicenceValid combines that with a
 * lookup of a licensee ID in cKundennummerArray. LogManager copies several of these strings into
 * the header data it hands to each NLog logger.
 */
using System;

namespace NormeLin.Net.Logging
{
    public class BuildInfo
    {
        public const branches   cBranchType             = branches.StableUpdate;
        public const string     cBRANCH_NAME            = @"StableUpdate";
        /// <summary>
        /// BuildName represents public name of the build (Trunk, StableZweig, StableUpdate, FeatureZweig, FeatureUpdate)
        /// </summary>
        public const string     cBUILDNAME              = @"StableUpdate October";
        /// <summary>
        /// Release number just the current release number of the software without internal build number
        /// </summary>
        public const string     cRELEASE_NUMMER         = @"102";
        public const int        cRELEASE_NUMMER_INT     = 102;
        public const int        cMAJOR_VERSION          = 2024;
        public const int        cFR_Nummer              = -1;
        public const int        cSR_Nummer              = -1;
        public const int        cTAG_Nummer             = 0;
        public const string     cVERSIONLETTER          = "";
        public const int        cTAG_MONTH              = 0;
        public const int        cTAG_YEAR               = 0;
        public const int        PRODUCT_LICENCE_VERSION = 9;
        /// <summary>
        /// LICENCE TYPE of this BUILD MUST CHANGED hardcoded BEFORE RELEASE
        /// </summary>
        public const string     cFeatureLizenz          = @"FRPM";
        /// <summary>
        /// If changed, please adjust <see cref="BuildScriptCore"/>!!!!!!!!!!!!
        /// </summary>
        public const string     cINTERNE_KENNUNG        = @"2024";
        public const bool       cIS_ReleaseCandidate    = true;
        /// <summary>
        /// RunToTest searches this array with Array.BinarySearch, so any values placed here must be
        /// kept in ascending order or lookups can miss.
        /// </summary>
        public static readonly int[] cKundennummerArray = new int[1];
        // ReSharper disable once InconsistentNaming
        public const string cVersionString              = @"2024.24.10.29";
        public const string cVersionShortString         = @"2024.24.10.29";
        /// <summary>
        /// Same digits as cVersionString with the dots removed; keep the two in step when either
        /// changes.
        /// </summary>
        public const long   cVersionInt                 = 2024241029;
        public const int    cMajorVersionInt            = 2024;
        public const int    cVersionIntYear             = 2024;
        public const string cVersionIntYearString       = @"2024";
        public const int    cVersionIntMonth            = 10;
        public const int    cVersionIntDay              = 29;
        public const int    cVersionIntHour             = 7;
        public const int    cVersionIntMinute           = 41;
        public const string cASSEMBLYTITLEADDITIONALINFO = @"StableUpdate October (Rel. 102 - Rev. 176439)";

        /// <summary>
        /// Branch kinds with explicit values; cBranchType at the top of the class picks one of them
        /// for this build.
        /// </summary>
        public enum branches
        {
            // ReSharper disable once UnusedMember.Global
            None            =   0,
            Trunk           =   1,
            StableZweig     =   2,
            StableUpdate    =   3,
            FeatureZweig    =   4,
            FeatureUpdate   =   5,
            Extern          =   6,
            Intern          =   7
        }
        
        // ReSharper disable once UnusedMember.Global
        public static bool IsFinallyReleased
        {
            get
            {
                // True only for an update-branch build that is not a release candidate; with
                // cBranchType set to StableUpdate and cIS_ReleaseCandidate set to true above, this
                // returns false.
                return IsUpdate && !cIS_ReleaseCandidate;
            }
        }

        public static bool IsUpdate
        {
            get
            {
                branches checkBranch;
                checkBranch = branches.StableUpdate;
                // Both comparisons test cBranchType against StableUpdate, so the result equals the
                // first comparison alone.
                return cBranchType == branches.StableUpdate
                       && cBranchType == checkBranch;
            }
        }

        public static bool RunToTest(int licencseeID)
        {

            // BinarySearch returns the index when the value is found and a negative number
            // otherwise, so any index from 0 up counts as a match.
            return Array.BinarySearch(cKundennummerArray, licencseeID) > -1;
        }

        // ReSharper disable once UnusedMember.Global
        public static bool RunOnLicenceValid(int licencseeID)
        {
            // Accepts a licensee listed in cKundennummerArray, or anyone once the build counts as
            // finally released.
            return RunToTest(licencseeID) || IsFinallyReleased;
        }
    }
}
