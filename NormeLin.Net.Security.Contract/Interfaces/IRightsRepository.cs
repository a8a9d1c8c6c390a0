/*
 * Reads role-function rights rows for an application context within a date range. Extra role keys
 * outside that context can be passed, and the type parameter lets callers pick net_RolesFunc_H or
 * a subtype as the row type.
 */
using NormeLin.Net.DataObjects.Contract.Enums;
using NormeLin.Net.Security.Contract.DataClasses;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NormeLin.Net.Security.Contract.Interfaces
{
	public interface IRightsRepository
	{
		IEnumerable<T> GetHistory<T>(ApplicationContext applicationContext, DateTime from, DateTime until,
			 params string[] nonApplicationContextRoles)
			where T : net_RolesFunc_H;
		IEnumerable<T> GetCurrent<T>(ApplicationContext applicationContext, DateTime from, DateTime until,
			params string[] nonApplicationContextRoles)
			where T : net_RolesFunc_H;
	}
}
