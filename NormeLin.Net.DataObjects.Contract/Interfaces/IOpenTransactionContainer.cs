/*
 * Contract for tracking open transactions per thread and for running a process in a new
 * transaction on a connection, with callbacks after start and after rollback.
 */
namespace NormeLin.Net.DataObjects.Contract.Interfaces;

using System.Data;
using System.Data.Common;
using NormeLin.Net.DataObjects.Contract.Delegates;
using NormeLin.Net.DataObjects.Contract.DataClasses;

public interface IOpenTransactionContainer
{
    int Count { get; }

    void HandleProcessInNewTransaction(IDbConnection connection, TransactionsProcessI transactionalProcess, TransactionsOnStartedI afterStartedAction, TransactionsOnEnded afterRollbackAction, IsolationLevel isolationLevel);
    int GetThreadTransactionCount();
    bool TryGetThreadTransaction(out TransactionInfo transactionInfo, out int transactionCount);
    bool TryAddThreadTransaction(IDbTransaction transaction);
    /// <summary>
    /// Takes a thread transaction count read earlier, such as from GetThreadTransactionCount or the
    /// out value of TryGetThreadTransaction.
    /// </summary>
    void RemoveThreadTransaction(int transactionCountBefore);
    IDbTransaction GetTransactionOnConnection(IDbConnection connection);
}
