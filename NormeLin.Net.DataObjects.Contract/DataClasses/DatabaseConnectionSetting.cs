/*
 * Mutable value type bundling what identifies and opens one database connection.
 */
namespace NormeLin.Net.DataObjects.Contract.DataClasses;

using System;
using System.Data.Common;
using NormeLin.Net.DataObjects.Contract.Enums;
using NormeLin.Net.DataObjects.Contract.Interfaces;

[Serializable]
public struct DatabaseConnectionSetting
{
    public string Key;
    public DatabaseType DBType;
    public string ConnStr;
    public string Server;
    public string Catalog;
    public string ProviderName;			// .net Provider Name für ADO.NET Datenzugriff
    public DbProviderFactory Provider;
    public byte AutoIncrementProvided;
}
