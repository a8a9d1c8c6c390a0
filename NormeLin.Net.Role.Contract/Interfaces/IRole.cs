using System;

namespace NormeLin.Net.Role.Contract.Interfaces
{
	/// <summary>
	/// Roles order by Key through CompareTo, so Key is expected to be set on every role that gets
	/// sorted.
	/// </summary>
	public interface IRole : IComparable
	{
		/// <summary>
		/// Anzeigetext
		/// </summary>
		string Title { get; }

		/// <summary>
		/// Eindeutiger Schlüsselwert
		/// </summary>
		string Key { get; }

		/// <summary>
		/// Beschreibung
		/// </summary>
		string Description { get; }

		/// <summary>
		/// Prüft ob die Rolle für einen bestimmten Verwendungsbereich gültig ist.
		/// Diesbezüglich sollte EIN Bit in verwendung gesetzt sein.
		/// </summary>
		/// <param name="verwendung">zu prüfender Verwendungsbereich</param>
		/// <returns>true falls verwendung=ALLE oder der Verwendungsbereich entspricht</returns>
		bool CheckVerwendung(int verwendung);

		/// <summary>
		/// Role can be a restricted role
		/// </summary>
		int Restricted { get; }
	}
}
