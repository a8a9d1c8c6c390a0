/*
 * Contract for getting an instance of a type, by name, or with string-keyed parameters.
 */
using System;

namespace NormeLin.Net.Common.Contract.Interfaces
{
    public interface IInjectionResolver
    {
        T Resolve<T>();

        T Resolve<T>(string name);

        T Resolve<T>(Tuple<string, object>[] parameters);
    }
}
