using FreshMvvm;
using Plugin.Connectivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Windows.Input;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Models.Authentication;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using Xamarin.Forms;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace ZenreRex.Core.PageModels.Authentication
{
    class ServerPageModel : AuthenticationBasePageModel
    {
        //// PROPS

        int? _schema;
        public int Schema
        {
            get
            {
                if (_schema != null)
                {
                    return (int)_schema;
                }
                // Schema 0 stands for http and 1 for https; an unset schema reads as 1.
                return 1;
            }
            set
            {
                // There is no equality check: every assignment, including those made by the Server
                // getter, also raises SecureVisible and Secure, since both depend on Schema.
                _schema = value;
                RaisePropertyChanged("SecureVisible");
                RaisePropertyChanged("Secure");
                RaisePropertyChanged("Schema");
            }
        }

        string _server;
		public string Server
		{
			get
			{
                // The source is the typed value, then the stored URL, then empty; the scheme is
                // cut off and Schema is set from it once: the host is kept without it, so a later
                // choice of Schema stands.
                string url;
				if (_server != null)
				{
					url = _server;
				}
				else if (!string.IsNullOrEmpty(SimpleStorage.CurrentServer.Url))
				{
					url = SimpleStorage.CurrentServer.Url;
				}
				else
				{
					url = "";
				}
                if (url.Length >= 7 && url.Substring(0, 7).ToLower() == "http://")
                {
                    Schema = 0;
                    return _server = url.Substring(7).Trim();
                }
                if (url.Length >= 8 && url.Substring(0, 8).ToLower() == "https://")
                {
                    Schema = 1;
                    return _server = url.Substring(8).Trim();
                }
                return url.Trim();
			}
			set
			{
				if (string.Equals(_server, value, StringComparison.Ordinal))
				{
					return;
				}
				_server = value;
				RaisePropertyChanged("Server");
			}
		}

        string _entryPoint;
		public string EntryPoint
		{
			get
			{
				if (_entryPoint != null)
				{
					return _entryPoint;
				}
                if (!string.IsNullOrEmpty(SimpleStorage.CurrentServer.EntryPoint))
				{
					// The stored entry point loses its last four characters, so a stored
					// "rest/api" shows as "rest"; CheckServer appends "/api" again.
					return SimpleStorage.CurrentServer.EntryPoint.Substring(0, SimpleStorage.CurrentServer.EntryPoint.Length - 4);
				}
				return "";
			}
			set
			{
				if (string.Equals(_entryPoint, value, StringComparison.Ordinal))
				{
					return;
				}
				_entryPoint = value;
				RaisePropertyChanged("EntryPoint");
			}
		}

		string _port;
		public string Port
		{
			get
			{
				if (_port != null)
				{
					return _port;
				}
				if (!string.IsNullOrEmpty(SimpleStorage.CurrentServer.Port))
				{
					return SimpleStorage.CurrentServer.Port;
				}
				return "";
			}
			set
			{
				if (string.Equals(_port, value, StringComparison.Ordinal))
				{
					return;
				}
				_port = value;
				RaisePropertyChanged("Port");
			}
		}

        string _user;
        public string User
        {
            get { return _user; }
            set
            {
                if (string.Equals(_user, value, StringComparison.Ordinal))
                {
                    return;
                }
                _user = value;
                RaisePropertyChanged("User");
            }
        }

        bool? _secure;
        public bool Secure
		{
			get
			{
                // Secure reads false whenever Schema is not 1, whatever was chosen or stored.
                // Under https, a chosen value wins over the stored Secure flag.
                if (!SecureVisible)
				{
					return false;
				}
                if (_secure != null)
				{
					return (bool)_secure;
				}
                return SimpleStorage.CurrentServer.Secure;
			}
			set
			{
				_secure = value;
				RaisePropertyChanged("Secure");
			}
		}

        public bool SecureVisible
        {
            get { return Schema == 1; }
        }

		//// COMMANDS

		public ICommand DoScanQRCode
		{
			get
			{
                return new Command(() =>
                    {
                        doScanQRCode();
                    });
			}
		}

		public ICommand DoCheckServer
		{
			get
			{
				return new Command(() =>
					{
						CheckServer();
					});
			}
		}

        /// <summary>
        /// Set from init data and cleared after its first use in ViewIsAppearing.
        /// </summary>
        bool _hasServer;
        bool HasServer
        {
            get { return _hasServer; }
            set 
			{
				if (_hasServer == value)
				{
					return;
				}
            	_hasServer = value;
				RaisePropertyChanged("HasServer");
			}
        }
	
		//// INIT

		public override void Init(object initData)
		{
			base.Init(initData);

            NavigationPage.SetHasNavigationBar(this.CurrentPage, false);
			Title = AppResources.SERVER_SETTINGS;
            // Only a boxed bool true means a server is already set up; null or any other value
            // shows the form.
            HasServer = initData != null && initData is bool && (bool)initData;

        }

		protected override void ViewIsAppearing(object sender, EventArgs e)
		{
			base.ViewIsAppearing(sender, e);

            // With a server set up, branding is requested and the login screen is pushed on the
            // first appearance. Clearing HasServer stops a second push when the page appears again
            // after returning from login.
            if (HasServer)
            {
                FreshIOC.Container.Resolve<IApiCheck>().GetBranding();
				CoreMethods.PushPageModel<LoginPageModel>(User, false, false).ContinueWith(ErrorHandling.ContinuationAction);
				HasServer = false;
			}
		}

		//// CHECK SERVER

		async void CheckServer()
		{
			if (CrossConnectivity.Current.IsConnected)
			{
				string url = "";
                switch (Schema)
                {
                    case 0:
                        url = "http://" + Server;
                        break;
                    case 1:
						url = "https://" + Server;
                        break;
                    default:
                        break;
                }

                // Whitespace and then slashes are trimmed at both ends, and "/api" is added if
                // missing. Examples: " /rest/ " becomes "rest/api", "rest/api" stays as it is, and
                // an empty entry point becomes "/api".
                string entryPoint = EntryPoint.Trim();
                entryPoint = entryPoint.Trim(new char[] { '/' });
                if (!entryPoint.EndsWith("/api", StringComparison.Ordinal))
                {
                    entryPoint = entryPoint + "/api";
                }
                // The new settings are handed to the checker before the security and server
                // checks, with the API type reset to SUPPORTED_API.Unkonwn.
                FreshIOC.Container.Resolve<IApiCheck>().SetServer(new ServerModel(url, entryPoint, Port, Secure, SUPPORTED_API.Unkonwn));

                try
	            {
                    // The checks run when the requested Secure equals the stored flag or Secure is
                    // off. Turning Secure on where the stored flag is off takes the else branch
                    // instead.
                    if (SimpleStorage.CurrentServer.Secure == Secure || !Secure)
					{
						HUD.Display();
                        if (!Secure)
                        {
                            // With Secure off, the stored flag is cleared before CheckSecurity
                            // runs.
                            SimpleStorage.CurrentServer.Secure = false;
                        }
						ApiResult securityResult = await FreshIOC.Container.Resolve<IApiCheck>().CheckSecurity(Secure);
                        HUD.DisplayServerResponse(securityResult);

                        if (securityResult.StatusCode == ApiStatusCode.Ok)
						{
							// The server check runs only after the security check returned Ok; a
							// non-Ok result from either call stops before branding and login.
							ApiResult result = await FreshIOC.Container.Resolve<IApiCheck>().CheckServer(false);
							HUD.DisplayServerResponse(result);

							if (result.StatusCode == ApiStatusCode.Ok)
							{
								FreshIOC.Container.Resolve<IApiCheck>().GetBranding();
								await CoreMethods.PushPageModel<LoginPageModel>(User, false, false).ContinueWith(ErrorHandling.ContinuationAction);
							}
						}
					}
					else 
					{
						// This branch runs no check. It sets the stored flag, resets the stored
						// API type, replaces CurrentServer with the new settings (Secure true),
						// and stays on this page.
						SimpleStorage.CurrentServer.Secure = true;
						SimpleStorage.CurrentApi = SUPPORTED_API.Unkonwn;
                        SimpleStorage.CurrentServer = new ServerModel(url, entryPoint, Port, Secure, SUPPORTED_API.Unkonwn);
					}
				}
				catch (Exception ex)
				{
					// Exceptions thrown inside the try end up here: the HUD is dismissed and the
					// exception message is shown in an alert.
					HUD.Dismiss();
					await CoreMethods.DisplayAlert(AppResources.ATTENTION, ex.Message, AppResources.OK);
				}
			}
			else
			{
                await CoreMethods.DisplayAlert(AppResources.ATTENTION, AppResources.ERROR_NO_DATA_CONNECTION, AppResources.OK);
			}
		}

		//// QR ABFRAGE

		async void doScanQRCode()
		{
			try
			{
				// The scanner opens only once camera permission is granted; otherwise nothing more
				// happens in this method.
				bool hasPermission = await Helper.CheckPermissions(Permission.Camera, AppResources.CAMERA);

				if (hasPermission)
				{
                    ZXingDefaultOverlay zxingOverlay = new ZXingDefaultOverlay { TopText = AppResources.SCAN_QR_CODE, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
					// OnScanResult can fire for several results. The local flag lets only the
					// first one be handled, and IsScanning is turned off right away.
					bool scanning = true;
					ZXingScannerPage scanPage = new ZXingScannerPage(null, zxingOverlay);
					scanPage.OnScanResult += result => 
					{
						if (scanning)
						{
							scanPage.IsScanning = false;
							scanning = false;
							// Page navigation and bound-property changes are posted to the main
							// thread rather than run inside the scan callback.
							Device.BeginInvokeOnMainThread(() =>
							{
                                Application.Current.MainPage.Navigation.PopAsync();
								if (result != null)
								{
									if (result.BarcodeFormat == ZXing.BarcodeFormat.QR_CODE)
									{
										string[] data = result.Text.Split('@');
										if (data.Length == 2)
										{
											User = data[0];

											try
											{
												var uri = new Uri(data[1]);
												Server = uri.Scheme + "://" + uri.Host;
                                                EntryPoint = uri.PathAndQuery == "/" ? string.Empty : uri.PathAndQuery;
                                                Port = uri.Port.ToString();
											}
											catch (Exception)
											{
												// An unparsable URL is reported with its raw text,
												// and User has already been set by this point.
												HUD.DisplayError("Ungültige QR-Daten: " + data[1], 3000);
											}
										}
                                        else if (data.Length == 3)
                                        {
                                            User = data[0] + "@" + data[1];

                                            try
                                            {
                                                var uri = new Uri(data[2]);
                                                Server = uri.Scheme + "://" + uri.Host;
                                                EntryPoint = uri.PathAndQuery == "/" ? string.Empty : uri.PathAndQuery;
                                                Port = uri.Port.ToString();
                                            }
                                            catch (Exception)
                                            {
                                                HUD.DisplayError("Ungültige QR-Daten: " + data[2], 3000);
                                            }
                                        }
										else
										{
											HUD.DisplayError(AppResources.ERROR_BARCODE_INVALID, 3000);
										}
									}
									else
									{
										HUD.DisplayError(AppResources.ERROR_BARCODE_WRONG_FORMAT, 3000);
									}
								}
							});
						}
					};

                    await Application.Current.MainPage.Navigation.PushAsync(scanPage);
				}
			}
			catch (Exception ex)
			{
				// Failures in the permission check or in pushing the scanner page end up in this
				// toast, with the full exception text.
				HUD.ShowToast("StatusCode: " + ex?.ToString(), 3000);
			}
		}
    }
}
