/*
 * Shows one employee's calendar days as a scrolling list that grows at either end. Init and
 * ReverseInit choose the employee and call LoadData for a window around SelectedDate. LoadData
 * fetches a date range from the API and replaces ItemsSource, or adds the new days before or after
 * the current ones. The ItemVisibility command works with the shared isFirstLoaded flag: the first
 * call after a load scrolls the list, and later calls on the first or last day load more days. The
 * other commands open day info or absence pages, or switch between the list, default and plan
 * calendar views.
 */
using CalendarModel = ZenreRex.Core.Models.Calendar.CalendarModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using FreshMvvm;
using Plugin.Connectivity;
using NormeLin.ApiModel;
using NormeLin.ApiModel.Calendar;
using NormeLin.Net.Common.Contract.Enums;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Models.Calendar;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using Xamarin.Forms;

namespace ZenreRex.Core.PageModels.Calendar {
    internal class CalendarListPageModel : PageModels.Base.MasterDetailBasePageModel {
          int _employeeID;
          ObservableCollection<CalendarDayModel> _itemsSource;
          DateTime _selectedDate = DateTime.Today;
          /// <summary>
          /// Set to true before each full reload and after a Prior load. The next ItemVisibility
          /// call uses it up by scrolling the list instead of loading more days.
          /// </summary>
          bool isFirstLoaded = true;


        #region Public Properties

        public int EmployeeID {
            get => _employeeID;
            set {
                if (_employeeID == value)
                    return;
                _employeeID = value;

                RaisePropertyChanged();
            }
        }

        public ObservableCollection<CalendarDayModel> ItemsSource {
            get => _itemsSource;
            set {
                if (Equals(_itemsSource, value))
                    return;
                _itemsSource = value;

                // The ItemVisibility getter builds a new Command on every read, so raising its
                // change makes bindings fetch a fresh instance whenever the list or the selected
                // date changes.
                RaisePropertyChanged(nameof(ItemVisibility));
                RaisePropertyChanged();
            }
        }

        public DateTime SelectedDate {
            get => _selectedDate;
            set {
                if (Equals(_selectedDate, value))
                    return;
                _selectedDate = value;

                RaisePropertyChanged(nameof(ItemVisibility));
                RaisePropertyChanged();
            }
        }

        #endregion


        /// <summary>
        /// Invoked with a day item. If isFirstLoaded is set, it only scrolls. When offline it does
        /// nothing. Otherwise, an item that matches the first or last day loads more days at that
        /// end. LoadData is async void, so every load here starts without being awaited.
        /// </summary>
        public ICommand ItemVisibility => new Command<CalendarDayModel>(item => {
            if (ItemsSource == null)
                return;

            if (isFirstLoaded) {
                // Scrolls twice: first to the second-to-last day at End, then to the day matching
                // SelectedDate at Start. ElementAt(Count - 2) needs at least two items, and the
                // cast needs CurrentPage to be a CalendarListPage.
                Device.BeginInvokeOnMainThread(() => {
                    ((Pages.Calendar.CalendarListPage)CurrentPage).calendarList.ScrollTo(
                    ItemsSource.ElementAt(ItemsSource.Count() - 2), ScrollToPosition.End, false);

                    ((Pages.Calendar.CalendarListPage)CurrentPage).calendarList.ScrollTo(
                    ItemsSource.FirstOrDefault(x => x.Date.Date == SelectedDate.Date), ScrollToPosition.Start, false);
                });

                // The flag is cleared and the call returns, so this same call never also starts a
                // load, even for an edge item.
                isFirstLoaded = false;
                return;
            }


            // In offline mode, or with no connection, the list stays as last loaded.
            if (SimpleStorage.OfflineModus || !CrossConnectivity.Current.IsConnected)
                return;


            // Example: the first item is day D, so SelectedDate becomes D and a Prior load adds
            // the days before D. Setting isFirstLoaded makes the next call scroll D back to the
            // top, so the user keeps their place after the days are inserted. The match compares
            // full DateTime values.
            if (item.Date == ItemsSource.FirstOrDefault().Date) {
                SelectedDate = item.Date;
                isFirstLoaded = true;

                LoadData(item.Date, LoadType.Prior);
                return;
            }

            // A More load appends the days after the last one. isFirstLoaded stays false because
            // appended items do not shift the visible ones.
            if (item.Date == ItemsSource.LastOrDefault().Date) {
                SelectedDate = item.Date;

                LoadData(item.Date, LoadType.More);
                return;
            }
        });

