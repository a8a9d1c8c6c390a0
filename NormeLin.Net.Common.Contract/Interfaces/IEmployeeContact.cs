/*
 * Contract for an employee's contact and status data, with mostly settable properties.
 */
namespace NormeLin.Net.Common.Contract.Interfaces;

public interface IEmployeeContact {
	int MitarbeiterID { get; set; }
	string PersonnelNo { get; set; }
	string Lastname { get; set; }
	string Firstname { get; set; }
	bool IsFavorite { get; set; }
	/// <summary>
	/// The two colour properties are read-only, so implementers derive them.
	/// </summary>
	string BackgroundColor { get; }
	string Color { get; }
	string Location { get; set; }
	/// <summary>
	/// Nullable, so null is a third state besides true and false.
	/// </summary>
	bool? InAction { get; set; }
	bool? Available { get; set; }
	string Reason { get; set; }
	string MergeText { get; set; }
	string Hint { get; set; }	
	string PhoneAtWork { get; set; }	
	string MobileAtWork { get; set; }	
	string EMailAtWork { get; set; }	
}
