/*
 * One stored grant of rights: role key, full function key, allowed and denied RightsCode flags,
 * priority, and who created it and when.
 */
using System;
using NormeLin.Net.Security.Contract.Enums;

namespace NormeLin.Net.Security.Contract.DataClasses
{
	public class net_RolesFunc
	{
		#region Public Properties

		public Int32 net_RolesFuncID { get; set; }

		public String RoleKey { get; set; }

		public String FuncFullKey { get; set; }

		public RightsCode Allowed { get; set; }

		public RightsCode Denied { get; set; }

		public Int32 Prio { get; set; }

		public DateTime CreatedDate { get; set; }

		public String CreatedID { get; set; }

		#endregion
	}
}