        /// <summary>
        /// Stores the tapped day as SelectedDate, so a later full reload is centred on it. All five
        /// permission flags are copied from the day into the CalendarModel for the day info page.
        /// </summary>
        public ICommand TappedCommand => new Command(async s => {
            if (s == null)
                return;

            var item = (CalendarDayModel)s;

            SelectedDate = item.Date;

            await CoreMethods.PushPageModel<DayInfoPageModel>(new CalendarModel(EmployeeID, SelectedDate) {
                FehlzeitAntragHinzufuegen = item.FehlzeitAntragHinzufuegen,
                TagesInfoBerechtigung = item.TagesInfoBerechtigung,
                FehlzeitLoeschbar = item.FehlzeitLoeschbar,
                DienstreiseAntrag = item.DienstreiseAntrag,
                NachtragArbeitszeit = item.NachtragArbeitszeit
            })
            .ContinueWith(ErrorHandling.ContinuationAction);
        });

        /// <summary>
        /// A long press shows the action sheet built in ShowUserActions.
        /// </summary>
        public ICommand LongPressingCommand => new Command(async s => {
            if (s == null)
                return;

            var item = (CalendarDayModel)s;

            await ShowUserActions(item);
        });

        public ICommand SwipedCommand => new Command(async s => {
            // Swipes work only from API V2 onward, and only left swipes act. The day comes from
            // the BindingContext of the swiped cell, and the absence page opens only if that day
            // allows adding an absence request.
            if(SimpleStorage.CurrentApi < SUPPORTED_API.V2)
                return;

            if (s == null)
                return;

            var direction = ((MR.Gestures.SwipeEventArgs)s).Direction;

            if (direction != MR.Gestures.Direction.Left)
                return;

            var item = (CalendarDayModel)((MR.Gestures.ViewCell)((MR.Gestures.SwipeEventArgs)s).Sender).BindingContext;

            if (item.FehlzeitAntragHinzufuegen) {
                await CoreMethods
                .PushPageModel<PageModels.Applications.AbsencePageModel>(
                    new CalendarModel(EmployeeID, item.Date)
                )
                .ContinueWith(ErrorHandling.ContinuationAction);
            }
        });

        /// <summary>
        /// Reads the previous view type before storing the new one. For another employee, it pushes
        /// the chosen view with that employee's ID and title, then removes the page model of the
        /// previous type from navigation. For the current user, it asks Messaging to change to the
        /// calendar page.
        /// </summary>
        public ICommand PushCalendarList => new Command(async () => {
            var historyType = SimpleStorage.CalenderType;

            SimpleStorage.CalenderType = CalendarType.List;

            if (EmployeeID != SimpleStorage.CurrentUser.EmployeeID) {
                await CoreMethods
                    .PushPageModel<CalendarListPageModel>(new Models.Presence.EmployeeDataModel(EmployeeID, Title))
                    .ContinueWith(ErrorHandling.ContinuationAction);

                // The cases cover List, Default and Plan. Any other stored value removes nothing.
                switch (historyType) {
                    case CalendarType.List:
                        CoreMethods.RemoveFromNavigation<CalendarListPageModel>();
                        break;
                    case CalendarType.Default:
                        CoreMethods.RemoveFromNavigation<CalendarPageModel>();
                        break;
                    case CalendarType.Plan:
                        CoreMethods.RemoveFromNavigation<CalendarPlanPageModel>();
                        break;
                }
            }
            else {
                Messaging.ChangePage(AppPage.Calendar);
            }
        });

