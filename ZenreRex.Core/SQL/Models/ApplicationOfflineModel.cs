using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NormeLin.ApiModel.Application;
using NormeLin.ApiModel.Calendar;
using NormeLin.ApiModel.Common;
using ZenreRex.Core.Models.Booking;
using ZenreRex.Core.Resx;
using SQLite;

namespace ZenreRex.Core.SQL.Models
{
    /// <summary>
    /// Abwesenheitsdaten, welche lokal auf Datenträger des mobilen Endgerät gespeichert werden. (Offline)
    /// </summary>
    class ApplicationOfflineModel : BaseCRUD
    {
        private const string BASETABLE = "ApplicationOfflineModel";

        #region Lokale Daten des Models, welche auf Datenträger des mobilen Endgeräts gespeichert werden. (Offline)
        /// <summary>
        /// Beinhaltet den Applikations Typen (Abwesenheit, Stoniorung, usw.)
        /// </summary>
        [Indexed]
        public OfflineApplicationType Type { get; set; }

        /// <summary>
        /// ID des Mitarbeiters für welchen die Abwesenheit geplant wurde.
        /// </summary>
        public int EmployeeId { get; set; }

        /// <summary>
        /// Zeitraum von
        /// </summary>
        public DateTime DateBegin { get; set; }

        /// <summary>
        /// Zeitraum bis
        /// </summary>
        public DateTime DateEnd { get; set; }

        /// <summary>
        /// ID des Abwesenheitsgrunds
        /// </summary>
        public int AbsenceId { get; set; }

        /// <summary>
        /// Abwesenheitsgrund als Text
        /// </summary>
        public string Absence { get; set; }

        /// <summary>
        /// Schriftfarbe der Abwesenheit (Wird für die Darstellung im Kalender benötigt)
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// Hintergrundfarbe der Abwesenheit (Wird für die Darstellung im Kalender benötigt)
        /// </summary>
        public string BackgroundColor { get; set; }

        /// <summary>
        /// Tage ganz oder halb
        /// </summary>
        public int HalberTag { get; set; }

        /// <summary>
        /// Beinhaltet ein oder mehrere Personaldatensätze, welche als Vertreter an die Person freigeben wurden
        /// </summary>
        public string Vertreter { get; set; }

        /// <summary>
        /// ID des WorkflowTemplate
        /// </summary>
        public int workflowTemplateID { get; set; }

        /// <summary>
        /// Text
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// ID
        /// </summary>
        public Guid SyncID { get; set; }
        #endregion


        /// <inheritdoc />
        public ApplicationOfflineModel(OfflineApplicationType type, ApplicationCreateModel model) : base(BASETABLE)
        {
            // The parameterless constructor routes through here with a default
            // ApplicationCreateModel, so SQLite-net materialisation also runs this mapping before
            // it overwrites the columns.
            Type = type;

            EmployeeId = model.EmployeeID;
            DateBegin = model.DatumVon;
            DateEnd = model.DatumBis;
            AbsenceId = model.AbsenceID;
            HalberTag = model.HalberTag;
            // The substitute list is stored as one JSON string column because SQLite-net has no
            // list column type; ToApplicationCreateModel reads it back as List<int>.
            Vertreter = JsonConvert.SerializeObject(model.Vertreter);
            workflowTemplateID = model.workflowTemplateID;
            Text = model.Text;
            // SyncID is carried unchanged so the uploaded request keeps the same identity as the
            // local row.
            SyncID = model.SyncID;
        }

        /// <inheritdoc />
        public ApplicationOfflineModel():this(OfflineApplicationType.Absence, new ApplicationCreateModel()) { }

        /// <inheritdoc />
        public ApplicationOfflineModel(OfflineApplicationType type, ApplicationCreateModel model, string absence, ColorModel color) : this(type, model)
        {
            // Display name and colours are kept locally only for the list and calendar views;
            // ToApplicationCreateModel does not send them.
            Absence = absence;
            Color = color.Color;
            BackgroundColor = color.BackgroundColor;
        }

        /// <summary>
        /// Application Model erzeugen
        /// </summary>
        /// <returns></returns>
        public ApplicationCreateModel ToApplicationCreateModel()
        {
            // Absence, Color and BackgroundColor are not part of the upload model and are left out
            // here.
            return new ApplicationCreateModel()
            {
                EmployeeID = this.EmployeeId,
                DatumVon = this.DateBegin,
                DatumBis = this.DateEnd,
                AbsenceID = AbsenceId,
                HalberTag = this.HalberTag,
                Vertreter = JsonConvert.DeserializeObject<List<int>>(Vertreter),
                workflowTemplateID = this.workflowTemplateID,
                Text = this.Text,
                SyncID = SyncID
            };
        }

