/*
 * Drives a page for entering working time after the fact for the day of a calendar entry. Init
 * takes a CalendarModel, copies its date, and starts loading the planned times (also shown as a
 * text range) and the workflow templates for this application type. Changing Date reloads only the
 * plan. DoSend builds an ApplicationCreateModel from date, times, template and comment and posts
 * it with PostNachtragArbeitzeit. On success it opens the matching open workflow task; after a
 * connection-type failure it offers a resend or an offline save.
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

    public class NachtragArbeitzeitPageModel : NavigationBasePageModel
    {
        private CalendarModel _dataModel;
        private DateTime _date;
        /// <summary>
        /// Display text "Begin - End" built from the raw plan strings.
        /// </summary>
        private string _dailySchedule;
        private TimeSpan _timeFrom;
        private TimeSpan _timeTo;
        private ObservableCollection<WFTemplateModel> _workFlowList;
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
                // Templates are not reloaded here; LoadWorkFlows does not take the date.
                LoadPlanData();
            }
        }

        public string DailySchedule
        {
            get => _dailySchedule;
            set
            {
                if (string.Equals(_dailySchedule, value, StringComparison.Ordinal)) return;
                _dailySchedule = value;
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
        /// No selection guard precedes the send; SelectedWorkFlow is at least the empty model set
        /// at construction.
        /// </summary>
        public ICommand DoSend => new Command(async () =>
        {
            HUD.Display("");

            // Date.Date drops the time of day before the entered times are added. SpecifyKind
            // marks the result as Utc without shifting it, so 07:45 stays 07:45.
            ApplicationCreateModel model = new ApplicationCreateModel()
            {
                EmployeeID = DataModel.EmployeeID,
                DatumVon = DateTime.SpecifyKind(Date.Date.Add(TimeFrom), DateTimeKind.Utc),
                DatumBis = DateTime.SpecifyKind(Date.Date.Add(TimeTo), DateTimeKind.Utc),
                workflowTemplateID = SelectedWorkFlow.ID,
                Text = Comment,
                SyncID = Guid.Empty
            };

            var result = await FreshIOC.Container.Resolve<IApi>().PostNachtragArbeitzeit(model, false);

            // A positive Value is required as well as Ok, and it is used as the WorkflowID of the
            // task to open.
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
                            // Popping first keeps this form off the stack behind the task page.
                            await CoreMethods.PopPageModel((object)true);
                            // FirstOrDefault yields null when no open task matches. ContinueWith
                            // routes faults of the push, and the empty catch swallows exceptions
                            // thrown here.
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
                // Only these four statuses offer the offline choices.
                if (result.StatusCode == ApiStatusCode.Offline || result.StatusCode == ApiStatusCode.NotFound || result.StatusCode == ApiStatusCode.ServiceUnavailable || result.StatusCode == ApiStatusCode.TimeOut)
                {
                    // The permission checked is Create on the Reisezeit function area.
                    if (SimpleStorage.Access.IsAllowed(new NormeLin.ApiModel.Access.AccessModel(NormeLin.Net.Security.Contract.Enums.FunctionAreaKey.Reisezeit.ToString(), new NormeLin.ApiModel.Access.AccessFlag() { Create = true })))
                    {
                        List<string> buttons = new List<string>();
                        // SEND appears only when connected with the offline-mode flag on;
                        // cancelling matches neither branch and keeps the page open.
                        if (CrossConnectivity.Current.IsConnected && SimpleStorage.OfflineModus)
                            buttons.Add(AppResources.SEND);

                        buttons.Add(AppResources.OFFLINE_APPLICATION_SAVE);

                        var selection = await CoreMethods.DisplayActionSheet(AppResources.OFFLINE_MODE, AppResources.CANCEL, null, buttons.ToArray());
                        if (selection == AppResources.SEND)
                        {
                            result = await FreshIOC.Container.Resolve<IApi>().PostNachtragArbeitzeit(model, true);
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                HUD.DisplayServerResponse(result, true);
                            });
                            if (result.StatusCode == ApiStatusCode.Ok)
                                await CoreMethods.PopPageModel((object)true);
                        }
                        else if (selection == AppResources.OFFLINE_APPLICATION_SAVE)
                        {
                            // Only the type and the model are stored, with no title or colour.
                            ApplicationOfflineModel offlineModel = new ApplicationOfflineModel(OfflineApplicationType.NachtragArbeitszeit, model);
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

                Title = AppResources.CORRECTION_PRESENCE;

                // Sets the field directly, so the Date setter does not start a plan load in
                // addition to the one called next.
                _date = DataModel.Date;

                LoadPlanData();
                LoadWorkFlows();
            }
        }

        /// <summary>
        /// Uses Begin of the first plan entry and End of the last. For example, 08:00–12:00 and
        /// 13:00–17:00 give 08:00, 17:00 and the text "08:00 - 17:00". The text is set even when
        /// parsing fails, while the times then keep their previous values.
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

                DailySchedule = result.PlanInfo.First().Begin + " - " + result.PlanInfo.Last().End;
            }
        }

        /// <summary>
        /// Requests templates with no reason ID. With more than one, the first is preselected and
        /// the picker is shown. A single template is selected with the picker hidden, and this
        /// branch does not check the status. Otherwise the picker is hidden and the selection is
        /// kept.
        /// </summary>
        private async void LoadWorkFlows()
        {
            var result = await FreshIOC.Container.Resolve<IApi>()
                            .GetWorkFlowTemplates(NormeLin.Net.Application.Contract.Enums.AntragTyp.NachbuchungAnwesenheit, DataModel.EmployeeID, null);

            HUD.DisplayServerResponse(result, false);

            if (result.StatusCode == ApiStatusCode.Ok && result.WorkFlowList?.Count() > 1)
            {
                WorkFlowsVisible = true;
                SelectedWorkFlow = result.WorkFlowList.First();
                WorkFlowList = new ObservableCollection<WFTemplateModel>(result.WorkFlowList);
            }
            else if (result.WorkFlowList?.Count() == 1)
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
