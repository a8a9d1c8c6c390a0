using System.Linq;

namespace NormeLin.Net.Security.Contract.DataClasses
{
	/// <summary>
	/// DTO getting result from GetFunctionRights.
	/// Required to convert into a dictionary to make rights by key accessable.
	/// </summary>
	public class RightsEdit : RoleFunction
	{
		/// <summary>
		/// Code and EntityID carry raw values. Code is a plain int, so it can hold any RightsCode
		/// combination.
		/// </summary>
		public bool Add { get; set; }

		public bool Allowed { get; set; }

		public int Code { get; set; }

		public int? EntityID { get; set; }
	}
}
