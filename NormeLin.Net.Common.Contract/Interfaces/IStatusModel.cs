/*
 * Status view of an employee; unlike IEmployeeContact, InAction is a non-nullable bool.
 */
namespace NormeLin.Net.Common.Contract.Interfaces;

public interface IStatusModel {
	int MitarbeiterID { get; set; }
	string Lastname { get; set; }
	string Firstname { get; set; }
	bool InAction { get; set; }
	string MergeText { get; set; }
	string BackgroundColor { get; }
	string Color { get; }
	string Hint { get; set; }
}
