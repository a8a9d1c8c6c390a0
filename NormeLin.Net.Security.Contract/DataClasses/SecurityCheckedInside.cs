/*
 * Marker attribute with no data, for assemblies and classes, inherited by subclasses.
 */
using System;

namespace NormeLin.Net.Security.Contract.DataClasses
{
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = true)]
	public class SecurityCheckedInside : Attribute
	{
	}
}
