/*
 * Builds and sends one project booking. Init picks the mode: a favourite supplies fixed lists and
 * preselects every list with exactly one entry; any other init data switches to free mode. In free
 * mode, choosing a project loads its cost centres, and a cost centre loads CostGens (with
 * KtrInHierarchie) or activities. A CostGen then loads activities. Choosing a cost centre or
 * activity also decides which quantity and memo inputs appear. Save checks the choices and posts
 * the booking; if the server is offline or times out it keeps the booking on the device instead.
 * The page closes after a kept booking or an Ok.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using NormeLin.ApiModel.Access;
using NormeLin.ApiModel.Projects;
using NormeLin.ApiModel.Recording;
using NormeLin.Net.Security.Contract.Enums;
using Xamarin.Forms;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using ZenreRex.Core.SQL.Models;

namespace ZenreRex.Core.PageModels.Projects
{
    /// <summary>
    /// A project booking with the choices a favourite leaves open, or with free choice of
    /// project, cost centre, cost unit and activity; quantities and memo where they ask for them.
    /// </summary>
    class ProjectBookingAddPageModel : NavigationBasePageModel
    {
        /// <summary>
        /// _free is set only in Init and turns on the chained loads in the selection setters;
        /// _currentTime starts on, so a booking is stamped with the moment of saving unless the
        /// user turns it off.
        /// </summary>
        bool _free, _currentTime = true, _ktr, _isMenge1, _isMenge2, _isMemo;
        DateTime _date = DateTime.Today;
        /// <summary>
        /// Captured when the page model is built: current hour and minute with seconds zeroed, used
        /// only when the current-time toggle is off.
        /// </summary>
        TimeSpan _time = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0);
        string _menge1, _menge2, _memo;
        ObservableCollection<ProjectModel> _projects;
        ObservableCollection<CostCenterModel> _costCenters;
        ObservableCollection<CostGenModel> _costGens;
        ObservableCollection<ActivityModel> _activities;
        ProjectModel _project;
        CostCenterModel _costCenter;
        CostGenModel _costGen;
        ActivityModel _activity;

        /// <summary>Date and time may be chosen only with the right to book afterwards.</summary>
        public bool TimeSelection => SimpleStorage.Access.IsAllowed(new AccessModel(FunctionAreaKey.FA_BOOKING__POST_BOOKING.ToString(), new AccessFlag { Create = true }));
        public bool CurrentTimeToggled
        {
            get { return _currentTime; }
            set
            {
                if (Equals(_currentTime, value)) return;

                _currentTime = value;

                RaisePropertyChanged();
                // DateTimeVisible is computed from this flag, so its change is raised here as
                // well.
                RaisePropertyChanged(nameof(DateTimeVisible));
            }
        }
        public bool DateTimeVisible => !CurrentTimeToggled;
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

        public bool IsMenge1
        {
            get { return _isMenge1; }
            set
            {
                if (Equals(_isMenge1, value)) return;

                _isMenge1 = value;

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Kept as the entered text; Save parses it and ignores it while IsMenge1 is false.
        /// </summary>
        public string Menge1
        {
            get { return _menge1; }
            set
            {
                if (Equals(_menge1, value)) return;

                _menge1 = value;

                RaisePropertyChanged();
            }
        }

        public bool IsMenge2
        {
            get { return _isMenge2; }
            set
            {
                if (Equals(_isMenge2, value)) return;

                _isMenge2 = value;

                RaisePropertyChanged();
            }
        }

        public string Menge2
        {
            get { return _menge2; }
            set
            {
                if (Equals(_menge2, value)) return;

                _menge2 = value;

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

        public ObservableCollection<ProjectModel> ProjectList
        {
            get { return _projects; }
            set
            {
                if (Equals(_projects, value)) return;

                _projects = value;

                RaisePropertyChanged();
            }
        }

        public ObservableCollection<CostCenterModel> CostCenterList
        {
            get { return _costCenters; }
            set
            {
                if (Equals(_costCenters, value)) return;

                _costCenters = value;

                RaisePropertyChanged();
            }
        }

        public ObservableCollection<CostGenModel> CostGenList
        {
            get { return _costGens; }
            set
            {
                if (Equals(_costGens, value)) return;

                _costGens = value;

                RaisePropertyChanged();
            }
        }

        public ObservableCollection<ActivityModel> ActivityList
        {
            get { return _activities; }
            set
            {
                if (Equals(_activities, value)) return;

                _activities = value;

                RaisePropertyChanged();
            }
        }

        public ProjectModel SelectedProject
        {
            get { return _project; }
            set
            {
                if (Equals(_project, value)) return;

                _project = value;

                RaisePropertyChanged();
                // In free mode a new project reloads its cost centres; in favourite mode the lists
                // are fixed and nothing loads.
                if (_free && value != null)
                    LoadCostCenters();
            }
        }

        public CostCenterModel SelectedCostCenter
        {
            get { return _costCenter; }
            set
            {
                if (Equals(_costCenter, value)) return;

                _costCenter = value;

                RaisePropertyChanged();
                // Inputs are recomputed before any loading, from the new cost centre and the
                // activity still selected.
                UpdateInputs();
                // With KtrInHierarchie the CostGen level sits between cost centre and activity, so
                // activities wait for a CostGen; without it they load straight from the cost
                // centre.
                if (_free && value != null && KtrInHierarchie)
                    LoadCostGens();
                else if (_free && value != null)
                    LoadActivities();
            }
        }

        public CostGenModel SelectedCostGen
        {
            get { return _costGen; }
            set
            {
                if (Equals(_costGen, value)) return;

                _costGen = value;

                RaisePropertyChanged();
                if (_free && value != null)
                    LoadActivities();
            }
        }

        public ActivityModel SelectedActivity
        {
            get { return _activity; }
            set
            {
                if (Equals(_activity, value)) return;

                _activity = value;

                RaisePropertyChanged();
                // An activity can switch quantity or memo inputs on even when the cost centre does
                // not.
                UpdateInputs();
            }
        }

        public ICommand DoSave => new Command(async () => await Save());
        public ICommand DoCancel => new Command(async () => await CoreMethods.PopPageModel());

        public override void Init(object initData)
        {
            base.Init(initData);
            Title = AppResources.PROJECT_RECORDING;
            // Lists a favourite leaves null become empty. Example: one project and three
            // activities preselect the project and leave the activity to the user.
            if (initData is FavoriteProjectModel favorite)
            {
                KtrInHierarchie = favorite.KtrInHierarchie;
                ProjectList = new ObservableCollection<ProjectModel>(favorite.Projects ?? Enumerable.Empty<ProjectModel>());
                CostCenterList = new ObservableCollection<CostCenterModel>(favorite.CostCenters ?? Enumerable.Empty<CostCenterModel>());
                CostGenList = new ObservableCollection<CostGenModel>(favorite.CostGens ?? Enumerable.Empty<CostGenModel>());
                ActivityList = new ObservableCollection<ActivityModel>(favorite.Activities ?? Enumerable.Empty<ActivityModel>());
                // Selections run in hierarchy order; _free is still false, so no setter triggers a
                // load.
                SelectedProject = ProjectList.Count == 1 ? ProjectList[0] : null;
                SelectedCostCenter = CostCenterList.Count == 1 ? CostCenterList[0] : null;
                SelectedCostGen = CostGenList.Count == 1 ? CostGenList[0] : null;
                SelectedActivity = ActivityList.Count == 1 ? ActivityList[0] : null;
            }
            else
            {
                _free = true;
                // A bool init data of true turns on the CostGen level; any other value, null
                // included, leaves it off.
                KtrInHierarchie = initData is bool ktr && ktr;
                // Not awaited; loads the projects valid on Date, which is still today here, for
                // the signed-in employee.
                LoadProjects();
            }
        }

        void UpdateInputs()
        {
            // A field shows when either the cost centre or the activity asks for it; a missing
            // selection counts as not asking.
            IsMenge1 = SelectedCostCenter?.Menge1 == true || SelectedActivity?.Menge1 == true;
            IsMenge2 = SelectedCostCenter?.Menge2 == true || SelectedActivity?.Menge2 == true;
            IsMemo = SelectedCostCenter?.Memo == true || SelectedActivity?.Memo == true;
        }

        async void LoadProjects()
        {
            var result = await FreshIOC.Container.Resolve<IApi>().GetProjects(SimpleStorage.CurrentUser.EmployeeID, Date);
            // Only the project load shows its server response; the later loads stay silent on
            // failure and leave their list unchanged.
            HUD.DisplayServerResponse(result);
            if (result.StatusCode == ApiStatusCode.Ok)
                ProjectList = new ObservableCollection<ProjectModel>(result.Values);
        }

        async void LoadCostCenters()
        {
            // The lists below a project are dropped before the request so no CostGen or activity
            // of the previous project stays on offer; the cost-centre list itself stays until the
            // new one arrives.
            CostGenList = null;
            ActivityList = null;
            var result = await FreshIOC.Container.Resolve<IApi>().GetCostCenters(SimpleStorage.CurrentUser.EmployeeID, SelectedProject.ID, Date);
            if (result.StatusCode == ApiStatusCode.Ok)
                CostCenterList = new ObservableCollection<CostCenterModel>(result.Values);
        }

        async void LoadCostGens()
        {
            var result = await FreshIOC.Container.Resolve<IApi>().GetCostGens(SimpleStorage.CurrentUser.EmployeeID, SelectedCostCenter.ID, Date);
            if (result.StatusCode == ApiStatusCode.Ok)
                CostGenList = new ObservableCollection<CostGenModel>(result.Values);
        }

        async void LoadActivities()
        {
            // A missing cost centre or CostGen is sent as 0, which is the case when activities
            // load without the CostGen level.
            var result = await FreshIOC.Container.Resolve<IApi>().GetActivitys(SimpleStorage.CurrentUser.EmployeeID, SelectedCostCenter?.ID ?? 0, SelectedCostGen?.ID ?? 0, Date);
            if (result.StatusCode == ApiStatusCode.Ok)
                ActivityList = new ObservableCollection<ActivityModel>(result.Values);
        }

        async Task Save()
        {
            // && binds before ||: project and cost centre are always required, a CostGen only with
            // KtrInHierarchie and a non-empty list, an activity only when its list has entries. A
            // null list counts as empty.
            if (SelectedProject == null || SelectedCostCenter == null || KtrInHierarchie && CostGenList?.Count > 0 && SelectedCostGen == null || ActivityList?.Count > 0 && SelectedActivity == null)
            {
                HUD.DisplayError(AppResources.PLEASE_SELECT, 3000);
                return;
            }
            // The toggle picks now and today, or the chosen date plus time; a DateTimeOffset built
            // from a DateTime takes the device's local offset unless the DateTime is UTC.
            // Quantities parse in the current culture, so under German "1,5" gives 1.5; a hidden
            // or unparsable quantity becomes 0. Every save makes a new SyncID.
            var model = new ProjectRecordingModel
            {
                EmployeeID = SimpleStorage.CurrentUser.EmployeeID,
                ProjectID = SelectedProject.ID,
                Project = SelectedProject.Bezeichnung,
                CostCenterID = SelectedCostCenter.ID,
                CostCenter = SelectedCostCenter.Bezeichnung,
                CostGenID = SelectedCostGen?.ID ?? 0,
                CostGen = SelectedCostGen?.Bezeichnung,
                ActivityID = SelectedActivity?.ID ?? 0,
                Activity = SelectedActivity?.Bezeichnung,
                DateAndTime = CurrentTimeToggled ? DateTimeOffset.Now : new DateTimeOffset(Date.Date + Time),
                BookingDay = CurrentTimeToggled ? DateTime.Today : Date.Date,
                IsMenge1 = IsMenge1,
                Menge1 = IsMenge1 && double.TryParse(Menge1, NumberStyles.Float, CultureInfo.CurrentCulture, out var m1) ? m1 : 0,
                IsMenge2 = IsMenge2,
                Menge2 = IsMenge2 && double.TryParse(Menge2, NumberStyles.Float, CultureInfo.CurrentCulture, out var m2) ? m2 : 0,
                IsMemo = IsMemo,
                Text = IsMemo ? Memo : null,
                SyncID = Guid.NewGuid(),
                BookingTyp = ProjectRecordingModel.Typ.Normal
            };
            HUD.Display();
            var result = await FreshIOC.Container.Resolve<IApi>().PostProjectRecord(model);
            // Only an offline or timeout result keeps the booking on the device, together with the
            // short codes of its cost centre, CostGen and activity; the page then closes as after
            // a send.
            if (result.StatusCode == ApiStatusCode.Offline || result.StatusCode == ApiStatusCode.TimeOut)
            {
                await new ProjectBookingOfflineModel(model, SelectedCostCenter.Kuerzel, SelectedCostGen?.Kuerzel, SelectedActivity?.Kuerzel).Insert();
                HUD.Dismiss();
                HUD.ShowToast(AppResources.OFFLINE_BOOKING_SAVED, 3000);
                await CoreMethods.PopPageModel();
                return;
            }
            // Any other result is shown; only Ok closes the page, so after an error the user can
            // change the booking and save again, each retry with a fresh SyncID.
            HUD.DisplayServerResponse(result, true);
            if (result.StatusCode == ApiStatusCode.Ok)
                await CoreMethods.PopPageModel();
        }
    }
}
