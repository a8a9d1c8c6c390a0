/*
 * Builds the side menu of top-level pages, based on the user's access rights, the connection and
 * the offline settings. It resolves a page model for whichever entry is shown. RebuildMenu records
 * each allowed page and title in _titles, then restores the last page shown. ChangePage builds
 * that page again through Resolve and makes it the Detail. Both menu taps and the two subscribed
 * messages lead into ChangePage, which ignores pages missing from _titles.
 */
using System;
using System.Collections.Generic;
using FreshMvvm;
using NormeLin.ApiModel.Access;
using NormeLin.Net.Security.Contract.Enums;
using Plugin.Connectivity;
using Xamarin.Forms;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.PageModels.Balances;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.PageModels.Calendar;
using ZenreRex.Core.PageModels.Documents;
using ZenreRex.Core.PageModels.Info;
using ZenreRex.Core.PageModels.Presence;
using ZenreRex.Core.PageModels.Projects;
using ZenreRex.Core.PageModels.Settings;
using ZenreRex.Core.PageModels.Start;
using ZenreRex.Core.PageModels.Workflow;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;

namespace ZenreRex.Core.NavigationContainer
{
    /// <summary>
    /// The "MainContainer": the menu of the top-level pages the user's rights and the offline
    /// state allow. It is rebuilt on MsgRebuildMenu and shows the page MsgChangePage names.
    /// </summary>
    public class MainNavigationContainer : FreshMasterDetailNavigationContainer
    {
        /// <summary>
        /// Maps each page in the current menu to its title. Menu taps resolve through it, and
        /// ChangePage checks membership in it.
        /// </summary>
        readonly Dictionary<AppPage, string> _titles = new Dictionary<AppPage, string>();

        public MainNavigationContainer(string name) : base(name)
        {
            // Only messages sent with these sender types and these names reach the handlers.
            MessagingCenter.Subscribe<MsgRebuildMenu>(this, nameof(MsgRebuildMenu), m => RebuildMenu());
            MessagingCenter.Subscribe<MsgChangePage>(this, nameof(MsgChangePage), m => ChangePage(m.page));
        }

        /// <summary>
        /// The enum member's name, taken from key.ToString(), serves as the access key.
        /// </summary>
        static bool Allowed(Enum key, AccessFlag flag) => SimpleStorage.Access.IsAllowed(new AccessModel(key.ToString(), flag));

        /// <summary>
        /// A mobile control counts as granted when either Execute or ListView is allowed on it.
        /// </summary>
        static bool Mobile(MAPControlsKey key) => Allowed(key, new AccessFlag { Execute = true }) || Allowed(key, new AccessFlag { ListView = true });

