using NormeLin.Net.Role.Contract.Interfaces;
using System;

namespace NormeLin.Net.Security.Contract.Interfaces
{
	/// <summary>
	/// Beschreibt eine allgemein gehaltene Organisationseinheit. Primär gehört eine solche Einheit in das Organigramm.
	/// Dabei gehört eine Organisationseinheit selbst niemals zu einer übergeordneten Organisationseinheit.
	/// Anders: Mitarbeiter gehören zu einer Organisationseinheit. Organisationseinheiten gehören zu anderen Organisationseinheiten.
	/// </summary>
	public interface IDataSection
	{
		/// <summary>
		/// Liefert die Identifikation des Datenbereichs e.g. Tabellen-ID aus der Partition
		/// </summary>
		int ID { get; set; }

		/// <summary>
		/// Liefert den Benennung des Datenbereichs e.g. TBS_TMProject aus der Partition
		/// </summary>
		String Name { get; }

		/// <summary>
		/// Liefert den Index der Organisationseinheiten Verwendung.
		/// </summary>
		Int32 Verwendung { get; set; }

		/// <summary>
		/// Liefert/setzt die serialisierten Rolleninformationen.
		/// </summary>
		string SerializingData { get; set; }

		/// <summary>
		/// Prüft, ob dass die angegebenen Verwendung zur Organisationseinheit Verwendung passt.
		/// </summary>
		/// <param name="verwendung">Verwendungsindex zu prüfen.</param>
		/// <returns>True: passt; False: passt nicht.</returns>
		bool CheckVerwendung(int verwendung);

		/// <summary>
		/// Liefert, ob die Rollen des Datenbeiiichs für einen Benutzer unterschiedlich sind, es mithin sein kann, dass ein Benutzer unterschiedliche Rollen hat.
		/// </summary>
		bool VariesByUser { get; }
	}
}
