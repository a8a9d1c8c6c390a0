using System;

namespace NormeLin.Net.Security.Contract.Interfaces
{
	/// <summary>
	/// FullKey identifies the function, and EntityID narrows it to one sub-entity.
	/// </summary>
	public interface IFunction
	{
		string Title { get; set; }

		string Description { get; set; }

		String FullKey { get; }

		/// <summary>
		/// A Id for some context situation. Extension to uniserval root key.
		/// </summary>
		int? EntityID { get; }
	}
}
