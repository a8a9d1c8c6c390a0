namespace NormeLin.Net.DataObjects.Contract.DataClasses;

using System;
using System.Data;
using System.Data.Common;
using System.Threading;

public struct TransactionInfo
{
    public TransactionInfo(IDbTransaction transaction)
    {
        Id = Guid.NewGuid();
        CreationTime = DateTime.Now;
        // The hash code of the current Thread object identifies the creating thread here, not
        // ManagedThreadId.
        CreationThreadId = Thread.CurrentThread.GetHashCode();
        Transaction = transaction;
    }

    public Guid Id { get; }

    public IDbTransaction Transaction { get; }

    public DateTime CreationTime { get; }

    public int CreationThreadId { get; }

    #region Equals, HashCode

    public override bool Equals(object obj)
    {
        // Identity is the Guid alone, so two infos wrapping the same transaction are unequal;
        // null or another type is unequal.
        return obj is TransactionInfo other && Id.Equals(other.Id);
    }

    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }

    /// <summary>
    /// Each conversion builds a new TransactionInfo with a fresh Id, so converting the same
    /// DbTransaction twice yields unequal values.
    /// </summary>
    public static implicit operator TransactionInfo(DbTransaction transaction)
    {
        return new TransactionInfo(transaction);
    }
    #endregion

}
