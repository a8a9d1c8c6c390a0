/*
 * Drives the app's sign-in flows end to end through the shared AppHost. Each test reaches the
 * login page or logs in via Session, then acts on page models inside Host.Do. Because page changes
 * and server calls finish asynchronously, it waits with Host.WaitFor or Host.WaitForPage before
 * asserting. Dialogs are answered with Host.Answer, and what was kept is read back from
 * SimpleStorage. Tests that change shared storage, such as the stored server or the offline flag,
 * put it back in finally blocks so it is left as found.
 */
using System.Linq;
using FreshMvvm;
using Xamarin.Forms;
using Xunit;
using ZenreRex.Core;
using ZenreRex.Core.Models.Authentication;
using ZenreRex.Core.NavigationContainer;
using ZenreRex.Core.PageModels.Authentication;
using ZenreRex.Core.PageModels.Calendar;
using ZenreRex.Core.PageModels.Info;
using ZenreRex.Core.PageModels.Settings;
using ZenreRex.Core.PageModels.Start;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;

namespace ZenreRex.Tests
{
    /// <summary>Server setup, login, passwords, start, settings and logout against the server stand-in.</summary>
    public class AuthenticationTests
    {
        /// <summary>
        /// Every test uses the one static AppHost instance, so app state and storage persist
        /// between tests unless a test restores them.
        /// </summary>
        static AppHost Host => AppHost.Instance;

        [Fact]
        public void CheckingTheServerNegotiatesTheVersionAndOpensLogin()
        {
            // Reaching the login page means the server check has passed, so the negotiated API
            // version and client type can be read right away.
            Session.LoginPage();
            Assert.Equal(SUPPORTED_API.V3, SimpleStorage.CurrentApi);
            Assert.IsType<ApiV3>(Host.Api);
            // The manufacturer value arrives later than the page change, so it is polled rather
            // than read once.
            Assert.True(Host.WaitFor(() => SimpleStorage.AppManufacturer == "Muster GmbH"));
        }

        [Fact]
        public void ScannedQrCodeFillsUserAndServer()
        {
            var server = Session.ServerPage();
            // Scanning pushes the scanner page. The test then feeds that page a code of the form
            // user@url directly, with the port taken from Host.Port.
            Host.Do(() => server.DoScanQRCode.Execute(null));
            var scanner = Host.WaitForPage<object>("ZXingScannerPage");
            Host.Do(() => ((ZXing.Net.Mobile.Forms.ZXingScannerPage)Host.Page).Scan($"mueller@http://127.0.0.1:{Host.Port}/zeit/api"));
            Host.WaitForPage<ServerPageModel>("ServerPage");
            Assert.Equal("mueller", server.User);
            Assert.Equal("127.0.0.1", server.Server);
            Assert.Equal(0, server.Schema);
            Assert.Equal(Host.Port.ToString(), server.Port);
            // Checking the server from the filled page opens login with the scanned user carried
            // over.
            Host.Do(() => server.DoCheckServer.Execute(null));
            Assert.Equal("mueller", Host.WaitForPage<LoginPageModel>("LoginPage").User);

            // A second scan uses text without the user@url form and must be rejected with the
            // invalid-barcode message.
            Host.Do(() => Session.ServerPage().DoScanQRCode.Execute(null));
            Host.WaitForPage<object>("ZXingScannerPage");
            Host.Do(() => ((ZXing.Net.Mobile.Forms.ZXingScannerPage)Host.Page).Scan("ohne-server"));
            Assert.True(Host.WaitFor(() => Host.LastMessage == AppResources.ERROR_BARCODE_INVALID));
        }

        [Fact]
        public void WrongPasswordShowsTheServersMessage()
        {
            var login = Session.LoginPage();
            // All three steps run in one Host.Do so the credentials are set before the login
            // command reads them.
            Host.Do(() => { login.User = "mueller"; login.Pass = "falsch"; login.DoLogin.Execute(null); });
            // The expected text is the server's own reply, compared verbatim, not an app resource.
            Assert.True(Host.WaitFor(() => Host.LastMessage == "Benutzer oder Passwort ist falsch."));
            // Staying on the login page with IsLoggedIn false shows that a failed login leaves no
            // session behind.
            Assert.Equal("LoginPage", Host.Page.GetType().Name);
            Assert.False(SimpleStorage.IsLoggedIn);
        }

