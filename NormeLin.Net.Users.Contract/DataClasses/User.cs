using System;

namespace NormeLin.Net.Users.Contract.DataClasses
{
    /// <summary>
    /// Representiert einen Benutzer
    /// </summary>
    public class Benutzer : ICloneable
    {
        /// <summary>
        /// Erstellt eine flache Kopie dieses Benutzers
        /// </summary>
        /// <returns>Eine neue Instanz vom eigenen Typ</returns>
        public object Clone()
        {
            // MemberwiseClone copies each property value. Every member here is an int, a string or
            // a DateTime, so changing a property on the copy never changes the original. DateTime
            // members are not nullable, so an unset one holds DateTime.MinValue.
            return MemberwiseClone();
        }

        /// <summary>
        /// Die ID des Datensatzes
        /// </summary>
        public int Zaehler { get; set; }

        /// <summary>
        /// Der Login des Benutzers
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Das Passwort des Benutzers
        /// </summary>
        public string Passwort { get; set; }

        /// <summary>
        /// Der Vorname des Benutzers
        /// </summary>
        public string Vorname { get; set; }

        /// <summary>
        /// Der Nachname des Benutzers
        /// </summary>
        public string Nachname { get; set; }

        /// <summary>
        /// Die EMail Adresse des Benutzers
        /// </summary>
        public string EMail { get; set; }

        /// <summary>
        /// Die Telefonnummer des Benutzers
        /// </summary>
        public string Telefonnummer { get; set; }

        /// <summary>
        /// Die Gruppe des Benutzers
        /// </summary>

        public int Gruppe { get; set; }

        /// <summary>
        /// Hat der Benutzer das Recht andere Benutzer anzulegen
        /// </summary>
        public int Verwalter { get; set; }

        /// <summary>
        /// Hatte der Benutzer das Recht auf "ruecklaeufige Abrechnung"
        /// </summary>
        public int RueckRechnen { get; set; }

        /// <summary>
        /// Hat der Benutzer das Recht, Mitarbeiter zu bearbeiten/anzulegen, die keine Sozialversicherungsnummer haben
        /// </summary>
        public string NichtSVnr { get; set; }

        /// <summary>
        /// Letzter Anmeldezeitpunkt des Benutzers (10.10.2010 01:00:00)
        /// </summary>
        public DateTime LetzteAnmeldung { get; set; }

        /// <summary>
        /// Letzter Abmeldezeitpunkt des Benutzers (10.10.2010 23:00:00)
        /// </summary>
        public DateTime LetzteAbmeldung { get; set; }

        /// <summary>
        /// Hat der Benutzer das Recht Daten an Statistik Austria zu senden
        /// </summary>
        public int SendeRecht { get; set; }

        /// <summary>
        /// Ist der Mitarbeiter weiblich?
        /// </summary>
        public int Ist_weiblich { get; set; }

        /// <summary>
        /// Auf welche Kostenstelle hat der Benutzer Zugriff
        /// </summary>
        public string VonKST { get; set; }

        /// <summary>
        /// Bis zu welcher Kostenstelle hat der Benutzer Zugriff
        /// </summary>
        public string BisKST { get; set; }

        /// <summary>
        /// Von welchem Vertragstyp an hat der Benutzer Zugriff
        /// </summary>
        public string Vertragstypen { get; set; }

        /// <summary>
        /// Ist dieser Benutzer ein Privat-Archiv Ueberarbeiter
        /// </summary>
        public int PrivatArchiv { get; set; }

        /// <summary>
        /// Der Login für das Privat-Archiv
        /// </summary>
        public string ArchivLogin { get; set; }

        /// <summary>
        /// Das Passwort für das Privat-Archiv
        /// </summary>
        public string ArchivPasswort { get; set; }

        /// <summary>
        /// Hat der Benutzer das Recht Mitabeiter mit der Bewerberhierahrchie (Zustand) anzulegen
        /// </summary>
        public int GruppeBewerber { get; set; }

        /// <summary>
        /// Hat der Benutzer das Recht Mitabeiter mit der Verwaltunghierarchie (Zustand) anzulegen
        /// </summary>
        public int GruppeVerwaltung { get; set; }

        /// <summary>
        /// Dürfen Meldungen noch gelöscht werden?
        /// </summary>
        public int MeldungenLoeschen { get; set; }

        /// <summary>
        /// Darf der Benutzer einen beendeten Mitarbeiter rücksetzen
        /// </summary>
        public int AbschlussRuecksetz { get; set; }

        /// <summary>
        /// Gilt Ab Datum
        /// </summary>
        public DateTime GiltAbDatum { get; set; }

        /// <summary>
        /// Gilt Bis Datum
        /// </summary>
        public DateTime GiltBisDatum { get; set; }

        /// <summary>
        /// Ist der Vertragstyp 0 erlaubt?
        /// </summary>
        public int VertragsTypNullErlauben { get; set; }

