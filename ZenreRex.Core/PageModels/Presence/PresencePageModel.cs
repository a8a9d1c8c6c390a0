/*
 * Loads employee status entries from the API for the unit filter stored in SimpleStorage, narrows
 * them with a name search, sorts them, and exposes the result as StatusList for a list view. A
 * second state, Filter, switches the screen to a unit list: there the search bar searches unit
 * names, and tapping a unit stores it as the new filter and reloads. SearchBarText, PresenceFilter
 * and PreventLoading together carry the name search across that switch, so ShowFilter saves and
 * clears it and CloseFilter restores it. The sort field and direction live in SimpleStorage and
 * drive both ApplySorting and the grouping built by the DataSource getter. Tap and swipe commands
 * open the employee page, the calendar page or an action sheet, and they can toggle favorites.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using NormeLin.ApiModel.Access;
using NormeLin.ApiModel.Common;
using NormeLin.ApiModel.Units;
using NormeLin.Net.Security.Contract.Enums;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Models.Presence;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using Plugin.Connectivity;
using Xamarin.Forms;
using HUD = ZenreRex.Core.Dependencies.HUD;
using ZenreRex.Core.PageModels.Calendar;

namespace ZenreRex.Core.PageModels.Presence
{
    public class PresencePageModel : Base.MasterDetailBasePageModel
    {
        #region Fields

        /// <summary>
        /// A single instance is kept for the page's lifetime; the DataSource getter rebuilds its
        /// group and sort descriptors on every read.
        /// </summary>
        DataSource _datasource = new DataSource();
        /// <summary>
        /// Holds the enum's default value until Init sets View; only View and Filter are compared
        /// anywhere in this class.
        /// </summary>
        STATE _state;

        /// <summary>
        /// PresenceItems holds the full API result, and StatusList holds the searched and sorted
        /// PresenceModel copies that are actually shown.
        /// </summary>
        IEnumerable<StatusModel> _presenceItems;
        ObservableCollection<PresenceModel> _statusList;
        /// <summary>
        /// UnitItems caches the fetched units once they have loaded; UnitList is the part of them
        /// that matches the unit search.
        /// </summary>
        IEnumerable<OrgUnitModel> _unitItems;
        ObservableCollection<OrgUnitModel> _unitList;
        string _filterLabelText;
        string _sortLabelText;
        ImageSource _filterButtonImage;
        ImageSource _sortButtonImage;
        /// <summary>
        /// These are the initial display-order flags; ApplySorting overwrites them to match the
        /// sort field.
        /// </summary>
        bool _showFirstnameAndLastname = true;
        bool _showLastnameAndFirstname = false;
        /// <summary>
        /// Both fields start as "" rather than null, so the first load can call ToLower on the
        /// search text.
        /// </summary>
        string _searchBarText = "";
        string _presenceFilter = "";
        /// <summary>
        /// While this is true, writes to SearchBarText only store the text and do not refilter any
        /// list.
        /// </summary>
        bool _preventLoading;

        bool _isRefreshing;

        #endregion

        #region Properties

        public DataSource DataSource
        {
            // The descriptors are cleared and re-added on each read, so the grouping always
            // follows the current SimpleStorage sort settings. For a sort parameter other than the
            // three known ones, the source ends up with no grouping and no sorting.
            get
            {
                _datasource.GroupDescriptors.Clear();
                _datasource.SortDescriptors.Clear();

                if ("Vorname".Equals(SimpleStorage.SortParameter))
                {
                    _datasource.GroupDescriptors.Add
                    (
                        new GroupDescriptor
                        {
                            PropertyName = "Firstname",
                            KeySelector = status =>
                            {
                                // Groups by the first character of the first name, so every first
                                // name that starts with "A" falls under the key 'A'.
                                return (status as PresenceModel).Firstname[0];
                            }
                        }
                    );

                    _datasource.SortDescriptors.Add
                    (
                        new SortDescriptor
                        {
                            PropertyName = "Firstname",
                            Direction = SimpleStorage.SortAscending ? Syncfusion.DataSource.ListSortDirection.Ascending : Syncfusion.DataSource.ListSortDirection.Descending
                        }
                    );
                }
                else if ("Nachname".Equals(SimpleStorage.SortParameter))
                {
                    _datasource.GroupDescriptors.Add
                    (
                        new GroupDescriptor
                        {
                            PropertyName = "Lastname",
                            KeySelector = status =>
                            {
                                return (status as PresenceModel).Lastname[0];
                            }
                        }
                    );

                    _datasource.SortDescriptors.Add(
                       new SortDescriptor
                       {
                           PropertyName = "Lastname",
                           Direction = SimpleStorage.SortAscending ? Syncfusion.DataSource.ListSortDirection.Ascending : Syncfusion.DataSource.ListSortDirection.Descending
                       }
                   );
                }
                else if ("Status".Equals(SimpleStorage.SortParameter))
                {
                    _datasource.GroupDescriptors.Add
                    (
                        new GroupDescriptor
                        {
                            PropertyName = "Status",
                            KeySelector = status =>
                            {
                                // Unlike the two name cases, this groups by the whole Status value
                                // rather than by one character.
                                return (status as PresenceModel).Status;
                            }
                        }
                    );
                    _datasource.SortDescriptors.Add(
                       new SortDescriptor
                       {
                           PropertyName = "Status",
                           Direction = SimpleStorage.SortAscending ? Syncfusion.DataSource.ListSortDirection.Ascending : Syncfusion.DataSource.ListSortDirection.Descending
                       }
                   );
                }

                return _datasource;
            }
        }

        public STATE State
        {
            set
            {
                // StateView, StateFilter and FilterButton all depend on _state, so a change also
                // raises notifications for them; FilterButton returns a fresh command that reads
                // the new state.
                if (_state != value)
                {
                    _state = value;
                    RaisePropertyChanged("StateView");
                    RaisePropertyChanged("FilterButton");
                    RaisePropertyChanged("StateFilter");
                    RaisePropertyChanged("State");
                }
            }
            get
            {
                return _state;
            }
        }

        public bool StateView
        {
            get
            {
                return State == STATE.View;
            }
        }

        public bool StateFilter
        {
            get
            {
                return State == STATE.Filter;
            }
        }

        public IEnumerable<StatusModel> PresenceItems
        {
            get
            {
                return _presenceItems;
            }
            set
            {
                // These collections use reference equality, so a newly built collection raises the
                // notification even when its contents are the same.
                if (Equals(_presenceItems, value))
                {
                    return;
                }

                _presenceItems = value;
                RaisePropertyChanged("PresenceItems");
            }
        }

        public ObservableCollection<PresenceModel> StatusList
        {
            get
            {
                return _statusList;
            }
            set
            {
                if (Equals(_statusList, value))
                {
                    return;
                }

                _statusList = value;
                RaisePropertyChanged("StatusList");
            }
        }

        public IEnumerable<OrgUnitModel> UnitItems
        {
            get
            {
                return _unitItems;
            }
            set
            {
                if (Equals(_unitItems, value))
                {
                    return;
                }

                _unitItems = value;
                RaisePropertyChanged("UnitItems");
            }
        }

        public ObservableCollection<OrgUnitModel> UnitList
        {
            get
            {
                return _unitList;
            }
            set
            {
                if (Equals(_unitList, value))
                {
                    return;
                }

                _unitList = value;
                RaisePropertyChanged("UnitList");
            }
        }

        public string FilterLabelText
        {
            get
            {
                return _filterLabelText;
            }
            set
            {
                if (string.Equals(_filterLabelText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _filterLabelText = value;
                RaisePropertyChanged("FilterLabelText");
            }
        }

        public string SortLabelText
        {
            get
            {
                return _sortLabelText;
            }
            set
            {
                if (string.Equals(_sortLabelText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _sortLabelText = value;
                RaisePropertyChanged("SortLabelText");
            }
        }

        public ImageSource FilterButtonImage
        {
            get
            {
                return _filterButtonImage;
            }
            set
            {
                if (Equals(_filterButtonImage, value))
                {
                    return;
                }

                _filterButtonImage = value;
                RaisePropertyChanged("FilterButtonImage");
            }
        }

        public ImageSource SortButtonImage
        {
            get
            {
                return _sortButtonImage;
            }
            set
            {
                if (Equals(_sortButtonImage, value))
                {
                    return;
                }

                _sortButtonImage = value;
                RaisePropertyChanged("SortButtonImage");
            }
        }

        /// <summary>
        /// The lower-case names are the names used for binding; the two flags choose which name
        /// comes first in each row.
        /// </summary>
        public bool showFirstnameAndLastname
        {
            get
            {
                return _showFirstnameAndLastname;
            }
            set
            {
                if (_showFirstnameAndLastname == value)
                {
                    return;
                }
                _showFirstnameAndLastname = value;

                RaisePropertyChanged("showFirstnameAndLastname");
            }
        }

        public bool showLastnameAndFirstname
        {
            get
            {
                return _showLastnameAndFirstname;
            }
            set
            {
                if (_showLastnameAndFirstname == value)
                {
                    return;
                }
                _showLastnameAndFirstname = value;

                RaisePropertyChanged("showLastnameAndFirstname");
            }
        }

        public string SearchBarText
        {
            set
            {
                // Besides storing the text, the setter raises FilterButton and may refilter
                // whichever list the current state shows.
                if (string.Equals(_searchBarText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _searchBarText = value;
                RaisePropertyChanged("FilterButton");
                RaisePropertyChanged("SearchBarText");

                // ShowFilter and CloseFilter set PreventLoading around their writes, so switching
                // state does not refilter with the swapped text.
                if (!PreventLoading)
                {
                    // This holds for any non-null text, the empty string included, so clearing the
                    // bar brings back the full list.
                    if (value == "" || value.Length >= 1)
                    {
                        if (StateView)
                        {
                            // Each keystroke filters again from the full PresenceItems, not from
                            // the previous result. The match is a case-insensitive substring test
                            // on either name, so "an" matches both a first name and a last name
                            // that contain it. ApplySorting is not called here, so the new list
                            // keeps the order of PresenceItems.
                            var innerList = (PresenceItems ?? Enumerable.Empty<StatusModel>()).Where(entry => entry.Firstname.ToLower().Contains(value.ToLower()) || entry.Lastname.ToLower().Contains(value.ToLower())).ToList();
                            StatusList = new ObservableCollection<PresenceModel>(innerList.Select(status => PresenceModel.FromStatusModel(status)));
                        }
                        else
                        {
                            // In the Filter state the same text searches unit names instead, again
                            // as a case-insensitive substring.
                            var units = (UnitItems ?? Enumerable.Empty<OrgUnitModel>()).Where(unit => unit.Name.ToLower().Contains(value.ToLower())).ToList();
                            UnitList = new ObservableCollection<OrgUnitModel>(units);
                        }
                    }
                }
            }
            get
            {
                return _searchBarText;
            }
        }

        public string PresenceFilter
        {
            set
            {
                if (string.Equals(_presenceFilter, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Holds the name search while the unit list is open, so CloseFilter can put it
                // back into the search bar.
                _presenceFilter = value;
                RaisePropertyChanged("FilterButton");
                RaisePropertyChanged("TapUnitCommand");
                RaisePropertyChanged("PresenceFilter");
            }
            get
            {
                return _presenceFilter;
            }
        }

        public bool PreventLoading
        {
            set
            {
                if (_preventLoading == value)
                {
                    return;
                }

                _preventLoading = value;
                RaisePropertyChanged("PreventLoading");
            }
            get
            {
                return _preventLoading;
            }
        }

        public ICommand FilterButton
        {
            get
            {
                // Each read returns a new command that toggles between opening and closing the
                // unit filter, based on the state at the time it runs.
                return new Command(() =>
                {
                    if (StateView)
                    {
                        ShowFilter();
                    }
                    else
                    {
                        CloseFilter();
                    }
                });
            }
        }

        public ICommand SortButton
        {
            get
            {
                return new Command(async () =>
                {
                    await ShowSortActions();
                });
            }

        }

        public bool IsRefreshingProperty
        {
            get
            {
                return _isRefreshing;
            }
            set
            {
                if (_isRefreshing == value)
                {
                    return;
                }

                _isRefreshing = value;
                RaisePropertyChanged("IsRefreshingProperty");
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Keeps the pull-to-refresh indicator on until the reload and its filtering
                    // have finished.
                    IsRefreshingProperty = true;
                    await LoadStatusData();
                    IsRefreshingProperty = false;
                });
            }
        }

        public ICommand TapEmployeeCommand
        {
            get
            {
                return new Command(s =>
                {
                    // Parameters that are null or not a PresenceModel are ignored.
                    if (s != null && s is PresenceModel)
                    {
                        var model = s as PresenceModel;
                        // The push is not awaited; its task is handed to
                        // ErrorHandling.ContinuationAction when it completes.
                        CoreMethods.PushPageModel<EmployeePageModel>(model.ID, false).ContinueWith(ErrorHandling.ContinuationAction);
                    }

                });
            }
        }

        public ICommand SwipedLEmployeeCommand
        {
            get
            {
                return new Command(async s =>
                {
                    if (s != null && s is PresenceModel)
                    {
                        var model = s as PresenceModel;
                        await ShowUserActions(model);
                    }

                });
            }
        }

        public ICommand SwipedREmployeeCommand
        {
            get
            {
                return new Command(async s =>
                {
                    if (s != null && s is PresenceModel)
                    {
                        // The calendar opens only if PRESENCE_INDIVIDUAL allows either Execute or
                        // ListView; otherwise the swipe does nothing. ShowUserActions uses the
                        // same check to offer its calendar entry.
                        if (SimpleStorage.Access.IsAllowed(new AccessModel(MAPControlsKey.PRESENCE_INDIVIDUAL.ToString(), new AccessFlag { Execute = true })) || SimpleStorage.Access.IsAllowed(new AccessModel(MAPControlsKey.PRESENCE_INDIVIDUAL.ToString(), new AccessFlag { ListView = true })))
                        {
                            var model = s as PresenceModel;
                            await CoreMethods.PushPageModel<CalendarPageModel>(new EmployeeDataModel(model.ID, model.Name), false).ContinueWith(ErrorHandling.ContinuationAction);
                        }
                    }

                });
            }
        }

        public ICommand TapUnitCommand
        {
            get
            {
                return new Command((s) =>
                {
                    if (s != null)
                    {
                        // The parameter is expected to be Syncfusion's ItemTappedEventArgs; any
                        // other type makes args null, and nothing happens.
                        var args = s as Syncfusion.ListView.XForms.ItemTappedEventArgs;

                        if (args?.ItemData is OrgUnitModel)
                        {
                            var unit = (OrgUnitModel)(args.ItemData);
                            ToggleFilterState(unit);
                        }
                    }
                });
            }
        }

        #endregion

        #region Methods

        public override void Init(object initData)
        {
            base.Init(initData);

            // State is set to View first, so the load below filters by SearchBarText, which is
            // still "" at this point. LoadStatusData is not awaited, so Init returns before the
            // data arrives.
            State = STATE.View;
            UpdateFilterLabel();
            UpdateSortLabel();
            LoadStatusData();
        }

        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);

            // The returned data is expected to be an EmployeeDataModel carrying an employee ID, a
            // property name and a value. The matching row is patched in place instead of being
            // reloaded.
            var model = returnedData as EmployeeDataModel;
            UpdatePresence(model.EmployeeID, model.Property, model.Value);
        }

        void ToggleFilterState(OrgUnitModel unit)
        {
            SetFilter(unit.ID, unit.Key, unit.Name);
        }

        void SetFilter(int id, string unitKey, string unitTitle)
        {
            // The stored filter is read later by UpdateFilterLabel and LoadStatusData.
            SimpleStorage.LastUnitFilter = new OrgUnitModel { ID = id, Key = unitKey, Name = unitTitle };

            // Closing first updates the label to the new unit and restores the name search, which
            // LoadStatusData then applies. Both the saved filter and the restored search text hold
            // the same value once the filter is closed.
            CloseFilter();
            LoadStatusData();
        }

        void ShowFilter()
        {
            // While the unit list is open, the filter button shows a close icon; CloseFilter
            // resets it through UpdateFilterLabel.
            FilterButtonImage = "iconclose";
            // The name search is saved, and the bar is then cleared under PreventLoading, so the
            // unit list starts out unsearched and StatusList is left as it was.
            PresenceFilter = SearchBarText;
            PreventLoading = true;
            SearchBarText = "";
            PreventLoading = false;
            // LoadUnitData is async void, so the state switches to Filter before any first fetch
            // of units has finished.
            LoadUnitData();
            State = STATE.Filter;
        }

        void CloseFilter()
        {
            UpdateFilterLabel();

            // Puts the saved name search back without refiltering. For example, with "an" typed,
            // opening the filter clears the bar, and closing it shows "an" again over the same
            // list.
            PreventLoading = true;
            SearchBarText = PresenceFilter;
            PreventLoading = false;
            State = STATE.View;
        }

        void UpdateFilterLabel()
        {
            // A stored key of "AK" shows the filter-off icon and any other key shows filter-on;
            // "AK" is also the key LoadStatusData requests when offline.
            FilterButtonImage = SimpleStorage.LastUnitFilter.Key == "AK" ? "iconfilteroff" : "iconfilteron";

            // When offline, either by setting or with no connection, and the EmployeeList offline
            // setting is on, the label shows COMPLETE_VIEW instead of the stored unit name,
            // matching the "AK" request.
            FilterLabelText = AppResources.FILTER + ": " + ((SimpleStorage.OfflineModus || !CrossConnectivity.Current.IsConnected) && SimpleStorage.OfflineSettings.EmployeeList ?
                AppResources.COMPLETE_VIEW :
                SimpleStorage.LastUnitFilter.Name);
        }

        void UpdateSortLabel()
        {
            SortButtonImage = SimpleStorage.SortAscending ? "iconascending" : "icondescending";
        }

        void UpdatePresence(int id, string property, object value)
        {
            // Rows are matched by ID, and only the first matching row is changed.
            var result =  StatusList.Where(i => i.ID == id);

            if (result.Any()) {
                PresenceModel presenceModel = result.FirstOrDefault();
                try
                {
                    // DeclaredProperties lists only the properties declared on PresenceModel's own
                    // type, not inherited ones, and names are compared case-sensitively. Any
                    // exception from SetValue, such as a value of the wrong type, is swallowed and
                    // leaves the row as it was.
                    foreach (PropertyInfo p in presenceModel.GetType().GetTypeInfo().DeclaredProperties)
                    {
                        if (p != null && p.Name == property)
                        {
                            p.SetValue(presenceModel, value);
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        async Task LoadStatusData()
        {
            // A progress display is shown before the request and replaced by the server response
            // once it returns.
            HUD.Display("");
            // The unit key is "AK" in the offline case described in UpdateFilterLabel, and
            // otherwise the key of the stored unit filter. The arguments 0 and false are passed as
            // they stand.
            var response = await FreshIOC.Container.Resolve<IApi>().GetStatusList(((SimpleStorage.OfflineModus || !CrossConnectivity.Current.IsConnected) && SimpleStorage.OfflineSettings.EmployeeList ? "AK" : SimpleStorage.LastUnitFilter.Key), 0, false);
            HUD.DisplayServerResponse(response);

            // PresenceItems is emptied before the status check, so a failed response leaves it
            // empty while StatusList keeps its previous rows.
            PresenceItems = new ObservableCollection<StatusModel>();

            if (response.StatusCode == ApiStatusCode.Ok)
            {
                PresenceItems = response.StatusList;

                // The name search is applied: SearchBarText in the view, the saved PresenceFilter
                // while the unit list is open, where SearchBarText holds the unit search.
                var filter = StateView ? SearchBarText : PresenceFilter;
                var innerList = PresenceItems.Where(entry => entry.Firstname.ToLower().Contains(filter.ToLower()) || entry.Lastname.ToLower().Contains(filter.ToLower())).ToList();
                StatusList = new ObservableCollection<PresenceModel>(innerList.Select(status => PresenceModel.FromStatusModel(status)));

                // The filtered list is reordered right away, because the API order is not the
                // chosen sort order.
                ApplySorting();
            }
        }

        /// <summary>
        /// Each branch replaces StatusList with a newly ordered collection and sets the name-order
        /// flags to match. Sorting by Status shows the last name first, as sorting by last name
        /// does. A sort parameter that none of the branches match leaves the list unchanged.
        /// </summary>
        void ApplySorting()
        {

            if (SimpleStorage.SortParameter == "Vorname")
            {
                showFirstnameAndLastname = true;
                showLastnameAndFirstname = false;
                if (SimpleStorage.SortAscending)
                {
                    StatusList = new ObservableCollection<PresenceModel>(StatusList.OrderBy(item => item.Firstname));
                }
                else
                {
                    StatusList = new ObservableCollection<PresenceModel>(StatusList.OrderByDescending(item => item.Firstname));
                }

            }

            if (SimpleStorage.SortParameter == "Nachname")
            {
                showFirstnameAndLastname = false;
                showLastnameAndFirstname = true;
                if (SimpleStorage.SortAscending)
                {
                    StatusList = new ObservableCollection<PresenceModel>(StatusList.OrderBy(item => item.Lastname));
                }
                else
                {
                    StatusList = new ObservableCollection<PresenceModel>(StatusList.OrderByDescending(item => item.Lastname));
                }
            }

            if (SimpleStorage.SortParameter == "Status")
            {
                showFirstnameAndLastname = false;
                showLastnameAndFirstname = true;
                if (SimpleStorage.SortAscending)
                {
                    StatusList = new ObservableCollection<PresenceModel>(StatusList.OrderBy(item => item.Status));
                }
                else
                {
                    StatusList = new ObservableCollection<PresenceModel>(StatusList.OrderByDescending(item => item.Status));
                }
            }

        }

        async void LoadUnitData()
        {
            // Units are fetched once for each page model instance; later openings reuse the cached
            // UnitItems.
            if (UnitItems == null)
            {
                HUD.Display("");
                var response = await FreshIOC.Container.Resolve<IApi>().GetUnitList("FUNC_SP");
                HUD.DisplayServerResponse(response);

                if (response.StatusCode == ApiStatusCode.Ok)
                {
                    UnitItems = response.UnitList;

                    // An empty result is still cached as a non-null UnitItems, so it is not
                    // fetched again; only the error is shown.
                    if (UnitItems == null || UnitItems.Count() == 0)
                    {
                        HUD.DisplayError(AppResources.NO_UNITS_AVAILABLE, 3000);
                    }
                }
            }

            // UnitList is rebuilt from the full cache each time, which clears any earlier unit
            // search. When there are no units, UnitList is left unchanged.
            if (UnitItems?.Count() > 0)
            {
                UnitList = new ObservableCollection<OrgUnitModel>(UnitItems);
            }
        }

        async Task ShowSortActions()
        {
            var items = new List<string>();
            items.Add(AppResources.FIRSTNAME);
            items.Add(AppResources.LASTNAME);
            items.Add(AppResources.STATUS);

            // Choosing the current sort field again flips the direction, and choosing a different
            // field starts it ascending. For example, with "Nachname" ascending, choosing LASTNAME
            // gives descending, and choosing STATUS gives "Status" ascending. Cancel matches no
            // branch and leaves the settings unchanged.
            var answer = await CoreMethods.DisplayActionSheet(AppResources.ACTION, AppResources.CANCEL, null, items.ToArray());

            if (answer == AppResources.FIRSTNAME)
            {
                if ("Vorname".Equals(SimpleStorage.SortParameter))
                {
                    SimpleStorage.SortAscending = !SimpleStorage.SortAscending;
                }
                else
                {
                    SimpleStorage.SortParameter = "Vorname";
                    SimpleStorage.SortAscending = true;
                }
            }
            else if (answer == AppResources.LASTNAME)
            {
                if ("Nachname".Equals(SimpleStorage.SortParameter))
                {
                    SimpleStorage.SortAscending = !SimpleStorage.SortAscending;
                }
                else
                {
                    SimpleStorage.SortParameter = "Nachname";
                    SimpleStorage.SortAscending = true;
                }
            }
            else if (answer == AppResources.STATUS)
            {
                if ("Status".Equals(SimpleStorage.SortParameter))
                {
                    SimpleStorage.SortAscending = !SimpleStorage.SortAscending;
                }
                else
                {
                    SimpleStorage.SortParameter = "Status";
                    SimpleStorage.SortAscending = true;
                }
            }

            // StatusList is reordered first, then the DataSource getter rebuilds its descriptors
            // before Refresh, and finally the sort icon is updated.
            ApplySorting();
            DataSource.Refresh();
            UpdateSortLabel();
        }

        async Task ShowUserActions(PresenceModel item)
        {
            var items = new List<string>();
            items.Add(AppResources.BUISNESS_CARD);

            // The calendar entry is offered only under the same PRESENCE_INDIVIDUAL permission
            // check used by the right swipe.
            if (SimpleStorage.Access.IsAllowed(new AccessModel(MAPControlsKey.PRESENCE_INDIVIDUAL.ToString(), new AccessFlag { Execute = true })) || SimpleStorage.Access.IsAllowed(new AccessModel(MAPControlsKey.PRESENCE_INDIVIDUAL.ToString(), new AccessFlag { ListView = true })))
            {
                items.Add(AppResources.CALENDAR);
            }

            // The favorite entry's text comes from the item, and the chosen answer is compared
            // against that same text below.
            items.Add(item.GetFavoriteText);
            items.Add(AppResources.CONTACT_ADD);

            var answer = await CoreMethods.DisplayActionSheet(AppResources.ACTION, AppResources.CANCEL, null, items.ToArray());

            // The answer is matched against the entries in this order, and the first one that
            // matches wins.
            if (answer == AppResources.BUISNESS_CARD)
            {
                await CoreMethods.PushPageModel<EmployeePageModel>(item.ID, false).ContinueWith(ErrorHandling.ContinuationAction);
            }
            else if (answer == AppResources.CALENDAR)
            {
                await CoreMethods.PushPageModel<CalendarPageModel>(new EmployeeDataModel(item.ID, item.Name), false).ContinueWith(ErrorHandling.ContinuationAction);
            }
            else if (answer == item.GetFavoriteText)
            {
                await ToggleFavorite(item);
            }
            else if (answer == AppResources.CONTACT_ADD)
            {
                // The contact is added from the employee's ID, with this page model passed to the
                // helper.
                ZenreRex.Core.Extensions.Function.AddContact(this, item.ID);
            }
        }

        async Task ToggleFavorite(PresenceModel item)
        {
            ApiResult response;
            // The current Favorit flag decides whether the API adds or removes the favorite.
            if (item.Favorit == false)
            {
                response = await FreshIOC.Container.Resolve<IApi>().AddFavorite(item.ID);
            }
            else
            {
                response = await FreshIOC.Container.Resolve<IApi>().RemoveFavorite(item.ID);
            }

            HUD.DisplayServerResponse(response);

            // The local flag is flipped only after an Ok response, so a failed call leaves the
            // item as it was.
            if (response.StatusCode == ApiStatusCode.Ok)
            {
                item.Favorit = !item.Favorit;
            }
        }

        #endregion
    }
}