        [Fact]
        public void LoginLoadsRightsAndOpensTheMainMenu()
        {
            Session.LoginAs("mueller", "geheim");
            // Rights are loaded from the server at login, and the booking right must carry its
            // Create flag.
            Assert.Contains(SimpleStorage.Access, a => a.Key == "FA_BOOKING" && a.Flag.Create);
            Assert.Equal("VT", SimpleStorage.CurrentUser.DepartmentKey);
            var menu = (MainNavigationContainer)Application.Current.MainPage;
            Assert.Contains(AppResources.TASKS, menu.PageNames);
            // The user's ToString must not expose the password used to log in.
            Assert.DoesNotContain("geheim", SimpleStorage.CurrentUser.ToString());
            // After login the current page model is the welcome page, whose image loads
            // asynchronously and is polled until set.
            var welcome = (WelcomePageModel)Host.Model;
            Assert.True(Host.WaitFor(() => welcome.Image != null));
            // Opens the image source's stream anew on each call, copies it into memory and returns
            // the byte count.
            long Logo()
            {
                var bytes = new System.IO.MemoryStream();
                ((StreamImageSource)welcome.Image).Stream(System.Threading.CancellationToken.None).Result.CopyTo(bytes);
                return bytes.Length;
            }
            Assert.True(Logo() > 0);
            // A second read must also yield bytes, so the image source cannot hand out a stream
            // that works only once.
            Assert.True(Logo() > 0, "the logo loads again");
            // The greeting is searched among the page content's Frame children whose content is a
            // Label.
            Assert.Contains(((Xamarin.Forms.ContentPage)Host.Page).Content.LogicalChildren.OfType<Frame>().Select(f => f.Content).OfType<Label>(), l => l.Text == "Hallo Anna Müller");
        }

        [Fact]
        public void ForcedNewPasswordIsSetAndUsed()
        {
            var login = Session.LoginPage();
            // The server forces this account's password to be changed, so login stops at the
            // password-change page with MustChange set.
            Host.Do(() => { login.User = "schmidt"; login.Pass = "start"; login.DoLogin.Execute(null); });
            var change = Host.WaitForPage<PasswordChangePageModel>("PasswordChangePage");
            Assert.True(change.MustChange);
            // A mismatched repeat is refused with a dialog, answered with OK. The same page model
            // is then retried with a matching repeat.
            Host.Do(() => { change.OldPass = "start"; change.NewPass = "neu1"; change.RepeatPass = "anders"; change.DoLogin.Execute(null); });
            Host.Answer(AppResources.OK);
            Host.Do(() => { change.RepeatPass = "neu1"; change.DoLogin.Execute(null); });
            // After the change, the login page shows the new password already filled in, so the
            // earlier login model can log in again without typing it.
            Assert.Equal("neu1", Host.WaitForPage<LoginPageModel>("LoginPage").Pass);
            Host.Do(() => login.DoLogin.Execute(null));
            Assert.True(Host.WaitFor(() => Application.Current.MainPage is MainNavigationContainer));
            // The employee ID confirms that the account that changed its password is the one now
            // logged in.
            Assert.Equal(2, SimpleStorage.CurrentUser.EmployeeID);
        }

        [Fact]
        public void ExpiredPasswordIsChangedBeforeLogin()
        {
            var login = Session.LoginPage();
            // An expired password also leads to the change page, but with MustChange false and
            // inside the authentication container.
            Host.Do(() => { login.User = "weber"; login.Pass = "alt"; login.DoLogin.Execute(null); });
            var change = Host.WaitForPage<PasswordChangePageModel>("PasswordChangePage");
            Assert.False(change.MustChange);
            Assert.Equal("AuthenticationContainer", change.CurrentNavigationServiceName);
            Host.Do(() => { change.OldPass = "alt"; change.NewPass = "neu2"; change.RepeatPass = "neu2"; change.DoLogin.Execute(null); });
            Host.WaitForPage<LoginPageModel>("LoginPage");
            // Logging in with the new password shows that the server accepted the change.
            Host.Do(() => { login.Pass = "neu2"; login.DoLogin.Execute(null); });
            Assert.True(Host.WaitFor(() => Application.Current.MainPage is MainNavigationContainer));
        }

