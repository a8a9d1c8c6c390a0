/*
 * Backs the read-only view of a single workflow item. Init takes an object array holding the item
 * and, if it has loaded, its application, stores both, and starts lookups that turn employee IDs
 * into display names. Several text properties are computed from the item or the application on
 * each read and return an empty string while their source is null. The item and application
 * setters announce those computed properties as well, so bindings refresh together. Employee names
 * arrive later through task continuations that set ApplicantName and ExecutionLastBy, and those
 * setters raise their own notifications.
 */
using System;
using System.Threading.Tasks;
using FreshMvvm;
using NormeLin.ApiModel.Application;
using NormeLin.ApiModel.Personal;
using NormeLin.ApiModel.Workflow;
using NormeLin.Net.Workflow.Contract.Enums;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Pages.Workflow.Item;

namespace ZenreRex.Core.PageModels.Workflow.Item
{
    internal class WFItemBasePageModel : NavigationBasePageModel
    {
        WFItemModel _dataModel;
        public WFItemModel DataModel
        {
            get => _dataModel;
            private set
            {
                // Equal values return early, so no notification fires. Otherwise StatusText and
                // ExecutionLastAt are announced too, because both are read from this model.
                if (Equals(_dataModel, value))
                    return;
                _dataModel = value;
                RaisePropertyChanged(nameof(StatusText));
                RaisePropertyChanged(nameof(ExecutionLastAt));
                RaisePropertyChanged();
            }
        }

        ApplicationModel _workflowApplication;
        public ApplicationModel WorkflowApplication
        {
            get => _workflowApplication;
            private set
            {
                // Equal values return early. Otherwise the four application-based texts are
                // announced before the property itself, because each is computed from this model
                // when read.
                if (Equals(_workflowApplication, value))
                    return;
                _workflowApplication = value;
                RaisePropertyChanged(nameof(AntragsReason));
                RaisePropertyChanged(nameof(CreationDate));
                RaisePropertyChanged(nameof(Wirkungszeitraum));
                RaisePropertyChanged(nameof(RemarkApplicant));
                RaisePropertyChanged();
            }
        }

        public string AntragsReason
        {
            get
            {
                if (WorkflowApplication != null)
                {
                    return WorkflowApplication.AntragsReason;
                }
                return "";
            }
        }
        public string CreationDate
        {
            get
            {
                if (WorkflowApplication != null)
                {
                    return WorkflowApplication.CreationDate.ToString();
                }
                return "";
            }
        }
        string _applicantName = "";
        public string ApplicantName
        {
            get => _applicantName;
            set
            {
                if (string.Equals(_applicantName, value, StringComparison.Ordinal))
                    return;
                _applicantName = value;
                RaisePropertyChanged();
            }
        }

        public string Wirkungszeitraum
        {
            get
            {
                // A value comes back only when both start and end are present, and only the
                // start's time of day picks the format. A start at exactly midnight gives short
                // dates only, so a whole-day range shows as two dates in brackets. Any other start
                // time prints both values with DateTime's default format, time included. A missing
                // start or end yields an empty string.
                if (WorkflowApplication?.WirkungszeitraumStart != null
                    && WorkflowApplication.WirkungszeitraumEnd != null
                    && WorkflowApplication.WirkungszeitraumStart.Value.TimeOfDay == TimeSpan.Zero)
                {
                    return "[" + WorkflowApplication.WirkungszeitraumStart.Value.ToShortDateString() + " - " + WorkflowApplication.WirkungszeitraumEnd.Value.ToShortDateString() + "]";
                }
                if (WorkflowApplication?.WirkungszeitraumStart != null
                    && WorkflowApplication.WirkungszeitraumEnd != null
                    && WorkflowApplication.WirkungszeitraumStart.Value.TimeOfDay != TimeSpan.Zero)
                {
                    return $"[{WorkflowApplication.WirkungszeitraumStart.Value} - {WorkflowApplication.WirkungszeitraumEnd.Value}]";
                }
                return "";
            }
        }

        public string RemarkApplicant
        {
            get
            {
                if (WorkflowApplication != null)
                {
                    return WorkflowApplication.RemarkApplicant;
                }
                return "";
            }
        }

        public string StatusText
        {
            get
            {
                if (DataModel != null)
                {
                    return DataModel.StatusText;
                }
                return "";
            }
        }

        /// <summary>
        /// Always empty; no source is read.
        /// </summary>
        public string WFResponsibility => "";

        public string ExecutionLastAt
        {
            get
            {
                if (DataModel != null)
                {
                    // Formatted with DateTime's default ToString for the current culture.
                    return DataModel.ExecutionLastAt.ToString();
                }
                return "";
            }
        }
        string _executionLastBy;
        public string ExecutionLastBy
        {
            get => _executionLastBy;
            set
            {
                if (string.Equals(_executionLastBy, value, StringComparison.Ordinal))
                    return;
                _executionLastBy = value;
                RaisePropertyChanged();
            }
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData == null)
            {
                return;
            }
            // The array is scanned in order and must list the WFItemModel before the
            // ApplicationModel, as WorkflowItemsPageModel builds it, because the application
            // branch reads DataModel.ExecutionLastBy. A null entry matches neither type test and
            // is skipped. An item opened before its application has loaded therefore starts no
            // name lookups.
            foreach (var item in initData as object[])
            {
                if (item is WFItemModel)
                    DataModel = item as WFItemModel;
                
                if (item is ApplicationModel)
                {
                    WorkflowApplication = item as ApplicationModel;
                    // Not awaited. When the lookup finishes, the continuation sets ApplicantName
                    // to first and last name joined by a space. If no employee came back, the
                    // default empty string stays.
                    LoadEmployee(WorkflowApplication.ApplicantID)
                        .ContinueWith((System.Threading.Tasks.Task<EmployeeModel> task) =>
                    {
                        var employee = task.Result;
                        if (employee != null)
                        {
                            ApplicantName = $"{employee.Firstname} {employee.Lastname}";
                        }
                    });
                    // ExecutionLastBy is nullable. With no value there is no one to look up, and
                    // the property stays null.
                    if (DataModel.ExecutionLastBy != null)
                    {
                        LoadEmployee(DataModel.ExecutionLastBy.Value)
                        .ContinueWith((System.Threading.Tasks.Task<EmployeeModel> task) =>
                        {
                            var employee = task.Result;
                            if (employee != null)
                            {
                                ExecutionLastBy = $"{employee.Firstname} {employee.Lastname}";
                            }
                        });
                    }
                }
            }
        }
        /// <summary>
        /// ID 0 returns null without a request. Otherwise the response goes to
        /// HUD.DisplayServerResponse. The employee is returned only for an Ok status with a
        /// non-null employee, and null in every other case.
        /// </summary>
        async Task<EmployeeModel> LoadEmployee(int employeeId)
        {
            if(employeeId == 0)
            {
                return null;
            }
            var response = await FreshIOC.Container.Resolve<IApi>().GetEmployee(employeeId);

            HUD.DisplayServerResponse(response);

            if (response.StatusCode == ApiStatusCode.Ok && response.Employee != null)
            {
                return response.Employee;
            }
            return null;
        }
    }
}
