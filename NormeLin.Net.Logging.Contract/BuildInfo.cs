/*
 * Compile-time build, version and licence constants, plus a few static checks derived from them.
 * IsFinallyReleased and the test list in cKundennummerArray together decide RunOnLicenceValid, and
 * the assembly title constant also pulls in the revision string from SVN.
 */
using System;

namespace NormeLin.Net.Logging.Contract
{

    public class BuildInfo
    {
        public enum branches
        {
            None,
            Trunk,
            StableZweig,
            StableUpdate,
            FeatureZweig,
            FeatureUpdate,
            Extern,
            Intern
        }

        public const branches cBranchType = branches.StableUpdate;
        public const string cBRANCH_NAME = "StableUpdate";
        public const string cBUILDNAME = "StableUpdate October";
        public const string cRELEASE_NUMMER = "102";
        public const int cRELEASE_NUMMER_INT = 102;
        public const int cMAJOR_VERSION = 2024;
        public const int cFR_Nummer = -1;
        public const int cSR_Nummer = -1;
        public const int cTAG_Nummer = 0;
        public const string cVERSIONLETTER = "";
        public const int cTAG_MONTH = 0;
        public const int cTAG_YEAR = 0;
        public const int PRODUCT_LICENCE_VERSION = 9;
        public const string cFeatureLizenz = "FRPM";

        public const string cINTERNE_KENNUNG = "2024";
        public const bool cIS_ReleaseCandidate = true;

        public const string cVersionString = cVersionShortString;
        public const string cVersionShortString = "2024.24.10.29";
        public const long cVersionInt = 2024241029;

        /// <summary>
        /// True only when the build is not a release candidate and not on an update branch; with
        /// cIS_ReleaseCandidate true and cBranchType StableUpdate, it is false.
        /// </summary>
        public static bool IsFinallyReleased { get { return (cIS_ReleaseCandidate == false && IsUpdate == false) ? true : false; } }

        public static bool IsUpdate { get { return (cBranchType == branches.StableUpdate) || (cBranchType == branches.FeatureUpdate) ? true : false; } }

        public const int cMajorVersionInt = cMAJOR_VERSION;
        public static readonly int[] cKundennummerArray = { 0 };    // for TestRun default. must be sorted for next binarySearch

        /// <summary>
        /// Prüft, ob die Kundennummer zu den Kundennummern gehört, die als TestRun laufen sollen.
        /// </summary>
        public static bool RunToTest(int licencseeID)
        {
            // BinarySearch returns a non-negative index on a hit and a negative value otherwise:
            // licensee 0 gives index 0, so true; licensee 5 gives -2, so false.
            return (Array.BinarySearch<int>(cKundennummerArray, licencseeID) > -1);
        }

        public static bool RunOnLicenceValid(int licencseeID)
        {
            // With the current constants IsFinallyReleased is false, so only IDs in the test list
            // pass.
            return (RunToTest(licencseeID) || IsFinallyReleased);
        }

        public const int cVersionIntYear = 2024;
        public const string cVersionIntYearString = "2024"; //cVersionIntYearString als string, da führende Nullen sonst verschluckt werden
        public const int cVersionIntMonth = 10;
        public const int cVersionIntDay = 29;
        public const int cVersionIntHour = 7;
        public const int cVersionIntMinute = 41;

        /// <summary>
        /// Evaluates at compile time to "StableUpdate October (Rel. 102 - Rev. 176439)"; it uses
        /// the string form of the revision because a constant string cannot be concatenated from an
        /// int constant.
        /// </summary>
        public const string cASSEMBLYTITLEADDITIONALINFO = cBUILDNAME + " (Rel. " + cRELEASE_NUMMER + " - Rev. " + SVN.RevisionNumberString + ")";
    }
}
