/*
 * Lists the workflow steps of a task or of a document, and routes each tapped or swiped step to
 * the page model that handles it. Init takes either a TaskModel or a DocumentModel and loads the
 * matching item list from the server. For a task, the application behind it is loaded alongside
 * and passed with each item to the step page as a two-element array. Step pages return "Reload"
 * through ReverseInit to make this page fetch its lists again. When a task has no steps left, this
 * page pops itself with "Reload" as well.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using MR.Gestures;
using NormeLin.ApiModel.Access;
using NormeLin.ApiModel.Application;
using NormeLin.ApiModel.Workflow;
using NormeLin.Net.Security.Contract.Enums;
using NormeLin.Net.Workflow.Contract.Enums;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Models.Document;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.PageModels.Documents;
using ZenreRex.Core.PageModels.Workflow.Item;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using Xamarin.Forms;

namespace ZenreRex.Core.PageModels.Workflow
{
    internal class WorkflowItemsPageModel : NavigationBasePageModel
    {
        TaskModel _task;
        public TaskModel Task
        {
            get => _task;
            set
            {
                if (Equals(_task, value))
                    return;
                _task = value;
                RaisePropertyChanged();
            }
        }

        DocumentModel _document;
        public DocumentModel Document
        {
            get => _document;
            set
            {
                if (Equals(_document, value))
                    return;
                _document = value;
                RaisePropertyChanged(nameof(IsDocument));
                RaisePropertyChanged();
            }
        }

        ApplicationModel _workflowApplication;
        public ApplicationModel WorkflowApplication
        {
            get => _workflowApplication;
            set
            {
                if (Equals(_workflowApplication, value))
                    return;
                _workflowApplication = value;
                // Each read of TappedCommand and SwipedCommand builds a new Command. Announcing
                // them here makes bound views fetch fresh instances once the application has
                // loaded.
                RaisePropertyChanged(nameof(TappedCommand));
                RaisePropertyChanged(nameof(SwipedCommand));
                RaisePropertyChanged();
            }
        }


        ObservableCollection<DocumentModel> _documentSource;
        public ObservableCollection<DocumentModel> DocumentSource
        {
            get => _documentSource;
            set
            {
                if (Equals(_documentSource, value))
                    return;
                _documentSource = value;
                RaisePropertyChanged();
            }
        }

        ObservableCollection<WFItemModel> _workflowItemsSource;
        public ObservableCollection<WFItemModel> WorkflowItemsSource
        {
            get => _workflowItemsSource;
            set
            {
                if (Equals(_workflowItemsSource, value))
                    return;
                _workflowItemsSource = value;
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// True only after the document path of Init. ReverseInit uses it to pick which list to
        /// reload.
        /// </summary>
        public bool IsDocument => Document != null;

        public ICommand TappedCommand => new Command((s) =>
        {
            if (s == null)
            {
                return;
            }
            var model = (WFItemModel)s;
            // The item comes first in the array because WFItemBasePageModel.Init reads DataModel
            // while handling the application. WorkflowApplication may still be null here if its
            // load has not finished.
            var tappedData = new object[] { model, WorkflowApplication };
            // The delete entry is checked first, so it opens its confirmation page whatever its
            // IsExecutable value. Other non-executable steps open the read-only base page.
            if (model.Typ == ItemType.DeleteApplication)
            {
                CoreMethods.PushPageModel<WFItemDeleteApplicationPageModel>(tappedData).ContinueWith(ErrorHandling.ContinuationAction);
                return;
            }
            if (!model.IsExecutable)
            {
                CoreMethods.PushPageModel<WFItemBasePageModel>(tappedData).ContinueWith(ErrorHandling.ContinuationAction);
                return;
            }
            switch (model.Typ)
            {
                case ItemType.ApplicationSubstitute:
                    CoreMethods.PushPageModel<WFItemSubstitutePageModel>(tappedData).ContinueWith(ErrorHandling.ContinuationAction);
                    break;
                case ItemType.NotificationOfIllness:
                    CoreMethods.PushPageModel<WFItemNotificationOfIllnessPageModel>(tappedData).ContinueWith(ErrorHandling.ContinuationAction);
                    break;
                case ItemType.HomeOfficeApplication:
                case ItemType.ApplicationLeavePerson:
                case ItemType.MasterDataRequestDisplay:
                case ItemType.MasterDataRequestEdit:
                case ItemType.EmployeeAdjustment:
                case ItemType.AddGeneral:
                case ItemType.AddGroupEmployee:
                case ItemType.AddWT_Edit:
                case ItemType.AddWT_Readonly:
                case ItemType.AddProbation:
                case ItemType.AddEmployeePersonalEvent:
                case ItemType.ApplicationLeaveTimeAccount:
                case ItemType.ApplicationLeavePause:
                    CoreMethods.PushPageModel<WFItemCommandsPageModel>(tappedData).ContinueWith(ErrorHandling.ContinuationAction);
                    break;
                // Executable types not listed above get only a HUD message and no navigation.
                default:
                    HUD.Display("Aufgabe kann aktuell nur im Mitarbeiterportal bearbeitet werden.");
                    break;
            }
        });
        public ICommand SwipedCommand => new Command((s) =>
        {
            // Acts only on left swipes, and takes the step from the BindingContext of the swiped
            // MR.Gestures ViewCell. The checks mirror TappedCommand, except that any executable
            // type other than illness and substitute opens WFItemCommandsPageModel instead of
            // showing a message.
            if (((SwipeEventArgs)s).Direction == Direction.Left)
            {
                var model = (WFItemModel)((MR.Gestures.ViewCell)(((BaseGestureEventArgs)s).Sender)).BindingContext;
                var tappedData = new object[] { model, WorkflowApplication };
                if (model.Typ == ItemType.DeleteApplication)
                {
                    CoreMethods.PushPageModel<WFItemDeleteApplicationPageModel>(tappedData).ContinueWith(ErrorHandling.ContinuationAction);
                    return;
                }
                if (!model.IsExecutable)
                {
                    CoreMethods.PushPageModel<WFItemBasePageModel>(tappedData).ContinueWith(ErrorHandling.ContinuationAction);
                    return;
                }

                switch (model.Typ)
                {
                    case ItemType.NotificationOfIllness:
                        CoreMethods.PushPageModel<WFItemNotificationOfIllnessPageModel>(tappedData).ContinueWith(ErrorHandling.ContinuationAction);
                        break;
                    case ItemType.ApplicationSubstitute:
                        CoreMethods.PushPageModel<WFItemSubstitutePageModel>(tappedData).ContinueWith(ErrorHandling.ContinuationAction);
                        break;
                    default:
                        CoreMethods.PushPageModel<WFItemCommandsPageModel>(tappedData).ContinueWith(ErrorHandling.ContinuationAction);
                        break;
                }
            }
        });

        public ICommand DocumentTappedCommand => new Command(async (s) =>
        {
            if (s == null)
            {
                return;
            }
            var selectedDoc = (DocumentModel)s;
            // Opens the PDF viewer with the page's Document, the single entry that Init builds
            // DocumentSource from.
            await CoreMethods.PushPageModel<PdfViewerViewModel>(Document).ContinueWith(ErrorHandling.ContinuationAction);
        });

        public override void Init(object initData)
        {
            base.Init(initData);
            // Only TaskModel and DocumentModel are handled. A workflow ID of zero or less skips
            // the item request and leaves the list unset.
            if (initData is TaskModel)
            {
                Task = initData as TaskModel;
                Title = Task.Description;
                if (Task.WorkflowID > 0)
                    LoadWorkflowItemsData(Task);
            }
            else if (initData is DocumentModel)
            {
                Document = initData as DocumentModel;
                Title = Document.Description;
                DocumentSource = new ObservableCollection<DocumentModel>()
                        {
                            Document
                        };

                if (Document.WorkflowID > 0)
                    LoadDocuWorkflowItemsData();
            }
            // On the document path Task is still null, so this call returns without a request.
            LoadApplicationData(Task);
        }

        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            // Only the exact string "Reload" refreshes this page in place. The list reload follows
            // IsDocument, and the application reload does nothing on the document path. Any other
            // returned value, null included, pops this page and hands the value back to the
            // previous one.
            if (returnedData is string s && ("Reload").Equals(s))
            {
                if (!IsDocument)
                {
                    LoadWorkflowItemsData(Task);
                }
                else
                {
                    LoadDocuWorkflowItemsData();
                }
                LoadApplicationData(Task);
                return;
            }
            CoreMethods.PopPageModel(returnedData);
        }

        /// <summary>
        /// Not awaited by its callers; results land through the property setters once the request
        /// completes. A non-Ok status leaves the current list unchanged after the response has gone
        /// to the HUD.
        /// </summary>
        async void LoadWorkflowItemsData(TaskModel task)
        {
            var result = await FreshIOC.Container.Resolve<IApi>().GetExecutableTasks(task.WorkflowID);

            HUD.DisplayServerResponse(result);

            if (result.StatusCode == ApiStatusCode.Ok)
            {
                if (result.WorkFlowItems != null && result.WorkFlowItems.Count() > 0)
                {
                    var wfList = new ObservableCollection<WFItemModel>(result.WorkFlowItems);
                    // A cancel entry is appended only when the user has delete rights on the
                    // application function area and is the task's context employee. Its ID is the
                    // task's application ID, which WFItemDeleteApplicationPageModel sends to
                    // DeleteApplication.
                    if (SimpleStorage.Access.IsAllowed(new AccessModel(FunctionAreaKey.Application.ToString(), new AccessFlag() { Delete = true })) && SimpleStorage.CurrentUser.EmployeeID == task.ContextMitarbeiterID)
                    {
                        wfList.Add(new WFItemModel() { ID = task.AntragID, Title = AppResources.CANCEL_APPLICATION, Typ = ItemType.DeleteApplication });
                    }
                    WorkflowItemsSource = wfList;
                }
                else
                {
                    // An Ok response with no items means nothing is left to do. This page closes
                    // and passes "Reload" up, so the previous list refreshes too.
                    await CoreMethods.PopPageModel("Reload");
                }
            }
        }

        /// <summary>
        /// Returns early for a null task or an application ID of 0. On an Ok status the result
        /// replaces WorkflowApplication, whose setter refreshes the tap and swipe commands.
        /// </summary>
        async void LoadApplicationData(TaskModel task)
        {
            if (task == null)
            {
                return;
            }
            if (task.AntragID == 0)
            {
                return;
            }
            var result = await FreshIOC.Container.Resolve<IApi>().GetApplication(task.AntragID);

            HUD.DisplayServerResponse(result);

            if (result.StatusCode == ApiStatusCode.Ok)
            {
                WorkflowApplication = result.Application;
            }
        }

        /// <summary>
        /// Requires Document.WorkflowID to have a value; Init only calls this when it is above
        /// zero. An empty result empties the list, so a finished step is no longer offered.
        /// </summary>
        async void LoadDocuWorkflowItemsData()
        {
            var response = await FreshIOC.Container.Resolve<IApi>().GetTasksOfWorkflow(Document.WorkflowID.Value);

            HUD.DisplayServerResponse(response);

            if (response.StatusCode == ApiStatusCode.Ok)
            {
                // A null item list is treated as empty, so the binding always gets a collection.
                WorkflowItemsSource = new ObservableCollection<WFItemModel>(response.WorkFlowItems ?? Enumerable.Empty<WFItemModel>());
            }
        }
    }
}
