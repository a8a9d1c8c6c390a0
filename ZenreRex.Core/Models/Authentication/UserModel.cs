/*
 * Holds a user's API credentials and profile details. The constructors fill the credentials and a
 * few profile fields, HasCredentials checks that both credentials are present, and ToString gives
 * a text form with the password masked.
 */
using System.Collections.Generic;

namespace ZenreRex.Core.Models.Authentication
{
    public class UserModel
    {
        public string ApiUser { get; set; }
        public string ApiPass { get; set; }

        public int EmployeeID { get; set; }
        public string UserName { get; set; }
        public bool IsFemale { get; set; }
        public string UserImage { get; set; }
        /// <summary>
        /// No constructor sets DepartmentKey, DepartmentName, AbsenceSubstitutionCount,
        /// ArchivMitPasswort or Dienstreise, so the strings and the list stay null until assigned.
        /// </summary>
        public string DepartmentKey { get; set; }
        public string DepartmentName { get; set; }
        public string Locale { get; set; }
        public bool BookingGeoPosRequired { get; set; }
        public int AbsenceSubstitutionCount { get; set; }
        public bool ArchivMitPasswort { get; set; }
        public List<int> Dienstreise { get; set; }

        /// <summary>
        /// A default user has empty credentials, so HasCredentials returns false for it.
        /// </summary>
        public UserModel() : this("", "", "", true)
        {
        }

        /// <summary>
        /// Only the two credentials are required; for example, new UserModel("u", "p") gives an
        /// empty name, image and locale, ID 0, IsFemale true and no geo position requirement.
        /// </summary>
        public UserModel(string apiUser, string apiPass, string userName = "", bool isFemale = true, string userImage = "", string locale = "", int id = 0, bool geoPosRequired = false)
        {
            ApiUser = apiUser;
            ApiPass = apiPass;
            UserName = userName;
            IsFemale = isFemale;
            UserImage = userImage;
            Locale = locale;
            EmployeeID = id;
            BookingGeoPosRequired = geoPosRequired;
        }

        /// <summary>
        /// Both values must be non-empty; user details such as the name or employee ID play no part
        /// in the check.
        /// </summary>
        public bool HasCredentials()
        {
            return !string.IsNullOrEmpty(ApiUser) && !string.IsNullOrEmpty(ApiPass);
        }
        public override string ToString()
        {
            // A set password shows as *** and an unset one as empty text. IsFemale,
            // AbsenceSubstitutionCount, ArchivMitPasswort and Dienstreise are left out.
            return string.Format("[User: ApiUser={0}, ApiPass={1}, UserName={2}, UserImage={3}, DepartmentKey={4}, DepartmentName={5}, Locale={6}, EmployeeID={7}, BookingGeoPosRequired={8}]", this.ApiUser, string.IsNullOrEmpty(this.ApiPass) ? "" : "***", UserName, UserImage, DepartmentKey, DepartmentName, Locale, EmployeeID, BookingGeoPosRequired);
        }
    }
}
