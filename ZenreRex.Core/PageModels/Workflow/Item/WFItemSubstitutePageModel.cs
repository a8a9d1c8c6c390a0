/*
 * Builds a workflow-item page where the user collects substitutes and sends them with one of the
 * item's commands. Init adds the labels, an add button that pushes the substitute detail page, a
 * SubstituteList view and one button per command. A SubstituteModel returned from the detail page
 * is appended to SubstitutList, and ItemsSource is rebuilt from that list; StatusButton removes an
 * entry the same way. A command click posts the whole SubstitutList, converted to a string, under
 * the last user-data key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using FreshMvvm;
using NormeLin.ApiModel.Personal;
using NormeLin.ApiModel.Workflow;
using ZenreRex.Core.SQL;
using ZenreRex.Core.Controls;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Pages;
using ZenreRex.Core.Pages.Workflow.Item;

namespace ZenreRex.Core.PageModels.Workflow.Item
{
    internal class WFItemSubstitutePageModel : WFItemBasePageModel
    {
        #region Properties

        /// <summary>
        /// Init overwrites this on each UserData entry, so only the last entry's key is used when
        /// sending.
        /// </summary>
        private string ItemKey
        {
            get { return _ItemKey; }
            set
            {
                if (string.Equals(_ItemKey, value, StringComparison.Ordinal))
                    return;
                _ItemKey = value;
                RaisePropertyChanged("ItemKey");
            }
        }
        private string _ItemKey;

        public ObservableCollection<SubstituteModel> ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                if (object.Equals(_itemsSource, value))
                    return;
                _itemsSource = value;
                RaisePropertyChanged("ItemsSource");
            }
        }
        private ObservableCollection<SubstituteModel> _itemsSource = new ObservableCollection<SubstituteModel>();

        /// <summary>
        /// This is the list that gets sent; ItemsSource is only a copy of it, rebuilt after every
        /// change.
        /// </summary>
        public SubstitutesModel SubstitutList { get; } = new SubstitutesModel();

        #endregion

        #region Commands

        public ICommand StatusButton
        {
            get
            {
                // The command parameter is the substitute entry to remove.
                return new Command((object sender) =>
                {
                    ToggleBookingState(sender);
                });
            }
        }

        public ICommand AddBooking
        {
            get
            {
                return new Command(() =>
                {
                    // Any fault in the push task is handed to ErrorHandling.ContinuationAction.
                    CoreMethods.PushPageModel<WFItemSubstituteDetailPageModel>(true).ContinueWith(ErrorHandling.ContinuationAction);
                });
            }
        }

        #endregion

        #region Methods

        public override void Init(object initData)
        {
            base.Init(initData);

            if (DataModel != null) { 

                // A null UserData and an empty one both show the "without further input" label.
                if (DataModel.UserData?.Count() > 0)
                {
                    foreach (var item in DataModel.UserData)
                    {
                        ItemKey = item.Key;

                        var label = ZenreRex.Core.Extensions.Form.Label(item.Label);
                        ((WFItemBasePage)CurrentPage).StackLayoutContent.Add(label);
                    }
                }
                else
                {
                    var label = ZenreRex.Core.Extensions.Form.Label(Resx.AppResources.WITHOUT_FURTHER_INPUT);
                    ((WFItemBasePage)CurrentPage).StackLayoutContent.Add(label);
                }

                ((WFItemBasePage)CurrentPage).StackLayoutContent.Add(ZenreRex.Core.Extensions.Form.Spacer(20));

                var BtnAdd = ZenreRex.Core.Extensions.Form.Button(Resx.AppResources.ADD);
                BtnAdd.SetBinding(MR.Gestures.Button.TappedCommandProperty, nameof(AddBooking));

                ((WFItemBasePage)CurrentPage).StackLayoutContent.Add(BtnAdd);

                var substituteList = new SubstituteList();

                ((WFItemBasePage)CurrentPage).StackLayoutContent.Add(substituteList);

                foreach (var cmd in DataModel.Commands)
                {
                    var BtnSend = ZenreRex.Core.Extensions.Form.Button(cmd.Label);
                    BtnSend.ClassId = cmd.Key;
                    ((Xamarin.Forms.Button)BtnSend).TextColor = cmd.Color.FromHexApi();
                    ((Xamarin.Forms.Button)BtnSend).Clicked += CommandClick;

                    ((WFItemBasePage)CurrentPage).StackLayoutContent.Add(BtnSend);
                }
            }
        }

        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);

            // Returned data that is not a SubstituteModel is ignored.
            if (returnedData is SubstituteModel)
            {
                var item = returnedData as SubstituteModel;
                SubstitutList.List.Add(item);
                // A new collection is a different instance, so the setter's Equals check fails and
                // a change is always raised for the bound view.
                ItemsSource = new ObservableCollection<SubstituteModel>(SubstitutList.List);
            }
        }

        private void ToggleBookingState(object sender)
        {
            // Anything that is not a SubstituteModel is ignored. If the item is not in the list,
            // Remove leaves the list unchanged, but ItemsSource is still rebuilt.
            if (sender != null && sender is SubstituteModel)
            {
                var item = (SubstituteModel)sender;
                SubstitutList.List.Remove(item);
                ItemsSource = new ObservableCollection<SubstituteModel>(SubstitutList.List);
            }
        }

        /// <summary>
        /// Posts the substitute list with the clicked button's command key. On an Ok result it pops
        /// the page with "Reload".
        /// </summary>
        public async void CommandClick(object sender, EventArgs e)
        {
            HUD.Display();

            var btn = (sender as Xamarin.Forms.Button);

            var data = new TaskExecuteModel();

            if (SubstitutList != null)
                data.TaskUserData = new System.Collections.Generic.List<TaskNewDataModel> { new TaskNewDataModel() {
                        Key = ItemKey,
                        Value = (string)SubstitutList
                    } };

            // ClassId was set to the command's key in Init.
            data.CommandKey = btn.ClassId;

            var result = await FreshIOC.Container.Resolve<IApi>().PostExcuteCommand(DataModel.WorkflowID, DataModel.ID, data);

            HUD.DisplayServerResponse(result);

            if (result.StatusCode == ApiStatusCode.Ok)
                await CoreMethods.PopPageModel("Reload", false, true);
        }
        #endregion
    }
}
