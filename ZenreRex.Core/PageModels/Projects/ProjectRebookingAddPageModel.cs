/*
 * Backs the page for adding a rebooking to a given day. It lets the user pick a project, cost
 * center, optional cost gen and activity, plus a duration limited by the day's free minutes.
 * `Init` takes the day's `ProjectModel` and starts `LoadProjects`. Each selection setter then
 * triggers the next load, running project, cost centers, cost gens (only when the hierarchy flag
 * is set) and activities. Each load selects its placeholder entry, which in turn starts the next
 * load. `SaveBooking` pops back with a `ProjectRecordingModel`, while `CancelBooking` pops with
 * false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using ModernHttpClient;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using NormeLin.ApiModel.Projects;
using NormeLin.ApiModel.Recording;
using ZenreRex.Core;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using Xamarin.Forms;
using FreshMvvm;
using Plugin.Connectivity;
using ZenreRex.Core.SQL.Models;

namespace ZenreRex.Core.PageModels.Projects
{
    class ProjectRebookingAddPageModel : NavigationBasePageModel
    {
        #region Properties
        private ZenreRex.Core.Models.Project.ProjectModel _dataModel;
        /// <summary>
        /// Set only in `Init` from the init data. It supplies the date for every lookup, the free
        /// minutes for validation and the hierarchy flag that chooses the load chain.
        /// </summary>
        public ZenreRex.Core.Models.Project.ProjectModel DataModel
        {
            get { return _dataModel; }
            private set
            {
                if (Equals(_dataModel, value)) return;
                _dataModel = value;
                RaisePropertyChanged("SaveBooking");
                RaisePropertyChanged();
            }
        }

        private TimeSpan _time;
        /// <summary>
        /// The booking duration. `Init` preselects all of the day's free minutes.
        /// </summary>
        public TimeSpan Time
        {
            get { return _time; }
            set
            {

                if (TimeSpan.Equals(_time, value)) return;
                _time = value;
                RaisePropertyChanged("SaveBooking");
                RaisePropertyChanged();
            }
        }

        private ProjectModel _project = new ProjectModel();

        /// <summary>
        /// Assigning a project starts `LoadCostCenters` without awaiting it, so the lists below
        /// refresh asynchronously.
        /// </summary>
        public ProjectModel SelectedProject
        {
            get { return _project; }
            set
            {
                if (Equals(_project, value)) return;
                _project = value;
                RaisePropertyChanged("SaveBooking");
                RaisePropertyChanged();
                LoadCostCenters();
            }
        }

        private ObservableCollection<ProjectModel> _projectList;

        public ObservableCollection<ProjectModel> ProjectList
        {
            get { return _projectList; }
            set
            {
                if (Equals(_projectList, value)) return;
                _projectList = value;
                RaisePropertyChanged();
            }
        }

        private CostCenterModel _costCenter = new CostCenterModel();

        /// <summary>
        /// With the hierarchy flag set, a cost center change reloads cost gens, whose setter then
        /// reloads activities. Without it, activities load directly.
        /// </summary>
        public CostCenterModel SelectedCostCenter
        {
            get { return _costCenter; }
            set
            {
                if (Equals(_costCenter, value)) return;
                _costCenter = value;
                RaisePropertyChanged("SaveBooking");
                RaisePropertyChanged();
                if (DataModel.KtrInHierarchie)
                    LoadCostGens();
                else
                    LoadActivitys();
            }
        }

        private ObservableCollection<CostCenterModel> _costCenterList;

        public ObservableCollection<CostCenterModel> CostCenterList
        {
            get { return _costCenterList; }
            set
            {
                if (Equals(_costCenterList, value)) return;
                _costCenterList = value;
                RaisePropertyChanged();
            }
        }

        private CostGenModel _costGen = new CostGenModel();

        /// <summary>
        /// Changing the cost gen reloads activities, because the activity lookup is filtered by
        /// cost gen.
        /// </summary>
        public CostGenModel SelectedCostGen
        {
            get { return _costGen; }
            set
            {
                if (Equals(_costGen, value)) return;
                _costGen = value;
                RaisePropertyChanged();
                LoadActivitys();
            }
        }

        private ObservableCollection<CostGenModel> _costGenList;

        public ObservableCollection<CostGenModel> CostGenList
        {
            get { return _costGenList; }
            set
            {
                if (Equals(_costGenList, value)) return;
                _costGenList = value;
                RaisePropertyChanged();
            }
        }

        private ActivityModel _activity = new ActivityModel();

        public ActivityModel SelectedActivity
        {
            get { return _activity; }
            set
            {
                if (Equals(_activity, value)) return;
                _activity = value;
                RaisePropertyChanged("SaveBooking");
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<ActivityModel> _activityList;

        public ObservableCollection<ActivityModel> ActivityList
        {
            get { return _activityList; }
            set
            {
                if (Equals(_activityList, value)) return;
                _activityList = value;
                RaisePropertyChanged();
            }
        }

        public ICommand SaveBooking
        {
            get
            {
                return new Command(() =>
                {
                    // Both checks must hold. Example: `FreeMin` 90 with `Time` 1:30 passes (90 >=
                    // 90). `Time` 2:00 fails (90 < 120). `FreeMin` 0 always fails, even with a
                    // zero duration.
                    if (DataModel.FreeMin >= Time.TotalMinutes && DataModel.FreeMin > 0)
                    {
                        var result = new ProjectRecordingModel
                        {
                            EmployeeID = SimpleStorage.CurrentUser.EmployeeID,
                            BookingDay = DateTime.SpecifyKind(DataModel.Date, DateTimeKind.Utc),
                            Minutes = Time.TotalMinutes,
                            ProjectID = SelectedProject.ID,
                            Project = SelectedProject.Bezeichnung,
                            CostCenterID = SelectedCostCenter.ID,
                            CostCenter = SelectedCostCenter.Bezeichnung,
                            CostGenID = SelectedCostGen?.ID ?? 0,
                            CostGen = SelectedCostGen?.Bezeichnung,
                            ActivityID = SelectedActivity.ID,
                            Activity = SelectedActivity.Bezeichnung,
                            SyncID = Guid.NewGuid(),
                            CanDelete = true,
                            BookingTyp = ProjectRecordingModel.Typ.Normal
                        };
                        // The finished recording is handed back as the pop result for the calling
                        // page to use.
                        CoreMethods.PopPageModel(result);
                    }
                    else
                        HUD.DisplayError(AppResources.FREE_TIME_EXCEED, 3000);
                });
            }
        }

        public ICommand CancelBooking
        {
            get
            {
                return new Command(() =>
                {
                    // Cancelling pops with false instead of a recording.
                    CoreMethods.PopPageModel(false, true);
                });
            }
        }

        #endregion
        #region Init

        public override void Init(object initData)
        {
            base.Init(initData);

            Title = AppResources.BOOKING;
            if (initData is ZenreRex.Core.Models.Project.ProjectModel)
            {
                DataModel = initData as ZenreRex.Core.Models.Project.ProjectModel;
                // The free minutes become the default duration. Example: `FreeMin` 90 gives `new
                // TimeSpan(0, 90, 0)`, which is 1:30:00.
                Time = new TimeSpan(0, DataModel.FreeMin, 0);
            }
            LoadProjects();
        }

        #endregion
        #region Task

        private bool _saveBookingIsEnabled;

        /// <summary>
        /// Set only by `LoadProjects`. It stays false when the project lookup fails or returns
        /// nothing.
        /// </summary>
        public bool SaveBookingIsEnabled
        {
            get { return _saveBookingIsEnabled; }
            set
            {
                if (_saveBookingIsEnabled == value) return;
                _saveBookingIsEnabled = value;
                RaisePropertyChanged();
            }
        }

        private async void LoadProjects()
        {
            var result = await FreshIOC.Container.Resolve<IApi>().GetProjects(SimpleStorage.CurrentUser.EmployeeID, DataModel.Date);
            HUD.DisplayServerResponse(result, false);
            // True only for an Ok response with at least one project.
            SaveBookingIsEnabled = result.StatusCode == ApiStatusCode.Ok && result.Values?.Count() > 0;
            if (SaveBookingIsEnabled)
            {
                // Selecting the first project before filling the list starts the cost center load
                // right away.
                SelectedProject = result.Values.FirstOrDefault();
                ProjectList = new ObservableCollection<ProjectModel>(result.Values);
            }
        }

        private async void LoadCostCenters()
        {
            var result = await FreshIOC.Container.Resolve<IApi>().GetCostCenters(SimpleStorage.CurrentUser.EmployeeID, SelectedProject.ID, DataModel.Date);
            if (result.StatusCode == ApiStatusCode.Ok)
            {
                // A placeholder with ID 0 is selected and placed first in the list, so the picker
                // shows it as chosen. If left unchanged, the booking carries cost center 0.
                // Assigning it triggers the next load.
                SelectedCostCenter = new CostCenterModel(0, "", "Standard-Kostenstelle");
                var list = new List<CostCenterModel> { SelectedCostCenter };
                list.AddRange(result.Values);
                CostCenterList = new ObservableCollection<CostCenterModel>(list);
            }
        }

        private async void LoadCostGens()
        {
            var result = await FreshIOC.Container.Resolve<IApi>().GetCostGens(SimpleStorage.CurrentUser.EmployeeID, SelectedCostCenter.ID, DataModel.Date);
            if (result.StatusCode == ApiStatusCode.Ok)
            {
                // The same placeholder pattern applies here. Selecting cost gen 0 triggers
                // `LoadActivitys`.
                SelectedCostGen = new CostGenModel(0, "", "Standard-Kostenträger");
                var list = new List<CostGenModel> { SelectedCostGen };
                list.AddRange(result.Values);
                CostGenList = new ObservableCollection<CostGenModel>(list);
            }
        }

        private async void LoadActivitys()
        {
            // Without the hierarchy flag, `SelectedCostGen` is still the initial field instance or
            // the last one loaded, and its ID filters the activity lookup.
            var result = await FreshIOC.Container.Resolve<IApi>().GetActivitys(SimpleStorage.CurrentUser.EmployeeID, SelectedCostCenter.ID, SelectedCostGen.ID, DataModel.Date);
            if (result.StatusCode == ApiStatusCode.Ok)
            {
                // The placeholder activity is ID 0, so saving without choosing books activity 0.
                SelectedActivity = new ActivityModel(0, "", "Keine");
                var list = new List<ActivityModel> { SelectedActivity };
                list.AddRange(result.Values);
                ActivityList = new ObservableCollection<ActivityModel>(list);
            }
        }

        #endregion
    }
}