        /// <summary>
        /// Der Windows Name des Benutzers (Name\Name2)
        /// </summary>
        public string WindowsName { get; set; }

        /// <summary>
        /// Darf der Benutzer andere Benutzer verwalten?
        /// </summary>
        public int Benutzerverwalter { get; set; }

        /// <summary>
        /// Gesperrt?
        /// </summary>
        public int Gesperrt { get; set; }

        /// <summary>
        /// Temporaeres Flag
        /// </summary>
        public int Temporaer { get; set; }

        /// <summary>
        /// Anzahl der Fehlversuche
        /// </summary>
        public int Fehlversuche { get; set; }

        /// <summary>
        /// AnwenderID
        /// </summary>
        public int AnwenderID { get; set; }

        /// <summary>
        /// Darf der Anwender Abrechnungsfehlerprotokolle loeschen?
        /// </summary>
        public int AbrFehlerLoeschen { get; set; }

        /// <summary>
        /// Darf der Anwender einen Mandanten anlegen?
        /// </summary>
        public int MandantAnlegen { get; set; }

        /// <summary>
        /// Darf der Anwender einen Mandanten loeschen?
        /// </summary>
        public int MandantLoeschen { get; set; }

        /// <summary>
        /// Darf der Anwender einen Organisationsmanager starten?
        /// </summary>
        public int OrgManager { get; set; }

        /// <summary>
        /// Darf der Anwender Fremddaten loeschen?
        /// </summary>
        public int FremddatenLoeschen { get; set; }

        /// <summary>
        /// hat das Recht in einer bestehenden Datenbank die Kachelansicht zu verändern
        /// </summary>
        public int Kachelverwaltung { get; set; }

        /// <summary>
        /// hat das Recht das Änderungsprotokoll in einer bestehenden Datenbank zu verwenden
        /// </summary>
        public int AenderungsProtokoll { get; set; }

        /// <summary>
        /// hat das Recht die Dokumente in einer bestehenden Datenbank anzusehen / Editieren
        /// </summary>
        public int Dokumente { get; set; }

        /// <summary>
        /// ist der Datensatz momentan an einem anderen Client ( sqlscrpt Update ) in Bearbeitung. muss noch gespeichert oder gecancelt werden
        /// </summary>
        public int LokalGesperrt { get; set; }

        /// <summary>
        /// Kost hochrechnung editieren? 0 ... ohne Berechnungslogik
        /// bei fix aber ohne Kost auch nichts dass man editieren könnte
        /// </summary>
        public int Kostenhochrechnung { get; set; }

        /// <summary>
        /// NichtSVNr-Liste hauptsächlich fürs ELDA-Modul, anderes zeigt sie auch nirgendswo an
        /// </summary>
        public int NichtSVNrRecht { get; set; }

        /// <summary>
        /// Json Standardfilter, -1 für infitity, leer für deaktiviert
        /// TenantAktive=-1;
        /// </summary>
        public string StandardFilter { get; set; }

        /// <summary>
        /// BP-Orginfelder editieren dürfen?
        /// </summary>
        public int DarfBP { get; set; }

        /// <summary>
        /// für die HR Detailansicht
        /// </summary>
        public int HRProtokollDetailErlaubt { get; set; }

        public int MPBerechtigungID { get; set; }

        /// <summary>
        /// Darf Zahlungen im MAGESO Konto tätigen
        /// </summary>
        public int MAKontoZahlungenErlaubt { get; set; }

        public string Salz { get; set; }
    }

    /// <summary>
    /// Datenklasse fuer einfachen Austausch von Client <--> Server
    /// </summary>
    [Serializable]
    public sealed class IdData
    {
        // Konstanten aus BW-Webservice für verschlüsselte ID
        public const int SUPPORT_ID = -876543210;
        public const int INTERNAL_ID = -876543211;

        /// <summary>
        /// Takes the values as given and checks no range, so an instance built here can still
        /// report IsValid as false.
        /// </summary>
        public IdData(int mitStammID, int mandantenID, string syncId, int? wurzelId = null)
        {
            _MitStammID = mitStammID;
            _MandantenID = mandantenID;
            _SyncId = syncId;
            _WurzelId = wurzelId;
        }

