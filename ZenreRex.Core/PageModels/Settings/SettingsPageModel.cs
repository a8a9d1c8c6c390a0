/*
 * Backs the settings page: offline mode, the image options and the calendar list's day range are
 * read from and written straight to SimpleStorage, so changes persist without a separate save
 * step. Each setter raises change notifications for the properties derived from the value it
 * writes. The page counts as online only when offline mode is off and the device is connected.
 * Commands open the offline-data and password pages, or log out or reset the server by building a
 * new authentication navigation container and switching the root navigation to it.
 */
using FreshMvvm;
using Plugin.Connectivity;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.NavigationContainer;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using ZenreRex.Core.PageModels.Authentication;
using Xamarin.Forms;

namespace ZenreRex.Core.PageModels.Settings {
    internal class SettingsPageModel : MasterDetailBasePageModel {
        private string _serverDateTime;
        
        //*********************************************************************
        // Properties
        public STATE State {
            get {
                // Offline mode wins over connectivity: a connected device with OfflineModus set
                // still reports Offline.
                if (!SimpleStorage.OfflineModus && CrossConnectivity.Current.IsConnected)
                    return STATE.Online;
                return STATE.Offline;
            }
        }

        public bool StateOnline => State == STATE.Online;

        public bool Offline {
            get => SimpleStorage.OfflineModus;

            set {
                // An unchanged value returns early, so the menu is not rebuilt needlessly.
                if (Offline == value)
                    return;

                SimpleStorage.OfflineModus = value;

                Messaging.RebuildMenu();

                // State, StateOnline and WlanVisible all read the stored offline flag, so they are
                // raised along with Offline.
                RaisePropertyChanged("State");
                RaisePropertyChanged("StateOnline");
                RaisePropertyChanged("WlanVisible");
                RaisePropertyChanged("Offline");
            }
        }

        /// <summary>
        /// The getter combines the online state with the stored Wi-Fi-only flag, but the setter
        /// writes only the stored flag, also while the page is offline. After a set, the getter
        /// can still return false while the page is offline.
        /// </summary>
        public bool WlanVisible {
            get => StateOnline && SimpleStorage.ImagesWiFiOnly;

            set {
                if (SimpleStorage.ImagesWiFiOnly == value)
                    return;

                SimpleStorage.ImagesWiFiOnly = value;
                RaisePropertyChanged("WlanVisible");
                RaisePropertyChanged("ImagesWifiOnly");
            }
        }

        public bool LoadImages {
            get => SimpleStorage.LoadImages;

            set {
                if (LoadImages == value)
                    return;
                
                SimpleStorage.LoadImages = value;

                // Turning images on also turns the Wi-Fi-only flag on, and turning them off turns
                // it off, through WlanVisible's setter, which raises ImagesWifiOnly as well.
                WlanVisible = value;

                // Raised again because WlanVisible's setter returns early without raising when the
                // Wi-Fi flag already had the new value.
                RaisePropertyChanged("WlanVisible");
                RaisePropertyChanged("LoadImages");
            }
        }

        public bool ImagesWifiOnly {
            get => SimpleStorage.ImagesWiFiOnly;

            set {
                // Writes the same stored flag as WlanVisible's setter, but raises only its own
                // name.
                if (ImagesWifiOnly == value)
                    return;

                SimpleStorage.ImagesWiFiOnly = value;

                RaisePropertyChanged("ImagesWifiOnly");
            }
        }

        //*********************************************************************
        // Calendar
        public string CalendarDaysBeforeText => " - " + AppResources.PAST + " " + SimpleStorage.CalendarListDaysBefore;

        public double CalendarDaysBefore {
            get => SimpleStorage.CalendarListDaysBefore;

            set {
                // The incoming double is compared with the stored int: 7.8 against a stored 7
                // differs, is truncated to 7 on store, and still raises both notifications.
                if (CalendarDaysBefore == value)
                    return;

                // These counts set the calendar list range that LoadOffline on the offline-data
                // page requests.
                SimpleStorage.CalendarListDaysBefore = (int)value;

                RaisePropertyChanged("CalendarDaysBeforeText");
                RaisePropertyChanged("CalendarDaysBefore");
            }
        }
        public string CalendarDaysAfterText => " - " + AppResources.FUTURE + " " + SimpleStorage.CalendarListDaysAfter;

        public double CalendarDaysAfter {
            get => SimpleStorage.CalendarListDaysAfter;
            
            set {
                if (CalendarDaysAfter == value)
                    return;

                SimpleStorage.CalendarListDaysAfter = (int)value;

                RaisePropertyChanged("CalendarDaysAfterText");
                RaisePropertyChanged("CalendarDaysAfter");
            }
        }

        //*********************************************************************
        // Commands
        public Command ManageData => new Command(async () => {
            // ContinueWith hands the finished navigation task to the error handler, and the await
            // then waits for that handler.
            await CoreMethods.PushPageModel<SettingsManageDataPageModel>(true).ContinueWith(ErrorHandling.ContinuationAction);
        });
        public Command ChangePassword => new Command(async () => {
            // The password page logs in again with this user and the new password.
            SimpleStorage.User = SimpleStorage.CurrentUser.ApiUser;
            await CoreMethods.PushPageModel<PasswordChangePageModel>(false).ContinueWith(ErrorHandling.ContinuationAction);
        });

        public Command Logout => new Command(async () => {
            var result = await Application.Current.MainPage.DisplayAlert(AppResources.LOGOUT, AppResources.REALLY_LOGOUT, AppResources.YES, AppResources.NO);
            if (result) {

                FreshIOC.Container.Resolve<IApi>().Logout();
                // The new container is not kept in a variable; SwitchOutRootNavigation finds it by
                // the name given here, so the two strings must match. Here ServerPageModel gets
                // true as init data, while EditServer passes none.
                new AuthenticationNavigationContainer(FreshPageModelResolver.ResolvePageModel<ServerPageModel>(true), "AuthenticationContainer");

                CoreMethods.SwitchOutRootNavigation("AuthenticationContainer");
            }
        });

        public Command EditServer => new Command(async () => {
            var result = await Application.Current.MainPage.DisplayAlert(AppResources.SERVER_SETTINGS, AppResources.MESSAGE_CHANGED_SERVER_SETTINGS, AppResources.YES, AppResources.NO);
            if (result) {

                // Follows the same sequence as Logout: the Api call first, then the new
                // authentication container, then the root switch.
                FreshIOC.Container.Resolve<IApi>().EditServer();
                new AuthenticationNavigationContainer(FreshPageModelResolver.ResolvePageModel<ServerPageModel>(), "AuthenticationContainer");

                CoreMethods.SwitchOutRootNavigation("AuthenticationContainer");
            }
        });

        public Command CrashTest => new Command(() => { });

        //*********************************************************************
        // Information 
        public string ServerDateTime {
            get => _serverDateTime;
            set {
                // string.Equals also accepts null on either side, so setting null over null raises
                // nothing.
                if (string.Equals(_serverDateTime, value))
                    return;
                _serverDateTime = value;
                RaisePropertyChanged("ServerDateTime");
            }
        }
        
        //*********************************************************************
        // Public Methodes
        public override void Init(object initData) {
            base.Init(initData);
        }
    }
}
