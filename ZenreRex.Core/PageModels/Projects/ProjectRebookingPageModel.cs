/*
 * Spreads a day's worked minutes over project bookings before sending them. LoadDay reads the
 * CostGen-hierarchy setting and the day's clock bookings and plan. It sums worked minutes from
 * come-and-go pairs and takes planned minutes from the plan. Bookings made on the add page come
 * back through ReverseInit into ItemsSource, and every change of that list refreshes the
 * free-minute text and both button states. Saving posts the listed bookings one by one, removes
 * each once it is sent, then reloads the day.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using NormeLin.ApiModel.Recording;
using Xamarin.Forms;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;

namespace ZenreRex.Core.PageModels.Projects
{
    /// <summary>
    /// Rebooking a day's worked time onto projects: the day's total, planned and free minutes,
    /// the bookings to make, and sending them.
    /// </summary>
    class ProjectRebookingPageModel : MasterDetailBasePageModel
    {
        DateTime _date = DateTime.Today;
        int _totalMinutes, _planMinutes, _loads;
        bool _ktr;
        ObservableCollection<ProjectRecordingModel> _itemsSource = new ObservableCollection<ProjectRecordingModel>();

        public DateTime Date
        {
            get { return _date; }
            set
            {
                if (Equals(_date, value)) return;

                _date = value;

                RaisePropertyChanged();
                // A new date drops bookings meant for the old one; the reload is not awaited, so
                // LoadDay's counter sorts out loads that overlap.
                ItemsSource.Clear();
                LoadDay();
            }
        }

        public ObservableCollection<ProjectRecordingModel> ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                if (Equals(_itemsSource, value)) return;

                _itemsSource = value;

                RaisePropertyChanged();
            }
        }

        public bool KtrInHierarchie
        {
            get { return _ktr; }
            set
            {
                if (Equals(_ktr, value)) return;

                _ktr = value;

                RaisePropertyChanged();
            }
        }

        /// <summary>Worked minutes of the day not yet put on a project.</summary>
        public int FreeMinutes => _totalMinutes - (int)ItemsSource.Sum(r => r.Minutes);
        public string GesMinText => Text(_totalMinutes);
        public string PlanMinText => Text(_planMinutes);
        public string FreeMinText => Text(FreeMinutes);
        /// <summary>
        /// New bookings can be added only while minutes are left; the add page gets the date, the
        /// free minutes and the CostGen flag.
        /// </summary>
        public bool AddBookingIsEnabled => FreeMinutes > 0;
        public bool SaveBookingListIsEnabled => ItemsSource.Count > 0;

        /// <summary>
        /// Splits minutes into hours and rest: 125 gives "2h 5min", 480 gives "8h 0min".
        /// </summary>
        static string Text(int minutes) => $"{minutes / 60}h {minutes % 60}min";

        public ICommand AddBooking => new Command(async () =>
            await CoreMethods.PushPageModel<ProjectRebookingAddPageModel>(new Models.Project.ProjectModel(Date, FreeMinutes, KtrInHierarchie)));

        public ICommand StatusButton => new Command<ProjectRecordingModel>(record =>
        {
            ItemsSource.Remove(record);
            Changed();
        });

        public ICommand SaveBookingList => new Command(async () =>
        {
            HUD.Display();
            // Iterates over a copy because sent records leave ItemsSource inside the loop. The
            // first failure stops the run and shows the response; that record and all later ones
            // stay listed, while those already sent are gone.
            foreach (var record in ItemsSource.ToList())
            {
                var result = await FreshIOC.Container.Resolve<IApi>().PostProjectRecord(record);
                if (result.StatusCode != ApiStatusCode.Ok)
                {
                    HUD.DisplayServerResponse(result);
                    return;
                }
                ItemsSource.Remove(record);
            }
            HUD.DisplaySuccess(AppResources.MESSAGE_SYNCHRONIZED, 2000);
            await LoadDay();
        });

        public override void Init(object initData)
        {
            base.Init(initData);
            // Subscribed before the first load so every add or remove, including the clear on a
            // date change, updates the derived texts.
            ItemsSource.CollectionChanged += (s, e) => Changed();
            LoadDay();
        }

        /// <summary>A booking made on the add page comes back here.</summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            if (returnedData is ProjectRecordingModel record)
                ItemsSource.Add(record);
        }

        void Changed()
        {
            foreach (var name in new[] { nameof(FreeMinText), nameof(AddBookingIsEnabled), nameof(SaveBookingListIsEnabled) })
                RaisePropertyChanged(name);
        }

        async Task LoadDay()
        {
            var date = Date;
            // Each call takes the next number; the check after the awaits discards the results of
            // any load a newer one has overtaken.
            int load = ++_loads;
            var api = FreshIOC.Container.Resolve<IApi>();
            var ktr = await api.GetKtrInHierarchie();
            KtrInHierarchie = ktr.StatusCode == ApiStatusCode.Ok && ktr.Value;
            var bookings = await api.GetDayBookings(SimpleStorage.CurrentUser.EmployeeID, date);
            var plan = await api.GetPlanInfo(SimpleStorage.CurrentUser.EmployeeID, date);
            // Only the latest load counts; one for a day chosen before is dropped.
            if (load != _loads)
                return;
            _totalMinutes = 0;
            DateTimeOffset? since = null;
            // Sorted by time, a "K" opens a span when none is open and the next booking of any
            // other kind closes it. Example: K 08:00, G 12:00, K 12:30, G 16:30 gives 240 + 240 =
            // 480 minutes. A span still open at the end adds nothing, and a repeated K keeps the
            // earlier start.
            foreach (var b in (bookings.TimeRecords ?? Enumerable.Empty<TimeRecordingModel>()).OrderBy(b => b.DateAndTime))
            {
                if (b.KG == "K")
                    since ??= b.DateAndTime;
                else if (since != null)
                {
                    _totalMinutes += (int)(b.DateAndTime.Value - since.Value).TotalMinutes;
                    since = null;
                }
            }
            // Soll of the first plan row is read as hours with a dot as separator: "7.5" gives 450
            // minutes; a failed call, no row or unparsable text gives 0.
            _planMinutes = plan.StatusCode == ApiStatusCode.Ok && plan.PlanInfo?.FirstOrDefault() is PlanInfoModel p && double.TryParse(p.Soll, NumberStyles.Float, CultureInfo.InvariantCulture, out var hours) ? (int)(hours * 60) : 0;
            RaisePropertyChanged(nameof(GesMinText));
            RaisePropertyChanged(nameof(PlanMinText));
            Changed();
        }
    }
}