        /// <summary>
        /// Works the same way as PushCalendarList, but selects the default calendar view.
        /// </summary>
        public ICommand PushCalendar => new Command(async () => {
            var historyType = SimpleStorage.CalenderType;

            SimpleStorage.CalenderType = CalendarType.Default;

            if (EmployeeID != SimpleStorage.CurrentUser.EmployeeID) {
                await CoreMethods
                    .PushPageModel<CalendarPageModel>(new Models.Presence.EmployeeDataModel(EmployeeID, Title))
                    .ContinueWith(ErrorHandling.ContinuationAction);

                switch (historyType) {
                    case CalendarType.List:
                        CoreMethods.RemoveFromNavigation<CalendarListPageModel>();
                        break;
                    case CalendarType.Default:
                        CoreMethods.RemoveFromNavigation<CalendarPageModel>();
                        break;
                    case CalendarType.Plan:
                        CoreMethods.RemoveFromNavigation<CalendarPlanPageModel>();
                        break;
                }
            }
            else {
                Messaging.ChangePage(AppPage.Calendar);
            }
        });

        /// <summary>
        /// Works the same way as PushCalendarList, but selects the plan view.
        /// </summary>
        public ICommand PushCalendarPlan => new Command(async () => {
            var historyType = SimpleStorage.CalenderType;

            SimpleStorage.CalenderType = CalendarType.Plan;

            if (EmployeeID != SimpleStorage.CurrentUser.EmployeeID) {
                await CoreMethods
                    .PushPageModel<CalendarPlanPageModel>(new Models.Presence.EmployeeDataModel(EmployeeID, Title))
                    .ContinueWith(ErrorHandling.ContinuationAction);

                switch (historyType) {
                    case CalendarType.List:
                        CoreMethods.RemoveFromNavigation<CalendarListPageModel>();
                        break;
                    case CalendarType.Default:
                        CoreMethods.RemoveFromNavigation<CalendarPageModel>();
                        break;
                    case CalendarType.Plan:
                        CoreMethods.RemoveFromNavigation<CalendarPlanPageModel>();
                        break;
                }
            }
            else {
                Messaging.ChangePage(AppPage.Calendar);
            }
        });

        public override void Init(object initData) {
            base.Init(initData);

            // Only an EmployeeDataModel sets the title and employee. Any other init data,
            // including null, falls back to the current user.
            if (initData is Models.Presence.EmployeeDataModel) {
                var item = initData as Models.Presence.EmployeeDataModel;

                Title = item.Name;
                EmployeeID = item.EmployeeID;
            }
            else {
                EmployeeID = SimpleStorage.CurrentUser.EmployeeID;
            }

            // A full reload centred on SelectedDate, which is today unless it has been changed.
            // Setting the flag makes the first ItemVisibility call scroll to that day.
            isFirstLoaded = true;
            LoadData(SelectedDate, LoadType.Inital);
        }

        public override void ReverseInit(object returnedData) {
            base.ReverseInit(returnedData);

            // Reloads only when the returned data is the boolean true. Any other value leaves the
            // list as it is.
            if (returnedData is bool && (bool)returnedData) {
                isFirstLoaded = true;
                LoadData(SelectedDate, LoadType.Inital);
            }
        }

