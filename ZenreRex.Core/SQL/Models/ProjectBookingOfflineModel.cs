/*
 * Keeps a project booking as a row in the local SQLite table while offline, and turns it back into
 * a ProjectRecordingModel for sending or into a TimeRecordModel for the booking list. The main
 * constructor copies IDs, time and location from a ProjectRecordingModel and takes the cost
 * center, cost type and activity key texts as separate arguments, which are kept only for the list
 * label. The static helpers go through the shared DB.Database connection and select rows by
 * employee or by row ID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using NormeLin.ApiModel.Recording;
using ZenreRex.Core.Models.Booking;
using SQLite;

namespace ZenreRex.Core.SQL.Models
{
    /// <summary>
    /// Projektbuchung lokal auf Datenträger des mobilen Endgerät gespeichert wird. (Offline)
    /// </summary>
    public class ProjectBookingOfflineModel
        : BaseCRUD
    {
        /// <summary>
        /// Table name passed to the BaseCRUD constructor by the main constructor.
        /// </summary>
        private const string BASETABLE = "ProjectBookingOfflineModel";

        #region Lokale Daten des Models, welche auf Datenträger des mobilen Endgeräts gespeichert werden. (Offline)
        /// <summary>
        /// Datum und Uhrzeit an der die Buchung erfasst wurde
        /// </summary>
        [Indexed]
        public DateTimeOffset DateAndTime { get; set; }

        /// <summary>
        /// Personaldatensatz
        /// </summary>
        public int EmployeeId { get; set; }

        /// <summary>
        /// Projekt-Nr
        /// </summary>
        public int ProjectID { get; set; }


        /// <summary>
        /// Kostenstelle - ID
        /// </summary>
        public int CostCenterID { get; set; }
        /// <summary>
        /// Kostenstelle - Text
        /// </summary>
        public string CostCenterKey { get; set; }

        /// <summary>
        /// Kostenart - ID
        /// </summary>
        public int CostGenID { get; set; }
        /// <summary>
        /// Kostenart - Text
        /// </summary>
        public string CostGenKey { get; set; }

        /// <summary>
        /// Taätigkeit - ID
        /// </summary>
        public int ActivityID { get; set; }
        /// <summary>
        /// Taätigkeit - Text
        /// </summary>
        public string ActivityKey { get; set; }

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
        #endregion

        /// <inheritdoc />
        public ProjectBookingOfflineModel() : this(new ProjectRecordingModel(), "", "", "") { }

        /// <inheritdoc />
        public ProjectBookingOfflineModel(ProjectRecordingModel model, string costCenterKey = "", string costGenKey = "", string activityKey = "")
            : base(BASETABLE)
        {
            // The time is normalised to UTC, so 10:30 at +02:00 is stored as 08:30 at +00:00. A
            // recording without a time is stamped with the moment this object is built.
            this.DateAndTime = model.DateAndTime.HasValue ? model.DateAndTime.Value.UtcDateTime : DateTime.UtcNow;
            this.EmployeeId = model.EmployeeID;
            this.ProjectID = model.ProjectID;

            this.CostCenterID = model.CostCenterID;
            // The key texts default to empty strings, and ToTimeRecordingItem leaves empty keys
            // out of the label.
            this.CostCenterKey = costCenterKey;
            this.CostGenID = model.CostGenID;
            this.CostGenKey = costGenKey;
            this.ActivityID = model.ActivityID;
            this.ActivityKey = activityKey;
            
            this.Latitude = model.La;
            this.Longitude = model.Lo;
            this.Accuracy = model.Accuracy;

            // SyncID is copied unchanged, so the stored row and the model rebuilt from it carry
            // the same identifier.
            this.SyncID = model.SyncID;
        }


        /// <summary>
        /// ProjectRecordingModel erzeugen
        /// </summary>
        /// <returns></returns>
        public ProjectRecordingModel ToTimeRecordingModel()
        {
            // Only the IDs are copied back. The key texts stored beside them are not part of the
            // rebuilt model.
            return new ProjectRecordingModel()
            {
                DateAndTime = this.DateAndTime,
                EmployeeID = this.EmployeeId,
                ProjectID = this.ProjectID,
                CostCenterID = this.CostCenterID,
                CostGenID = this.CostGenID,
                ActivityID = this.ActivityID,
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

            // A booking whose project, cost center, cost type and activity IDs are all zero is
            // shown as the end of a project. Any other combination is shown as a start.
            if (ProjectID == 0 && CostCenterID == 0 && CostGenID == 0 && ActivityID == 0)
            {
                text.Append("Projektende");
            }
            else
            {
                // For example, ProjectID 42 with CostCenterKey "A", an empty CostGenKey and
                // ActivityKey "B" gives "Projektstart (42/A/B)".
                text.Append("Projektstart (" + ProjectID.ToString());
                if (!string.IsNullOrEmpty(CostCenterKey)) { text.Append("/" + this.CostCenterKey); }
                if (!string.IsNullOrEmpty(CostGenKey)) { text.Append("/" + this.CostGenKey); }
                if (!string.IsNullOrEmpty(ActivityKey)) { text.Append("/" + this.ActivityKey); }
                text.Append(")");
            }

            // The stored UTC time is converted back to the device's local time for the date and
            // the HH:mm text. The fixed "W" takes the place where BookingOfflineModel passes its
            // Status string.
            return new TimeRecordModel(
                ID,
                this.DateAndTime.LocalDateTime.Date,
                this.DateAndTime.LocalDateTime.ToString("HH:mm"),
                text.ToString(),
                "W",
                false)
            {
                IsOffline = true
            };
        }

        /// <summary>
        /// Findet die Anzahl der Einträge für einen Personaldatensatzes.
        /// </summary>
        /// <returns></returns>
        public static async Task<int> Count(int employeeId)
        {
            // Counts only the rows that belong to the given employee.
            return await DB.Database
                .Table<ProjectBookingOfflineModel>()
                .Where(i => i.EmployeeId == employeeId)?
                .CountAsync();
        }
        
        /// <summary>
        /// Lese die lokal gespeicherte Projektbuchung anhand der ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static async Task<ProjectBookingOfflineModel> Get(int ID)
        {
            // Returns null when no row has that ID, because FirstOrDefaultAsync finds nothing.
            return await DB.Database
                .Table<ProjectBookingOfflineModel>()
                .Where(i => i.ID == ID)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Alle lokal gespeicherten Projektbuchungen eines Personaldatensatzes
        /// </summary>
        /// <returns></returns>
        public static async Task<List<ProjectBookingOfflineModel>> GetAll(int employeeId)
        {
            // Unlike BookingOfflineModel.GetAll, there is no date filter and no separate count
            // check, so the query always filters by employee.
            var query = DB.Database.Table<ProjectBookingOfflineModel>();

            // The newest booking comes first. The result is an empty list when the employee has no
            // stored bookings.
            return await query
                .Where(i => i.EmployeeId == employeeId)
                .OrderByDescending(s => s.DateAndTime)
                .ToListAsync();
        }

        /// <summary>
        /// Alle lokal gespeicherten Projektbuchungen eines Personaldatensatzes löschen
        /// </summary>
        /// <returns></returns>
        public static async Task ClearAll(int employeeId)
        {
            // Deletes only the given employee's rows, so offline project bookings of other
            // employees on the same device stay in the table.
            await DB.Database.Table<ProjectBookingOfflineModel>().Where(x => x.EmployeeId == employeeId).DeleteAsync();
        }
    }
}
