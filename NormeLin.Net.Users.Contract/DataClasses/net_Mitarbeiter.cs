using System;

namespace NormeLin.Net.Users.Contract.DataClasses
{
    /// <summary>
    /// Representiert einen Mitarbeiter
    /// </summary>
    public class net_Mitarbeiter : ICloneable
    {
        /// <summary>
        /// Erstellt eine flache Kopie dieses Mitarbeiters
        /// </summary>
        /// <returns>Eine neue Instanz vom eigenen Typ</returns>
        public object Clone()
        {
            // MemberwiseClone gives a shallow copy. Every member is an int, a string or a nullable
            // DateTime, so changing the copy never changes the original. A null LastLogin,
            // LockedOut or ResetRequested stands for no date.
            return MemberwiseClone();
        }

        /// <summary>
        /// Mandanten ID
        /// </summary>
        public int MandantenID { get; set; }

        /// <summary>
        /// Interner Zaehler
        /// </summary>
        public int Mitarbeiter { get; set; }

        /// <summary>
        /// Letzter Login
        /// </summary>
        public DateTime? LastLogin { get; set; }

        /// <summary>
        /// User wurde am Datum gesperrt
        /// </summary>
        public DateTime? LockedOut { get; set; }

        /// <summary>
        /// Anzahl the Fehlversuche
        /// </summary>
        public int FailedAttempts { get; set; }

        /// <summary>
        /// Reset Key wenn Passwort vergessen
        /// </summary>
        public string ResetKey { get; set; }

        /// <summary>
        /// Datum des Reset Request
        /// </summary>
        public DateTime? ResetRequested { get; set; }
    }
}
