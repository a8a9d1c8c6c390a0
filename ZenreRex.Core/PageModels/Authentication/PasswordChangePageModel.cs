/*
 * Lets the user set or change a password and then logs in again with the new one. Init data picks
 * the mode: true means a required change through SetNewPassword, and anything else an optional one
 * through ChangePassword. It also picks the navigation container. After the two entries are
 * checked, the change call runs, then a login with SimpleStorage.User and the new password. Only
 * when both return Ok does the page pop, handing the new password back in the required case.
 */
using FreshMvvm;
using Plugin.Connectivity;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Models.Authentication;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using Xamarin.Forms;

namespace ZenreRex.Core.PageModels.Authentication
{
    class PasswordChangePageModel : FreshBasePageModel
    {
        //// PROPS

        string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }
                _title = value;
                RaisePropertyChanged("Title");
            }
        }

        bool _mustChange;
        public bool MustChange
        {
            get { return _mustChange; }
            set
            {
                if (_mustChange == value)
                {
                    return;
                }
                _mustChange = value;
                RaisePropertyChanged("MustChange");
            }
        }

        string _oldPass;
        public string OldPass
        {
            get { return _oldPass; }
            set
            {
                if (string.Equals(_oldPass, value, StringComparison.Ordinal))
                {
                    return;
                }
                _oldPass = value;
                RaisePropertyChanged("OldPass");
            }
        }

        string _newPass;
        public string NewPass
        {
            get { return _newPass; }
            set
            {
                if (string.Equals(_newPass, value, StringComparison.Ordinal))
                {
                    return;
                }
                _newPass = value;
                RaisePropertyChanged("NewPass");
            }
        }

        string _repeatPass;
        public string RepeatPass
        {
            get { return _repeatPass; }
            set
            {
                if (string.Equals(_repeatPass, value, StringComparison.Ordinal))
                {
                    return;
                }
                _repeatPass = value;
                RaisePropertyChanged("RepeatPass");
            }
        }

        //// COMMANDS

        public ICommand DoLogin
        {
            get
            {
                return new Command(async () =>
                    {
                        await Login();
                    });
            }
        }

        //// INIT

        public override void Init(object initData)
        {
            base.Init(initData);
            Title = AppResources.PASSWORD_CHANGE;

            // Only a boxed bool true sets MustChange; null, false or any other object leaves it
            // false.
            MustChange = initData != null && initData is bool && (bool)initData;

            // Null or true keeps the page in "AuthenticationContainer", the two values
            // LoginPageModel passes. False or a non-bool value selects "MainContainer". Example:
            // null gives MustChange false but still the authentication container.
            if (initData == null || initData is bool && (bool)initData)
            {
                CurrentNavigationServiceName = "AuthenticationContainer";
            }
            else
            {
                CurrentNavigationServiceName = "MainContainer";
            }
        }

		//// LOGIN

		async Task Login()
		{
            if (CrossConnectivity.Current.IsConnected)
            {
                // An empty new password and a mismatching repeat are both rejected before any
                // network call; OldPass is passed on as it is.
                if (string.IsNullOrEmpty(NewPass))
                {
                    await CoreMethods.DisplayAlert(AppResources.ATTENTION, AppResources.MESSAGE_PASSWORD_EMPTY, AppResources.OK);
                    return;
                }

                // The comparison is ordinal and case-sensitive, and a null RepeatPass differs from
                // any non-empty NewPass.
                if (NewPass != RepeatPass)
                {
                    await CoreMethods.DisplayAlert(AppResources.ATTENTION, AppResources.MESSAGE_PASSWORD_NOTMATCHING, AppResources.OK);
                    return;
                }

				HUD.Display();

                ApiResult changePasswordResult = new ApiResult();
                // MustChange picks which API call runs; both take the old and the new password in
                // the same order.
                if (MustChange)
                {
					changePasswordResult = await FreshIOC.Container.Resolve<IApi>().SetNewPassword(OldPass, NewPass);
				}
                else
                {
					changePasswordResult = await FreshIOC.Container.Resolve<IApi>().ChangePassword(OldPass, NewPass);
				}
				HUD.DisplayServerResponse(changePasswordResult, true);

				if (changePasswordResult.StatusCode == ApiStatusCode.Ok)
				{
					// The login uses SimpleStorage.User, which LoginPageModel stores before
					// opening this page, not a field of this page model.
					ApiResult loginResult = await FreshIOC.Container.Resolve<IApi>().Login(new UserModel(SimpleStorage.User, NewPass, "", true, "", "", 0, false));
					HUD.DisplayServerResponse(loginResult);

					if (loginResult.StatusCode == ApiStatusCode.Ok)
					{
                        // In the required case the new password is handed back, and
                        // LoginPageModel.ReverseInit puts it into Pass; otherwise the page pops
                        // with no data.
                        if (MustChange)
                        {
                            await CoreMethods.PopPageModel(NewPass);
                        }
                        else 
						{
							await CoreMethods.PopPageModel();
						}
                    }
				}
			}
			else
			{
                await CoreMethods.DisplayAlert(AppResources.ATTENTION, AppResources.ERROR_NO_DATA_CONNECTION, AppResources.OK);
			}
		}
	}
}
