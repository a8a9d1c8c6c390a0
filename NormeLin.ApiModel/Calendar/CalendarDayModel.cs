using System;
using NormeLin.ApiModel.Common;

namespace NormeLin.ApiModel.Calendar
{
    /// <summary>
    /// Ein Tag der Kalenderliste mit seiner Abwesenheit und den erlaubten Aktionen.
    /// </summary>
    public class CalendarDayModel
    {
        public DateTime Date { get; set; }
        public string Absence { get; set; }
        public ColorModel Color { get; set; }
        public bool TagesInfoBerechtigung { get; set; }
        public bool FehlzeitAntragHinzufuegen { get; set; }
        public bool FehlzeitLoeschbar { get; set; }
        public bool DienstreiseAntrag { get; set; }
        public bool NachtragArbeitszeit { get; set; }
    }
}
