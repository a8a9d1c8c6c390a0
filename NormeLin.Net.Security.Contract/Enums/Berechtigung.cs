/*
 * Flags where every non-empty value includes the Lesen bit. For example, Hinzufuegen is 3 and
 * Bearbeiten is 5, so Vollzugriff is 15.
 */
using System;

namespace NormeLin.Net.Security.Contract.Enums
{
	/// <summary>
	/// Zugriffsbestimmung.
	/// </summary>
	[Flags]
	public enum Berechtigung
	{
		Keine = 0,
		Lesen = 1,
		Hinzufuegen = Lesen + 2,
		Bearbeiten = Lesen + 4,
		Loeschen = Lesen + 8,
		HinzufuegenUndBearbeiten = Hinzufuegen | Bearbeiten,
		HinzufuegenUndLoeschen = Hinzufuegen | Loeschen,
		BearbeitenUndLoeschen = Bearbeiten | Loeschen,
		Vollzugriff = Lesen | Hinzufuegen | Bearbeiten | Loeschen
	}
}
