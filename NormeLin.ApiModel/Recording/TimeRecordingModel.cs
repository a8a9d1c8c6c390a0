using System;
using System.Web;

namespace NormeLin.ApiModel.Recording
{
    /// <summary>
    /// One clock-in or clock-out booking as exchanged between client and server, including offline
    /// and processing state.
    /// </summary>
    public class TimeRecordingModel
    {
        /// <summary>
        /// Eindeutige ID des Datensatzes
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Eindeutige SyncID des Datensatzes
        /// </summary>
        public Guid SyncID { get; set; }

        /// <summary>
        /// Id des Mitarbeiters
        /// </summary>
        public int EmployeeID { get; set; }

        /// <summary>
        /// Buchungsart 0=Kommen 1=Gehen
        /// </summary>
        public string KG { get; set; }

        /// <summary>
        /// Zeigt an, ob es sich um eine Nachtragsbuchung handelt
        /// </summary>
        public bool IsRebooking { get; set; }

        /// <summary>
        /// Zeitzonen ID 
        /// </summary>
        public string IanaId { get; set; }

        /// <summary>
        /// Datum und Zeit der Buchung
        /// </summary>
        public DateTimeOffset? DateAndTime { get; set; }

        /// <summary>
        /// Id des Fehlgrundes
        /// </summary>
        public int FehlgrundID { get; set; }

        /// <summary>
        /// Buchungstext
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Location Angaben
        /// </summary>
        public double Lo { get; set; }

        /// <summary>
        /// Latitude, paired with Lo for the location of the booking.
        /// </summary>
        public double La { get; set; }
        /// <summary>
        /// Precision of the Lo/La location values.
        /// </summary>
        public double Accuracy { get; set; }

        /// <summary>
        /// Zeigt an, ob die Buchung auf dem client ist oder schon auf dem Server
        /// </summary>
        public bool Offline { get; set; }

        /// <summary>
        /// Zeigt an, ob die Buchung schon ausgewertet wurde
        /// </summary>
        public bool Processed { get; set; }

        /// <summary>
        /// Zeigt an, ob die Buchung gelöscht werden soll
        /// </summary>
        public bool? DeleteRequested { get; set; }

        /// <summary>
        /// Tells whether the booking can still be acted on by the client.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Id des Memo welches der Buchung zugeordnet wird
        /// </summary>
        public int MemoID { get; set; }

        /// <summary>
        /// Text zum Memo
        /// </summary>
        public string MemoText { get; set; }

        /// <summary>
        /// Buchungsdatum
        /// </summary>
        public DateTimeOffset BookingDate { get; set; }

        /// <summary>
        /// Buchungszeit
        /// </summary>
        public string Time { get; set; }

        /// <summary>
        /// Hintergrundfarbe des Buchungsstatus
        /// </summary>
        public string StatusBackgroundColor { get; set; }

        /// <summary>
        /// Buchungsstatus
        /// </summary>
        public string StatusText { get; set; }

        /// <summary>
        /// Informationen zur Buchugnsquelle
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Id der Buchungsapplikation
        /// </summary>
        public int ApplicationID { get; set; }

        /// <summary>
        /// Composite key prefixed "Z" for processed and "B" for unprocessed bookings, so processed
        /// and unprocessed records with the same ID stay distinct; for example ID 42 gives "Z42"
        /// once processed and "B42" before.
        /// </summary>
        public string Key
        { get { return string.Format("{0}{1}", Processed ? "Z" : "B", ID); } }
    }
}
