/*
 * Parameterless generic delegate; each invocation returns a value of type T.
 */
namespace NormeLin.Net.Common.Contract.Delegates;

public delegate T ResolveByInjection<T>();
