namespace NormeLin.Net.DataObjects.Contract.Interfaces;

using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System;
using NormeLin.Net.DataObjects.Contract.Delegates;

/// <summary>
/// One database context: id-list SQL helpers, transaction scoping, generic insert, update and
/// delete, and mapped queries.
/// </summary>
public interface IDataContext
{
    /// <summary>
    /// Kompatibilität zu 1.0; gibt Liste der durch ',' getrennten Ids in Klammern so zurück, 
    /// dass direkt in WHERE-Klausel zum Feld ein IN-Filter möglich wird
    /// 
    /// Beachtet macheindeutige Id-Feld im DataContext
    /// </summary>
    string GetIdListStringForSQL(IEnumerable<int> ids, string field, string prefixOperator = null);

    /// <summary>
    /// Kompatibilität zu 1.0; gibt Liste der durch ',' getrennten Ids in Klammern so zurück, 
    /// dass direkt in WHERE-Klausel zum Feld ein IN-Filter möglich wird
    /// 
    /// Beachtet macheindeutige SyncId-Feld im DataContext
    /// </summary>
    string GetSyncIdListStringForSQL(IEnumerable<string> syncIds, string field, string prefixOperator = null);

    /// <summary>
    /// Ausführung der angegebenen Methode im Rahmen einer Transaktion auf der DB des DataContext
    /// </summary>
    /// <param name="transactionalProcess">Methode welche im Rahmen einer Transaktion ausgeführt werden soll</param>
    void ExecuteWithinTransaction(TransactionsProcessI transactionalProcess);

    /// <summary>
    /// Ausführung der angegebenen Methode im Rahmen einer Transaktion auf der DB des DataContext 
    /// optional innerhalb der übergebenen bestehenden Transaktion, falls im DataContext keine
    /// Transaktion ausgeführt wird
    /// </summary>
    /// <param name="transactionalProcess">Methode welche im Rahmen einer Transaktion ausgeführt werden soll</param>
    void ExecuteWithinTransaction(TransactionsProcessI transactionalProcess, IDbTransaction optionalPassThroughTransaction);

    /// <summary>
    /// Kompatibilität zu 1.0; Einfügen eines Datensatzs nach Methode ohne Routing und Telegrammabsetzen
    /// </summary>
    int GenericInsert(string tableName, IEnumerable<DbParameter> parameters, IDbTransaction trans = null, string idField = null);

    /// <summary>
    /// Kompatibilität zu 1.0; Aktualisieren eines Datensatzs nach Methode ohne Routing und Telegrammabsetzen
    /// </summary>
    int GenericUpdate(string tableName, string[] andFilterFields, IDbTransaction trans = null, params DbParameter[] parameters);

    /// <summary>
    /// Deletes the record identified by idField and id; currentUserKey is passed along for the
    /// history entry.
    /// </summary>
    int GenericDeleteWithHistoryTable(IDbTransaction trans,
                                                 string tableName,
                                                 string idField,
                                                 int id,
                                                 string currentUserKey);

    /// <summary>
    /// Parameters must come from this creator so they match the provider of this context.
    /// </summary>
    IDbParameterCreator ParameterCreator {get;}
    /// <summary>
    /// The default identityColumn "NONE" differs from null in the generic insert below, which
    /// returns the object instead of an int.
    /// </summary>
    int GenericInsertSQL<T>(T parameters, IDbTransaction trans = null, int? commandTimeout = null, string identityColumn = "NONE") where T : class;
    T GenericInsert<T>(T parameters, IDbTransaction trans = null, int? commandTimeout = null, string identityColumn = null) where T : class;
    /// <summary>
    /// Returns an int, conventionally the number of affected rows; outputParameters receives values
    /// of output parameters.
    /// </summary>
    int ExecuteSql(string sql, object parameters = null, IDbTransaction transaction = null, CommandType commandType = CommandType.Text, int? commandTimeout = null, object outputParameters = null);
    T ExecuteScalar<T>(string sql, object parameters = null, IDbTransaction transaction = null, CommandType commandType = CommandType.Text, int? commandTimeout = null, object outputParameters = null);
    IList<T> GetList<T>(string sql, object parameters = null, IDbTransaction transaction = null, CommandType commandType = CommandType.Text, CommandBehavior commandBehavior = CommandBehavior.Default, int? commandTimeout = null, object outputParameters = null);
    /// <summary>
    /// T2 is a second mapped type per row, yet only T1 objects are returned.
    /// </summary>
    IList<T1> GetList<T1, T2>(string sql, object parameters = null, IDbTransaction transaction = null, CommandType commandType = CommandType.Text, CommandBehavior commandBehavior = CommandBehavior.Default, int? commandTimeout = null, object outputParameters = null);
    /// <summary>
    /// Reads two result sets from one command, mapping the first to T0 and the second to T1.
    /// </summary>
    Tuple<IList<T0>, IList<T1>> GetLists<T0, T1>(string sql, object parameters = null, IDbTransaction transaction = null, CommandType commandType = CommandType.Text, CommandBehavior commandBehavior = CommandBehavior.Default, int? commandTimeout = null, object outputParameters = null);
    T GetSingle<T>(string sql, object parameters = null, IDbTransaction transaction = null, CommandType commandType = CommandType.Text, CommandBehavior commandBehavior = CommandBehavior.Default, int? commandTimeout = null, object outputParameters = null);
    /// <summary>
    /// Builds one parent with its children from rows that join parent and child columns.
    /// </summary>
    TParent GetSingleAndChildren<TParent, TChild>(string sql, object parameters = null, IDbTransaction transaction = null, CommandType commandType = CommandType.Text, CommandBehavior commandBehavior = CommandBehavior.Default, int? commandTimeout = null, object outputParameters = null);
    IList<TParent> GetListAndChildren<TParent, TChild>(string sql, object parameters = null, IDbTransaction transaction = null, CommandType commandType = CommandType.Text, CommandBehavior commandBehavior = CommandBehavior.Default, int? commandTimeout = null, object outputParameters = null);
}
