/*
 * Plain data holder for one user record, built only from public auto-properties with no logic or
 * validation, so callers fill and read every field directly.
 */
namespace NormeLin.Net.Users.Contract.DataClasses
{
    public class Anwender
    {
        /// <summary>
        /// Like every int property here, it reads 0 until set.
        /// </summary>
        public int AnwenderID
        {
            get;
            set;
        }

        public int Verwendung
        {
            get;
            set;
        }

        /// <summary>
        /// Every string property here starts as null, not empty, and the setters neither check nor
        /// trim values.
        /// </summary>
        public string UserName
        {
            get;
            set;
        }

        public string UserPasswort
        {
            get;
            set;
        }

        public string DomainLogin
        {
            get;
            set;
        }

        public string Kuerzel
        {
            get;
            set;
        }

        public string Vorname
        {
            get;
            set;
        }

        public string Nachname
        {
            get;
            set;
        }

        public string EMail
        {
            get;
            set;
        }

        public string Telefonnummer
        {
            get;
            set;
        }

        public int BenutzerVerwalter
        {
            get;
            set;
        }

        /// <summary>
        /// Kept as an int rather than a bool, so any integer fits, and this class gives no meaning
        /// to particular values.
        /// </summary>
        public int Gesperrt
        {
            get;
            set;
        }

        public int Temporaer
        {
            get;
            set;
        }

        public int Fehlversuche
        {
            get;
            set;
        }

        public int MandantAnlegen
        {
            get;
            set;
        }

        public int MandantLoeschen
        {
            get;
            set;
        }

        public int SperreOnlineAbo
        {
            get;
            set;
        }

        public string Salz
        {
            get;
            set;
        }
    }
}
