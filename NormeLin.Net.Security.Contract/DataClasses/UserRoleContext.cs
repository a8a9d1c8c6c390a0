/*
 * Extends RoleContext with an employee id and an optional list of parent user relations. The list
 * switches on inheritance output in ToString.
 */
using NormeLin.Net.Users.Contract.DataClasses;
using System;
using System.Linq;
using System.Text;

namespace NormeLin.Net.Security.Contract.DataClasses
{
	public class UserRoleContext : RoleContext
	{
		private UserRoleRelation[] _ParentUserEmployees;

		public IdData EmployeeID { get; set; }

		/// <summary>
		/// Never returns null: with no array set, it returns a new empty array.
		/// </summary>
		public UserRoleRelation[] ParentUserEmployeeIDs => _ParentUserEmployees ?? new UserRoleRelation[0];

		/// <summary>
		/// Stores the caller's array reference as given and returns this, so calls can be chained.
		/// </summary>
		public UserRoleContext SetParentRelation(UserRoleRelation[] parentUserEmployees)
		{
			_ParentUserEmployees = parentUserEmployees;
			return this;
		}

		/// <summary>
		/// True only for a non-null array with at least one entry.
		/// </summary>
		public bool WithInheritance => _ParentUserEmployees != null && _ParentUserEmployees.Length > 0;

		public override string ToString()
		{
			return ToString(null, null);
		}

		public override string ToString(string format, IFormatProvider formatProvider)
		{
			if (formatProvider != null)
			{
				var f = formatProvider.GetFormat(GetType()) as ICustomFormatter;
				if (f != null)
				{
					return f.Format(format, this, formatProvider);
				}
			}
			// With inheritance, each relation is written as "Rel: ...; " before the base text.
			if (WithInheritance)
			{
				var sb = new StringBuilder();
				foreach (var r in ParentUserEmployeeIDs)
				{
					sb.AppendFormat("Rel: {0}; ", r);
				}
				sb.Append(base.ToString(format, formatProvider));
				return sb.ToString();
			}
			return base.ToString(format, formatProvider);
		}
	}
}
