using System;
using System.Linq;

namespace NormeLin.Net.Security.Contract.DataClasses
{
	/// <summary>
	/// DTO getting result from GetAppScreenOfRole.
	/// Required for restoring the app screen name from api.
	/// </summary>
	public class RoleFunction
	{
		/// <summary>
		/// Role and Function are plain strings as returned by the lookup. Nothing here checks them.
		/// </summary>
		public String Role { get; set; }

		public String Function { get; set; }
	}
}
