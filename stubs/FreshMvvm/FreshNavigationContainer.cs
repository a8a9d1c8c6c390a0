// Stand-in for FreshMvvm's navigation containers, which no package registry serves. A container
// registers itself under its name, so SwitchOutRootNavigation and the core methods find it.
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FreshMvvm
{
    public interface IFreshNavigationService
    {
        string NavigationServiceName { get; }
        Task PushPage(Page page, FreshBasePageModel model, bool modal = false, bool animate = true);
        Task PopPage(bool modal = false, bool animate = true);
    }

    public class FreshNavigationContainer : NavigationPage, IFreshNavigationService
    {
        public FreshNavigationContainer(Page page, string navigationPageName) : base(page)
        {
            NavigationServiceName = navigationPageName;
            var model = page.GetModel();
            if (model != null)
                model.CurrentNavigationServiceName = navigationPageName;
            FreshIOC.Container.Register<IFreshNavigationService>(this, navigationPageName);
        }

        public string NavigationServiceName { get; }

        public Task PushPage(Page page, FreshBasePageModel model, bool modal = false, bool animate = true)
        {
            // A modal page is pushed as it is. FreshMvvm first wraps a modal page in a navigation
            // page of its own, so here a modal page gets no navigation bar or stack.
            return modal ? Navigation.PushModalAsync(page, animate) : Navigation.PushAsync(page, animate);
        }

        public Task PopPage(bool modal = false, bool animate = true)
        {
            return modal ? Navigation.PopModalAsync(animate) : Navigation.PopAsync(animate);
        }
    }

    /// <summary>
    /// A menu (Master) of pages, each shown in its own navigation page as the Detail.
    /// </summary>
    public class FreshMasterDetailNavigationContainer : MasterDetailPage, IFreshNavigationService
    {
        readonly ListView _menu = new ListView();

        public FreshMasterDetailNavigationContainer(string navigationServiceName)
        {
            NavigationServiceName = navigationServiceName;
            _menu.ItemTapped += (s, e) => OnMenuSelected((string)e.Item);
            FreshIOC.Container.Register<IFreshNavigationService>(this, navigationServiceName);
        }

        public string NavigationServiceName { get; }
        public Dictionary<string, Page> Pages { get; } = new Dictionary<string, Page>();
        public List<string> PageNames { get; } = new List<string>();

        public void Init(string menuTitle)
        {
            _menu.ItemsSource = null;
            _menu.ItemsSource = PageNames;
            Master = new ContentPage { Title = menuTitle, Content = _menu };
            if (PageNames.Count > 0 && Pages.ContainsKey(PageNames[0]) && (Detail == null || !Pages.ContainsValue(Detail)))
                Detail = Pages[PageNames[0]];
        }

        /// <summary>Shows the page of the menu entry the user chose.</summary>
        protected virtual void OnMenuSelected(string title)
        {
            Detail = Pages[title];
            IsPresented = false;
        }

        public Page AddPage<T>(string title, object data = null) where T : FreshBasePageModel
        {
            var page = FreshPageModelResolver.ResolvePageModel<T>(data);
            page.GetModel().CurrentNavigationServiceName = NavigationServiceName;
            Pages[title] = new NavigationPage(page) { Title = title };
            if (!PageNames.Contains(title))
                PageNames.Add(title);
            return page;
        }

        public void ClearPages()
        {
            Pages.Clear();
            PageNames.Clear();
        }

        Page CurrentNavigation => Detail ?? this;

        public Task PushPage(Page page, FreshBasePageModel model, bool modal = false, bool animate = true)
        {
            // As above, modal pages are not wrapped in a navigation page here.
            return modal ? CurrentNavigation.Navigation.PushModalAsync(page, animate) : CurrentNavigation.Navigation.PushAsync(page, animate);
        }

        public Task PopPage(bool modal = false, bool animate = true)
        {
            return modal ? CurrentNavigation.Navigation.PopModalAsync(animate) : CurrentNavigation.Navigation.PopAsync(animate);
        }
    }
}
