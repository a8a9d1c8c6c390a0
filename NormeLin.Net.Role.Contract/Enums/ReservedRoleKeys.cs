namespace NormeLin.Net.Role.Contract.Enums
{
	/// <summary>
	/// Reserved role key names; as an enum they hold no explicit values, so reordering members
	/// changes their numeric values.
	/// </summary>
	public enum ReservedRoleKeys
	{
		/// <summary>
		/// Abteilungsleiter
		/// </summary>
		AbtLeiter,

		/// <summary>
		/// Genehmiger im Workflow (root)
		/// </summary>
		Genehmiger,

		Mitarbeiter,

		/// <summary>
		/// Mitglied einer Berufsgruppe
		/// </summary>
		PAResp,

		/// <summary>
		/// Mitglied einer Planungszeitgruppe
		/// </summary>
		PZResp,

		/// <summary>
		/// interner Systemaccount
		/// </summary>
		System,

		/// <summary>
		/// Teamleiter
		/// </summary>
		TeamLeiter
	}
}
