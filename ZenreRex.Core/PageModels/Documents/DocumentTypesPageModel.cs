/*
 * Keeps the list of document types behind an optional password, loads the types from the API once
 * the list is unlocked, and opens the documents of a tapped type. ViewIsAppearing runs the gate.
 * The page loads at once when the current user's ArchivMitPasswort flag is false or State is
 * already PasswortOK. Otherwise it sets NeedPasswort so the view asks for Pass, and DoLogin checks
 * Pass against the stored ApiPass before unlocking and loading. State is kept on this page model,
 * so once a login succeeds, later appearances skip the prompt.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using FreshMvvm;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Models.Document;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using Xamarin.Forms;

namespace ZenreRex.Core.PageModels.Documents
{
    class DocumentTypesPageModel : MasterDetailBasePageModel
    {
        private STATE state;
        private string pass;
        private ObservableCollection<DocumentTypeModel> itemsSource;
        private bool isRefreshingProperty;

        public STATE State
        {
            get { return state; }
            set
            {
                if (state == value)
                    return;
                state = value;
                // StateNeedPassword and StatePasswordOK are computed from State and have no
                // setters, so bindings to them only update because their change is raised here.
                RaisePropertyChanged(nameof(StateNeedPassword));
                RaisePropertyChanged(nameof(StatePasswordOK));
                RaisePropertyChanged(nameof(State));
            }
        }

        /// <summary>
        /// State - has passord but not entered
        /// </summary>
        public bool StateNeedPassword => State == STATE.NeedPasswort;
        /// <summary>
        /// State - passord was entered
        /// </summary>
        public bool StatePasswordOK => State == STATE.PasswortOK;

        public string Pass
        {
            get { return pass; }
            set
            {
                // The comparison is ordinal, so a change in letter case alone still counts as a
                // new value and raises notifications.
                if (string.Equals(pass, value, StringComparison.Ordinal))
                    return;

                pass = value;

                // DoLogin builds a new Command on every get, and raising it makes bindings fetch
                // the command again.
                RaisePropertyChanged(nameof(DoLogin));
                RaisePropertyChanged(nameof(Pass));
            }
        }

        public ICommand DoLogin
        {
            get
            {
                return new Command(() =>
                {
                    // Plain case-sensitive string equality; a null Pass matches only a null
                    // ApiPass.
                    if (SimpleStorage.CurrentUser.ApiPass == Pass)
                    {
                        // State is set before loading, so it stays PasswortOK even if the load
                        // then fails, and the password is not asked for again on the next
                        // appearance.
                        State = STATE.PasswortOK;
                        LoadData();
                    }
                    else
                    {
                        HUD.ShowToast(AppResources.PASSWORD_COULD_NOT_BE_VERIFIED, 3000);
                    }
                });
            }
        }

        public ObservableCollection<DocumentTypeModel> ItemsSource
        {
            get { return itemsSource; }
            set
            {
                if (Equals(itemsSource, value))
                    return;

                itemsSource = value;
                RaisePropertyChanged(nameof(ItemsSource));
            }
        }

        public bool IsRefreshingProperty
        {
            get { return isRefreshingProperty; }
            set
            {
                if (isRefreshingProperty == value)
                    return;

                isRefreshingProperty = value;
                RaisePropertyChanged(nameof(IsRefreshingProperty));
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                return new Command(() =>
                {
                    // LoadData is async void, so it returns at its first await and the refresh
                    // indicator is cleared while the request is still running; the HUD covers that
                    // wait.
                    LoadData();
                    IsRefreshingProperty = false;
                });
            }
        }

        public ICommand TappedCommand
        {
            get
            {
                return new Command(async (s) =>
                {
                    if (s != null)
                    {
                        // The tapped DocumentTypeModel becomes the init data of
                        // DocumentsPageModel, whose Init takes its Description as the title and
                        // its ID for every query.
                        await CoreMethods.PushPageModel<DocumentsPageModel>(s).ContinueWith(ErrorHandling.ContinuationAction);
                    }
                });
            }
        }

        public override void Init(object initData)
        {
            base.Init(initData);
        }

        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            if (State == STATE.PasswortOK || SimpleStorage.CurrentUser.ArchivMitPasswort == false)
            {
                State = STATE.PasswortOK;
                LoadData();
            }
            else
            {
                State = STATE.NeedPasswort;
            }
        }

        public async void LoadData()
        {
            HUD.Display();

            // IApi is resolved from the FreshMvvm container on each call; for any status other
            // than Ok the server response is shown and ItemsSource keeps its previous contents.
            ApiResultDocumentTypes result = await FreshIOC.Container.Resolve<IApi>().GetDocumentTypes();
            if (result.StatusCode != ApiStatusCode.Ok)
            {
                HUD.DisplayServerResponse(result);
                return;
            }

            // The whole collection is replaced, so the ItemsSource setter raises one change for
            // the new list.
            ItemsSource = new ObservableCollection<DocumentTypeModel>(result.DocumentTypes);

            HUD.Dismiss();
        }
    }
}
