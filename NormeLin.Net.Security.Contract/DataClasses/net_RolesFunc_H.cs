/*
 * History row that adds an optional deletion timestamp and the id of the deleting user.
 */
using System;
using NormeLin.Net.Security.Contract.Enums;

namespace NormeLin.Net.Security.Contract.DataClasses
{
	public class net_RolesFunc_H : net_RolesFunc
	{
		#region Public Properties

		public DateTime? DeletedDate { get; set; }

		public String DeletedID { get; set; }

		#endregion
	}
}
