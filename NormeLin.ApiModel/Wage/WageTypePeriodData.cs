using System.Web;

namespace NormeLin.ApiModel.Wage
{
    /// <summary>
    /// Repräsentiert einen Lohnart, die Buchbaren Teile und die dazu gespeicherten Daten von Anzahl und Betrag
    /// </summary>
    public class WageTypePeriodData
    {
        /// <summary>
        /// Lohnart Daten
        /// </summary>
        public WageTypeModel WageType { get; set; }

        /// <summary>
        /// Zur Lohnart gespeicherter Wert
        /// </summary>
        public float? StoredBetrag { get; set; }

        /// <summary>
        /// Zur Lohnart gespeicherter Kennzahl
        /// </summary>
        public float? StoredProzent { get; set; }
    }
}
