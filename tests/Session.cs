using FreshMvvm;
using Xamarin.Forms;
using Xunit;
using ZenreRex.Core;
using ZenreRex.Core.NavigationContainer;
using ZenreRex.Core.PageModels.Authentication;
using ZenreRex.Core.SQL;

namespace ZenreRex.Tests
{
    /// <summary>Brings the shared app to a known state the way its own pages do.</summary>
    static class Session
    {
        static AppHost Host => AppHost.Instance;

        static Session() => _ = AppHost.Instance;

        /// <summary>The server page of a fresh authentication container, as Settings' "change server" opens it.</summary>
        public static ServerPageModel ServerPage()
        {
            Host.Do(() =>
            {
                SimpleStorage.OfflineModus = false;
                FreshIOC.Container.Resolve<IApiCheck>();
                if (SimpleStorage.CurrentApi != SUPPORTED_API.Unkonwn)
                    FreshIOC.Container.Resolve<IApi>().Logout();
                new AuthenticationNavigationContainer(FreshPageModelResolver.ResolvePageModel<ServerPageModel>(), "AuthenticationContainer");
                Application.Current.MainPage = FreshIOC.Container.Resolve<IFreshNavigationService>("AuthenticationContainer") as Page;
            });
            return Host.WaitForPage<ServerPageModel>("ServerPage");
        }

        /// <summary>Fills in the local server and checks it, which leads to the login page.</summary>
        public static LoginPageModel LoginPage()
        {
            var server = ServerPage();
            Host.Do(() =>
            {
                server.Schema = 0;
                server.Server = "127.0.0.1";
                server.EntryPoint = "";
                server.Port = Host.Port.ToString();
                server.DoCheckServer.Execute(null);
            });
            return Host.WaitForPage<LoginPageModel>("LoginPage");
        }

        /// <summary>Logs in through the login page; the main container opens.</summary>
        public static void LoginAs(string user, string password)
        {
            if (SimpleStorage.IsLoggedIn && !SimpleStorage.OfflineModus && SimpleStorage.CurrentUser.ApiUser == user && Application.Current.MainPage is MainNavigationContainer)
            {
                Host.Do(() => Messaging.RebuildMenu());
                Open<object>(AppPage.Welcome, "WelcomePage");
                return;
            }
            var login = LoginPage();
            Host.Do(() =>
            {
                login.User = user;
                login.Pass = password;
                login.DoLogin.Execute(null);
            });
            Assert.True(Host.WaitFor(() => Application.Current.MainPage is MainNavigationContainer), "main container not shown: " + Host.LastMessage);
            Host.WaitFor(() => Host.Page?.GetType().Name == "WelcomePage");
        }

        /// <summary>Opens a page of the main menu.</summary>
        public static T Open<T>(AppPage page, string pageName)
        {
            Host.Do(() => Messaging.ChangePage(page));
            return Host.WaitForPage<T>(pageName);
        }
    }
}
