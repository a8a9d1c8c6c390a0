using System.Data.Common;
using NormeLin.Net.Users.Contract.DataClasses;

namespace NormeLin.Net.DataObjects.Contract.Interfaces
{
	/// <summary>
	/// Interface eines Offline-Objektes
	/// </summary>
	public interface IOfflineObject
	{
		/// <summary>
		/// Name of the file holding the offline data.
		/// </summary>
		string FileName {get;}
		/// <summary>
		/// Transfer in die zentrale Datenbank
		/// </summary>
		/// <param name="userID">Benutzer, der Änderung an zentralen Daten ausführt</param>
		/// <returns>true: Erfolgreich-Info; false: Fehler beim Transfer</returns>
		bool TransferToDB(IdData userID, DbTransaction transaction);
	}
}
