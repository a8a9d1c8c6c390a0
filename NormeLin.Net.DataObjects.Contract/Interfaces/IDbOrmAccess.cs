/*
 * Contract for an object-mapping data access layer: it is given factories for an implicit
 * transaction and for new connections, then runs SQL that inserts objects, executes commands or
 * scalars, and reads single rows, lists, paired lists and parent-child graphs. Its query members
 * match IDataContext's by signature and default, so a data context can pass calls straight
 * through.
 */
namespace NormeLin.Net.DataObjects.Contract.Interfaces;

using System;
using System.Data;
using System.Collections.Generic;


public interface IDbOrmAccess
{
    /// <summary>
    /// The two factories are the only means this contract offers to reach a transaction or a
    /// connection, so Init is how an implementation learns to reach the database.
    /// </summary>
    void Init(Func<IDbTransaction> getImpliciteTransaction, Func<IDbConnection> getNewConnection);
    /// <summary>
    /// Defaults differ: GenericInsertSQL returns an int and takes identityColumn "NONE", while
    /// GenericInsert returns a T and takes null.
    /// </summary>
    int GenericInsertSQL<T>(T parameters, IDbTransaction trans = null, int? commandTimeout = null, string identityColumn = "NONE") where T : class;
    T GenericInsert<T>(T parameters, IDbTransaction trans = null, int? commandTimeout = null, string identityColumn = null) where T : class;
    int ExecuteSql(string sql, object parameters = null, IDbTransaction transaction = null, CommandType commandType = CommandType.Text, int? commandTimeout = null, object outputParameters = null);
    T ExecuteScalar<T>(string sql, object parameters = null, IDbTransaction transaction = null, CommandType commandType = CommandType.Text, int? commandTimeout = null, object outputParameters = null);
    IList<T> GetList<T>(string sql, object parameters = null, IDbTransaction transaction = null, CommandType commandType = CommandType.Text, CommandBehavior commandBehavior = CommandBehavior.Default, int? commandTimeout = null, object outputParameters = null);
    /// <summary>
    /// Two type arguments, but only a list of T1 comes back.
    /// </summary>
    IList<T1> GetList<T1, T2>(string sql, object parameters = null, IDbTransaction transaction = null, CommandType commandType = CommandType.Text, CommandBehavior commandBehavior = CommandBehavior.Default, int? commandTimeout = null, object outputParameters = null);
    /// <summary>
    /// Both lists come back together as a tuple, Item1 of T0 and Item2 of T1.
    /// </summary>
    Tuple<IList<T0>, IList<T1>> GetLists<T0, T1>(string sql, object parameters = null, IDbTransaction transaction = null, CommandType commandType = CommandType.Text, CommandBehavior commandBehavior = CommandBehavior.Default, int? commandTimeout = null, object outputParameters = null);
    T GetSingle<T>(string sql, object parameters = null, IDbTransaction transaction = null, CommandType commandType = CommandType.Text, CommandBehavior commandBehavior = CommandBehavior.Default, int? commandTimeout = null, object outputParameters = null);
    TParent GetSingleAndChildren<TParent, TChild>(string sql, object parameters = null, IDbTransaction transaction = null, CommandType commandType = CommandType.Text, CommandBehavior commandBehavior = CommandBehavior.Default, int? commandTimeout = null, object outputParameters = null);
    IList<TParent> GetListAndChildren<TParent, TChild>(string sql, object parameters = null, IDbTransaction transaction = null, CommandType commandType = CommandType.Text, CommandBehavior commandBehavior = CommandBehavior.Default, int? commandTimeout = null, object outputParameters = null);
}
