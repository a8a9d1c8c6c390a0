/*
 * Lets the user cancel recorded absences for a date range taken from a calendar entry. Init fills
 * in the dates and starts loading the employee's absence records. Changing either date reloads
 * them, and selecting a record loads the matching workflow templates, so data flows from dates to
 * records to workflows through the property setters. DoSend builds one cancellation request from
 * the current selections and the comment, then posts it. On success it closes the sheet and may
 * open the new workflow task; when the server cannot be reached, the user may retry or store the
 * request locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using FreshMvvm;
using NormeLin.ApiModel.Application;
using NormeLin.ApiModel.Common;
using NormeLin.ApiModel.Recording;
using NormeLin.ApiModel.Workflow;
using NormeLin.Net.Application.Contract.Enums;
using NormeLin.Net.Security.Contract.Enums;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Models.Calendar;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.PageModels.Workflow;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using NormeLin.ApiModel.Access;
using ZenreRex.Core.SQL.Models;
using Xamarin.Forms;
using Plugin.Connectivity;
using ZenreRex.Core.Extensions;

namespace ZenreRex.Core.PageModels.Applications
{
    /// <summary>
    ///     A page model to display the absence cancellation page.
    /// </summary>
    public class AbsenceStornoPageModel : NavigationBasePageModel
    {
        #region Methods

        /// <summary>
        ///     Initializes the page model, providing initial model.
        /// </summary>
        /// <param name="initData">Initial model to be used, if any.</param>
        public override void Init(object initData)
        {
            // base.Init runs first so the base page model is set up before any loading starts.
            base.Init(initData);

            // Any other kind of init data leaves the page empty, with no title, dates or records.
            if (initData is CalendarModel)
            {
                DataModel = initData as CalendarModel;
                Title = AppResources.CANCEL_ABSENCE;
                // Both dates are written to their fields rather than the properties, so the
                // DateFrom and DateTo setters do not each start a load; a single load follows on
                // the next line. The range starts as one day, the calendar entry's date.
                _dateFrom = _dateTo = DataModel.Date;
                LoadAbsenceReasons();
            }
        }

        /// <summary>
        /// Async void, so callers such as the date setters do not wait for it; a reload started by
        /// a later change can run while an earlier one is still pending.
        /// </summary>
        private async void LoadAbsenceReasons()
        {
            var response =
                await FreshIOC.Container.Resolve<IApi>().GetAbsenceRecords(DataModel.EmployeeID, DateFrom, DateTo);
            HUD.DisplayServerResponse(response, false);

            // A null list makes the lifted comparison false, so null falls through to the last
            // branch together with an empty list.
            if (response.AbsenceRecordings?.Count() > 1)
            {
                // With several records, a synthetic first entry is added and preselected. Only its
                // Reason is set, with reason ID 0, and that ID is what the workflow lookup then
                // sends. Assigning through the property raises the change and starts that lookup.
                SelectedAbsenceRecord = new AbsenceRecordingModel
                {
                    Reason = new AbsenceReasonModel
                    {
                        ID = 0,
                        Title = AppResources.ALL_ABSENCES_IN_SELECTED_PERIOD
                    }
                };

                var records = new List<AbsenceRecordingModel> {SelectedAbsenceRecord};
                records.AddRange(response.AbsenceRecordings.Select(x =>
                {
                    // The projection runs once, while AddRange enumerates it. It appends the part
                    // of day to the reason title of each processed record that has one: a title
                    // "Sick" with part of day "AM" becomes "Sick AM". Unprocessed records keep
                    // their title.
                    x.Reason.Title += x.IsProcessed && !string.IsNullOrEmpty(x.PartOfDay) ? " " + x.PartOfDay : "";
                    return x;
                }));
                AbsenceRecordList = new System.Collections.ObjectModel.ObservableCollection<AbsenceRecordingModel>(records);
                AbsenceRecordVisible = true;
                LoadWorkFlows();
            }
            else if (response.AbsenceRecordings?.Count() == 1)
            {
                // A single record is selected directly, and no synthetic entry is offered.
                SelectedAbsenceRecord = response.AbsenceRecordings.First();
                AbsenceRecordList =
                    new System.Collections.ObjectModel.ObservableCollection<AbsenceRecordingModel>(response
                        .AbsenceRecordings);
                AbsenceRecordVisible = true;
                LoadWorkFlows();
            }
            else
            {
                // When the list is null or empty, both pickers are hidden and the selection of an
                // earlier period is dropped, so it is not sent with the new dates.
                _selectedAbsenceRecord = null;
                // The field was set without the setter because the setter calls LoadWorkFlows,
                // which reads SelectedAbsenceRecord.Reason.ID and would fail on null; the change
                // is raised here by hand instead.
                RaisePropertyChanged(nameof(SelectedAbsenceRecord));
                // A fresh template model replaces the previous workflow choice, so DoSend does not
                // carry an ID from an earlier record.
                SelectedWorkFlow = new WFTemplateModel();
                AbsenceRecordVisible = false;
                WorkFlowsVisible = false;
            }
        }

        /// <summary>
        /// Looks up the workflow templates for a cancellation of the selected record's reason.
        /// SelectedAbsenceRecord must not be null when this runs.
        /// </summary>
        private async void LoadWorkFlows()
        {
            var response = await FreshIOC.Container.Resolve<IApi>().GetWorkFlowTemplates(
                AntragTyp.FehlzeitStorno, DataModel.EmployeeID, SelectedAbsenceRecord.Reason.ID);
            HUD.DisplayServerResponse(response, false);

            // Any status other than Ok only hides the picker; the current SelectedWorkFlow stays
            // as it was.
            if (response.StatusCode == ApiStatusCode.Ok)
            {
                // With two or more templates, the picker is shown with the first one preselected.
                if (response.WorkFlowList?.Count() > 1)
                {
                    WorkFlowsVisible = true;
                    SelectedWorkFlow = response.WorkFlowList.First();
                    WorkFlowList =
                        new System.Collections.ObjectModel.ObservableCollection<WFTemplateModel>(response.WorkFlowList);
                }
                else if (response.WorkFlowList?.Count() == 1)
                {
                    // One template needs no choice, so it is selected but the picker stays hidden.
                    WorkFlowsVisible = false;
                    SelectedWorkFlow = response.WorkFlowList.First();
                }
                else
                {
                    // With no templates, the picker is hidden and SelectedWorkFlow is left
                    // unchanged.
                    WorkFlowsVisible = false;
                }
            }
            else
            {
                WorkFlowsVisible = false;
            }
        }

        #endregion

        #region Properties

        private CalendarModel _dataModel;

        /// <summary>
        /// Only Init sets this. DoSend and both loaders read its EmployeeID without a null check,
        /// so they rely on Init having received a CalendarModel.
        /// </summary>
        public CalendarModel DataModel
        {
            get { return _dataModel; }
            private set
            {
                if (Equals(_dataModel, value)) return;
                _dataModel = value;
                RaisePropertyChanged();
            }
        }

        private DateTime _dateFrom;

        public DateTime DateFrom
        {
            get { return _dateFrom; }
            set
            {
                // The guard stops a reload when the bound control writes back the same date.
                // DateTime.Equals compares ticks only, so values that differ only in Kind count as
                // equal.
                if (DateTime.Equals(_dateFrom, value)) return;
                _dateFrom = value;
                RaisePropertyChanged();
                // Every real change of the start date refetches the records for the new range.
                LoadAbsenceReasons();
            }
        }

        private DateTime _dateTo;

        public DateTime DateTo
        {
            get { return _dateTo; }
            set
            {
                if (DateTime.Equals(_dateTo, value)) return;
                _dateTo = value;
                RaisePropertyChanged();
                LoadAbsenceReasons();
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<AbsenceRecordingModel> _absenceRecordList;

        public System.Collections.ObjectModel.ObservableCollection<AbsenceRecordingModel> AbsenceRecordList
        {
            get { return _absenceRecordList; }
            set
            {
                if (Equals(_absenceRecordList, value)) return;
                _absenceRecordList = value;
                RaisePropertyChanged();
            }
        }

        private AbsenceRecordingModel _selectedAbsenceRecord;

        /// <summary>
        /// Setting this to a record starts a workflow lookup for that record's reason, so it must
        /// not be set to null through the setter.
        /// </summary>
        public AbsenceRecordingModel SelectedAbsenceRecord
        {
            get { return _selectedAbsenceRecord; }
            set
            {
                if (Equals(_selectedAbsenceRecord, value)) return;
                _selectedAbsenceRecord = value;
                RaisePropertyChanged();
                LoadWorkFlows();
            }
        }

        private bool _absenceRecordVisible;

        public bool AbsenceRecordVisible
        {
            get { return _absenceRecordVisible; }
            set
            {
                if (_absenceRecordVisible == value) return;
                _absenceRecordVisible = value;
                RaisePropertyChanged();
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<WFTemplateModel> _workFlowList;

        public System.Collections.ObjectModel.ObservableCollection<WFTemplateModel> WorkFlowList
        {
            get { return _workFlowList; }
            set
            {
                if (Equals(_workFlowList, value)) return;
                _workFlowList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Starts as an empty model rather than null, so DoSend can read its ID even when no
        /// workflow was ever loaded.
        /// </summary>
        private WFTemplateModel _selectedWorkFlow = new WFTemplateModel();

        public WFTemplateModel SelectedWorkFlow
        {
            get { return _selectedWorkFlow; }
            set
            {
                if (Equals(_selectedWorkFlow, value)) return;
                _selectedWorkFlow = value;
                RaisePropertyChanged();
            }
        }

        private bool _workFlowsVisible;

        public bool WorkFlowsVisible
        {
            get { return _workFlowsVisible; }
            set
            {
                if (_workFlowsVisible == value) return;
                _workFlowsVisible = value;
                RaisePropertyChanged();
            }
        }

        private string _comment;

        public string Comment
        {
            get { return _comment; }
            set
            {
                // Ordinal comparison, so text that differs only in case still counts as a change.
                if (string.Equals(_comment, value, StringComparison.Ordinal)) return;
                _comment = value;
                RaisePropertyChanged();
            }
        }

        #endregion Properties

        #region Commands

        /// <summary>
        ///     Gets the do send command.
        /// </summary>
        /// <value>The do send.</value>
        public ICommand DoSend => new Command(async () =>
        {
            // This happens when the last load found no records for the range.
            if (SelectedAbsenceRecord == null)
            {
                HUD.DisplayError(AppResources.NO_DATA_FOUND);
                return;
            }
            HUD.Display("");
            // One model is built per tap and reused below for the retry and the offline copy, so
            // all of them share the same SyncID.
            var model = new ApplicationCreateModel
            {
                EmployeeID = DataModel.EmployeeID,
                DatumVon = DateTime.SpecifyKind(DateFrom, DateTimeKind.Utc),
                DatumBis = DateTime.SpecifyKind(DateTo, DateTimeKind.Utc),
                AbsenceID = SelectedAbsenceRecord.ID,
                workflowTemplateID = SelectedWorkFlow.ID,
                Text = Comment,
                SyncID = Guid.NewGuid()
            };

            try
            {
                var response = await FreshIOC.Container.Resolve<IApi>().PostStorno(model, false);
                // Success needs both Ok and a positive Value; Value is then used as the ID of the
                // workflow the cancellation created.
                if (response.StatusCode == ApiStatusCode.Ok && response.Value > 0)
                {
                    HUD.DisplayServerResponse(response, true);
                    // The open tasks are fetched to find the one belonging to the new workflow.
                    var tasks = await FreshIOC.Container.Resolve<IApi>().GetCurrentOpenTasks();
                    HUD.DisplayServerResponse(tasks, false);

                    if (tasks.StatusCode == ApiStatusCode.Ok)
                    {
                        if (tasks.WorkFlowTasks?.Count() > 0)
                        {
                            try
                            {
                                // Removes sheet from navigation
                                await CoreMethods.PopPageModel((object)true, false, false);
                                // The sheet is closed first and then the matching task is pushed;
                                // FirstOrDefault passes null when no open task has that workflow
                                // ID.
                                await CoreMethods.PushPageModel<WorkflowItemsPageModel>(tasks.WorkFlowTasks
                                    .Where(x => x.WorkflowID == response.Value).FirstOrDefault())
                                    .ContinueWith(ErrorHandling.ContinuationAction);
                            }
                            catch (Exception)
                            {
                                // Nothing, only PoP-ANimation messed up! :-/
                            }
                        }
                        else
                        {
                            // Removes sheet from navigation
                            await CoreMethods.PopPageModel((object)true, false, false);
                        }
                    }
                    else
                        // The cancellation was sent; the sheet closes so it is not sent twice.
                        await CoreMethods.PopPageModel((object)true, false, false);
                }
                else
                {
                    // These four statuses are treated as the server being out of reach; any other
                    // failure just shows the response.
                    if (response.StatusCode == ApiStatusCode.Offline ||
                        response.StatusCode == ApiStatusCode.NotFound ||
                        response.StatusCode == ApiStatusCode.ServiceUnavailable ||
                        response.StatusCode == ApiStatusCode.TimeOut)
                    {
                        // The offline choices are offered only when the user's access allows
                        // creating entries in the Antrag_Erfassung area.
                        if (DataType.IsAllowed(SimpleStorage.Access, new AccessModel(FunctionAreaKey.Antrag_Erfassung.ToString(), new AccessFlag() { Create = true })))
                        {

                            var actions = new List<string>();
                            // Retrying is offered only while the device reports a connection and
                            // the offline mode setting is on; saving locally is always offered.
                            if (CrossConnectivity.Current.IsConnected && SimpleStorage.OfflineModus)
                                actions.Add(AppResources.SEND);

                            actions.Add(AppResources.OFFLINE_APPLICATION_SAVE);
                            var action = await CoreMethods.DisplayActionSheet(AppResources.OFFLINE_MODE,
                                AppResources.CANCEL, null, actions.ToArray());

                            // Cancel, or dismissing the sheet, matches neither branch and leaves
                            // the page open for another try.
                            if (action == AppResources.SEND)
                            {
                                // The same model, and so the same SyncID, is posted again with the
                                // flag set to true.
                                response = await FreshIOC.Container.Resolve<IApi>().PostStorno(model, true);
                                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                                        {
                                            HUD.DisplayServerResponse(response, true);
                                        });
                                // Here Ok alone closes the sheet; Value is not checked as it was
                                // on the first attempt.
                                if (response.StatusCode == ApiStatusCode.Ok)
                                {
                                    // Removes sheet from navigation
                                    await CoreMethods.PopPageModel((object)true, false, false);
                                }
                            }

                            else if (action == AppResources.OFFLINE_APPLICATION_SAVE)
                            {
                                // The reason title and color are stored with the request alongside
                                // the model.
                                var offlineApplication = new ApplicationOfflineModel(OfflineApplicationType.Storno, model, SelectedAbsenceRecord.Reason.Title, SelectedAbsenceRecord.Reason.Color);
                                offlineApplication.Insert();

                                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                                {
                                    HUD.ShowToast(AppResources.OFFLINE_APPLICATION_SAVED, 3000);
                                });
                                // Removes sheet from navigation
                                await CoreMethods.PopPageModel((object)true, false, false);
                            }
                        }
                        else
                            HUD.DisplayServerResponse(response, false);
                    }
                    else
                        HUD.DisplayServerResponse(response, false);
                }
            }
            catch (Exception)
            {

                // Any exception thrown anywhere in the send path ends here. A fixed message is
                // shown as a BadRequest result and the sheet stays open, so the user decides
                // whether to send again.
                var message = new List<UIMessage>();
                message.Add(new UIMessage("Abgebrochen, um eine doppelte Erfassung zu verhindern."));
                HUD.DisplayServerResponse(new ApiResult(ApiStatusCode.BadRequest, message), false);
            }
        });
        #endregion
    }
}