        void RebuildMenu()
        {
            // Both the pages and _titles are cleared, so nothing from the previous menu survives a
            // rebuild.
            ClearPages();
            _titles.Clear();
            // Online needs a connection and offline mode switched off. If either fails, only pages
            // whose offline setting is on are added.
            bool online = CrossConnectivity.Current.IsConnected && !SimpleStorage.OfflineModus;
            var offline = SimpleStorage.OfflineSettings;
            bool employees = Mobile(MAPControlsKey.MOBIL_STATUSDETAIL) && Allowed(FunctionAreaKey.BASM, new AccessFlag { ListView = true }) && (online || offline.EmployeeList);
            bool projects = Mobile(MAPControlsKey.MOBIL_PROJECTBOOKING) && Allowed(FunctionAreaKey.PRJR, new AccessFlag { Create = true });

            Add(AppPage.Welcome, AppResources.HOME);
            if (employees)
            {
                Add(AppPage.Presence, AppResources.EMPLOYEELIST);
                Add(AppPage.Favorites, AppResources.FAVORITES);
            }
            if (Mobile(MAPControlsKey.MOBIL_MONATSKALENDER) && Allowed(FunctionAreaKey.CALE, new AccessFlag { ListView = true }) && (online || offline.Calendar))
                Add(AppPage.Calendar, AppResources.CALENDAR);
            // && binds tighter than ||, so the HREZ list right alone is enough, even without the
            // SALD control. For example, with no MOBIL_SALDEN but HREZ allowed and online,
            // Balances is added.
            if ((Mobile(MAPControlsKey.MOBIL_SALDEN) && Allowed(FunctionAreaKey.SALD, new AccessFlag { ListView = true }) || Allowed(FunctionAreaKey.HREZ, new AccessFlag { ListView = true })) && (online || offline.Balances))
                Add(AppPage.Balances, AppResources.BALANCES);
            if (projects && (online || offline.Projects))
                Add(AppPage.ProjectBooking, AppResources.PROJECT_RECORDING);
            // Rebooking needs a connection; booking also appears offline when offline.Projects is
            // set.
            if (projects && online)
                Add(AppPage.ProjectRebooking, AppResources.PROJECT_REBOOKING);
            if (online)
            {
                Add(AppPage.Tasks, AppResources.TASKS);
                Add(AppPage.Documents, AppResources.DOCUMENTS);
            }
            // Welcome, Settings and Info are added in every case.
            Add(AppPage.Settings, AppResources.SETTINGS);
            Add(AppPage.Info, AppResources.INFO);

            Init(AppResources.HOME);
            // The stored page is restored only if it survived the rebuild. For example, Calendar
            // gone offline with offline.Calendar off falls back to Welcome.
            ChangePage(_titles.ContainsKey(SimpleStorage.CurrentPage) ? SimpleStorage.CurrentPage : AppPage.Welcome);
        }

        void Add(AppPage page, string title)
        {
            // The indexer replaces an existing title for the page instead of throwing, while
            // PageNames.Add always appends.
            _titles[page] = title;
            PageNames.Add(title);
        }

        protected override void OnMenuSelected(string title)
        {
            // Matching is by title text, so every page whose title equals the tapped one is
            // changed to in turn.
            foreach (var entry in _titles)
                if (entry.Value == title)
                    ChangePage(entry.Key);
        }

        /// <summary>Shows the page, built anew so that it loads its data again.</summary>
        void ChangePage(AppPage page)
        {
            // A page not in the current menu is ignored, so MsgChangePage for a page the user
            // can't see does nothing.
            if (!_titles.TryGetValue(page, out var title))
                return;
            var root = Resolve(page, title);
            ((BasePageModel)root.GetModel()).Title = title;
            // Detail is looked up by title, so Resolve must have registered the page under this
            // same title.
            Detail = Pages[title];
            // Saved so that the next RebuildMenu can reopen this page.
            SimpleStorage.CurrentPage = page;
            // Closes the menu pane after switching.
            IsPresented = false;
        }

        Page Resolve(AppPage page, string title)
        {
            switch (page)
            {
                case AppPage.Presence: return AddPage<PresencePageModel>(title);
                case AppPage.Favorites: return AddPage<FavoritePageModel>(title);
                case AppPage.Calendar:
                    // Any CalenderType other than List or Plan gives CalendarPageModel.
                    switch (SimpleStorage.CalenderType)
                    {
                        case CalendarType.List: return AddPage<CalendarListPageModel>(title);
                        case CalendarType.Plan: return AddPage<CalendarPlanPageModel>(title);
                        default: return AddPage<CalendarPageModel>(title);
                    }
                case AppPage.Balances: return AddPage<BalancesPageModel>(title);
                case AppPage.ProjectBooking: return AddPage<ProjectBookingPageModel>(title);
                case AppPage.ProjectRebooking: return AddPage<ProjectRebookingPageModel>(title);
                case AppPage.Tasks: return AddPage<TasksPageModel>(title);
                case AppPage.Documents: return AddPage<DocumentTypesPageModel>(title);
                case AppPage.Settings: return AddPage<SettingsPageModel>(title);
                case AppPage.Info: return AddPage<InfoPageModel>(title);
                // Welcome, and any page not listed above, falls to WelcomePageModel.
                default: return AddPage<WelcomePageModel>(title);
            }
        }
    }
}
