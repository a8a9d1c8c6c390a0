/*
 * Contract for an object that tracks its instance date and dirty state.
 */
namespace NormeLin.Net.Common.Contract.Interfaces;

using System;
using System.Data;

using NormeLin.Net.Security.Contract.Interfaces;

public interface ISPBase2 {
	DateTime InstanceDate { get; }
	bool IsDirty { get; }
	bool ExpiredForCaching { get; }

	/// <summary>
	/// The transaction defaults to null, so callers may omit it.
	/// </summary>
	void Save( IUserBase user, IDbTransaction transaction = null );
	void Delete( IUserBase user, IDbTransaction transaction = null );
}
