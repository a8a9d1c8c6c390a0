/*
 * Mutable IRole data holder whose instances sort by Key and display as Title.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using NormeLin.Net.Role.Contract.Interfaces;

namespace NormeLin.Net.Role.Contract.DataClasses
{
	[DebuggerDisplay("{Key,nq}")]
	public class Role : IRole
	{
		public int Verwendung { get; set; }

		public string Key { get; set; }
		public string Title { get; set; }

		public IEnumerable<int> EmployeeIDs { get; set; }
		public string Description { get; set; }
		public int Restricted { get; set; }

		public bool CheckVerwendung(int verwendung)
		{
			// True only if every bit of verwendung is also set here: with Verwendung 6, argument 2
			// passes, 3 fails, and 0 always passes.
			return (this.Verwendung & verwendung) == verwendung;
		}

		public int CompareTo(object obj)
		{
			return Key.CompareTo((obj as IRole)?.Key);
		}

		public override string ToString()
		{
			return Title;
		}
	}

}