        /// <summary>
        /// Shows the HUD and fetches a range set by loadType. If the status is not Ok, it shows the
        /// server response and returns early. An empty result shows an error and leaves ItemsSource
        /// unchanged.
        /// </summary>
        public async void LoadData(DateTime date, LoadType loadType) {
            HUD.Display();

            var eintragsTypList = new List<EintragsTyp>
            {
                EintragsTyp.FehlzeitAntrag,
                EintragsTyp.Dienstplan,
                EintragsTyp.AntragDienstreise,
                EintragsTyp.NachtragArbeitszeit,
            };

            var calenderListStart = date;
            var calenderListEnd = date;

            // Example with CalendarListDaysBefore 14 and CalendarListDaysAfter 30 for date D:
            // Inital loads D-14 to D+30, Prior loads D-14 to D-1, and More loads D+1 to D+30. The
            // edge day D is never fetched again.
            switch (loadType) {
                case LoadType.Inital:
                    calenderListStart = date.AddDays(-SimpleStorage.CalendarListDaysBefore);
                    calenderListEnd = date.AddDays(SimpleStorage.CalendarListDaysAfter);
                    break;
                case LoadType.Prior:
                    calenderListStart = date.AddDays(-SimpleStorage.CalendarListDaysBefore);
                    calenderListEnd = date.AddDays(-1);
                    break;
                case LoadType.More:
                    calenderListStart = date.AddDays(1);
                    calenderListEnd = date.AddDays(SimpleStorage.CalendarListDaysAfter);
                    break;
            }

            // Casts the resolved IApi to IApiV2 and asks only for the four entry types listed
            // above.
            var calendar = await ((IApiV2)FreshIOC.Container.Resolve<IApi>()).GetCalenderList(EmployeeID, calenderListStart, calenderListEnd, eintragsTypList);

            if (calendar.StatusCode != ApiStatusCode.Ok) {
                HUD.DisplayServerResponse(calendar);
                return;
            }

            if (calendar.Calendar.Count() == 0) {
                HUD.DisplayError(AppResources.PROBLEM_WITH_SERVER + "\r\n" + AppResources.NO_UNITS_AVAILABLE);
            }
            else {
                // A new collection is always built and assigned, so the ItemsSource setter sees a
                // different instance and raises its change notifications.
                var list = new ObservableCollection<CalendarDayModel>();

                switch (loadType) {
                    case LoadType.Inital:
                        list = new ObservableCollection<CalendarDayModel>(calendar.Calendar);
                        break;
                    // Fetched days go first, followed by the existing ones, which keeps the list
                    // in date order.
                    case LoadType.Prior:
                        list = new ObservableCollection<CalendarDayModel>(calendar.Calendar);

                        foreach (var item in ItemsSource)
                            list.Add(item);
                        break;
                    case LoadType.More:
                        // Existing days go first, and the fetched later days are appended after
                        // them.
                        list = new ObservableCollection<CalendarDayModel>(ItemsSource);

                        foreach (var item in calendar.Calendar)
                            list.Add(item);
                        break;
                }

                ItemsSource = list;
            }

            HUD.Dismiss();
        }

        /// <summary>
        /// Day info is always offered. An absence request is offered only from API V2 onward and
        /// when the day allows it. Cancel, or any other result, does nothing. Unlike a tap, the day
        /// info page here gets only the FehlzeitAntragHinzufuegen flag.
        /// </summary>
        async Task ShowUserActions(CalendarDayModel item) {
            var usrActions = new List<string>();

            usrActions.Add(AppResources.DAY_INFO);

            if (SimpleStorage.CurrentApi >= SUPPORTED_API.V2 && item.FehlzeitAntragHinzufuegen)
                usrActions.Add(AppResources.APPLICATION_OF_ABSENCE);

            var action = await CoreMethods.DisplayActionSheet(AppResources.ACTION, AppResources.CANCEL, null, usrActions.ToArray());

            if (action == AppResources.DAY_INFO) {
                await CoreMethods
                .PushPageModel<DayInfoPageModel>(new CalendarModel(EmployeeID, item.Date) {
                    FehlzeitAntragHinzufuegen = item.FehlzeitAntragHinzufuegen
                },
                false)
                .ContinueWith(ErrorHandling.ContinuationAction);
            }
            else if (action == AppResources.APPLICATION_OF_ABSENCE) {
                await CoreMethods
                    .PushPageModel<PageModels.Applications.AbsencePageModel>(new CalendarModel(EmployeeID, item.Date), false)
                    .ContinueWith(ErrorHandling.ContinuationAction)
                    .ContinueWith(ErrorHandling.ContinuationAction);
            }
        }
    }
}
