// Stand-in for FreshMvvm's core methods, which no package registry serves. The overloads take
// the meaning the project's calls give them: a lone value handed to PushPageModel is init data.
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FreshMvvm
{
    /// <summary>
    /// FreshMvvm's interface has more members than these, among them PopToRoot and a PushPageModel
    /// overload that takes a Type.
    /// </summary>
    public interface IPageModelCoreMethods
    {
        Task PushPageModel<T>(object data = null, bool modal = false, bool animate = true) where T : FreshBasePageModel;
        Task PopPageModel(bool modal = false, bool animate = true);
        Task PopPageModel(object data, bool modal = false, bool animate = true);
        void RemoveFromNavigation<T>(bool removeAll = false) where T : FreshBasePageModel;
        void SwitchOutRootNavigation(string navigationServiceName);
        Task DisplayAlert(string title, string message, string cancel);
        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);
        Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons);
    }

    public class PageModelCoreMethods : IPageModelCoreMethods
    {
        readonly Page _page;
        readonly FreshBasePageModel _pageModel;

        public PageModelCoreMethods(Page page, FreshBasePageModel pageModel)
        {
            _page = page;
            _pageModel = pageModel;
        }

        public async Task PushPageModel<T>(object data = null, bool modal = false, bool animate = true) where T : FreshBasePageModel
        {
            var page = FreshPageModelResolver.ResolvePageModel<T>(data);
            var pageModel = page.GetModel();
            pageModel.PreviousPageModel = _pageModel;
            // A page model that chose its container in Init keeps it; the others go where this one is.
            pageModel.CurrentNavigationServiceName ??= _pageModel.CurrentNavigationServiceName;
            var navigation = FreshIOC.Container.Resolve<IFreshNavigationService>(pageModel.CurrentNavigationServiceName);
            await navigation.PushPage(page, pageModel, modal, animate);
        }

        public Task PopPageModel(bool modal = false, bool animate = true) => PopPageModel(null, modal, animate);

        public async Task PopPageModel(object data, bool modal = false, bool animate = true)
        {
            var navigation = FreshIOC.Container.Resolve<IFreshNavigationService>(_pageModel.CurrentNavigationServiceName);
            await navigation.PopPage(modal, animate);
            if (data != null)
                _pageModel.PreviousPageModel?.ReverseInit(data);
        }

        public void RemoveFromNavigation<T>(bool removeAll = false) where T : FreshBasePageModel
        {
            foreach (var page in _page.Navigation.NavigationStack.Reverse().ToList())
            {
                if (page.GetModel() is T)
                {
                    _page.Navigation.RemovePage(page);
                    if (!removeAll)
                        break;
                }
            }
        }

        public void SwitchOutRootNavigation(string navigationServiceName)
        {
            var navigation = FreshIOC.Container.Resolve<IFreshNavigationService>(navigationServiceName);
            Application.Current.MainPage = (Page)navigation;
        }

        public Task DisplayAlert(string title, string message, string cancel) => _page.DisplayAlert(title, message, cancel);

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel) => _page.DisplayAlert(title, message, accept, cancel);

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
            => _page.DisplayActionSheet(title, cancel, destruction, buttons);
    }
}