        [Fact]
        public void PasswordIsChangedFromSettings()
        {
            Session.LoginAs("mueller", "geheim");
            var settings = Session.Open<SettingsPageModel>(AppPage.Settings, "SettingsPage");
            // Changes the password and then changes it back, so the stored password ends where it
            // began for later tests.
            foreach (var (from, to) in new[] { ("geheim", "geheim2"), ("geheim2", "geheim") })
            {
                Host.Do(() => settings.ChangePassword.Execute(null));
                var change = Host.WaitForPage<PasswordChangePageModel>("PasswordChangePage");
                // Opened from settings, the change page runs in the main container, and saving
                // returns to settings.
                Assert.Equal("MainContainer", change.CurrentNavigationServiceName);
                Host.Do(() => { change.OldPass = from; change.NewPass = to; change.RepeatPass = to; change.DoLogin.Execute(null); });
                Host.WaitForPage<SettingsPageModel>("SettingsPage");
                // The stored ApiPass follows each change, so later server calls use the new
                // password.
                Assert.Equal(to, SimpleStorage.CurrentUser.ApiPass);
            }
        }

        [Fact]
        public void StartResumesTheStoredSession()
        {
            Session.LoginAs("mueller", "geheim");
            Assert.Equal(AppPage.Welcome, SimpleStorage.CurrentPage);
            // Constructing App runs the start-up path, which must resume the stored session on the
            // stored Welcome page without a new login.
            Host.Do(() => new App());
            Assert.True(Host.WaitFor(() => Application.Current.MainPage is MainNavigationContainer && Host.Page?.GetType().Name == "WelcomePage"));
            Assert.True(SimpleStorage.IsLoggedIn);
        }

        [Fact]
        public void UnreachableServerAtStartOffersOfflineMode()
        {
            Session.LoginAs("mueller", "geheim");
            var server = SimpleStorage.CurrentServer;
            // Rebuilds the stored server with "1" in place of one of its parts, so the start-up
            // check cannot reach it.
            SimpleStorage.CurrentServer = new ServerModel(server.Url, server.EntryPoint, "1", server.Secure, server.ApiVersion);
            try
            {
                Host.Do(() => new App());
                // Start-up offers offline mode in a dialog. Choosing it opens the menu without the
                // tasks page and sets the offline flag.
                Host.Answer(AppResources.OFFLINE_MODE);
                Assert.True(Host.WaitFor(() => Application.Current.MainPage is MainNavigationContainer));
                Assert.True(SimpleStorage.OfflineModus);
                Assert.DoesNotContain(AppResources.TASKS, ((MainNavigationContainer)Application.Current.MainPage).PageNames);
            }
            finally
            {
                SimpleStorage.CurrentServer = server;
                SimpleStorage.OfflineModus = false;
                // Both storage and the API client are reset, because the client is given its
                // server separately through SetServer.
                Host.Api.SetServer(server);
            }
        }

        [Fact]
        public void DataPrivacyShowsTheServersDocument()
        {
            var login = Session.LoginPage();
            // The privacy page loads a PDF from the server. The test waits for the stream, then
            // finds the one PDF viewer in the page's FormLayout and checks its text.
            Host.Do(() => login.DoDatenschutz.Execute(null));
            var privacy = Host.WaitForPage<DatenschutzPageModel>("DatenschutzPage");
            Assert.True(Host.WaitFor(() => privacy.PdfDocumentStream != null));
            var viewer = ((ZenreRex.Core.Pages.Base.BasePage)Host.Page).FormLayout.Children.OfType<Syncfusion.SfPdfViewer.XForms.SfPdfViewer>().Single();
            Assert.Contains("Datenschutzerklaerung", viewer.Text);
        }

        [Fact]
        public void OfflineSwitchRebuildsTheMenu()
        {
            Session.LoginAs("mueller", "geheim");
            var settings = Session.Open<SettingsPageModel>(AppPage.Settings, "SettingsPage");
            var menu = (MainNavigationContainer)Application.Current.MainPage;
            // Setting Offline rebuilds the same menu container in place, so the one menu reference
            // reflects both switches.
            Host.Do(() => settings.Offline = true);
            Assert.DoesNotContain(AppResources.TASKS, menu.PageNames);
            Host.Do(() => settings.Offline = false);
            Assert.Contains(AppResources.TASKS, menu.PageNames);
        }