        /// <summary>
        /// TimeRecordItem erzeugen
        /// </summary>
        /// <returns></returns>
        public TimeRecordModel ToTimeRecordingItem()
        {
            string dateEnd = "";
            string typeText = "";

            switch (Type)
            {
                case OfflineApplicationType.Absence:
                    // Single-day absences show only the begin date; a range adds "- dd.MM.yyyy" of
                    // the end date.
                    if (this.DateBegin.Date != this.DateEnd.Date)
                    {
                        // SpecifyKind only relabels the stored value as UTC and does not shift the
                        // clock time, so the date prints as stored.
                        dateEnd = "- " + DateTime.SpecifyKind(this.DateEnd, DateTimeKind.Utc).ToString("dd.MM.yyyy");
                    }

                    typeText = AppResources.APPLICATION_OF_ABSENCE + ": ";
                    break;

                case OfflineApplicationType.Storno:
                    if (this.DateBegin.Date != this.DateEnd.Date)
                    {
                        dateEnd = "- " + DateTime.SpecifyKind(this.DateEnd, DateTimeKind.Utc).ToString("dd.MM.yyyy");
                    }

                    typeText = AppResources.CANCEL_ABSENCE + ": ";
                    break;

                case OfflineApplicationType.Reisezeit:
                    // Travel time shows begin time and end date-time, for example "08:00 -
                    // 03.05.2024 17:30".
                    dateEnd = DateTime.SpecifyKind(this.DateBegin, DateTimeKind.Utc).ToString("HH:mm") + 
                        " - " + DateTime.SpecifyKind(this.DateEnd, DateTimeKind.Utc).ToString("dd.MM.yyyy HH:mm");

                    typeText = AppResources.TRAVELLING_TIME;
                    break;

                case OfflineApplicationType.NachtragArbeitszeit:
                    dateEnd = DateTime.SpecifyKind(this.DateBegin, DateTimeKind.Utc).ToString("HH:mm") +
                        " - " + DateTime.SpecifyKind(this.DateEnd, DateTimeKind.Utc).ToString("dd.MM.yyyy HH:mm");

                    typeText = AppResources.CORRECTION_PRESENCE;
                    break;
            }

            // The colour string gets an "A" prefix, which sets it apart from the booking lists
            // that pass the raw status or "W".
            return new TimeRecordModel(
                ID,
                DateBegin,
                dateEnd,
                typeText + Absence,
                "A" + BackgroundColor,
                false)
            {
                IsOffline = true
            };
        }

        /// <summary>
        /// Calendaritem erzeugen
        /// </summary>
        /// <returns></returns>
        public CalendarDataModel ToCalendarDataModel()
        {
            // Only DateBegin is placed on the calendar, so a multi-day request appears on its
            // first day only.
            var calendarDataModel = new CalendarDataModel(this.DateBegin, this.Absence, new ColorModel()
            {
                Color = this.Color,
                BackgroundColor = this.BackgroundColor
            });
            calendarDataModel.Genehmigt = false;
            // The Kuerzel "Offline" and Genehmigt false mark the entry as not yet synced and not
            // yet approved.
            calendarDataModel.Kuerzel = "Offline";

            return calendarDataModel;
        }

        /// <summary>
        /// Findet die Anzahl der Einträge für einen Personaldatensatzes.
        /// </summary>
        /// <returns></returns>
        public static async Task<int> Count(int employeeId)
        {
            return await DB.Database
                .Table<ApplicationOfflineModel>()
                .Where(i => i.EmployeeId == employeeId)
                .CountAsync();
        }
        
        /// <summary>
        /// Lese die lokal gespeicherte ApplicationModel anhand der ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static async Task<ApplicationOfflineModel> Get(int ID)
        {
            return await DB.Database
                .Table<ApplicationOfflineModel>()
                .Where(i => i.ID == ID)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Alle lokal gespeicherte ApplicationModel eines Personaldatensatzes
        /// </summary>
        /// <returns></returns>
        public static async Task<List<ApplicationOfflineModel>> GetAll(int employeeId)
        {
            // Newest first, ordered by begin date.
            return await DB.Database
                .Table<ApplicationOfflineModel>()
                .Where(i => i.EmployeeId == employeeId)
                .OrderByDescending(s => s.DateBegin)
                .ToListAsync();
        }

        /// <summary>
        /// Alle lokal gespeicherte ApplicationModel eines Personaldatensatzes löschen
        /// </summary>
        /// <returns></returns>
        public static async Task ClearAll(int employeeId)
        {
            await DB.Database.Table<ApplicationOfflineModel>().Where(x => x.EmployeeId == employeeId).DeleteAsync();
        }
    }
}
