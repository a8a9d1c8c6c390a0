/*
 * A calendar result pairs a sequence of CalendarDataModel entries with boolean permission flags,
 * while HolidayModel holds one date with an optional name.
 */
using System;
using System.Collections.Generic;

namespace NormeLin.ApiModel.Calendar {
    public class CalendarModel
    {
        public IEnumerable<CalendarDataModel> Calendar { get; set; }
        public bool TagesInfoBerechtigung { get; set; }
        public bool FehlzeitAntragHinzufuegen { get; set; }
        public bool FehlzeitLoeschbar { get; set; }
        public bool NachtragArbeitszeit { get; set; }
        public bool DienstreiseAntrag { get; set; }
    }

    public class HolidayModel
    {
        /// <summary>
        /// _name defaults to the empty string, so a holiday built from a date alone has an empty
        /// Name rather than null.
        /// </summary>
        public HolidayModel(DateTime _date, string _name = "")
        {
            this.Date = _date;
            this.Name = _name;
        }

        public DateTime Date { get; set; }
        public String Name { get; set; }
    }
}