        [Fact]
        public void DownloadedDataAnswersOfflineUntilCleared()
        {
            Session.LoginAs("mueller", "geheim");
            Session.Open<SettingsPageModel>(AppPage.Settings, "SettingsPage");
            // Selects three kinds of data to download and confirms. The synchronized message marks
            // the end of the download.
            Host.Do(() => ((SettingsPageModel)Host.Model).ManageData.Execute(null));
            var manage = Host.WaitForPage<SettingsManageDataPageModel>("SettingsManageDataPage");
            Host.Do(() => { manage.EmployeeList = true; manage.Balances = true; manage.Calendar = true; manage.LoadOffline.Execute(null); });
            Host.Answer(AppResources.YES);
            Assert.True(Host.WaitFor(() => Host.LastMessage == AppResources.MESSAGE_SYNCHRONIZED));
            // The offline flag is set directly in storage, after which the API answers from
            // downloaded data.
            SimpleStorage.OfflineModus = true;
            try
            {
                // API calls run through Host.Phone.Run. The downloaded unit's status list gives Ok
                // with four entries, while a unit not downloaded answers Offline.
                var cached = Host.Phone.Run(() => ((IApiV1)Host.Api).GetStatusList("AK", 0, false));
                Assert.Equal(ApiStatusCode.Ok, cached.StatusCode);
                Assert.Equal(4, cached.StatusList.Count());
                Assert.Equal(ApiStatusCode.Offline, Host.Phone.Run(() => ((IApiV1)Host.Api).GetStatusList("EK", 0, false)).StatusCode);
                // Both calendar views must load from the cache. The list needs DaysBefore +
                // DaysAfter + 1 rows, for example 15 rows with 7 and 7.
                SimpleStorage.CalenderType = CalendarType.Default;
                var month = Session.Open<CalendarPageModel>(AppPage.Calendar, "CalendarPage");
                Assert.True(Host.WaitFor(() => month.IsLoaded && month.Feiertage != null));
                SimpleStorage.CalenderType = CalendarType.List;
                var list = Session.Open<CalendarListPageModel>(AppPage.Calendar, "CalendarListPage");
                Assert.True(Host.WaitFor(() => list.ItemsSource?.Count == SimpleStorage.CalendarListDaysBefore + SimpleStorage.CalendarListDaysAfter + 1));
                // Clearing the cache is confirmed. Afterwards even the downloaded unit answers
                // Offline, polled with a longer wait.
                Host.Do(() => manage.ClearCache.Execute(null));
                Host.Answer(AppResources.YES);
                Assert.True(Host.WaitFor(() => Host.Phone.Run(() => ((IApiV1)Host.Api).GetStatusList("AK", 0, false)).StatusCode == ApiStatusCode.Offline, 5000));
            }
            finally
            {
                SimpleStorage.OfflineModus = false;
            }
        }

        [Fact]
        public void LogoutLeadsBackToLogin()
        {
            Session.LoginAs("mueller", "geheim");
            // Sets a unit filter and an offline setting before logout, to check what each is after
            // it.
            SimpleStorage.LastUnitFilter = new NormeLin.ApiModel.Units.OrgUnitModel { Key = "EK", Name = "EK" };
            SimpleStorage.OfflineSettings = new ZenreRex.Core.Models.Settings.OfflineSettings { EmployeeList = true };
            var settings = Session.Open<SettingsPageModel>(AppPage.Settings, "SettingsPage");
            Host.Do(() => settings.Logout.Execute(null));
            Host.Answer(AppResources.YES);
            Host.WaitForPage<LoginPageModel>("LoginPage");
            // Logout clears the login state and resets the offline settings.
            Assert.False(SimpleStorage.IsLoggedIn);
            Assert.False(SimpleStorage.OfflineSettings.EmployeeList);
            // Another user logging in gets that user's own unit filter, not the one left behind by
            // the previous user.
            Session.LoginAs("fischer", "chef");
            Assert.Equal("IT", SimpleStorage.LastUnitFilter.Key);
        }

        [Fact]
        public void ChangingTheServerOpensTheServerPage()
        {
            Session.LoginAs("mueller", "geheim");
            var settings = Session.Open<SettingsPageModel>(AppPage.Settings, "SettingsPage");
            // Editing the server asks for confirmation, logs out and opens the server page filled
            // with the current port.
            Host.Do(() => settings.EditServer.Execute(null));
            Host.Answer(AppResources.YES);
            var server = Host.WaitForPage<ServerPageModel>("ServerPage");
            Assert.Equal(Host.Port.ToString(), server.Port);
            Assert.False(SimpleStorage.IsLoggedIn);
        }
    }
}
