/*
 * Drives a page for filing a travel-time application for the day of a calendar entry. Init takes a
 * CalendarModel, copies its date, and starts two loads without waiting: the planned start and end
 * times, and the absence recordings whose reason the current user may pick. Choosing a recording
 * loads the workflow templates for its reason. DoSend turns date, times, reason, template and
 * comment into one ApplicationCreateModel and posts it. On success it opens the matching open
 * workflow task; after a connection-type failure it offers a resend or an offline save.
 */
namespace ZenreRex.Core.PageModels.Applications
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;
    using Dependencies;
    using Extensions;
    using FreshMvvm;
    using PageModels.Base;
    using PageModels.Workflow;
    using Plugin.Connectivity;
    using Resx;
    using NormeLin.ApiModel.Application;
    using NormeLin.ApiModel.Recording;
    using NormeLin.ApiModel.Workflow;
    using SQL;
    using SQL.Models;
    using Xamarin.Forms;
    using ApplicationOfflineModel = SQL.Models.ApplicationOfflineModel;
    using CalendarModel = Models.Calendar.CalendarModel;

    public class DienstreisePageModel : NavigationBasePageModel
    {
        /// <summary>
        /// Set only by Init; every loader and DoSend read DataModel.EmployeeID, so Init must
        /// receive a CalendarModel before any of them runs.
        /// </summary>
        private CalendarModel _dataModel;
        private DateTime _date;
        private ObservableCollection<AbsenceRecordingModel> _absenceRecordList;
        private AbsenceRecordingModel _selectedAbsenceRecord;
        private bool _absenceRecordVisible;
        private TimeSpan _timeFrom;
        private TimeSpan _timeTo;
        private ObservableCollection<WFTemplateModel> _workFlowList;
        /// <summary>
        /// Starts as an empty model, so DoSend can still read SelectedWorkFlow.ID when no template
        /// was ever loaded.
        /// </summary>
        private WFTemplateModel _selectedWorkFlow = new WFTemplateModel();
        private bool _workFlowsVisible;
        private string _comment;

        public CalendarModel DataModel
        {
            get => _dataModel;
            private set
            {
                if (Equals(_dataModel, value)) return;
                _dataModel = value;
                RaisePropertyChanged();
            }
        }

        public DateTime Date
        {
            get => _date;
            set
            {
                if (DateTime.Equals(_date, value)) return;
                _date = value;
                RaisePropertyChanged();
                // Both reloads are async void, so they start without waiting and their results may
                // arrive in either order.
                LoadPlanData();
                LoadAbsenceReasons();
            }
        }

        public ObservableCollection<AbsenceRecordingModel> AbsenceRecordList
        {
            get => _absenceRecordList;
            set
            {
                if (Equals(_absenceRecordList, value)) return;
                _absenceRecordList = value;
                RaisePropertyChanged();
            }
        }

        public AbsenceRecordingModel SelectedAbsenceRecord
        {
            get => _selectedAbsenceRecord;
            set
            {
                if (Equals(_selectedAbsenceRecord, value)) return;
                _selectedAbsenceRecord = value;
                RaisePropertyChanged();
                // Reloads the templates for the new reason; LoadWorkFlows reads Reason.ID of this
                // value.
                LoadWorkFlows();
            }
        }

        public bool AbsenceRecordVisible
        {
            get => _absenceRecordVisible;
            set
            {
                if (_absenceRecordVisible == value) return;
                _absenceRecordVisible = value;
                RaisePropertyChanged();
            }
        }

        public TimeSpan TimeFrom
        {
            get => _timeFrom;
            set
            {
                if (TimeSpan.Equals(_timeFrom, value)) return;
                _timeFrom = value;
                RaisePropertyChanged();
            }
        }

        public TimeSpan TimeTo
        {
            get => _timeTo;
            set
            {
                if (TimeSpan.Equals(_timeTo, value)) return;
                _timeTo = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<WFTemplateModel> WorkFlowList
        {
            get => _workFlowList;
            set
            {
                if (Equals(_workFlowList, value)) return;
                _workFlowList = value;
                RaisePropertyChanged();
            }
        }

        public WFTemplateModel SelectedWorkFlow
        {
            get => _selectedWorkFlow;
            set
            {
                if (Equals(_selectedWorkFlow, value)) return;
                _selectedWorkFlow = value;
                RaisePropertyChanged();
            }
        }

        public bool WorkFlowsVisible
        {
            get => _workFlowsVisible;
            set
            {
                if (_workFlowsVisible == value) return;
                _workFlowsVisible = value;
                RaisePropertyChanged();
            }
        }

        public string Comment
        {
            get => _comment;
            set
            {
                if (string.Equals(_comment, value, StringComparison.Ordinal)) return;
                _comment = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Each read of this property builds a new Command.
        /// </summary>
        public ICommand DoSend => new Command(async () =>
        {
            if (SelectedAbsenceRecord == null)
            {
                HUD.DisplayError(AppResources.NO_DATA_FOUND);
                return;
            }
            HUD.Display("");

            // Date.Date drops the time of day before TimeFrom or TimeTo is added. SpecifyKind only
            // labels the result as Utc without shifting it. For example, a time of 08:30 gives
            // that day at 08:30 marked Utc.
            ApplicationCreateModel model = new ApplicationCreateModel()
            {
                EmployeeID = DataModel.EmployeeID,
                DatumVon = DateTime.SpecifyKind(Date.Date.Add(TimeFrom), DateTimeKind.Utc),
                DatumBis = DateTime.SpecifyKind(Date.Date.Add(TimeTo), DateTimeKind.Utc),
                AbsenceID = SelectedAbsenceRecord.Reason.ID,
                workflowTemplateID = SelectedWorkFlow.ID,
                Text = Comment,
                SyncID = Guid.NewGuid()
            };

            // The offline-mode resend below posts the same model with true instead of false.
            var result = await FreshIOC.Container.Resolve<IApi>().PostReisezeit(model, false);

            // Success needs both Ok and a positive Value; Value is then matched against WorkflowID
            // to find the task for this application.
            if (result.StatusCode == ApiStatusCode.Ok && result.Value > 0)
            {
                HUD.DisplayServerResponse(result, true);

                ApiResultWorkFlowTasks resultWorkflows = await FreshIOC.Container.Resolve<IApi>().GetCurrentOpenTasks();
                HUD.DisplayServerResponse(resultWorkflows, false);
                if (resultWorkflows.StatusCode == ApiStatusCode.Ok)
                {
                    if (resultWorkflows.WorkFlowTasks?.Count() > 0)
                    {
                        try
                        {
                            // This page is popped before the task page is pushed, so going back
                            // from the task page does not return to this form.
                            await CoreMethods.PopPageModel((object)true);
                            // FirstOrDefault passes null when no open task has this WorkflowID.
                            // Faults of the push task go to ErrorHandling.ContinuationAction, and
                            // exceptions thrown here are swallowed by the empty catch.
                            await CoreMethods.PushPageModel<WorkflowItemsPageModel>(resultWorkflows.WorkFlowTasks.Where(x => x.WorkflowID == result.Value).FirstOrDefault())
                                .ContinueWith(ErrorHandling.ContinuationAction);
                        }
                        catch (Exception) { }
                    }
                    else
                    {
                        await CoreMethods.PopPageModel((object)true);
                    }
                }
                else
                    // The application was sent; the page closes so it is not sent twice.
                    await CoreMethods.PopPageModel((object)true);
            }
            else
            {
                // Only these four statuses lead to the offline choices; any other failure just
                // shows the server response.
                if (result.StatusCode == ApiStatusCode.Offline || result.StatusCode == ApiStatusCode.NotFound || result.StatusCode == ApiStatusCode.ServiceUnavailable || result.StatusCode == ApiStatusCode.TimeOut)
                {
                    // The offline choices are offered only with Create rights on the Reisezeit
                    // function area.
                    if (SimpleStorage.Access.IsAllowed(new NormeLin.ApiModel.Access.AccessModel(NormeLin.Net.Security.Contract.Enums.FunctionAreaKey.Reisezeit.ToString(), new NormeLin.ApiModel.Access.AccessFlag() { Create = true })))
                    {
                        List<string> buttons = new List<string>();
                        // The SEND button is added only when the device is connected and the
                        // stored offline-mode flag is on. The save button is always added;
                        // choosing cancel matches neither branch and leaves the page open.
                        if (CrossConnectivity.Current.IsConnected && SimpleStorage.OfflineModus)
                            buttons.Add(AppResources.SEND);

                        buttons.Add(AppResources.OFFLINE_APPLICATION_SAVE);

                        var selection = await CoreMethods.DisplayActionSheet(AppResources.OFFLINE_MODE, AppResources.CANCEL, null, buttons.ToArray());
                        if (selection == AppResources.SEND)
                        {
                            result = await FreshIOC.Container.Resolve<IApi>().PostReisezeit(model, true);
                            // The response is shown through BeginInvokeOnMainThread rather than
                            // directly.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                HUD.DisplayServerResponse(result, true);
                            });
                            if (result.StatusCode == ApiStatusCode.Ok)
                                await CoreMethods.PopPageModel((object)true);
                        }
                        else if (selection == AppResources.OFFLINE_APPLICATION_SAVE)
                        {
                            // Besides the model, the reason's title and colour are stored with the
                            // offline entry.
                            ApplicationOfflineModel offlineModel = new ApplicationOfflineModel(OfflineApplicationType.Reisezeit, model, SelectedAbsenceRecord.Reason.Title, SelectedAbsenceRecord.Reason.Color);
                            offlineModel.Insert();
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                HUD.ShowToast(AppResources.OFFLINE_APPLICATION_SAVED, 3000);
                            });
                            await CoreMethods.PopPageModel((object)true);
                        }
                    }
                    else
                    {
                        HUD.DisplayServerResponse(result, false);
                    }
                }
                else
                {
                    HUD.DisplayServerResponse(result, false);
                }
            }
        });

        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData is CalendarModel)
            {
                DataModel = initData as CalendarModel;

                Title = AppResources.TRAVELLING_TIME;

                _date = DataModel.Date;

                LoadAbsenceReasons();
                LoadPlanData();
            }
        }

        /// <summary>
        /// Keeps only the recordings whose reason ID is in CurrentUser.Dienstreise. If more than
        /// one remains, a placeholder with ID 0 is put first. For example, two allowed recordings
        /// become three entries, with the placeholder selected. One allowed recording is selected
        /// directly. If none remain, a single "no data" placeholder with ID 0 is shown.
        /// </summary>
        private async void LoadAbsenceReasons()
        {
            var result = await FreshIOC.Container.Resolve<IApi>()
                            .GetAbsenceRecords(DataModel.EmployeeID, Date, Date);

            HUD.DisplayServerResponse(result, false);

            // When the server returns no recordings, the reason list is hidden, no workflows are
            // loaded and the reason of an earlier day is dropped.
            if (result.AbsenceRecordings?.Count() > 0)
            {
                var list = result.AbsenceRecordings
                    .Where(x => SimpleStorage.CurrentUser.Dienstreise.Contains(x.Reason.ID)).ToList();

                if (list.Count() > 1)
                    list.Insert(0, new AbsenceRecordingModel() { Reason = new NormeLin.ApiModel.Common.AbsenceReasonModel() { ID = 0, Title = AppResources.PLEASE_SELECT } });

                if (list.Count() == 0)
                    list.Insert(0, new AbsenceRecordingModel() { Reason = new NormeLin.ApiModel.Common.AbsenceReasonModel() { ID = 0, Title = AppResources.NO_DATA_FOUND } });

                // The selection is set before the list is replaced.
                SelectedAbsenceRecord = list.First();
                AbsenceRecordList = new ObservableCollection<AbsenceRecordingModel>(list);
                AbsenceRecordVisible = true;

                // Called even though the setter may already have started a load, because the
                // setter returns early when the first entry equals the old selection.
                LoadWorkFlows();
            }
            else
            {
                // Writes the field directly, so the setter's LoadWorkFlows call, which reads
                // Reason.ID, does not run with null.
                _selectedAbsenceRecord = null;
                RaisePropertyChanged(nameof(SelectedAbsenceRecord));
                AbsenceRecordVisible = false;
            }
        }

        /// <summary>
        /// Takes Begin of the first plan entry and End of the last. For example, entries
        /// 08:00–12:00 and 13:00–17:00 give 08:00 and 17:00. A string that does not parse, a non-Ok
        /// status or an empty plan leaves the current time unchanged.
        /// </summary>
        public async void LoadPlanData()
        {
            var result = await FreshIOC.Container.Resolve<IApi>()
                            .GetPlanInfo(DataModel.EmployeeID, Date);

            if (result.StatusCode == ApiStatusCode.Ok && result.PlanInfo.Count() > 0)
            {
                if (TimeSpan.TryParse(result.PlanInfo.First().Begin, out TimeSpan tsFrom))
                    TimeFrom = tsFrom;

                if (TimeSpan.TryParse(result.PlanInfo.Last().End, out TimeSpan tsTo))
                    TimeTo = tsTo;
            }
        }

        /// <summary>
        /// With more than one template, the picker is shown with the first one preselected. With
        /// exactly one, the picker is hidden and that template is still selected. Otherwise the
        /// picker is hidden and the earlier selection and list stay as they were.
        /// </summary>
        private async void LoadWorkFlows()
        {
            var result = await FreshIOC.Container.Resolve<IApi>()
                            .GetWorkFlowTemplates(NormeLin.Net.Application.Contract.Enums.AntragTyp.DienstreiseAntragZeit, DataModel.EmployeeID, SelectedAbsenceRecord.Reason.ID);

            HUD.DisplayServerResponse(result, false);

            if (result.StatusCode == ApiStatusCode.Ok && result.WorkFlowList?.Count() > 1)
            {
                WorkFlowsVisible = true;
                SelectedWorkFlow = result.WorkFlowList.First();
                WorkFlowList = new ObservableCollection<WFTemplateModel>(result.WorkFlowList);
            }
            else if (result.StatusCode == ApiStatusCode.Ok && result.WorkFlowList?.Count() == 1)
            {
                WorkFlowsVisible = false;
                SelectedWorkFlow = result.WorkFlowList.First();
            }
            else
            {
                WorkFlowsVisible = false;
            }
        }
    }
}
