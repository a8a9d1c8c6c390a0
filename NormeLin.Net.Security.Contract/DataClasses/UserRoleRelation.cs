/*
 * Pairs a RoleRelation kind with a parent user's IdData; as a struct, it is copied on assignment.
 */
using NormeLin.Net.Role.Contract.Enums;
using NormeLin.Net.Security.Contract.Interfaces;

namespace NormeLin.Net.Security.Contract.DataClasses
{
	public struct UserRoleRelation
	{
		public RoleRelation Relation { get; set; }

		public NormeLin.Net.Users.Contract.DataClasses.IdData ParentUserEmployeeID { get; set; }
	}
}
