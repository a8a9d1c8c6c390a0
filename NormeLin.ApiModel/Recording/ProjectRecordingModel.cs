using System;
using System.Web;

namespace NormeLin.ApiModel.Recording
{
    public class ProjectRecordingModel
    {
        /// <summary>
        /// Marks whether a project booking opens or closes a booked period.
        /// </summary>
        public enum Typ { Start, End, Normal };

        /// <summary>
        /// Eindeutige ID des Datensatzes
        /// </summary>
        public Guid SyncID { get; set; }

        /// <summary>
        /// Eindeutige ID des Datensatzes
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Id des Mitarbeiters
        /// </summary>
        public int EmployeeID { get; set; }

        /// <summary>
        /// Id des Projektes Null Wenn Kein Projekt Buchung erfolgt
        /// </summary>
        public int ProjectID { get; set; }

        /// <summary>
        /// Projekt Kuerzel und Bezeichnung
        /// </summary>
        public string Project { get; set; }

        /// <summary>
        /// Wurde das Projekt explizit erfasst
        /// </summary>
        public bool ProjectSelection { get; set; }

        /// <summary>
        /// Id der Kostenstelle. Null Wenn Keine Kostenstelle
        /// </summary>
        public int CostCenterID { get; set; }

        /// <summary>
        /// Kostenstelle Kuerzel und Bezeichnung
        /// </summary>
        public string CostCenter { get; set; }

        /// <summary>
        /// Wurde die KTS explizit erfasst
        /// </summary>
        public bool CostCenterSelection { get; set; }

        /// <summary>
        /// Id des Kostenträgers. Null Wenn Keine Kostenstelle
        /// </summary>
        public int CostGenID { get; set; }

        /// <summary>
        /// Kostenträger Kuerzel und Bezeichnung
        /// </summary>
        public string CostGen { get; set; }

        /// <summary>
        /// Wurde der KTR explizit erfasst
        /// </summary>
        public bool CostGenSelection { get; set; }

        /// <summary>
        /// Phase Id
        /// </summary>
        public int ActivityID { get; set; }

        /// <summary>
        /// Phase Kuerzel und Bezeichnung
        /// </summary>
        public string Activity { get; set; }

        /// <summary>
        /// Wurde die Phase explizit erfasst
        /// </summary>
        public bool ActivitySelection { get; set; }

        /// <summary>
        /// This is a public field, not a property; nullable, so a booking may carry no start or end
        /// marker.
        /// </summary>
        public ProjectRecordingModel.Typ? BookingTyp;

        public DateTime BookingDay { get; set; }

        public DateTimeOffset? DateAndTime { get; set; }

        /// <summary>
        /// Booked duration in minutes, held as a double so fractions of a minute survive.
        /// </summary>
        public double Minutes { get; set; }


        /// <summary>
        /// Tells whether Menge1 applies to this booking; Menge1 itself is always present and
        /// defaults to zero.
        /// </summary>
        public bool IsMenge1 { get; set; }

        public bool IsMenge2 { get; set; }

        public double Menge1 { get; set; }

        public double Menge2 { get; set; }

        public bool IsMemo { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Longitude and latitude of the booking location, with Accuracy describing their
        /// precision.
        /// </summary>
        public double Lo { get; set; }


        public double La { get; set; }


        public double Accuracy { get; set; }

        /// <summary>
        /// Tells the client whether this booking may be deleted.
        /// </summary>
        public bool CanDelete { get; set; }
    }
}
