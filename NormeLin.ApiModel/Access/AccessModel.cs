/*
 * Plain data classes describing access control: an AccessModel pairs a key with an AccessFlag
 * holding six independent permission booleans, RoleModel and FunctionAreaModel pair a key with a
 * title, and NewPasswordModel carries an old and a new password. RightsEditModel extends
 * RoleFunctionModel, so a rights edit carries the inherited Role and Function strings plus its own
 * fields. None of these classes holds logic beyond one constructor and one ToString override.
 */
using System.Collections.Generic;

namespace NormeLin.ApiModel.Access
{
    public class AccessModel
    {
        /// <summary>
        /// This is the only constructor, so an AccessModel cannot be created without giving both a
        /// key and a flag object.
        /// </summary>
        public AccessModel(string key, AccessFlag accessFlag)
        {
            this.Key = key;
            this.Flag = accessFlag;
        }

        public string Key { get; set; }
        public AccessFlag Flag { get; set; }
    }

    /// <summary>
    /// Role and Function come from the base class; EntityID is nullable, so an edit may carry no
    /// entity at all.
    /// </summary>
    public class RightsEditModel : RoleFunctionModel
    {
        public bool Add { get; set; }
        public bool Allowed { get; set; }
        public int Code { get; set; }
        public int? EntityID { get; set; }

    }

    public class RoleModel
    {
        public string Key { get; set; }
        public string Title { get; set; }
        public IEnumerable<int> EmployeeIDs { get; set; }

        /// <summary>
        /// Returns Title, so a role converted to text shows its title, or null when Title is unset.
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
    }

    /// <summary>
    /// Every flag starts false, so a new instance grants nothing until individual properties are
    /// set.
    /// </summary>
    public class AccessFlag
    {
        public bool ListView { get; set; }
        public bool DetailView { get; set; }
        public bool Create { get; set; }
        public bool Delete { get; set; }
        public bool Modify { get; set; }
        public bool Execute { get; set; }
    }

    public class NewPasswordModel
    {
        public string NewPassword { get; set; }
        public string OldPassword { get; set; }
    }

    public class RoleFunctionModel
    {
        public string Role { get; set; }
        public string Function { get; set; }
    }

    public class FunctionAreaModel
    {
        public string Key { get; set; }
        public string Title { get; set; }
    }
}
