/*
 * Describes a lookup that takes an employee's id and returns the units that employee leads.
 */
using NormeLin.Net.Units.Contract.Interfaces;
using NormeLin.Net.Users.Contract.DataClasses;
using System.Collections.Generic;

namespace NormeLin.Net.Units.Contract.Delegates
{
	public delegate IEnumerable<IUnit> GetLeadedUnits(IdData employeeID);
}
