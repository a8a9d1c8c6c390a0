/*
 * Exposes a read-only employee ID for implementers to supply.
 */
namespace NormeLin.Net.Common.Contract.Interfaces;

public interface ILocalEmployeeReference {
	int EmployeeID { get; }
}
