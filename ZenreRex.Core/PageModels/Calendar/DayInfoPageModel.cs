/*
 * Shows one day of an employee, handed in as a CalendarModel. Init sets the title and the action
 * button, then LoadAll fills three lists in turn: calendar entries first, then bookings and plan
 * only when the day-info right is set. Each list puts records kept on the device, read only for
 * the signed-in employee's own day, in front of what the server returns. Each loader raises its
 * own refreshing flag while it works. The action sheet opens an application page for the day, and
 * any page returning here reloads everything; kept rows can be sent from the list, after which all
 * lists reload again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using NormeLin.ApiModel.Access;
using NormeLin.Net.Security.Contract.Enums;
using Xamarin.Forms;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Models.Booking;
using ZenreRex.Core.Models.Calendar;
using ZenreRex.Core.Models.Presence;
using ZenreRex.Core.PageModels.Applications;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using ZenreRex.Core.SQL.Models;

namespace ZenreRex.Core.PageModels.Calendar
{
    /// <summary>
    /// The details of a day: its calendar entries, bookings and plan, and the applications the
    /// day allows (absence, cancelling it, business trip, working-time correction).
    /// </summary>
    public class DayInfoPageModel : NavigationBasePageModel
    {
        /// <summary>
        /// Each list is replaced as a whole by its loader rather than edited in place, so the
        /// setters below raise the change for the bound view.
        /// </summary>
        ObservableCollection<TimeRecordModel> _calendarItems = new ObservableCollection<TimeRecordModel>(), _items = new ObservableCollection<TimeRecordModel>();
        ObservableCollection<PlanInfoModel> _planItems = new ObservableCollection<PlanInfoModel>();
        bool _calendarRefreshing, _refreshing, _planRefreshing;

        public CalendarModel DataModel { get; private set; }
        /// <summary>
        /// True when the day belongs to the signed-in employee; only then are records kept on this
        /// device merged into the lists.
        /// </summary>
        bool Own => DataModel.EmployeeID == SimpleStorage.CurrentUser.EmployeeID;
        /// <summary>Come and go of the own bookings may be changed with the right to manage bookings.</summary>
        public bool StatusChangeAllowed => Own && SimpleStorage.Access.IsAllowed(new AccessModel(FunctionAreaKey.DelegationBookingManagement.ToString(), new AccessFlag { Execute = true }));
        public bool ShowCalendar => true;
        /// <summary>
        /// Bookings and plan are shown under the same flag that LoadAll uses to decide whether to
        /// load them at all.
        /// </summary>
        public bool ShowZeiten => DataModel.TagesInfoBerechtigung;
        public bool ShowPlan => DataModel.TagesInfoBerechtigung;

        public ObservableCollection<TimeRecordModel> CalendarItemsSource
        {
            get { return _calendarItems; }
            set
            {
                if (Equals(_calendarItems, value)) return;

                _calendarItems = value;

                RaisePropertyChanged();
            }
        }

        public bool IsCalendarRefreshingProperty
        {
            get { return _calendarRefreshing; }
            set
            {
                if (Equals(_calendarRefreshing, value)) return;

                _calendarRefreshing = value;

                RaisePropertyChanged();
            }
        }

        public ObservableCollection<TimeRecordModel> ItemsSource
        {
            get { return _items; }
            set
            {
                if (Equals(_items, value)) return;

                _items = value;

                RaisePropertyChanged();
            }
        }

        public bool IsRefreshingProperty
        {
            get { return _refreshing; }
            set
            {
                if (Equals(_refreshing, value)) return;

                _refreshing = value;

                RaisePropertyChanged();
            }
        }

        public ObservableCollection<PlanInfoModel> PlanItemsSource
        {
            get { return _planItems; }
            set
            {
                if (Equals(_planItems, value)) return;

                _planItems = value;

                RaisePropertyChanged();
            }
        }

        public bool IsPlanRefreshingProperty
        {
            get { return _planRefreshing; }
            set
            {
                if (Equals(_planRefreshing, value)) return;

                _planRefreshing = value;

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Expression-bodied, so every read builds a new Command; each one only reruns its loader.
        /// </summary>
        public ICommand CalendarRefreshCommand => new Command(async () => await LoadCalendar());
        public ICommand RefreshCommand => new Command(async () => await LoadBookings());
        public ICommand PlanRefreshCommand => new Command(async () => await LoadPlan());

        public ICommand DoToggleBookingState => new Command<TimeRecordModel>(async item => { await Booking.BookingPageModel.ToggleState(item); await LoadBookings(); });
        /// <summary>
        /// Sending a kept record may delete it from the device and change the server's day, so all
        /// three lists reload, not only the bookings.
        /// </summary>
        public ICommand DoToggleOfflineState => new Command<TimeRecordModel>(async item => { await SendKept(item); LoadAll(); });

        /// <summary>The applications the day's flags allow, offered as an action sheet.</summary>
        public ICommand ShowActions => new Command(async () =>
        {
            // Only the flags that are set add an entry, so the sheet offers just what the day
            // permits; the same four flags decide in Init whether the toolbar item exists at all.
            var actions = new List<string>();
            if (DataModel.FehlzeitAntragHinzufuegen)
                actions.Add(AppResources.APPLICATION_OF_ABSENCE);
            if (DataModel.FehlzeitLoeschbar)
                actions.Add(AppResources.CANCEL_ABSENCE);
            if (DataModel.DienstreiseAntrag)
                actions.Add(AppResources.TRAVELLING_TIME);
            if (DataModel.NachtragArbeitszeit)
                actions.Add(AppResources.CORRECTION_PRESENCE);
            var choice = await CoreMethods.DisplayActionSheet(AppResources.ACTION, AppResources.CANCEL, null, actions.ToArray());
            // The choice is matched against the same resource strings; cancelling or dismissing
            // yields a value that matches none of them, so nothing opens. Each page gets the whole
            // CalendarModel.
            if (choice == AppResources.APPLICATION_OF_ABSENCE)
                await CoreMethods.PushPageModel<AbsencePageModel>(DataModel);
            else if (choice == AppResources.CANCEL_ABSENCE)
                await CoreMethods.PushPageModel<AbsenceStornoPageModel>(DataModel);
            else if (choice == AppResources.TRAVELLING_TIME)
                await CoreMethods.PushPageModel<DienstreisePageModel>(DataModel);
            else if (choice == AppResources.CORRECTION_PRESENCE)
                await CoreMethods.PushPageModel<NachtragArbeitzeitPageModel>(DataModel);
        });

        public override void Init(object initData)
        {
            base.Init(initData);
            // The init data must be a CalendarModel; any other type throws here, and every member
            // below relies on DataModel being set.
            DataModel = (CalendarModel)initData;
            Title = AppResources.DAY_INFO + " " + DataModel.Date.ToString("dd.MM.yyyy");
            if (DataModel.FehlzeitAntragHinzufuegen || DataModel.FehlzeitLoeschbar || DataModel.DienstreiseAntrag || DataModel.NachtragArbeitszeit)
                CurrentPage.ToolbarItems.Add(new ToolbarItem { Text = AppResources.ACTION, Command = ShowActions });
            // Not awaited: Init returns while the lists fill in.
            LoadAll();
        }

        /// <summary>
        /// Whatever a page hands back on closing reloads the day; the application pages hand back
        /// true once they have sent or kept an application.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            LoadAll();
        }

        async void LoadAll()
        {
            // Calendar first, then bookings and plan one after another, so the requests never
            // overlap.
            await LoadCalendar();
            if (DataModel.TagesInfoBerechtigung)
            {
                await LoadBookings();
                await LoadPlan();
            }
        }

        async Task LoadCalendar()
        {
            IsCalendarRefreshingProperty = true;
            var rows = new List<TimeRecordModel>();
            // Kept applications cover a date range; one shows on this day when the day lies
            // between its begin and end dates, both inclusive.
            if (Own)
                rows.AddRange((await ApplicationOfflineModel.GetAll(DataModel.EmployeeID)).Where(a => a.DateBegin.Date <= DataModel.Date && DataModel.Date <= a.DateEnd.Date).Select(a => a.ToTimeRecordingItem()));
            // The range asked for is the single day, so the result is looked up by that date; on a
            // failed call or a missing day only the kept rows remain.
            var result = await ((IApiV2)FreshIOC.Container.Resolve<IApi>()).GetCalender(DataModel.EmployeeID, DataModel.Date, DataModel.Date);
            if (result.StatusCode == ApiStatusCode.Ok && result.Calendar.TryGetValue(DataModel.Date.Date, out var day))
                rows.AddRange(day.Calendar.Select(e => new TimeRecordModel(0, e.Date, "", e.Text, "A" + e.Color?.BackgroundColor, false)));
            CalendarItemsSource = new ObservableCollection<TimeRecordModel>(rows);
            IsCalendarRefreshingProperty = false;
        }

        /// <summary>
        /// Sends a kept record from its own table, told apart by the row's status: "A…" an
        /// application, "W" a project booking, else a clock booking. It leaves the device once the
        /// server has it.
        /// </summary>
        async Task SendKept(TimeRecordModel item)
        {
            var api = FreshIOC.Container.Resolve<IApi>();
            if (item.Status.StartsWith("A"))
            {
                // The row's ID is the kept record's key; if the record is already gone, nothing is
                // sent and no HUD is shown.
                var kept = await ApplicationOfflineModel.Get(item.ID);
                if (kept == null)
                    return;
                HUD.Display();
                var model = kept.ToApplicationCreateModel();
                ApiResult result;
                // The kept type picks the endpoint; every type not listed here goes to the general
                // application call.
                switch (kept.Type)
                {
                    case OfflineApplicationType.Storno:
                        result = await api.PostStorno(model, true);
                        break;
                    case OfflineApplicationType.Reisezeit:
                        result = await api.PostReisezeit(model, true);
                        break;
                    case OfflineApplicationType.NachtragArbeitszeit:
                        result = await api.PostNachtragArbeitzeit(model, true);
                        break;
                    default:
                        result = await ((IApiV2)api).PostApplication(model, true);
                        break;
                }
                HUD.DisplayServerResponse(result, true);
                // Only an Ok deletes the kept record; on any other result it stays on the device
                // and can be sent again.
                if (result.StatusCode == ApiStatusCode.Ok)
                    await kept.Delete();
            }
            else if (item.Status == "W")
            {
                var kept = await ProjectBookingOfflineModel.Get(item.ID);
                if (kept == null)
                    return;
                HUD.Display();
                var result = await api.PostProjectRecord(kept.ToTimeRecordingModel(), true);
                HUD.DisplayServerResponse(result, true);
                if (result.StatusCode == ApiStatusCode.Ok)
                    await kept.Delete();
            }
            else
                await Booking.BookingPageModel.SendKept(item);
        }

        async Task LoadBookings()
        {
            IsRefreshingProperty = true;
            var rows = new List<TimeRecordModel>();
            if (Own)
            {
                // Kept bookings match by the local calendar date of their timestamp; clock
                // bookings come first, then project bookings, then the server's rows.
                rows.AddRange((await BookingOfflineModel.GetAll(DataModel.EmployeeID)).Where(b => b.DateAndTime.LocalDateTime.Date == DataModel.Date.Date).Select(b => b.ToTimeRecordingItem()));
                rows.AddRange((await ProjectBookingOfflineModel.GetAll(DataModel.EmployeeID)).Where(p => p.DateAndTime.LocalDateTime.Date == DataModel.Date.Date).Select(p => p.ToTimeRecordingItem()));
            }
            var result = await FreshIOC.Container.Resolve<IApi>().GetDayBookings(DataModel.EmployeeID, DataModel.Date);
            // A failed server call still leaves the kept rows, so the list shows what waits on the
            // device.
            if (result.StatusCode == ApiStatusCode.Ok)
                rows.AddRange(result.TimeRecords.Select(Booking.BookingPageModel.Row));
            ItemsSource = new ObservableCollection<TimeRecordModel>(rows);
            IsRefreshingProperty = false;
        }

        async Task LoadPlan()
        {
            IsPlanRefreshingProperty = true;
            var result = await FreshIOC.Container.Resolve<IApi>().GetPlanInfo(DataModel.EmployeeID, DataModel.Date);
            // On failure the previous plan list stays as it is, unlike the other two loaders,
            // which always replace theirs. Each row reads "description: begin - end".
            if (result.StatusCode == ApiStatusCode.Ok)
                PlanItemsSource = new ObservableCollection<PlanInfoModel>(result.PlanInfo.Select(p => new PlanInfoModel { Value = $"{p.Description}: {p.Begin} - {p.End}", BackgroundColor = p.BackgroundColor, Color = p.Color }));
            IsPlanRefreshingProperty = false;
        }
    }
}
