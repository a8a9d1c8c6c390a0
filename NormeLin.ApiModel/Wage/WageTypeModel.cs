using System.Web;
using NormeLin.Net.Common.Contract.Enums;

namespace NormeLin.ApiModel.Wage
{
    /// <summary>
    /// Repräsentiert einen Lohnart, die Buchbaren Teile und die dazu gespeicherten Daten von Anzahl und Betrag
    /// </summary>
    public class WageTypeModel
    {
        /// <summary>
        /// Lohnart-ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Bezeichung
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Zeigt an, ob der Satz oder der Wert gespeichert werden muß
        /// </summary>
        public bool TagIsRequiered { get; set; }

        /// <summary>
        /// Quelle bei der Eingabe der Anzahl
        /// </summary>
        public SourceType AnzahlSource { get; set; }

        /// <summary>
        /// Quelle bei der Eingabe des Betrages
        /// </summary>
        public SourceType BetragSource { get; set; }

        /// <summary>
        /// Quelle bei der Eingabe des Prozentzatzes
        /// </summary>
        public SourceType ProzentSource { get; set; }

        /// <summary>
        /// Quelle bei der Eingabe des Wertes
        /// </summary>
        public SourceType WertSource { get; set; }

        /// <summary>
        /// Eigenschaft ist nur belegt wenn es nur eine Kostenstelle zur Ansteuerung dieser Lohnart gibt
        /// </summary>
        public int? CostGeneratingUnitID { get; set; }

        /// <summary>
        /// Eigenschaft ist nur belegt wenn es nur eine Kostenstelle zur Ansteuerung dieser Lohnart gibt
        /// </summary>
        public int? CostGeneratingUnitType { get; set; }

        /// <summary>
        /// Eigenschaft ist nur belegt wenn es nur eine Kostenstelle zur Buchung dieser Lohnart gibt
        /// </summary>
        public int? CostBearingUnitID { get; set; }

        /// <summary>
        /// Eigenschaft ist nur belegt wenn es nur eine Kostenstelle zur Buchung dieser Lohnart gibt
        /// </summary>
        public int? CostBearingUnitType { get; set; }
    }
}
