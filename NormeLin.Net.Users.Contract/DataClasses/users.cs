using System;

namespace NormeLin.Net.Users.Contract.DataClasses
{
    /// <summary>
    /// Representiert einen AsaWeb Benutzer
    /// </summary>
    public class users : ICloneable
    {
        /// <summary>
        /// Erstellt eine flache Kopie dieses Benutzers
        /// </summary>
        /// <returns>Eine neue Instanz vom eigenen Typ</returns>
        public object Clone()
        {
            // MemberwiseClone gives a shallow copy. Every member is an int, a string or a
            // DateTime, so the copy shares only strings, which cannot change, and edits to it
            // never reach the original. The DateTime members are not nullable, so LetzteAnmeldung,
            // LetzteAbmeldung, TS and EA hold DateTime.MinValue unless set. Permission members are
            // plain ints with no range check here, so any value a caller stores is kept as it is.
            return MemberwiseClone();
        }

        /// <summary>
        /// Der Zaehler
        /// </summary>
        public int UsersID { get; set; }

        /// <summary>
        /// Der Username
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Die Domain dieses Benutzers
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// Welche Berechtigungen hat dieser Benutzer
        /// </summary>
        public int Rechte { get; set; }

        /// <summary>
        /// Das Kuerzel des Benutzers
        /// </summary>
        public string Kuerzel { get; set; }

        /// <summary>
        /// Der Vorname
        /// </summary>
        public string Vorname { get; set; }

        /// <summary>
        /// Der Nachname
        /// </summary>
        public string Nachname { get; set; }

        /// <summary>
        /// Letzte Anmeldung
        /// </summary>
        public DateTime LetzteAnmeldung { get; set; }

        /// <summary>
        /// TS
        /// </summary>
        public DateTime TS { get; set; }

        /// <summary>
        /// E&A
        /// </summary>
        public DateTime EA { get; set; }

        /// <summary>
        /// Die selektierte Mitarbeitersuche
        /// </summary>
        public string MitSelektion { get; set; }

        /// <summary>
        /// Die selektierte Mitarbeitersuche EX
        /// </summary>
        public string MitSelektionEX { get; set; }

        /// <summary>
        /// Der selektierte Mitarbeiter
        /// </summary>
        public int EPersnr { get; set; }

        /// <summary>
        /// Das verschlüsselte Passwort
        /// </summary>
        public string Passwort { get; set; }

        /// <summary>
        /// Die Anzahl der Fehlversuche
        /// </summary>
        public int Fehlversuche { get; set; }

        /// <summary>
        /// Ist der Benutzer aktiv (1) oder "stillgelegt" (0)
        /// </summary>
        public int aktiv { get; set; }

        /// <summary>
        /// Letzter Abmeldezeitpunkt des Benutzers (10.10.2010 23:00:00)
        /// </summary>
        public DateTime LetzteAbmeldung { get; set; }

        /// <summary>
        /// Bemerkung Feld
        /// </summary>
        public string Bemerkung { get; set; }

        /// <summary>
        /// AnwenderID
        /// </summary>
        public int AnwenderID { get; set; }

        /// <summary>
        /// Die Emailadresse
        /// </summary>
        public string EMail { get; set; }

        /// <summary>
        /// Der Zugehoerige Mitarbeiter
        /// </summary>
        public int GruppeMA { get; set; }

        /// <summary>
        /// Gruppe Feld
        /// </summary>
        public int Gruppe { get; set; }

        /// <summary>
        /// hat das Recht in einer bestehenden Datenbank die Kachelansicht zu verändern
        /// </summary>
        public int Kachelverwaltung { get; set; }

        /// <summary>
        /// ist dies ein Superuser?
        /// </summary>
        public int hatVolleRechte { get; set; }

        /// <summary>
        /// kann der Auswertungsdesigner veraendert werden
        /// </summary>
        public int AuswertungsDesigner { get; set; }

        /// <summary>
        /// darf die Berechnung ausgeführt werden
        /// </summary>
        public int Berechnen { get; set; }

        /// <summary>
        /// darf die Kostengewichtungs- oder 
        /// Berechnungszeitraumgrenzen überschritten werden
        /// </summary>
        public int KGZukunft { get; set; }

        /// <summary>
        /// hat zugriff auf das Online-Modul
        /// </summary>
        public int LohnOnline { get; set; }

        /// <summary>
        /// hat das Recht auf den M4-UEbergabe Server
        /// </summary>
        public int LohnUEbergabe { get; set; }

        /// <summary>
        /// hat die Rechte ins Personalarchiv
        /// </summary>
        public int PersonalArchiv { get; set; }

        /// <summary>
        /// hat die Rechte ins Mandarchiv
        /// </summary>
        public int MandantenArchiv { get; set; }

        /// <summary>
        /// ist der Datensatz momentan an einem anderen Client ( sqlscrpt Update ) in Bearbeitung. muss noch gespeichert oder gecancelt werden
        /// </summary>
        public int LokalGesperrt { get; set; }

        /// <summary>
        /// hat das Recht das Änderungsprotokoll in einer bestehenden Datenbank zu verwenden
        /// </summary>
        public int AenderungsProtokoll { get; set; }

        /// <summary>
        /// hat das Recht auf die geographischen Stammdaten
        /// </summary>
        public int GeoDaten { get; set; }
    }
}
