/*
 * Drives the sign-in screen. User name and password show the stored API credentials until the user
 * types over them. The login command runs a chain of server calls: login, then an access request,
 * then an employee lookup. The employee's department is copied into the stored current user before
 * the menu is rebuilt and the root navigation switches to "MainContainer". Two login status codes
 * open PasswordChangePageModel instead, and when that page pops back with the new password,
 * ReverseInit puts it into Pass.
 */
using FreshMvvm;
using Plugin.Connectivity;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Models.Authentication;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.PageModels.Info;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using ZenreRex.Core.Extensions;
using Xamarin.Forms;

namespace ZenreRex.Core.PageModels.Authentication
{
    public class LoginPageModel : AuthenticationBasePageModel
    {

        //// PROPS

        string _user;
        public string User
        {
            get
            {
                // A typed value, even an empty string, wins over the stored ApiUser. The stored
                // name shows only while _user is null, and "" comes back when neither exists.
                if (_user != null)
                {
                    return _user;
                }
                if (!string.IsNullOrEmpty(SimpleStorage.CurrentUser.ApiUser))
                {
                    return SimpleStorage.CurrentUser.ApiUser;
                }
                return "";
            }
            set
            {
				// The check is against the backing field, not the shown value: setting the stored
				// name while _user is null still assigns it and raises the change.
				if (string.Equals(_user, value, StringComparison.Ordinal))
				{
					return;
				}
                _user = value;
                RaisePropertyChanged("User");
			}
        }

        string _pass;
        public string Pass
        {
            get
            {
                if (_pass != null)
                {
                    return _pass;
                }
				if (!string.IsNullOrEmpty(SimpleStorage.CurrentUser.ApiPass))
				{
					return SimpleStorage.CurrentUser.ApiPass;
				}
				return "";
            }
            set
            {
				if (string.Equals(_pass, value, StringComparison.Ordinal))
				{
					return;
				}
                _pass = value;
                RaisePropertyChanged("Pass");
			}
        }

        //// COMMANDS

        public ICommand DoLogin
        {
            get
            {
                // A new Command is built on every read of this property, so nothing is kept
                // between taps.
                return new Command(async () =>
                    {
                        await Login();
                    });
            }
        }

        public ICommand DoDatenschutz
        {
            get
            {
                return new Command(() =>
                    {
                        CoreMethods.PushPageModel<DatenschutzPageModel>(true).ContinueWith(ErrorHandling.ContinuationAction);
                    });
            }
        }

        //// INITS

        public override void Init(object initData)
        {
            base.Init(initData);
            Title = AppResources.LOGIN;

			if (initData != null)
			{
                // Init data is cast straight to string. ServerPageModel passes its User here, and
                // a null User leaves the stored name in place.
                User = (string)initData;
			}
        }

        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);

            if (returnedData != null)
            {
                // PasswordChangePageModel pops back with the new password only after a required
                // change; that string then becomes the password for the next login.
                Pass = (string)returnedData;
            }
        }

        //// LOGIN

        async Task Login()
        {
			if (CrossConnectivity.Current.IsConnected)
			{
				HUD.Display();
				ApiResult loginResult = await FreshIOC.Container.Resolve<IApi>().Login(new UserModel(User, Pass, "", true, "", "", 0, false));
				HUD.DisplayServerResponse(loginResult);

				// The three calls run in sequence, each only after the one before returned Ok. A
				// non-Ok status at any step keeps this page, apart from the two password codes
				// handled below.
				if (loginResult.StatusCode == ApiStatusCode.Ok)
				{
					ApiResult accessResult = await FreshIOC.Container.Resolve<IApi>().GetAccess();
					HUD.DisplayServerResponse(accessResult);

					if (accessResult.StatusCode == ApiStatusCode.Ok)
					{
						// EmployeeID is read from the stored current user only after both the
						// login and the access call returned Ok.
						ApiResultEmployee employeeResult = await FreshIOC.Container.Resolve<IApi>().GetEmployee(SimpleStorage.CurrentUser.EmployeeID);
						HUD.DisplayServerResponse(employeeResult);

						if (employeeResult.StatusCode == ApiStatusCode.Ok)
						{
							// The stored user is read, changed and written back whole, so the
							// department key and name go through the SimpleStorage.CurrentUser
							// setter.
							UserModel model = SimpleStorage.CurrentUser;
							model.DepartmentKey = employeeResult.Employee.Department.Key;
							model.DepartmentName = employeeResult.Employee.Department.Name;
							SimpleStorage.CurrentUser = model;

							Messaging.RebuildMenu();
							CoreMethods.SwitchOutRootNavigation("MainContainer");
						}
					}
                }
                else if (loginResult.StatusCode == ApiStatusCode.SetNewPasswort)
                {
                    // The user name is stored because PasswordChangePageModel logs in again with
                    // SimpleStorage.User. Init data true opens that page with MustChange set,
                    // under the authentication container.
                    SimpleStorage.User = User;
                    await CoreMethods.PushPageModel<PasswordChangePageModel>(true, false, true).ContinueWith(ErrorHandling.ContinuationAction);
                }
                else if (loginResult.StatusCode == ApiStatusCode.ChangePassword)
                {
                    SimpleStorage.User = User;
                    // Null init data gives MustChange false, so that page calls ChangePassword,
                    // yet it still runs under "AuthenticationContainer".
                    await CoreMethods.PushPageModel<PasswordChangePageModel>(null, false, true).ContinueWith(ErrorHandling.ContinuationAction);
                }
            }
			else
			{
                await CoreMethods.DisplayAlert(AppResources.ATTENTION, AppResources.ERROR_NO_DATA_CONNECTION, AppResources.OK);
			}
        }
    }
}
