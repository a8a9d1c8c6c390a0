/*
 * Loads the open workflow tasks from the API, keeps one task per workflow ID, and exposes them as
 * a dictionary for a bound list. Loading runs on Init, on ReverseInit and on refresh. Tapping a
 * row, or swiping it left, pushes WorkflowItemsPageModel with that row's TaskModel as init data.
 * The setters of ItemsSource and IsRefreshingProperty raise change notifications so that bound
 * views update.
 */
using System.Collections.Generic;
using System;
using NormeLin.ApiModel.Workflow;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;
using Xamarin.Forms;
using MR.Gestures;
using System.Windows.Input;
using FreshMvvm;

namespace ZenreRex.Core.PageModels.Workflow
{
    internal class TasksPageModel : MasterDetailBasePageModel
    {

        /// <summary>
        /// Keyed by WorkflowID. Enumerating it yields KeyValuePair&lt;int, TaskModel&gt; items,
        /// which is the shape the tap and swipe commands cast their parameter to.
        /// </summary>
        private Dictionary<int, TaskModel> _itemsSource;
        public Dictionary<int, TaskModel> ItemsSource
        {
            get
            {
                return _itemsSource;
            }

            set
            {
                if (Equals(_itemsSource, value))
                {
                    return;
                }
                _itemsSource = value;
                RaisePropertyChanged();
            }
        }

        private bool _isRefreshingProperty;
        public bool IsRefreshingProperty
        {
            get
            {
                return _isRefreshingProperty;
            }
            set
            {
                if (_isRefreshingProperty != value)
                {
                    _isRefreshingProperty = value;
                    RaisePropertyChanged();
                }

            }
        }



        public ICommand RefreshCommand
        {
            get
            {
                return new Command(() =>
                {
                    LoadData();
                    IsRefreshingProperty = false;
                });
            }

        }

        public ICommand TappedCommand
        {
            get
            {
                return new Command((s) =>
                {
                    // Any parameter that is not a KeyValuePair<int, TaskModel> is ignored, so only
                    // rows coming from a dictionary source navigate.
                    if (s != null && s is KeyValuePair<int, TaskModel>)
                    {
                        var task = (KeyValuePair<int, TaskModel>)s;
                        // The push is asynchronous, and ContinueWith passes the finished task to
                        // ErrorHandling.ContinuationAction.
                        CoreMethods.PushPageModel<WorkflowItemsPageModel>(task.Value).ContinueWith(results => ErrorHandling.ContinuationAction(results));
                    }

                });
            }
        }

        public ICommand SwipedCommand
        {
            get
            {
                return new Command((s) =>
                {
                    var swipe = (SwipeEventArgs)s;
                    if (swipe.Direction == Direction.Left)
                    {
                        // The row item is read from the swiped cell's BindingContext, because the
                        // swipe command receives SwipeEventArgs rather than the item.
                        var task = (KeyValuePair<int, TaskModel>)(((MR.Gestures.ViewCell)swipe.Sender).BindingContext);
                        CoreMethods.PushPageModel<WorkflowItemsPageModel>(task.Value).ContinueWith(results => ErrorHandling.ContinuationAction(results));

                    }
                });
            }
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            LoadData();
        }

        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            LoadData();
        }

        async void LoadData()
        {

            // DisplayServerResponse receives the result whatever its status. Only an Ok status
            // replaces ItemsSource, so after a failed request the previous list stays.
            HUD.Display("");
            ApiResultWorkFlowTasks result = await FreshIOC.Container.Resolve<IApi>().GetCurrentOpenTasks();
            HUD.DisplayServerResponse(result,false);
            if (result.StatusCode == ApiStatusCode.Ok)
            {
                // Wenn eine doppelte Aufgabe im workflow vorhanden ist -> nach NotAfter schauen -> !null = neue
                var newList = new Dictionary<int, TaskModel>();
                foreach (var task in result.WorkFlowTasks)
                {
                    // Example: tasks with WorkflowID 5 arrive as A (NotAfter null), then B and C
                    // (both with NotAfter set). A is stored first. B replaces A because A lacks
                    // NotAfter. C is skipped because B already has NotAfter.
                    if (newList.ContainsKey(task.WorkflowID))
                    {
                        if (newList[task.WorkflowID].NotAfter == null)
                        {
                            if (task.NotAfter != null)
                            {
                                // Remove has to come before Add because Dictionary.Add throws on
                                // an existing key.
                                newList.Remove(task.WorkflowID);
                                newList.Add(task.WorkflowID, task);
                            }
                        }
                    }
                    else
                    {
                        newList.Add(task.WorkflowID, task);
                    }

                }
                ItemsSource = newList;
            }

        }

    }
}
