/*
 * Backs a month calendar for one employee. Init picks the employee from its init data and calls
 * LoadData. LoadData fetches the entries for the whole month of SelectedDate, puts the Feiertag
 * entries into Feiertage and all other entries into Appointments, and records that date in
 * LoadedDate. The calendar's view-mode and month events move SelectedDate and reload. Tapped opens
 * a day page for days that have an entry. Three switch commands save the chosen layout in
 * SimpleStorage.CalenderType, then either push the matching page for another employee or send a
 * page-change message for the current user.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;
using FreshMvvm;
using NormeLin.ApiModel;
using NormeLin.ApiModel.Calendar;
using NormeLin.Net.Common.Contract.Enums;

using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Models.Presence;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Pages.Base;
using ZenreRex.Core.Pages.Calendar;
using ZenreRex.Core.Pages.Presence;
using ZenreRex.Core.SQL;


namespace ZenreRex.Core.PageModels.Calendar
{
    /// <summary>
    /// SelectedDate and LoadedDate together decide whether LoadData calls the API. The calendar
    /// commands clear IsLoaded before each reload, and LoadData sets it again once data for
    /// SelectedDate is in place.
    /// </summary>
    internal class CalendarPageModel : MasterDetailBasePageModel
    {
        #region Currents and Properties

        int _employeeID;
        public int EmployeeID
        {
            get { return _employeeID; }
            set
            {
                if (_employeeID == value) return;

                _employeeID = value;

                // Tapped is an expression-bodied getter that builds a new Command on every read,
                // so raising its change makes bindings pick up a command that sees the new
                // employee.
                RaisePropertyChanged(nameof(Tapped));
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Starts at today; only its year and month shape the range LoadData requests.
        /// </summary>
        DateTime _selectedDate = DateTime.Today;
        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                if (_selectedDate.Equals(value)) return;

                _selectedDate = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// DateTime.MinValue marks that nothing is loaded yet. The comparison is an exact DateTime
        /// match, so moving from the 5th to the 12th of an already loaded month still causes a new
        /// fetch.
        /// </summary>
        DateTime _loadedDate = DateTime.MinValue;
        public DateTime LoadedDate
        {
            get { return _loadedDate; }
            set
            {
                if (_loadedDate.Equals(value)) return;

                _loadedDate = value;
                RaisePropertyChanged();
            }
        }

        bool _isLoaded = false;
        public bool IsLoaded
        {
            get { return _isLoaded; }
            set
            {
                if (_isLoaded == value) return;

                _isLoaded = value;
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// Tapped looks entries up by the tapped day's Date, so only keys at midnight can match.
        /// </summary>
        IDictionary<DateTime, CalendarModel> _appointments = new Dictionary<DateTime, CalendarModel>();
        public IDictionary<DateTime, CalendarModel> Appointments
        {
            get { return _appointments; }
            set
            {
                // Equals on two dictionaries compares references here, so assigning any new
                // dictionary instance counts as a change and raises both notifications.
                if (Equals(_appointments, value)) return;

                _appointments = value;


                RaisePropertyChanged(nameof(Tapped));
                RaisePropertyChanged();
            }
        }

        IDictionary<DateTime, CalendarDataModel> _feiertage = new Dictionary<DateTime, CalendarDataModel>();
        public IDictionary<DateTime, CalendarDataModel> Feiertage
        {
            get { return _feiertage; }
            set
            {
                if (Equals(_feiertage, value)) return;

                _feiertage = value;

                RaisePropertyChanged();
            }
        }

        public ICommand ViewModeChanged => new Xamarin.Forms.Command<Syncfusion.SfCalendar.XForms.ViewModeChangedEventArgs>((data) =>
        {
            // Only switching into Month view reloads; other view modes leave the current data
            // untouched.
            if (data.ViewMode == Syncfusion.SfCalendar.XForms.ViewMode.Month)
            {
                IsLoaded = false;
                SelectedDate = data.DateTime;
                LoadData();
            }
        });

        public ICommand MonthChanged => new Xamarin.Forms.Command<Syncfusion.SfCalendar.XForms.MonthChangedEventArgs>(data =>
        {
            IsLoaded = false;
            SelectedDate = data.CurrentValue;
            LoadData();
        });

        public ICommand Tapped => new Xamarin.Forms.Command<Syncfusion.SfCalendar.XForms.CalendarTappedEventArgs>(data =>
        {

            // Days without an entry in Appointments do nothing when tapped.
            if (Appointments.ContainsKey(data.DateTime.Date))
            {
                // The day page gets a fresh model carrying the five permission flags of that day's
                // entry. A failed push goes to ErrorHandling.ContinuationAction instead of
                // escaping the command.
                CoreMethods.PushPageModel<DayInfoPageModel>(new ZenreRex.Core.Models.Calendar.CalendarModel(EmployeeID, data.DateTime.Date)
                {
                    FehlzeitAntragHinzufuegen = Appointments[data.DateTime.Date].FehlzeitAntragHinzufuegen,
                    TagesInfoBerechtigung = Appointments[data.DateTime.Date].TagesInfoBerechtigung,
                    FehlzeitLoeschbar = Appointments[data.DateTime.Date].FehlzeitLoeschbar,
                    DienstreiseAntrag = Appointments[data.DateTime.Date].DienstreiseAntrag,
                    NachtragArbeitszeit = Appointments[data.DateTime.Date].NachtragArbeitszeit
                }).ContinueWith(ErrorHandling.ContinuationAction);
            }
        });

        public ICommand PushCalendarList => new Xamarin.Forms.Command(async () =>
        {
            // The old type is read before it is overwritten so the switch below can remove the
            // page of the layout that was in use.
            var oldTypeTmp = SimpleStorage.CalenderType;
            SimpleStorage.CalenderType = CalendarType.List;

            // When viewing another employee, the new layout is pushed onto the stack with the same
            // employee and title.
            if (EmployeeID != SimpleStorage.CurrentUser.EmployeeID)
            {
                await CoreMethods.PushPageModel<CalendarListPageModel>(new EmployeeDataModel(EmployeeID, Title)).ContinueWith(ErrorHandling.ContinuationAction);
                switch (oldTypeTmp)
                {
                    case CalendarType.List:
                        CoreMethods.RemoveFromNavigation<CalendarListPageModel>(false);
                        break;
                    case CalendarType.Default:
                        CoreMethods.RemoveFromNavigation<CalendarPageModel>(false);
                        break;
                    case CalendarType.Plan:
                        CoreMethods.RemoveFromNavigation<CalendarPlanPageModel>(false);
                        break;
                }
            }
            else
            {
                // For the current user, navigation goes through a page-change message instead of
                // the stack.
                Messaging.ChangePage(AppPage.Calendar);
            }
        });

        public ICommand PushCalendar => new Xamarin.Forms.Command(async () =>
        {
            // Same flow as PushCalendarList, but it saves and pushes the default layout.
            var oldTypeTmp = SimpleStorage.CalenderType;
            SimpleStorage.CalenderType = CalendarType.Default;

            if (EmployeeID != SimpleStorage.CurrentUser.EmployeeID)
            {
                await CoreMethods.PushPageModel<CalendarPageModel>(new EmployeeDataModel(EmployeeID, Title)).ContinueWith(ErrorHandling.ContinuationAction);
                switch (oldTypeTmp)
                {
                    case CalendarType.List:
                        CoreMethods.RemoveFromNavigation<CalendarListPageModel>(false);
                        break;
                    case CalendarType.Default:
                        CoreMethods.RemoveFromNavigation<CalendarPageModel>(false);
                        break;
                    case CalendarType.Plan:
                        CoreMethods.RemoveFromNavigation<CalendarPlanPageModel>(false);
                        break;
                }
            }
            else
            {
                Messaging.ChangePage(AppPage.Calendar);
            }
        });

        public ICommand PushCalendarPlan => new Xamarin.Forms.Command(async () =>
        {
            // Same flow as PushCalendarList, but it saves and pushes the plan layout.
            var oldTypeTmp = SimpleStorage.CalenderType;
            SimpleStorage.CalenderType = CalendarType.Plan;

            if (EmployeeID != SimpleStorage.CurrentUser.EmployeeID)
            {
                await CoreMethods.PushPageModel<CalendarPlanPageModel>(new EmployeeDataModel(EmployeeID, Title)).ContinueWith(ErrorHandling.ContinuationAction);
                switch (oldTypeTmp)
                {
                    case CalendarType.List:
                        CoreMethods.RemoveFromNavigation<CalendarListPageModel>(false);
                        break;
                    case CalendarType.Default:
                        CoreMethods.RemoveFromNavigation<CalendarPageModel>(false);
                        break;
                    case CalendarType.Plan:
                        CoreMethods.RemoveFromNavigation<CalendarPlanPageModel>(false);
                        break;
                }
            }
            else
            {
                Messaging.ChangePage(AppPage.Calendar);
            }
        });
        #endregion

        #region Constructors

        public override void Init(object initData)
        {
            base.Init(initData);

            // An int is taken as the employee ID with no title. An EmployeeDataModel also sets
            // Title. Anything else, null included, falls back to the logged-in user.
            if (initData is int)
            {
                EmployeeID = (int)initData;
            }
            else if (initData is EmployeeDataModel)
            {
                var tmpEmp = initData as EmployeeDataModel;
                Title = tmpEmp.Name;
                EmployeeID = tmpEmp.EmployeeID;
            }
            else
            {
                EmployeeID = SimpleStorage.CurrentUser.EmployeeID;
            }
            // LoadData is async void, so Init returns before the fetch finishes.
            LoadData();
        }

        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            // Only a returned true triggers the page-change message; other values are ignored.
            if (returnedData is bool && (bool)returnedData)
            {
                Messaging.ChangePage(AppPage.Calendar);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Because it is async void, callers cannot await it, and an exception thrown after the
        /// first await cannot be caught by the caller.
        /// </summary>
        public async void LoadData()
        {
            var stopwatch = Stopwatch.StartNew();
            try
            {
                // LoadedDate starts at DateTime.MinValue, so the first call always fetches. After
                // that, a fetch is skipped only when SelectedDate equals the last successfully
                // loaded date exactly; its data is then shown as loaded.
                if (SelectedDate == LoadedDate)
                    IsLoaded = true;
                else
                {
                    HUD.Display("");
                    // The date is captured so the response can be checked against SelectedDate
                    // after the await, which may have changed meanwhile.
                    var requested = SelectedDate;
                    // Only these four entry types are requested; Feiertag is split out again after
                    // the response.
                    var filter = new List<EintragsTyp>() { EintragsTyp.Urlaub, EintragsTyp.Fehlzeit, EintragsTyp.Arbeitszeit, EintragsTyp.Feiertag };

                    // The range runs from the first to the last day of the requested month. For
                    // the 15th of a 31-day month, it starts on the 1st; adding one month gives the
                    // 1st of the next month, and subtracting one day gives the 31st.
                    var response = await ((IApiV2)FreshIOC.Container.Resolve<IApi>()).GetCalender(EmployeeID, new DateTime(requested.Date.Year, requested.Date.Month, 1),
                        new DateTime(requested.Date.Year, requested.Date.Month, 1).AddMonths(1).AddDays(-1), filter);

                    // A response for a month that is no longer selected is dropped; the fetch of
                    // the selected month fills the calendar.
                    if (response.StatusCode == ApiStatusCode.Ok && requested == SelectedDate)
                    {
                        // The response is split in two. Feiertag entries feed Feiertage and
                        // everything else feeds Appointments, so Tapped never opens a day page for
                        // a day that has only a Feiertag entry.
                        Feiertage = response.Calendar.Filter(EintragsTyp.Feiertag);

                        Appointments = response.Calendar.FilterExclude(EintragsTyp.Feiertag);

                        // SelectedDate still equals the requested date at this point, so the next
                        // LoadData for the same date skips the API.
                        LoadedDate = SelectedDate;

                        IsLoaded = true;
                        ((CalendarPage)CurrentPage).calendar.Refresh();
                    }
                    // This runs for every response, including failed ones and ones dropped because
                    // the month changed.
                    HUD.DisplayServerResponse(response);
                }
            }
            finally
            {
                // The finally block times both the skip path and the fetch path and writes the
                // elapsed milliseconds to Trace, even when the call throws.
                stopwatch.Stop();
                Trace.WriteLine($"{nameof(CalendarPageModel)}.{nameof(LoadData)} {stopwatch.ElapsedMilliseconds}ms");
            }
        }
        #endregion
    }
}
