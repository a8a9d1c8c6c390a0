/*
 * Declares what a signed-in user offers beyond IUser: employee link, roles and admin flags, tenant
 * number, culture, application contexts, active periods and string-keyed profile data, leaving all
 * logic to implementations.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Net.Mail;
using net.itexcellence.basic;
using NormeLin.Net.DataObjects.Contract.Enums;
using NormeLin.Net.Security.Contract.DataClasses;
using NormeLin.Net.Users.Contract.DataClasses;

namespace NormeLin.Net.Security.Contract.Interfaces
{
    public interface IUserBase : Users.Contract.Interfaces.IUser
    {
        int? EmployeeID { get; }
        IEnumerable<UserRoleContext> GetRoles();

        int MandantenID { get; }
        MailAddress EmailBetrieb { get; }
        bool MatchingThreadUser { get; }
        /// <summary>
        /// Two overloads take a nullable int or an IdData, so callers holding either form can check
        /// the employee link without converting.
        /// </summary>
        bool IsEmployeeOfID(int? employeeID);
        bool IsEmployeeOfID(IdData employeeID);
        bool IsApplicationAdmin { get; }
        bool IsAktiv(Timeframe timeframe);
        bool IsSupportUser { get; }
        bool IsInRole(string role);
        ApplicationContext AppContext { get; }
        CultureInfo Culture { get; set; }
        void RefreshThreadCulture();
        bool IsAuthenticated { get; }
        /// <summary>
        /// C# binds the defaults, a null period and evenPartially true, at each call site, so
        /// changing them here requires recompiling callers.
        /// </summary>
        ApplicationContext GetPrimaryApplicationContext(Timeframe period = null, bool evenPartially = true);
        int PanelAccessLevel { get; }
        string VornameNachname { get; }
        string NachnameVorname { get; }
        bool IsMitarbeiter { get; }
        bool AktivePersonalZeiterfassung { get; }
        bool AktivePersonalAbrechnung { get; }
        System.Security.Principal.IIdentity Identity { get; }
        System.DateTime LetzterBuchungsAbschluss { get; }
        bool IsVorgesetzter { get; }
        bool IsLeiter { get; }
        int LandAmtlich { get; }
        bool IsInRolePersonalAbteilung { get; }

        IdData GetIdData();

        // Profile
        int SetProfileData(string favoriteDbKey, string newValue);
        string GetProfileData(string favoriteDbKey);
        void SetCurrentThreadPriciple();
        void DeleteProfileData();
    }
}
