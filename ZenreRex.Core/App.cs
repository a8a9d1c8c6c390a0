/*
 * Starts the app: it registers ApiCheck for IApiCheck, creates the main navigation container, and
 * then shows the authentication container opened on the start page.
 */
using FreshMvvm;
using Xamarin.Forms;
using ZenreRex.Core.NavigationContainer;
using ZenreRex.Core.PageModels.Authentication;

namespace ZenreRex.Core
{
    public class App : Application
    {
        /// <summary>The screen size the platform reports.</summary>
        public static int ScreenWidth;
        public static int ScreenHeight;

        public App()
        {
            // Registered before any page model is resolved below.
            FreshIOC.Container.Register<IApiCheck, ApiCheck>();
            new MainNavigationContainer("MainContainer");
            MainPage = new AuthenticationNavigationContainer(FreshPageModelResolver.ResolvePageModel<StartPageModel>(), "AuthenticationContainer");
        }
    }
}
