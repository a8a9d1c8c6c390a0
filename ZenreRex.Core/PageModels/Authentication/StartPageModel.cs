using FreshMvvm;
using Plugin.Connectivity;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenreRex.Core.PageModels.Authentication
{
    /// <summary>
    /// Start page that runs once per instance: it checks the server, signs the stored user in,
    /// loads permissions and then either opens the main container or pushes the server page.
    /// </summary>
    class StartPageModel : AuthenticationBasePageModel
    {
        #region Variables

        private ImageSource _image;
        private string status;
        private bool inizialized;

        #endregion

        #region Properties

        public ImageSource Image
        {
            get
            {
                // The logo load starts on first read and is not awaited, so this first read
                // returns null and the image arrives later through the setter's change
                // notification.
                if (_image == null)
                    InitializeImage();
                return _image;
            }
            set
            {
                if (object.Equals(_image, value)) return;
                _image = value;
                RaisePropertyChanged();
            }
        }

        public string Status
        {
            get { return status; }
            set
            {
                if (String.Equals(status, value, StringComparison.Ordinal)) return;
                status = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// This is async void, so an exception from GetAppLogo is not observed by any caller. An
        /// empty or null logo falls back to the "placeholder" image.
        /// </summary>
        private async void InitializeImage()
        {
            var result = await FreshIOC.Container.Resolve<IApiCheck>().GetAppLogo(true);
            if (result != null && result.Length != 0)
            {
                // The lambda returns a new stream on every call, so a second read of the image
                // starts at the beginning.
                Image = ImageSource.FromStream(() => new MemoryStream(result));
            }
            else 
                Image = "placeholder";
        }

        private Boolean Inizialized
        {
            get { return inizialized; }
            set
            {
                if (inizialized == value) return;
                inizialized = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        #region Events

        public override void Init(object initData)
        {
            // base initialization
            base.Init(initData);

            NavigationPage.SetHasNavigationBar(CurrentPage, false);
        }

        protected async override void ViewIsAppearing(object sender, EventArgs e)
        {
            // base appearing
            base.ViewIsAppearing(sender, e);
            // ViewIsAppearing fires again when the page comes back to the front. The flag is set
            // as the server and login sequence starts, so it runs only once, also while it waits.
            if (!Inizialized)
            {
                Inizialized = true;
                await SetServerAndUser();
            }
        }
        
        public async Task SetServerAndUser ()
        {
            // Each pass repeats the whole check, login and access sequence. The loop ends only by
            // pushing a page or switching the root navigation. A timeout or missing access shows
            // the alert and tries again.
            while (true)
            {
                //if no server is set push the server page
                if (SimpleStorage.CurrentApi == SUPPORTED_API.Unkonwn)
                {
                    await CoreMethods.PushPageModel<ServerPageModel>(false).ContinueWith(ErrorHandling.ContinuationAction);
                    return;
                }

                FreshIOC.Container.Resolve<IApiCheck>().SetServer(SimpleStorage.CurrentServer);
                Status = AppResources.CHECK_SERVER;
                // The check runs against the local state when the device has no connection or
                // offline mode is already on.
                var responseCheck = await FreshIOC.Container.Resolve<IApiCheck>().CheckServer(!CrossConnectivity.Current.IsConnected || SimpleStorage.OfflineModus);
                //if the check returns timeout show a alert and try again
                if (responseCheck.StatusCode == ApiStatusCode.TimeOut)
                {
                    // The alert's accept button ("yes") retries online and its cancel button
                    // chooses offline mode, so the stored flag is the negated answer. The continue
                    // then repeats the check with that flag.
                    SimpleStorage.OfflineModus = !await CoreMethods.DisplayAlert(string.Empty, AppResources.MESSAGE_FAILED_TO_CONTECT, AppResources.YES, AppResources.OFFLINE_MODE);
                    continue;
                }

                //if no server is set push the server page
                if (SimpleStorage.CurrentApi == SUPPORTED_API.Unkonwn)
                {
                    await CoreMethods.PushPageModel<ServerPageModel>(false).ContinueWith(ErrorHandling.ContinuationAction);
                    return;
                }

                //if no user is logged in push the server page
                if (!SimpleStorage.IsLoggedIn)
                {
                    await CoreMethods.PushPageModel<ServerPageModel>(true, false, false).ContinueWith(ErrorHandling.ContinuationAction);
                    return;
                }

                //if user is logged in do login with new token data and get access
                Status = AppResources.LOGIN;
                // Login uses the IApiV1 interface, so the registered IApi has to implement it.
                // Otherwise the cast throws here.
                var responseLogin = await FreshIOC.Container.Resolve<IApi>().Login(SimpleStorage.CurrentUser, !CrossConnectivity.Current.IsConnected || SimpleStorage.OfflineModus);
                //if the login returns timeout show a alert and try again
                if (responseLogin.StatusCode == ApiStatusCode.TimeOut)
                {
                    SimpleStorage.OfflineModus = !await CoreMethods.DisplayAlert(string.Empty, AppResources.MESSAGE_FAILED_TO_CONTECT, AppResources.YES, AppResources.OFFLINE_MODE);
                    continue;
                }

                //if the login failed push the server page
                if (!SimpleStorage.IsLoggedIn)
                {
                    await CoreMethods.PushPageModel<ServerPageModel>(true, false, false).ContinueWith(ErrorHandling.ContinuationAction);
                    return;
                }

                Status = AppResources.PERMISSIONS;
                var accessResponse = await FreshIOC.Container.Resolve<IApi>().GetAccess(false, false);
                //and if user has a valid access, push the main container
                if (SimpleStorage.Access.Count > 0)
                {
                    //rebuild the main menu
                    Messaging.RebuildMenu();
                    CoreMethods.SwitchOutRootNavigation("MainContainer");
                    return;
                }

                //if the password has to be changed push the server page
                if (accessResponse.StatusCode == ApiStatusCode.SetNewPasswort || accessResponse.StatusCode == ApiStatusCode.ChangePassword)
                {
                    await CoreMethods.PushPageModel<ServerPageModel>(true, false, false).ContinueWith(ErrorHandling.ContinuationAction);
                    return;
                }

                // Any other result without access is treated like a failed connection: the user is
                // asked again, and the loop retries.
                SimpleStorage.OfflineModus = !await CoreMethods.DisplayAlert(string.Empty, AppResources.MESSAGE_FAILED_TO_CONTECT, AppResources.YES, AppResources.OFFLINE_MODE);
            }
        }

        #endregion
    }
}
