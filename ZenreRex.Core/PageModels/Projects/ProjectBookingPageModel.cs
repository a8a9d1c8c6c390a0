/*
 * Shows the user's favourite project bookings as a tappable list and lets them post a booking
 * straight from a favourite, end the current booking, or open the add page. `Init` starts
 * `LoadData`, which reads the hierarchy flag and the favourites from `IApi` and maps each
 * favourite to a display `ProjectModel` in `ItemsSource`. The mapping marks open choices with -1,
 * and `TappedCommand` checks those markers to decide between opening `ProjectBookingAddPageModel`
 * and posting at once. `DoEnd` and the direct-post path share the same fallback. On API V2 or
 * later, a failed post can be sent again or saved as a local offline booking, if the user has
 * create rights.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Newtonsoft.Json;
using NormeLin.ApiModel.Access;
using NormeLin.ApiModel.Projects;
using NormeLin.ApiModel.Recording;
using NormeLin.Net.Security.Contract.Enums;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Models.Project;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using ZenreRex.Core.SQL.Models;
using Xamarin.Forms;
using FreshMvvm;
using Plugin.Connectivity;
using ProjectModel = ZenreRex.Core.Models.Project.ProjectModel;

namespace ZenreRex.Core.PageModels.Projects
{
    class ProjectBookingPageModel : MasterDetailBasePageModel
    {
        private Dictionary<ProjectModel, FavoriteProjectModel> _itemsSource;
        /// <summary>
        /// Each key is a display model built from a favourite, paired with the favourite it came
        /// from. This lets a tap hand the raw favourite to the add page. Assigning the same
        /// reference again raises no change.
        /// </summary>
        public Dictionary<ProjectModel, FavoriteProjectModel> ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                if (Equals(_itemsSource, value)) return;
                _itemsSource = value;
                RaisePropertyChanged();
            }
        }

        private bool _isRefreshingProperty;

        public bool IsRefreshingProperty
        {
            get { return _isRefreshingProperty; }
            set
            {
                if (_isRefreshingProperty == value) return;
                _isRefreshingProperty = value;
                RaisePropertyChanged();
            }
        }

        private bool _ktrInHierarchie;
        /// <summary>
        /// Read from the server in `LoadData` and updated only on an Ok response. When true, a
        /// missing cost-gen choice counts as an open field in `TappedCommand`, and the flag is
        /// passed on to the add page.
        /// </summary>
        public bool KtrInHierarchie
        {
            get { return _ktrInHierarchie; }
            set
            {
                if (_ktrInHierarchie == value) return;
                _ktrInHierarchie = value;
                // Raising the `DoStart` change makes bindings fetch a new command instance after
                // the flag changes.
                RaisePropertyChanged("DoStart");
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Opens the add page with only the hierarchy flag as init data, so no favourite is
        /// prefilled.
        /// </summary>
        public ICommand DoStart
        {
            get
            {
                return new Command(() =>
                {
                    CoreMethods.PushPageModel<ProjectBookingAddPageModel>(KtrInHierarchie).ContinueWith(ErrorHandling.ContinuationAction);
                });
            }
        }

        /// <summary>
        /// Evaluated on every read. It is true only when the device is connected and offline mode
        /// is off.
        /// </summary>
        public bool StartVisible => CrossConnectivity.Current.IsConnected && !SimpleStorage.OfflineModus;

        /// <summary>
        /// Posts an end booking. All project, cost center, cost gen and activity IDs are 0, and
        /// only the employee and a fresh sync ID identify it.
        /// </summary>
        public ICommand DoEnd
        {
            get
            {
                return new Command(async () =>
                {
                    var recordModel = new ProjectRecordingModel
                    {
                        EmployeeID = SimpleStorage.CurrentUser.EmployeeID,
                        ProjectID = 0,
                        CostCenterID = 0,
                        CostGenID = 0,
                        ActivityID = 0,
                        SyncID = Guid.NewGuid(),
                        BookingTyp = ProjectRecordingModel.Typ.End
                    };

                    var response = await FreshIOC.Container.Resolve<IApi>().PostProjectRecord(recordModel, false);
                    // On API V2 or later, any non-Ok status leads to the offline choice. On older
                    // APIs, the response is just shown.
                    if (SimpleStorage.CurrentApi >= SUPPORTED_API.V2 && response.StatusCode != ApiStatusCode.Ok)
                    {
                        // Only users with create access in the `Zeiterfassung` function area get
                        // the send-or-save choice. Everyone else sees the failed response.
                        if (SimpleStorage.Access.IsAllowed(new AccessModel(FunctionAreaKey.Zeiterfassung.ToString(), new AccessFlag { Create = true })))
                        {
                            var options = new List<String>();

                            // Sending again is offered only while connected with offline mode
                            // switched on. Saving offline is always offered.
                            if (CrossConnectivity.Current.IsConnected && SimpleStorage.OfflineModus)
                                options.Add(AppResources.SEND);

                            options.Add(AppResources.SAVE_OFFLINE_BOOKING);

                            // The action sheet returns the text of the tapped button, which is
                            // compared against the resource strings. Cancel or any other result
                            // falls through to dismissing the HUD.
                            var result = await CoreMethods.DisplayActionSheet(AppResources.OFFLINE_MODE, AppResources.CANCEL, null, options.ToArray());

                            if (result == AppResources.SEND)
                            {
                                response = await FreshIOC.Container.Resolve<IApi>().PostProjectRecord(recordModel, true);
                                HUD.DisplayServerResponse(response, true);
                            }
                            else if (result == AppResources.SAVE_OFFLINE_BOOKING)
                            {
                                // The record is stored for later sending, so the booking day is
                                // stamped with the moment it was saved.
                                recordModel.BookingDay = DateTime.Now;

                                // An end booking carries no cost center, cost gen or activity, so
                                // the three keys passed with it are empty.
                                var offlineBooking = new ProjectBookingOfflineModel(recordModel, "", "", "");
                                offlineBooking.Insert();

                                HUD.ShowToast(AppResources.OFFLINE_BOOKING_SAVED, 3000);
                            }
                            else
                            {
                                HUD.Dismiss();
                            }
                        }
                        else
                        {
                            HUD.DisplayServerResponse(response, true);
                        }
                    }
                    else
                    {
                        HUD.DisplayServerResponse(response, true);
                    }
                });
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // The spinner is cleared when loading has finished.
                    await LoadData();
                    IsRefreshingProperty = false;
                });
            }
        }

        /// <summary>
        /// The command parameter is the tapped `KeyValuePair` from `ItemsSource`. A null parameter
        /// does nothing.
        /// </summary>
        public ICommand TappedCommand
        {
            get
            {
                return new Command(async s =>
                {
                    if (s != null)
                    {
                        var item = (KeyValuePair<ProjectModel, FavoriteProjectModel>)s;
                        // The favourite goes to the add page when any field still needs a choice
                        // (-1), or when quantity or memo input is required. Example: ProjectID 12,
                        // CostCenterID 3, CostGenID -1, ActivityID 7, no flags. With
                        // `KtrInHierarchie` false this books directly. With it true, the add page
                        // opens.
                        if (item.Key.ProjectID == -1 || item.Key.CostCenterID == -1 || (KtrInHierarchie && item.Key.CostGenID == -1) || item.Key.ActivityID == -1 || (item.Key.IsMenge1 || item.Key.IsMenge2 || item.Key.IsMemo))
                        {
                            // The add page receives the hierarchy flag through the favourite
                            // itself, because only the favourite is passed as init data.
                            item.Value.KtrInHierarchie = KtrInHierarchie;
                            await CoreMethods.PushPageModel<ProjectBookingAddPageModel>(item.Value).ContinueWith(ErrorHandling.ContinuationAction);
                        }
                        else
                        {
                            // Every ID and label is already resolved at this point, so the booking
                            // is built directly from the display model.
                            var model = new ProjectRecordingModel
                            {
                                EmployeeID = SimpleStorage.CurrentUser.EmployeeID,
                                ProjectID = item.Key.ProjectID,
                                Project = item.Key.Project,
                                CostCenterID = item.Key.CostCenterID,
                                CostCenter = item.Key.CostCenter,
                                CostGenID = item.Key.CostGenID,
                                CostGen = item.Key.CostGen,
                                ActivityID = item.Key.ActivityID,
                                Activity = item.Key.Activity,
                                SyncID = Guid.NewGuid(),
                                BookingTyp = ProjectRecordingModel.Typ.Normal
                            };
                            var result = await FreshIOC.Container.Resolve<IApi>().PostProjectRecord(model, false);
                            // Unlike `DoEnd`, only the four connectivity-type statuses (Offline,
                            // NotFound, ServiceUnavailable, TimeOut) offer the offline choice
                            // here. Other failures and success are just displayed.
                            if (SimpleStorage.CurrentApi >= SUPPORTED_API.V2)
                            {
                                if (result.StatusCode == ApiStatusCode.Offline || result.StatusCode == ApiStatusCode.NotFound || result.StatusCode == ApiStatusCode.ServiceUnavailable || result.StatusCode == ApiStatusCode.TimeOut)
                                {
                                    if (SimpleStorage.Access.IsAllowed(new AccessModel(FunctionAreaKey.Zeiterfassung.ToString(), new AccessFlag { Create = true })))
                                    {
                                        var options = new List<String>();

                                        if (CrossConnectivity.Current.IsConnected && SimpleStorage.OfflineModus)
                                            options.Add(AppResources.SEND);

                                        options.Add(AppResources.SAVE_OFFLINE_BOOKING);

                                        var response = await CoreMethods.DisplayActionSheet(AppResources.OFFLINE_MODE, AppResources.CANCEL, null, options.ToArray());

                                        if (response == AppResources.SEND)
                                        {
                                            result = await FreshIOC.Container.Resolve<IApi>().PostProjectRecord(model, true);
                                            HUD.DisplayServerResponse(result, true);
                                        }
                                        else if (response == AppResources.SAVE_OFFLINE_BOOKING)
                                        {
                                            // The capture time is stamped with local kind, because
                                            // the stored booking is sent later.
                                            model.DateAndTime = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Local);

                                            // The keys are taken from the display model, so the
                                            // stored offline booking carries them alongside the
                                            // IDs.
                                            var offlineBooking = new ProjectBookingOfflineModel(model, item.Key.CostCenterKey, item.Key.CostGenKey, item.Key.ActivityKey);
                                            offlineBooking.Insert();

                                            HUD.ShowToast(AppResources.OFFLINE_BOOKING_SAVED, 3000);
                                        }
                                        else
                                        {
                                            HUD.Dismiss();
                                        }
                                    }
                                    else
                                    {
                                        HUD.DisplayServerResponse(result, true);
                                    }
                                }
                                else
                                {
                                    HUD.DisplayServerResponse(result, true);
                                }
                            }
                            else
                            {
                                HUD.DisplayServerResponse(result, true);
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// `LoadData` is started but not awaited, so `Init` returns before the list and the
        /// hierarchy flag arrive.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            LoadData();
        }

        /// <summary>
        /// Shows the HUD, then loads the hierarchy flag and then the favourites in sequence. Each
        /// favourite becomes one display model whose four fields follow the same rule: several
        /// options give -1 with a placeholder label, one option copies its values, and none gives 0
        /// with a default label.
        /// </summary>
        public async System.Threading.Tasks.Task LoadData()
        {
            HUD.Display("");

            var resultKtr = await FreshIOC.Container.Resolve<IApi>().GetKtrInHierarchie();
            if (resultKtr.StatusCode == ApiStatusCode.Ok)
                KtrInHierarchie = resultKtr.Value;

            var result = await FreshIOC.Container.Resolve<IApi>().GetFavoriteProjects();
            HUD.DisplayServerResponse(result, false);
            // If the call fails or returns no favourites, the previously shown `ItemsSource` stays
            // in place.
            if (result.StatusCode == ApiStatusCode.Ok && result.Values.Count() > 0)
            {
                var itemsSource = new Dictionary<ProjectModel, FavoriteProjectModel>();
                foreach (var p in result.Values)
                {
                    var m = new ProjectModel();

                    // Projects have no zero-options branch. A favourite without projects keeps
                    // whatever `ProjectID` a new `ProjectModel` starts with.
                    if (p.Projects?.Count() > 1)
                    {
                        m.ProjectID = -1;
                        m.Project = "Bitte wählen";
                    }
                    else if (p.Projects?.Count() == 1)
                    {
                        m.ProjectID = p.Projects.FirstOrDefault().ID;
                        m.Project = p.Projects.FirstOrDefault().Bezeichnung;
                    }

                    if (p.CostCenters?.Count() > 1)
                    {
                        m.CostCenterID = -1;
                        m.CostCenter = "Bitte wählen";
                    }
                    else if (p.CostCenters?.Count() == 1)
                    {
                        m.CostCenterID = p.CostCenters.FirstOrDefault().ID;
                        m.CostCenterKey = p.CostCenters.FirstOrDefault().Kuerzel;
                        m.CostCenter = p.CostCenters.FirstOrDefault().Bezeichnung;
                        // Quantity and memo flags come from the single cost center first and are
                        // later OR-combined with the activity's flags.
                        m.IsMenge1 = p.CostCenters.FirstOrDefault().Menge1;
                        m.IsMenge2 = p.CostCenters.FirstOrDefault().Menge2;
                        m.IsMemo = p.CostCenters.FirstOrDefault().Memo;
                    }
                    else
                    {
                        m.CostCenterID = 0;
                        m.CostCenter = "Standard-Kostenstelle";
                    }

                    if (p.CostGens?.Count() > 1)
                    {
                        m.CostGenID = -1;
                        m.CostGen = "Bitte wählen";
                    }
                    else if (p.CostGens?.Count() == 1)
                    {
                        m.CostGenID = p.CostGens.FirstOrDefault().ID;
                        m.CostGenKey = p.CostGens.FirstOrDefault().Kuerzel;
                        m.CostGen = p.CostGens.FirstOrDefault().Bezeichnung;
                    }
                    else
                    {
                        m.CostGenID = 0;
                        m.CostGen = "Standard-Kostenträger";
                    }

                    if (p.Activities?.Count() > 1)
                    {
                        m.ActivityID = -1;
                        m.Activity = "Bitte wählen";
                    }
                    else if (p.Activities?.Count() == 1)
                    {
                        m.ActivityID = p.Activities.FirstOrDefault().ID;
                        m.ActivityKey = p.Activities.FirstOrDefault().Kuerzel;
                        m.Activity = p.Activities.FirstOrDefault().Bezeichnung;
                        // The flags are combined with OR, so either source can require input.
                        // Example: cost center `Menge1` true and activity `Menge1` false gives
                        // `IsMenge1` true, which sends a tap to the add page.
                        m.IsMenge1 = m.IsMenge1 || p.Activities.FirstOrDefault().Menge1;
                        m.IsMenge2 = m.IsMenge2 || p.Activities.FirstOrDefault().Menge2;
                        m.IsMemo = m.IsMemo || p.Activities.FirstOrDefault().Memo;
                    }
                    else
                    {
                        m.ActivityID = 0;
                        m.Activity = "Keine";
                    }

                    itemsSource.Add(m, p);
                }
                // The dictionary is assigned only once it is complete, so the binding sees one
                // change with all entries.
                ItemsSource = itemsSource;
            }
        }
    }
}
