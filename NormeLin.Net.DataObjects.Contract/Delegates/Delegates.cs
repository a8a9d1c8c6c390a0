/*
 * Delegate types the data layer passes around: loaders fed from a reader, a data row or a
 * multi-result reader, callbacks run inside a transaction with started and ended hooks, and
 * generic insert and update routines.
 */
namespace NormeLin.Net.DataObjects.Contract.Delegates;

using System.Data;
using System.Data.Common;
using System.Threading.Tasks;
using NormeLin.Net.DataObjects.Contract.DataClasses;

public delegate void ObjectLoad(IDataReader reader);
public delegate void ObjectLoadRows(DataRow row);
public delegate void ObjectMultiLoad(DbDataReader reader, int resultSetIndex);
public delegate void ExecuteWithinTransaction(bool central, TransactionsProcess transactionalProcess);
public delegate void ExecuteWithinDbTransaction(TransactionsProcessI transactionalProcess);
public delegate void TransactionsProcess(DbTransaction transaction);
public delegate Task TransactionsProcessAsync(IDbTransaction transaction);
/// <summary>
/// The I-suffixed variants take the IDbTransaction interface rather than the provider-bound
/// DbTransaction class.
/// </summary>
public delegate void TransactionsProcessI(IDbTransaction transaction);
public delegate void TransactionsOnStarted(DbTransaction transaction);
public delegate void TransactionsOnStartedI(IDbTransaction transaction);
public delegate void TransactionsOnEnded();
public delegate int GenericInsert(string tableName, string idField, DbParameter[] parameters, IDbTransaction trans, bool central);
/// <summary>
/// Parameters trail as a params array, so callers can list them inline after the filter-field
/// names.
/// </summary>
public delegate int GenericUpdate(IDbTransaction trans, string tableName, bool central, string[] andFilterFields, params DbParameter[] parameters);
