/*
 * Holds an employee ID with either a display name or a property/boolean pair, depending on which
 * constructor is used. The factory methods build it from a SubstituteModel (name plus roles) or an
 * EmployeeModel (first and last name). ToString returns Name, so the object displays as that text.
 */
using NormeLin.ApiModel.Personal;

namespace ZenreRex.Core.Models.Presence
{
    public class EmployeeDataModel
    {
        public int EmployeeID { get; set; }
        public string Name { get; set; }
        public string Property { get; set; }
        public bool Value { get; set; }

        public EmployeeDataModel(int employeeID)
        {
            EmployeeID = employeeID;
        }

        public EmployeeDataModel(int employeeID, string name)
        {
            this.EmployeeID = employeeID;
            this.Name = name;
        }
        public EmployeeDataModel(int employeeID, string firstname, string lastname)
        {
            this.EmployeeID = employeeID;
            this.Name = firstname + " " + lastname;
        }
        /// <summary>
        /// The chained constructor first sets Name to "first last". This body then overwrites it,
        /// adding roles in parentheses only when roles is non-empty. For example, "Ann Lee" with
        /// "Admin" gives "Ann Lee (Admin)".
        /// </summary>
        public EmployeeDataModel(int employeeID, string firstname, string lastname, string roles) : this(employeeID, firstname, lastname)
        {
            var str = firstname + " " + lastname;
            if (!string.IsNullOrEmpty(roles))
            {
                str += " (" + roles + ")";
            }
            this.Name = str;
        }

        /// <summary>
        /// Leaves Name null, so ToString returns null for objects built here.
        /// </summary>
        public EmployeeDataModel(int employeeID, string property, bool value)
        {
            this.EmployeeID = employeeID;
            this.Property = property;
            this.Value = value;
        }

        internal static EmployeeDataModel FromSubstituteModel(SubstituteModel substituteModel)
        {
            return new EmployeeDataModel(substituteModel.ID, substituteModel.FirstName, substituteModel.LastName, substituteModel.Roles);
        }

        internal static EmployeeDataModel FromEmployeeModel(EmployeeModel employeeModel)
        {
            return new EmployeeDataModel(employeeModel.ID, employeeModel.Firstname, employeeModel.Lastname);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
