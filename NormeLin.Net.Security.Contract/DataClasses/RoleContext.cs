/*
 * Describes a rights situation as a role plus the data sections it applies to; there is no logic
 * beyond formatting. A format provider that supplies an ICustomFormatter for the runtime type
 * takes over the output; otherwise the default type name is returned.
 */
using NormeLin.Net.Role.Contract.Interfaces;
using NormeLin.Net.Security.Contract.Interfaces;
using System;

namespace NormeLin.Net.Security.Contract.DataClasses
{
	/// <summary>
	/// Use as a value class to describe rights situations.
	/// </summary>
	public class RoleContext : IFormattable
	{
		public IRole Role { get; set; }

		public IDataSection[] DataSections { get; set; }

		public override string ToString()
		{
			return ToString(null, null);
		}

		public virtual string ToString(string format, IFormatProvider formatProvider)
		{
			if (formatProvider != null)
			{
				var f = formatProvider.GetFormat(GetType()) as ICustomFormatter;
				if (f != null)
				{
					return f.Format(format, this, formatProvider);
				}
			}
			return base.ToString();
		}
	}
}
