/*
 * Contract for building provider-specific DbParameter objects from a name and a typed value;
 * overloads cover numbers, dates, strings, booleans and byte arrays, with optional size, decimals,
 * zero- or empty-as-null switches, an ANSI choice and a direction.
 */
namespace NormeLin.Net.DataObjects.Contract.Interfaces;

using System;
using System.Data;
using System.Data.Common;

public interface IDbParameterCreator
{
    DbParameter CreateParameter(string paramName, System.Data.DbType typeOfDBNullValue);
    /// <summary>
    /// Overload choice is made at compile time from the static type, so a value typed as object
    /// lands here even if it holds an int or a DateTime.
    /// </summary>
    DbParameter CreateParameter(string paramName, Object paramValue);
    DbParameter CreateParameter(string paramName, Boolean paramValue, int size);
    DbParameter CreateParameter(string paramName, Nullable<Double> paramValue);
    DbParameter CreateParameter(string paramName, Nullable<Double> paramValue, int decimals);
    DbParameter CreateParameter(string paramName, Nullable<float> paramValue);
    DbParameter CreateParameter(string paramName, Nullable<float> paramValue, int decimals);
    DbParameter CreateParameter(string paramName, Double paramValue);
    DbParameter CreateParameter(string paramName, float paramValue);
    DbParameter CreateFloatParameter(string paramName, Nullable<float> paramValue);
    /// <summary>
    /// An int argument picks this overload over the Nullable&lt;Int32&gt; one; a bare null literal
    /// fits several nullable, string and array overloads and won't compile without a cast.
    /// </summary>
    DbParameter CreateParameter(string paramName, Int32 paramValue);
    DbParameter CreateParameter(string paramName, Nullable<Int32> paramValue);
    DbParameter CreateParameter(string paramName, Int32 paramValue, bool nullOnZero);
    DbParameter CreateParameter(string paramName, Int16 paramValue);
    DbParameter CreateParameter(string paramName, DateTime paramValue);
    DbParameter CreateParameter(string paramName, Nullable<DateTime> paramValue);
    DbParameter CreateParameter(string paramName, String paramValue);
    DbParameter CreateParameter(string paramName, String paramValue, int size);
    DbParameter CreateParameter(string paramName, String paramValue, int size, Boolean nullOnEmpty);
    DbParameter CreateParameter(string paramName, String paramValue, int size, Boolean nullOnEmpty, Boolean ansi);
    DbParameter CreateParameter(string paramName, String paramValue, int size, Boolean nullOnEmpty, Boolean ansi, ParameterDirection direction);
    DbParameter CreateParameter(string paramName, byte[] paramValue);
}
