/*
 * Lets the current user clock in ("K") or out ("G"), either now or at a picked date and time, with
 * an optional memo or a terminal absence reason. Book builds a TimeRecordingModel, adds the
 * position when the user must give one, and posts it. On timeout or offline, it stores the booking
 * as a BookingOfflineModel instead. LoadBookings lists those stored bookings first, followed by
 * the server's last bookings. The toggle and send actions work on one row, either on the server or
 * on the stored copy, and the list is reloaded after each.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using NormeLin.ApiModel.Recording;
using Xamarin.Forms;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Models.Booking;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using ZenreRex.Core.SQL.Models;
using ZenreRex.Core.Utils;

namespace ZenreRex.Core.PageModels.Booking
{
    /// <summary>
    /// Clocking in and out, now or afterwards, with or without a reason; the last bookings. A
    /// booking that can't reach the server is kept on the device until it is sent.
    /// </summary>
    public class BookingPageModel : NavigationBasePageModel
    {
        bool _dateTimeVisible, _isMemo, _isRefreshing;
        DateTime _date = DateTime.Today;
        /// <summary>
        /// Set once when the page model is built, to the minute with seconds at zero, and never
        /// refreshed. It is used only while DateTimeVisible is true.
        /// </summary>
        TimeSpan _time = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0);
        string _memo, _statusText;
        ObservableCollection<TimeRecordModel> _itemsSource = new ObservableCollection<TimeRecordModel>();

        public bool DateTimeVisible
        {
            get { return _dateTimeVisible; }
            set
            {
                // Each setter returns early on an equal value, so bindings hear only real changes.
                if (Equals(_dateTimeVisible, value)) return;

                _dateTimeVisible = value;

                RaisePropertyChanged();
            }
        }

        public DateTime Date
        {
            get { return _date; }
            set
            {
                if (Equals(_date, value)) return;

                _date = value;

                RaisePropertyChanged();
            }
        }

        public TimeSpan Time
        {
            get { return _time; }
            set
            {
                if (Equals(_time, value)) return;

                _time = value;

                RaisePropertyChanged();
            }
        }

        public bool IsMemo
        {
            get { return _isMemo; }
            set
            {
                if (Equals(_isMemo, value)) return;

                _isMemo = value;

                RaisePropertyChanged();
            }
        }

        public string Memo
        {
            get { return _memo; }
            set
            {
                if (Equals(_memo, value)) return;

                _memo = value;

                RaisePropertyChanged();
            }
        }

        public string StatusText
        {
            get { return _statusText; }
            set
            {
                if (Equals(_statusText, value)) return;

                _statusText = value;

                RaisePropertyChanged();
            }
        }

        public ObservableCollection<TimeRecordModel> ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                // Equals compares the collection by reference, and LoadBookings always passes a
                // new collection, so every load raises the change.
                if (Equals(_itemsSource, value)) return;

                _itemsSource = value;

                RaisePropertyChanged();
            }
        }

        public bool IsRefreshingProperty
        {
            get { return _isRefreshing; }
            set
            {
                if (Equals(_isRefreshing, value)) return;

                _isRefreshing = value;

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Each read of a command property creates a new Command.
        /// </summary>
        public ICommand DoComing => new Command(async () => await Book("K", null));
        public ICommand DoGoing => new Command(async () => await Book("G", null));
        public ICommand ShowComingOptions => new Command(async () => await ShowOptions("K"));
        public ICommand ShowGoingOptions => new Command(async () => await ShowOptions("G"));
        public ICommand RefreshCommand => new Command(async () => await LoadBookings());

        /// <summary>
        /// The list reloads after the toggle or send, whatever its outcome.
        /// </summary>
        public ICommand DoToggleBookingState => new Command<TimeRecordModel>(async item => { await ToggleState(item); await LoadBookings(); });
        public ICommand DoToggleOfflineState => new Command<TimeRecordModel>(async item => { await SendKept(item); await LoadBookings(); });

        /// <summary>A booking of the server as a row; its come/go state may change where it has no reason.</summary>
        internal static TimeRecordModel Row(TimeRecordingModel r)
        {
            // BookingDate is converted to local time before the date is taken. KG and
            // StatusBackgroundColor are joined into one string for the constructor.
            return new TimeRecordModel(r.ID, r.BookingDate.LocalDateTime.Date, r.Time, r.StatusText, r.KG + r.StatusBackgroundColor, r.IsRebooking) { IsKG = r.FehlgrundID == 0 };
        }

        /// <summary>Turns coming into going (or back): on the server, or in the kept booking.</summary>
        internal static async Task ToggleState(TimeRecordModel item)
        {
            if (item.IsOffline)
            {
                var kept = await BookingOfflineModel.Get(item.ID);
                // Only the first character of the stored Status is flipped. A Status starting with
                // "K" becomes one starting with "G", and any other becomes "K".
                kept.Status = (kept.Status.StartsWith("K") ? "G" : "K") + kept.Status.Substring(1);
                await kept.Update();
                return;
            }
            HUD.Display();
            // The server performs the toggle; its result is only displayed, not checked.
            HUD.DisplayServerResponse(await FreshIOC.Container.Resolve<IApi>().ToggleTimeRecord(item.ID), true);
        }

        /// <summary>Sends a kept booking; it leaves the device once the server has it.</summary>
        internal static async Task SendKept(TimeRecordModel item)
        {
            // A row whose stored booking no longer exists does nothing.
            var kept = await BookingOfflineModel.Get(item.ID);
            if (kept == null)
                return;
            HUD.Display();
            var result = await FreshIOC.Container.Resolve<IApi>().PostTimeRecord(kept.ToTimeRecordingModel(), true);
            HUD.DisplayServerResponse(result, true);
            // The stored booking is deleted only on Ok. Any other status, including another
            // timeout, keeps it for a later attempt.
            if (result.StatusCode == ApiStatusCode.Ok)
                await kept.Delete();
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            Title = AppResources.BOOKING;
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Reloads on every appearance, so stored bookings and new server ones show up.
            await LoadBookings();
        }

        async Task ShowOptions(string kg)
        {
            var api = FreshIOC.Container.Resolve<IApi>();
            // Stored reasons come first. Only an empty array triggers a server call, and a null
            // answer keeps the empty array. Fetched reasons are not written back, so the call
            // repeats each time the stored array is empty.
            var reasons = kg == "K" ? SimpleStorage.TerminalAbsenceReasonsIn : SimpleStorage.TerminalAbsenceReasonsOut;
            if (reasons.Length == 0 && kg == "K")
                reasons = (await api.GetTerminalAbsenceReasonsIn()).TerminalAbsenceReasonsIn ?? reasons;
            else if (reasons.Length == 0)
                reasons = (await api.GetTerminalAbsenceReasonsOut()).TerminalAbsenceReasonsOut ?? reasons;
            // Titles serve as both labels and keys. The chosen text is matched to the first reason
            // with that title, and cancel or dismissal finds no match, so nothing is booked.
            var choice = await CoreMethods.DisplayActionSheet(kg == "K" ? AppResources.CLOCK_IN_WITH_CAUSE : AppResources.CLOCK_OUT_WITH_CAUSE, AppResources.CANCEL, null, reasons.Select(r => r.Title).ToArray());
            var reason = reasons.FirstOrDefault(r => r.Title == choice);
            if (reason != null)
                await Book(kg, reason);
        }

        async Task Book(string kg, TerminalAbsenceReason reason)
        {
            // With DateTimeVisible, the picked date at midnight plus the picked time (for example,
            // + 07:30 gives 07:30 that day) is used with the local offset. Otherwise the current
            // moment is used. A reason's ID goes into FehlgrundID, and 0 means none.
            var model = new TimeRecordingModel
            {
                SyncID = Guid.NewGuid(),
                EmployeeID = SimpleStorage.CurrentUser.EmployeeID,
                KG = kg,
                FehlgrundID = reason?.ID ?? 0,
                DateAndTime = DateTimeVisible ? new DateTimeOffset(Date.Date + Time) : DateTimeOffset.Now,
                MemoText = IsMemo ? Memo : null
            };
            // When a position is required and none is obtained, the booking is dropped before
            // anything is sent or stored.
            if (SimpleStorage.CurrentUser.BookingGeoPosRequired)
            {
                var position = await Location.GetPosition(CurrentPage);
                if (position == null)
                    return;
                model.La = position.Latitude;
                model.Lo = position.Longitude;
                model.Accuracy = position.Accuracy;
            }
            HUD.Display();
            var result = await FreshIOC.Container.Resolve<IApi>().PostTimeRecord(model);
            // Only TimeOut and Offline store the booking on the device, together with its reason.
            // Other failures are displayed and nothing is kept.
            if (result.StatusCode == ApiStatusCode.TimeOut || result.StatusCode == ApiStatusCode.Offline)
            {
                await new BookingOfflineModel(model, reason).Insert();
                HUD.Dismiss();
                HUD.ShowToast(AppResources.OFFLINE_BOOKING_SAVED, 3000);
            }
            else
                HUD.DisplayServerResponse(result, true);
            // The inputs are reset after any result except BadRequest, so a rejected entry stays
            // in the form.
            if (result.StatusCode != ApiStatusCode.BadRequest)
            {
                IsMemo = false;
                Memo = null;
                DateTimeVisible = false;
            }
            await LoadBookings();
        }

        async Task LoadBookings()
        {
            IsRefreshingProperty = true;
            // Stored bookings come first. If the server call fails, only those are listed.
            var rows = (await BookingOfflineModel.GetAll(SimpleStorage.CurrentUser.EmployeeID)).Select(b => b.ToTimeRecordingItem()).ToList();
            var result = await FreshIOC.Container.Resolve<IApi>().GetLastBookings(SimpleStorage.CurrentUser.EmployeeID);
            if (result.StatusCode == ApiStatusCode.Ok)
                rows.AddRange(result.TimeRecords.Select(Row));
            ItemsSource = new ObservableCollection<TimeRecordModel>(rows);
            // StatusText describes rows[0], which is a stored booking whenever one exists, not
            // necessarily the latest server booking.
            StatusText = rows.Count == 0 ? AppResources.NO_DATA_FOUND : $"{rows[0].DateTime:dd.MM.yyyy} {rows[0].Time} {rows[0].Title}";
            IsRefreshingProperty = false;
        }
    }
}
