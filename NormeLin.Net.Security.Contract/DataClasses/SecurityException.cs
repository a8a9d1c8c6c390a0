/*
 * Exception carrying only a message, without an inner-exception constructor.
 */
using System;

namespace NormeLin.Net.Security.Contract.DataClasses
{
	public class SecurityException : Exception
	{
		public SecurityException(string message) : base(message)
		{
		}
	}
}
