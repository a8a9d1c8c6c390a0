using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using NormeLin.ApiModel.Recording;
using ZenreRex.Core.Models.Booking;
using ZenreRex.Core.Resx;
using SQLite;

namespace ZenreRex.Core.SQL.Models
{
    /// <summary>
    /// Buchungen des Mitarbeiters, welche lokal auf Datenträger des mobilen Endgerät gespeichert wird. (Offline)
    /// </summary>
    public class BookingOfflineModel
        : BaseCRUD
    {
        private const string BASETABLE = "BookingOfflineModel";

        #region Lokale Daten des Models, welche auf Datenträger des mobilen Endgeräts gespeichert werden. (Offline)
        /// <summary>
        /// Datum und Uhrzeit an der die Buchung erfasst wurde
        /// </summary>
        [Indexed]
        public DateTimeOffset DateAndTime { get; set; }

        /// <summary>
        /// Status, ob das Kommen (K) oder Gehen (G) gebucht werden soll.
        /// </summary>
        public string Status { get; set; }


        /// <summary>
        /// Wenn es sich um ein abweichenden Buchung handelt, kann mit diesem Feld ein Grund hierzu Verfügung gestellt werden.
        /// </summary>
        public int AbsenceReasonId { get; set; }

        /// <summary>
        /// Wenn es sich um ein abweichenden Buchung handelt, kann mit diesem Feld ein Grund hierzu Verfügung gestellt werden.
        /// </summary>
        public string AbsenceReason { get; set; }

        /// <summary>
        /// Personaldatensatz
        /// </summary>
        public int EmployeeId { get; set; }

        /// <summary>
        /// Breitengrad
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// Längengrad
        /// </summary>
        public double Longitude { get; set; }

        /// <summary>
        /// Genauigkeit in Meteren
        /// </summary>
        public double Accuracy { get; set; }

        /// <summary>
        /// ID
        /// </summary>
        public Guid SyncID { get; set; }

        /// <summary>
        /// Message (Wird nur lokal verwendet)
        /// </summary>
        public string Message { get; set; }
        #endregion

        /// <inheritdoc />
        public BookingOfflineModel() : this(new TimeRecordingModel()) { }

        /// <inheritdoc />
        public BookingOfflineModel(TimeRecordingModel model, TerminalAbsenceReason absenceReason = null)
            : base(BASETABLE)
        {
            // The time is stored as UTC; a missing time falls back to the moment of creation.
            this.DateAndTime = model.DateAndTime.HasValue ? model.DateAndTime.Value.UtcDateTime : DateTime.UtcNow;
            this.Status = model.KG;
            this.EmployeeId = model.EmployeeID;

            this.AbsenceReasonId = model.FehlgrundID;
            if (absenceReason != null)
            {
                this.AbsenceReason = absenceReason.Title;
                // With a reason, the status becomes the K/G letter followed by the reason's
                // background colour; only the first character is the K/G code, which is why
                // readers use Substring(0, 1).
                this.Status = model.KG + absenceReason.ColorBackground;
            }
            else
            {
                // Without a reason the status is the plain K/G value.
                this.Status = model.KG;
            }
            
            this.Latitude = model.La;
            this.Longitude = model.Lo;
            this.Accuracy = model.Accuracy;

            this.SyncID = model.SyncID;
        }

        #region Helper
        /// <summary>
        /// TimeRecordingModel erzeugen
        /// </summary>
        /// <returns></returns>
        public TimeRecordingModel ToTimeRecordingModel()
        {
            return new TimeRecordingModel()
            {
                EmployeeID = this.EmployeeId,
                FehlgrundID = this.AbsenceReasonId,
                DateAndTime = this.DateAndTime,
                KG = this.Status.Substring(0, 1),
                Text = "",
                Offline = true,
                La = this.Latitude,
                Lo = this.Longitude,
                Accuracy = this.Accuracy,

                SyncID = this.SyncID
            };
        }

        /// <summary>
        /// TimeRecordItem erzeugen
        /// </summary>
        /// <returns></returns>
        public TimeRecordModel ToTimeRecordingItem()
        {
            var text = new StringBuilder();

            // Anything that is not "K" is treated as clocking out.
            if (this.Status.Substring(0, 1) == "K")
            {
                //Kommend
                if (this.AbsenceReasonId == 0)
                {
                    text.Append(AppResources.CLOCK_IN);
                }
                else
                {
                    text.Append(AppResources.CLOCK_IN_WITH_CAUSE + ": " + this.AbsenceReason);
                }
            }
            else
            {
                //Gehend
                if (this.AbsenceReasonId == 0)
                {
                    text.Append(AppResources.CLOCK_OUT);
                }
                else
                {
                    text.Append(AppResources.CLOCK_OUT_WITH_CAUSE + ": " + this.AbsenceReason);
                }
            }

            // The local-only Message is appended after the type text, for example "CLOCK_IN:
            // message".
            if (!string.IsNullOrEmpty(this.Message))
            {
                text.Append(": " + this.Message);
            }

            // IsKG is set only for a plain clock-in or clock-out without a reason.
            bool isKG = ((this.Status.Substring(0, 1) == "K" || this.Status.Substring(0, 1) == "G") && this.AbsenceReasonId == 0);
            return new TimeRecordModel(
                ID,
                this.DateAndTime.LocalDateTime.Date,
                this.DateAndTime.LocalDateTime.ToString("HH:mm"),
                text.ToString(),
                this.Status,
                false
            )
            {
                IsKG = isKG,
                IsOffline = true
            };
        }
        #endregion

        /// <summary>
        /// Findet die Anzahl der Einträge für einen Personaldatensatzes.
        /// </summary>
        /// <returns></returns>
        public static async Task<int> Count(int employeeId)
        {
            return await DB.Database
                .Table<BookingOfflineModel>()
                .Where(i => i.EmployeeId == employeeId)
                .CountAsync();
        }

        /// <summary>
        /// Lese die lokal gespeicherte Buchung anhand der ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static async Task<BookingOfflineModel> Get(int ID)
        {
            return await DB.Database
                .Table<BookingOfflineModel>()
                .Where(i => i.ID == ID)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Alle lokal gespeicherten Buchungen
        /// </summary>
        /// <returns></returns>
        public static async Task<List<BookingOfflineModel>> GetAll(int employeeId, DateTime? dateTime = null)
        {
            var query = DB.Database.Table<BookingOfflineModel>();

            if (await query.CountAsync() > 0)
            {
                if (!dateTime.HasValue)
                {
                    return await query
                       .Where(i => i.EmployeeId == employeeId)
                       .OrderByDescending(s => s.DateAndTime)
                       .ToListAsync();
                }
                else
                {
                    return await query
                       .Where(i => i.EmployeeId == employeeId && i.DateAndTime.Date == dateTime.Value.Date)
                       .OrderByDescending(s => s.DateAndTime)
                       .ToListAsync();
                }

            }

            return await query.ToListAsync();
        }

        /// <summary>
        /// Alle lokal gespeicherten Buchungen eines Personaldatensatzes löschen
        /// </summary>
        /// <returns></returns>
        public static async Task ClearAll(int employeeId)
        {
            await DB.Database.Table<BookingOfflineModel>().Where(x => x.EmployeeId == employeeId).DeleteAsync();
        }
    }
}
