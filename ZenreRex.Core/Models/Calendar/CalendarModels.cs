using System;
using NormeLin.ApiModel.Common;

namespace ZenreRex.Core.Models.Calendar
{
    /// <summary>
    /// A day of an employee's calendar and the actions it allows; handed to the day's pages.
    /// </summary>
    public class CalendarModel
    {
        public CalendarModel(int employeeID, DateTime date)
        {
            EmployeeID = employeeID;
            Date = date;
        }

        public int EmployeeID { get; set; }
        public DateTime Date { get; set; }
        public bool TagesInfoBerechtigung { get; set; }
        public bool FehlzeitAntragHinzufuegen { get; set; }
        public bool FehlzeitLoeschbar { get; set; }
        public bool DienstreiseAntrag { get; set; }
        public bool NachtragArbeitszeit { get; set; }
    }

    /// <summary>An absence to apply for.</summary>
    public class AbsenceModel
    {
        public AbsenceModel(int employeeID, DateTime date, AbsenceReasonModel absence)
        {
            EmployeeID = employeeID;
            Date = date;
            Absence = absence;
        }

        public int EmployeeID { get; set; }
        public DateTime Date { get; set; }
        public AbsenceReasonModel Absence { get; set; }
        public string Comment { get; set; }
    }
}
