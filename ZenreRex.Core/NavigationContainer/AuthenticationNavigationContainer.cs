using FreshMvvm;
using Xamarin.Forms;

namespace ZenreRex.Core.NavigationContainer
{
    /// <summary>
    /// The navigation of the start, server, login and password pages.
    /// </summary>
    public class AuthenticationNavigationContainer : FreshNavigationContainer
    {
        public AuthenticationNavigationContainer(Page rootPage, string name) : base(rootPage, name)
        {
        }
    }
}
