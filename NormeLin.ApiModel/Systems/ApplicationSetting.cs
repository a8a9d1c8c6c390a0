using System;
using NormeLin.Net.Common.Contract.Enums;

namespace NormeLin.ApiModel.Systems
{
	/// <summary>
	/// Repräsentiert die Einstellung zur Zeiterfassungsapplikation
	/// </summary>
	public class ApplicationSetting
	{
		/// <summary>
		/// Setting-ID
		/// </summary>
		public int ID { get; set; }

        /// <summary>
        /// Bereich der Einstellung
        /// </summary>
        public string Section { get; set; }

        /// <summary>
        /// Bezeichnung
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Wert
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Zeigt an, ob der Eintrag vomn aktuellen Benutzer beabeitet werden kann
        /// </summary>
        public bool EditRight { get; set; }

        /// <summary>
        /// Datentyp der Einstellung
        /// </summary>
        public string ValueType { get; set; }
    }
}
