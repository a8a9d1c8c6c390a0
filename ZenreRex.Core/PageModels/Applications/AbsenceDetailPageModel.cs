/*
 * Collects and submits an absence application for one employee and one absence reason, which Init
 * receives as an AbsenceModel. Init fills the dates and the comment from that model and starts
 * LoadWorkFlows, which asks the server for workflow templates and decides whether a picker is
 * shown and which template is preselected. DoSend builds one ApplicationCreateModel from the bound
 * properties and posts it. On success it closes the page and may open the new workflow task; when
 * the server cannot be reached it offers a second send or a local save of the same request.
 */
using FreshMvvm;
using Plugin.Connectivity;
using NormeLin.ApiModel.Access;
using NormeLin.ApiModel.Application;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Models.Calendar;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.PageModels.Workflow;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using ZenreRex.Core.SQL.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZenreRex.Core.PageModels.Applications
{
    /// <summary>
    /// Every setter in this view model returns early on an equal value, so the view is notified
    /// only when a value really changes.
    /// </summary>
    public class AbsenceDetailPageModel : NavigationBasePageModel
    {
        #region Variables

        private AbsenceModel dataModel;
        private DateTime dateFrom;
        private DateTime dateTo;
        private ObservableCollection<NormeLin.ApiModel.Workflow.WFTemplateModel> workFlowList;
        private int selectedHalfDay;
        private bool halfDayVisible;
        /// <summary>
        /// Starts as an empty template, so DoSend can read SelectedWorkFlow.ID even when
        /// LoadWorkFlows selected nothing; the ID sent is then that of a new, unset model.
        /// </summary>
        private NormeLin.ApiModel.Workflow.WFTemplateModel selectedWorkFlow = new NormeLin.ApiModel.Workflow.WFTemplateModel();
        private bool workFlowsVisible;
        private string comment;

        #endregion

        #region Properties

        public AbsenceModel DataModel
        {
            get { return dataModel; }
            private set
            {
                if (object.Equals(dataModel, value)) return;
                dataModel = value;
                RaisePropertyChanged();
            }
        }

        public DateTime DateFrom
        {
            get { return dateFrom; }
            set
            {
                if (DateTime.Equals(dateFrom, value)) return;
                dateFrom = value;
                RaisePropertyChanged();
            }
        }

        public DateTime DateTo
        {
            get { return dateTo; }
            set
            {
                if (DateTime.Equals(dateTo, value)) return;
                dateTo = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<NormeLin.ApiModel.Workflow.WFTemplateModel> WorkFlowList
        {
            get { return workFlowList; }
            set
            {
                if (object.Equals(workFlowList, value)) return;
                workFlowList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Sent as HalberTag only when the chosen absence is a half-day type; otherwise DoSend
        /// sends 0.
        /// </summary>
        public int SelectedHalfDay
        {
            get { return selectedHalfDay; }
            set
            {
                if (selectedHalfDay == value) return;
                selectedHalfDay = value;
                RaisePropertyChanged();
            }
        }

        public Boolean HalfDayVisible
        {
            get { return halfDayVisible; }
            set
            {
                if (halfDayVisible == value) return;
                halfDayVisible = value;
                RaisePropertyChanged();
            }
        }

        public NormeLin.ApiModel.Workflow.WFTemplateModel SelectedWorkFlow
        {
            get { return selectedWorkFlow; }
            set
            {
                if (object.Equals(selectedWorkFlow, value)) return;
                selectedWorkFlow = value;
                RaisePropertyChanged();
            }
        }

        public Boolean WorkFlowsVisible
        {
            get { return workFlowsVisible; }
            set
            {
                if (workFlowsVisible == value) return;
                workFlowsVisible = value;
                RaisePropertyChanged();
            }
        }

        public string Comment
        {
            get { return comment; }
            set
            {
                if (String.Equals(comment, value, StringComparison.Ordinal)) return;
                comment = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        #region Command

        /// <summary>
        /// Each read of this property builds a new Command, and the handler reads the bound values
        /// when it runs, not when it is bound.
        /// </summary>
        public ICommand DoSend
        {
            get
            {
                return new Command(async () =>
                {
                    HUD.Display();
                    // The offline send and the offline save below reuse this request object,
                    // including its SyncID, so both carry the identifier made for the first
                    // attempt.
                    var requestData = new ApplicationCreateModel
                    {
                        EmployeeID = DataModel.EmployeeID,
                        DatumVon = DateFrom,
                        DatumBis = DateTo,
                        AbsenceID = DataModel.Absence.ID,
                        HalberTag = DataModel.Absence.IsHalberTag ? SelectedHalfDay : 0,
                        workflowTemplateID = SelectedWorkFlow.ID,
                        Text = Comment,
                        SyncID = Guid.NewGuid(),
                    };
                    var result = await ((IApiV2)FreshIOC.Container.Resolve<IApi>()).PostApplication(requestData, false);
                    // Success needs both an Ok status and a positive Value, and Value is then used
                    // as the workflow ID to look up the new task. An Ok result with Value 0 goes
                    // to the else branch, where it is not one of the unreachable codes and is only
                    // shown.
                    if (result.StatusCode == ApiStatusCode.Ok && result.Value > 0)
                    {
                        HUD.DisplayServerResponse(result, true);
                        var resultWorkflows = await FreshIOC.Container.Resolve<IApi>().GetCurrentOpenTasks();
                        HUD.DisplayServerResponse(resultWorkflows, false);
                        if (resultWorkflows.StatusCode == ApiStatusCode.Ok)
                        {
                            // A null task list makes the comparison null > 0, which is false, so
                            // it takes the plain pop path below.
                            if (resultWorkflows.WorkFlowTasks?.Count() > 0)
                            {
                                // Any exception from the pop or the push is dropped, so the
                                // command ends without a message.
                                try
                                {
                                    // Popping with true hands that value to the previous page
                                    // model's ReverseInit; the push that follows happens only if
                                    // an open task has the returned workflow ID.
                                    await CoreMethods.PopPageModel(true, false, false);
                                    var task = resultWorkflows.WorkFlowTasks.Where(x => x.WorkflowID == result.Value).FirstOrDefault();
                                    if (task != null)
                                        await CoreMethods.PushPageModel<WorkflowItemsPageModel>(task).ContinueWith(ErrorHandling.ContinuationAction);
                                }
                                catch (Exception)
                                {
                                    //nothing to do
                                }
                            }
                            else
                                await CoreMethods.PopPageModel(true, false, false);
                        }
                    }
                    else
                    {
                        //if the server is not reachable offer to send in offline modus or to save the application offline
                        if (SimpleStorage.CurrentApi >= SUPPORTED_API.V2
                            && (result.StatusCode == ApiStatusCode.Offline || result.StatusCode == ApiStatusCode.NotFound || result.StatusCode == ApiStatusCode.ServiceUnavailable || result.StatusCode == ApiStatusCode.TimeOut)
                            && DataType.IsAllowed(SimpleStorage.Access, new AccessModel(((NormeLin.Net.Security.Contract.Enums.FunctionAreaKey)63).ToString(), new AccessFlag { Create = true })))
                        {
                            // Send is offered only when the device is connected and offline mode
                            // is on; the save option is always offered. Cancel matches neither
                            // branch below, so nothing happens and the page stays open.
                            var options = new List<string>();
                            if (CrossConnectivity.Current.IsConnected && SimpleStorage.OfflineModus)
                                options.Add(AppResources.SEND);
                            options.Add(AppResources.OFFLINE_APPLICATION_SAVE);
                            var action = await CoreMethods.DisplayActionSheet(AppResources.OFFLINE_MODE, AppResources.CANCEL, null, options.ToArray());
                            if (action == AppResources.SEND)
                            {
                                // The same request is posted again, this time with the flag set to
                                // true, and the page closes only on an Ok status.
                                result = await ((IApiV2)FreshIOC.Container.Resolve<IApi>()).PostApplication(requestData, true);
                                Device.BeginInvokeOnMainThread(() => HUD.DisplayServerResponse(result, true));
                                if (result.StatusCode == ApiStatusCode.Ok)
                                    await CoreMethods.PopPageModel(true, false, false);
                            }
                            else if (action == AppResources.OFFLINE_APPLICATION_SAVE)
                            {
                                // Stores the request locally together with the absence title and
                                // color, then closes the page without a further server call.
                                var offlineApplication = new ApplicationOfflineModel(OfflineApplicationType.Absence, requestData, DataModel.Absence.Title, DataModel.Absence.Color);
                                offlineApplication.Insert();
                                Device.BeginInvokeOnMainThread(() => HUD.ShowToast(AppResources.OFFLINE_APPLICATION_SAVED, 3000));
                                await CoreMethods.PopPageModel(true, false, false);
                            }
                        }
                        else
                            HUD.DisplayServerResponse(result, false);
                    }
                });
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only an AbsenceModel is accepted; any other initData leaves the page empty and skips
        /// loading workflows. Both dates start on the model's single date, so a one-day application
        /// is the default.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData is AbsenceModel)
            {
                DataModel = initData as AbsenceModel;
                Title = DataModel.Absence.Title;
                DateFrom = DateTo = DataModel.Date;
                Comment = DataModel.Comment;

                //load step 2 data
                LoadWorkFlows();
            }
        }

        /// <summary>
        /// Runs fire-and-forget from Init. With more than one template the picker is shown and the
        /// first one is preselected; with exactly one the picker stays hidden and that template is
        /// selected; with none, a null list or a failed call it stays hidden and SelectedWorkFlow
        /// keeps its prior value. Example: three templates give WorkFlowsVisible true and the first
        /// template selected.
        /// </summary>
        private async void LoadWorkFlows()
        {
            var response = await FreshIOC.Container.Resolve<IApi>().GetWorkFlowTemplates(NormeLin.Net.Application.Contract.Enums.AntragTyp.FehlzeitZeitWF, DataModel.EmployeeID, DataModel.Absence.ID);
            HUD.DisplayServerResponse(response, false);
            if (response.StatusCode == ApiStatusCode.Ok)
            {
                if (response.WorkFlowList?.Count() > 1)
                {
                    WorkFlowsVisible = true;
                    SelectedWorkFlow = response.WorkFlowList.First();
                    WorkFlowList = new ObservableCollection<NormeLin.ApiModel.Workflow.WFTemplateModel>(response.WorkFlowList);
                }
                else if (response.WorkFlowList?.Count() == 1)
                {
                    WorkFlowsVisible = false;
                    SelectedWorkFlow = response.WorkFlowList.First();
                }
                else
                    WorkFlowsVisible = false;
            }
            else
                WorkFlowsVisible = false;
        }

        #endregion
    }
}