        /// <summary>
        /// Parses "MitStammID_MandantenID[_WurzelId[_SyncId]]". For example, "12_3_7_abc" gives 12,
        /// 3, 7 and "abc". "12" alone leaves MandantenID at 0 and WurzelId and SyncId unset. Parts
        /// after the fourth are ignored.
        /// </summary>
        public IdData(string idData)
        {
            // ArgumentNullException derives from ArgumentException, so TryParse would catch this
            // case as well.
            if (String.IsNullOrEmpty(idData)) throw new ArgumentNullException("User ID not set");
            var items = idData.Split('_');
            // The parse writes straight into the fields, which is why they cannot be readonly.
            // They are assigned only inside the constructors, so an instance does not change after
            // construction.
            if (items.Length == 0 || !Int32.TryParse(items[0], out _MitStammID)) throw new ArgumentException("User ID '" + idData + "' not valid (Mitarbeiter)"); // Validierung
            if (items.Length > 1 && !Int32.TryParse(items[1], out _MandantenID)) throw new ArgumentException("User ID '" + idData + "' not valid (Mandant)"); // Validierung
            if (items.Length > 2)
            {
                int wurzelId;
                // An empty third part, as in "12_3__abc", fails to parse and throws instead of
                // leaving WurzelId unset.
                if (Int32.TryParse(items[2], out wurzelId))
                    _WurzelId = wurzelId;
                else
                    throw new ArgumentException("User ID '" + idData + "' not valid (Wurzel)");
            }
            // An empty fourth part, as in "12_3_7_", leaves SyncId null rather than empty.
            if (items.Length > 3 && !String.IsNullOrEmpty(items[3]))
                _SyncId = items[3];
        }

        /// <summary>
        /// Returns false for null, empty or malformed input and then sets idData to Empty, not
        /// null. Check the return value or IsNullOrEmpty instead of testing for null.
        /// </summary>
        public static bool TryParse(string value, out IdData idData)
        {
            if (!string.IsNullOrEmpty(value))
                try
                {
                    idData = new IdData(value);
                    return true;
                }
                catch (ArgumentException)
                {
                }
            idData = Empty;
            return false;
        }

        /// <summary>
        /// Tenant 0 means this ID never passes IsValid.
        /// </summary>
        public static IdData GetSystemID()
        {
            return new IdData(SUPPORT_ID, 0, null);
        }

        /// <summary>
        /// Builds a new instance on each read, so compare against it with Equals or ==, never by
        /// reference.
        /// </summary>
        public static IdData Empty
        {
            get
            {
                return new IdData(0, 0, null);
            }
        }

        /// <summary>
        /// Because the class is [Serializable], these private fields are written by name, so
        /// renaming them breaks data already serialized.
        /// </summary>
        private int _MitStammID;
        public int MitStammID
        {
            get { return _MitStammID; }
        }

        private int _MandantenID;
        public int MandantenID
        {
            get { return _MandantenID; }
        }

        private int? _WurzelId;
        public int? WurzelId
        {
            get { return _WurzelId; }
        }

        private string _SyncId;
        public string SyncId
        {
            get { return _SyncId; }
        }

        public bool IsValid
        {
            get
            {
                // Requires a staff ID from -1 to 999999999 (or the support ID) and MandantenID above
                // 0, so Empty, GetSystemID() and any string without a tenant part, such as "12",
                // report false.
                return ((_MitStammID < 1000000000 && _MitStammID > -2) || _MitStammID == SUPPORT_ID) && _MandantenID > 0;
            }
        }

        public static bool IsNullOrEmpty(IdData value)
        {
            // Only the two IDs count, so "0_0_5_abc" is treated as empty too.
            return value == null || value.Equals(IdData.Empty);
        }

        /// <summary>
        /// Throws on null, empty or malformed strings, as the parsing constructor does. Use
        /// TryParse where the input may be bad.
        /// </summary>
        public static implicit operator IdData(string idData)
        {
            return new IdData(idData);
        }

        /// <summary>
        /// Yields only "MitStammID_MandantenID", so WurzelId and SyncId are lost when an instance
        /// travels as a string. For example, (12, 3, "abc", 7) becomes "12_3".
        /// </summary>
        public static implicit operator string(IdData idData)
        {
            if (idData == null) return null;
            return idData.ToString();
        }

        public override bool Equals(object id)
        {
            if (id == null) return false;
            if (!(id is IdData)) return false;
            return Equals((IdData)id);
        }

        public bool Equals(IdData id)
        {
            // The cast to object avoids the overloaded ==, which calls Equals and would recurse.
            if ((object)id == null) return false;
            // WurzelId and SyncId take no part, so two IDs that differ only there are equal.
            return (_MitStammID == id._MitStammID && _MandantenID == id._MandantenID);
        }

        public static bool operator ==(IdData leftObject, IdData rightObject)
        {
            // The casts have the same reason: comparing an IdData to null with == here would call
            // this operator again.
            if ((object)leftObject == null && (object)rightObject == null)
            {
                return true;
            }
            else if ((object)leftObject == null || (object)rightObject == null)
            {
                return false;
            }
            else
            {
                return leftObject.Equals(rightObject);
            }
        }

        public static bool operator !=(IdData leftObject, IdData rightObject)
        {
            return !(leftObject == rightObject);
        }

        /// <summary>
        /// Hashes the same two fields that Equals compares, so equal IDs always hash equally. Keep
        /// both in step if either changes.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            // Parsing this output gives back an instance equal to this one, for example "12_3"
            // gives 12 and 3.
            return string.Format("{0}_{1}", _MitStammID, _MandantenID);
        }
    }
}
