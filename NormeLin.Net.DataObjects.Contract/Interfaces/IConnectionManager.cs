namespace NormeLin.Net.DataObjects.Contract.Interfaces;

using System.Collections.Generic;

/// <summary>
/// Gives access to the central data context and to client contexts addressed by key.
/// </summary>
public interface IConnectionManager {

    string ProviderName {get;}
    string Server {get;}
    string Catalog {get;}

    /// <summary>
    /// Tracks transactions currently open, per thread, across the contexts of this manager.
    /// </summary>
    IOpenTransactionContainer ActuallyRunningTransactions {get;}

    /// <summary>
    /// Flag zeigt unter Berücksichtigung Erreichbarkeit der Server an, ob Client DB Offline betrieben wird
    /// </summary>
    /// <param name="dbKey">`null`: im Default-DataContext; andernfalls im darüber benannten DataContext</param>
    bool IsClientDbOffline(string dbKey = null);

    /// <summary>
    /// Flag zeigt unter Berücksichtigung Erreichbarkeit der Server an, ob Central DB Offline betrieben wird
    /// </summary>
    bool IsCentralDbOffline();

    IDataContext GetCentralDataContext();

    IDataContext GetClientDataContext();

    /// <summary>
    /// dbKey selects a named client context; the overload without it returns the default one.
    /// </summary>
    IDataContext GetClientDataContext(string dbKey);

    IEnumerable<IDataContext> GetAllClientDataContexts();
}
