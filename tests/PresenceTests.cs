/*
 * Exercises the presence board and everything reached from it. This covers the board of one org
 * unit with filter, sort and name search, the favourites list, the business card with substitutes
 * and emergency contacts, and device actions for call, SMS, mail and contacts. It also covers the
 * colleague calendar and the offline cache. Board seeds SimpleStorage with a unit filter and an
 * ascending last-name sort before opening the page, since those stored settings decide which rows
 * appear and in what order. Device actions are observed through Console output and Host.Phone.
 */
using System;
using System.IO;
using System.Linq;
using NormeLin.ApiModel.Common;
using NormeLin.ApiModel.Units;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using Xamarin.Forms;
using Xunit;
using ZenreRex.Core;
using ZenreRex.Core.Models.Presence;
using ZenreRex.Core.PageModels.Calendar;
using ZenreRex.Core.PageModels.Presence;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;

namespace ZenreRex.Tests
{
    /// <summary>Presence board, favourites and the business card against the server stand-in.</summary>
    public class PresenceTests
    {
        static AppHost Host => AppHost.Instance;

        /// <summary>
        /// Opens the board for one org unit, VT by default. The filter and sort are written to
        /// SimpleStorage before Session.Open so the page starts with them, and the method returns
        /// once StatusList holds rows.
        /// </summary>
        static PresencePageModel Board(string unit = "VT")
        {
            Session.LoginAs("mueller", "geheim");
            SimpleStorage.LastUnitFilter = new OrgUnitModel { Key = unit, Name = unit };
            SimpleStorage.SortParameter = "Nachname";
            SimpleStorage.SortAscending = true;
            var board = Session.Open<PresencePageModel>(AppPage.Presence, "PresencePage");
            Assert.True(Host.WaitFor(() => board.StatusList?.Count > 0));
            return board;
        }

        /// <summary>
        /// Single throws if the last name is missing or appears twice, so each lookup also checks
        /// that the row is unique on the board.
        /// </summary>
        static PresenceModel Row(PresencePageModel board, string lastname) => board.StatusList.Single(p => p.Lastname == lastname);

        [Fact]
        public void BoardListsTheUnitsColleaguesWithStatus()
        {
            var board = Board();
            // The ascending last-name sort set by Board puts the VT unit's two rows in this order.
            Assert.Equal(new[] { "Müller", "Schmidt" }, board.StatusList.Select(p => p.Lastname));
            Assert.Equal("Abwesend", Row(board, "Schmidt").Status);
            Assert.Equal(Color.FromHex("#95A5A6"), Row(board, "Schmidt").StatusColor);
            // FilterLabelText joins the FILTER resource, a colon and the unit key.
            Assert.Equal(AppResources.FILTER + ": VT", board.FilterLabelText);

            // A reload keeps the name search of the view.
            Host.Do(() => board.SearchBarText = "schm");
            // The old list reference is kept so the wait below can tell that the refresh replaced
            // StatusList.
            var shown = board.StatusList;
            Host.Do(() => board.RefreshCommand.Execute(null));
            // The wait needs both a new list and IsRefreshingProperty back at false, so the result
            // is read only after the reload has finished.
            Assert.True(Host.WaitFor(() => board.StatusList != shown && !board.IsRefreshingProperty));
            // After the reload, "schm" still filters down to one row whose last name is
            // capitalised. The search is therefore reapplied to the fresh data, and it ignores
            // case.
            Assert.Equal(new[] { "Schmidt" }, board.StatusList.Select(p => p.Lastname));
            Host.Do(() => board.SearchBarText = "");
        }

        [Fact]
        public void FilterByOrgUnitShowsThatUnit()
        {
            var board = Board();
            Host.Do(() => board.FilterButton.Execute(null));
            // FilterButton loads the org units, and three are expected.
            Assert.True(Host.WaitFor(() => board.UnitList?.Count == 3));
            // The tapped unit is passed inside ItemTappedEventArgs, as the list view would pass
            // it. The board then shows only that unit's single colleague and stores the choice in
            // SimpleStorage.LastUnitFilter.
            Host.Do(() => board.TapUnitCommand.Execute(new ItemTappedEventArgs { ItemData = board.UnitList.Single(u => u.Key == "EK") }));
            Assert.True(Host.WaitFor(() => board.StatusList.Count == 1 && board.StatusList[0].Lastname == "Weber"));
            Assert.Equal("EK", SimpleStorage.LastUnitFilter.Key);
        }

        [Fact]
        public void SortingByFirstnameTurnsOnSecondChoice()
        {
            var board = Board("AK");
            Host.Do(() => board.SortButton.Execute(null));
            Host.Answer(AppResources.FIRSTNAME);
            // Choosing FIRSTNAME sorts ascending by first name and turns on
            // showFirstnameAndLastname.
            Assert.Equal(new[] { "Anna", "Bernd", "Clara", "Dieter" }, board.StatusList.Select(p => p.Firstname));
            Assert.True(board.showFirstnameAndLastname);
            // Choosing the same key a second time reverses the direction. The last first name then
            // comes first and SimpleStorage.SortAscending becomes false.
            Host.Do(() => board.SortButton.Execute(null));
            Host.Answer(AppResources.FIRSTNAME);
            Assert.Equal("Dieter", board.StatusList.First().Firstname);
            Assert.False(SimpleStorage.SortAscending);
        }

        [Fact]
        public void FavouritesListShowsOnlyFavouritesInTheChosenOrder()
        {
            Session.LoginAs("mueller", "geheim");
            SimpleStorage.SortParameter = "Nachname";
            SimpleStorage.SortAscending = true;
            var favorites = Session.Open<FavoritePageModel>(AppPage.Favorites, "FavoritePage");
            Assert.True(Host.WaitFor(() => favorites.StatusList?.Count > 0));
            // Every row in the favourites list must be a favourite.
            Assert.All(favorites.StatusList, p => Assert.True(p.Favorit));
            // shown reads the rendered screen and keeps the lines containing " - ". From each it
            // takes the text after that separator up to the first comma, which gives the displayed
            // last names in screen order.
            string shown() => string.Join(" ", Host.Screen.Render().Split('\n').Where(l => l.Contains(" - ")).Select(l => l.Split(" - ")[1].Split(',')[0]));
            // The ascending last-name sort from the stored settings gives this order.
            Assert.Equal("Fischer Schmidt", shown());
            Host.Do(() => favorites.SortButton.Execute(null));
            // The first-name entry is picked by its literal text, and sorting by first name swaps
            // the two rows.
            Host.Answer("Vorname");
            Assert.Equal("Schmidt Fischer", shown());
            // The same choice again sorts descending by first name, which for these two rows
            // restores the last-name order.
            Host.Do(() => favorites.SortButton.Execute(null));
            Host.Answer("Vorname");
            Assert.Equal("Fischer Schmidt", shown());
        }

        [Fact]
        public void SwipeSheetAddsAndRemovesAFavourite()
        {
            var board = Board("EK");
            var weber = Row(board, "Weber");
            // A left swipe opens an action sheet for the row. Choosing FAVORITE_ADD sets Favorit
            // on the very row object the test holds.
            Host.Do(() => board.SwipedLEmployeeCommand.Execute(weber));
            Host.Answer(AppResources.FAVORITE_ADD);
            Assert.True(Host.WaitFor(() => weber.Favorit));
            // The V1 status list fetched with an empty unit, 0 and true now contains employee 3,
            // showing the change reached the server.
            Assert.Contains(Host.Phone.Run(() => ((IApiV1)Host.Api).GetStatusList("", 0, true)).StatusList, s => s.MitarbeiterID == 3);
            Host.Do(() => board.SwipedLEmployeeCommand.Execute(weber));
            Host.Answer(AppResources.FAVORITE_REMOVE);
            Assert.True(Host.WaitFor(() => !weber.Favorit));
        }

        [Fact]
        public void BusinessCardShowsStatusSubstitutesAndHandsFavouriteBack()
        {
            var board = Board();
            var schmidt = Row(board, "Schmidt");
            Host.Do(() => board.TapEmployeeCommand.Execute(schmidt));
            var card = Host.WaitForPage<EmployeePageModel>("EmployeePage");
            // Waits until the card shows employee 2 and its single substitute.
            Assert.True(Host.WaitFor(() => card.EmployeePresence.ID == 2 && card.SubstitutesList?.Count == 1));
            Assert.Equal("Abwesend", card.EmployeePresence.Status);
            // A substitute's Name is the full name followed by the role in brackets.
            Assert.Equal("Anna Müller (Leitung)", card.SubstitutesList[0].Name);
            // The photo gets its own wait, separate from the presence and substitute data.
            Assert.True(Host.WaitFor(() => card.EmployeeImage != null));

            // ToggleFavorite flips the flag and returns to the board. The change shows on the same
            // row object the board holds, so two toggles restore the starting state.
            Host.Do(() => card.ToggleFavorite.Execute(null));
            Host.WaitForPage<PresencePageModel>("PresencePage");
            Assert.False(schmidt.Favorit);
            Host.Do(() => board.TapEmployeeCommand.Execute(schmidt));
            card = Host.WaitForPage<EmployeePageModel>("EmployeePage");
            Assert.True(Host.WaitFor(() => card.EmployeePresence.ID == 2));
            Host.Do(() => card.ToggleFavorite.Execute(null));
            Host.WaitForPage<PresencePageModel>("PresencePage");
            Assert.True(schmidt.Favorit);
        }

        [Fact]
        public void SubstituteOpensThatColleaguesCard()
        {
            var board = Board();
            Host.Do(() => board.TapEmployeeCommand.Execute(Row(board, "Schmidt")));
            var card = Host.WaitForPage<EmployeePageModel>("EmployeePage");
            Assert.True(Host.WaitFor(() => card.SubstitutesList?.Count == 1));
            // Tapping a substitute pushes a new card for that colleague. The wait requires a
            // different page model with ID 1, so it cannot match the card already shown.
            Host.Do(() => card.SubstitutesListItemTapped.Execute(new ItemTappedEventArgs { ItemData = card.SubstitutesList[0] }));
            Assert.True(Host.WaitFor(() => Host.Model is EmployeePageModel other && other != card && other.EmployeePresence.ID == 1));
        }

        [Fact]
        public void CallSmsAndMailGoToTheDevice()
        {
            var board = Board();
            Host.Do(() => board.TapEmployeeCommand.Execute(Row(board, "Schmidt")));
            var card = Host.WaitForPage<EmployeePageModel>("EmployeePage");
            Assert.True(Host.WaitFor(() => card.EmployeePresence.ID == 2));
            // Console.Out is swapped for a StringWriter so the lines written by the device actions
            // can be asserted. The finally block restores it even if an action throws, because
            // Console is shared by the whole process.
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                Host.Do(() => card.ContextMenuBusinessPhone.Execute(null));
                // The business-phone menu is answered with a call and the mobile menu with an SMS;
                // the mail command asks for no choice.
                Host.Answer(AppResources.CALL);
                Host.Do(() => card.ContextMenuBusinessMobile.Execute(null));
                Host.Answer(AppResources.SMS_SEND);
                Host.Do(() => card.SendBusinessEmail.Execute(null));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("dial 0711 100-2", output.ToString());
            Assert.Contains("sms to 0170 1000002", output.ToString());
            Assert.Contains("mail to bernd.schmidt@example.com", output.ToString());
        }

        [Fact]
        public void ColleagueIsAddedToTheDeviceContacts()
        {
            var board = Board("IT");
            Host.Do(() => board.SwipedLEmployeeCommand.Execute(Row(board, "Fischer")));
            Host.Answer(AppResources.CONTACT_ADD);
            // Adding a contact through the swipe sheet records an entry that begins with the full
            // name and business phone. It also writes the contact to contacts.txt in the phone's
            // data folder.
            Assert.True(Host.WaitFor(() => Host.Phone.Contacts.Any(c => c.StartsWith("Dieter Fischer; 0711 100-4"))));
            Assert.Contains("Dieter Fischer", File.ReadAllText(Path.Combine(Host.Phone.DataFolder, "contacts.txt")));
        }

        [Fact]
        public void EmergencyContactOpensItsPage()
        {
            var board = Board();
            Host.Do(() => board.TapEmployeeCommand.Execute(Row(board, "Müller")));
            var card = Host.WaitForPage<EmployeePageModel>("EmployeePage");
            // The colleague has one emergency contact. Tapping it opens a ContactPage titled with
            // salutation, first name and last name.
            Assert.True(Host.WaitFor(() => card.ContactsList?.Count == 1));
            Host.Do(() => card.ContactsListItemTapped.Execute(new ItemTappedEventArgs { ItemData = card.ContactsList[0] }));
            var contact = Host.WaitForPage<ContactPageModel>("ContactPage");
            Assert.Equal("Herr Karl Müller", contact.Title);
        }

        [Fact]
        public void RightSwipeOpensTheColleaguesCalendar()
        {
            var board = Board();
            // The calendar type is set before the swipe so that a right swipe opens the default
            // CalendarPage.
            SimpleStorage.CalenderType = CalendarType.Default;
            Host.Do(() => board.SwipedREmployeeCommand.Execute(Row(board, "Schmidt")));
            var calendar = Host.WaitForPage<CalendarPageModel>("CalendarPage");
            // The calendar belongs to the swiped colleague's ID, and its title is that colleague's
            // full name.
            Assert.Equal(2, calendar.EmployeeID);
            Assert.Equal("Bernd Schmidt", calendar.Title);
        }

        [Fact]
        public void OfflineBoardShowsTheCachedWholeList()
        {
            var board = Board();
            // With UseOfflineCache on, the AK status list is fetched once so that a cached copy
            // exists for the offline board below.
            Host.Do(() => Host.Api.UseOfflineCache = true);
            Host.Phone.Run(() => ((IApiV1)Host.Api).GetStatusList("AK", 0, false));
            Host.Api.UseOfflineCache = false;
            // The offline settings are saved here, and both they and OfflineModus are restored in
            // finally, so later tests run online with the original settings.
            var settings = SimpleStorage.OfflineSettings;
            SimpleStorage.OfflineSettings = new ZenreRex.Core.Models.Settings.OfflineSettings { EmployeeList = true };
            SimpleStorage.OfflineModus = true;
            try
            {
                board = Session.Open<PresencePageModel>(AppPage.Presence, "PresencePage");
                // Offline with EmployeeList on, the board shows the four cached rows, and the
                // filter label names the complete view instead of a unit.
                Assert.True(Host.WaitFor(() => board.StatusList?.Count == 4));
                Assert.Equal(AppResources.FILTER + ": " + AppResources.COMPLETE_VIEW, board.FilterLabelText);
            }
            finally
            {
                SimpleStorage.OfflineModus = false;
                SimpleStorage.OfflineSettings = settings;
            }
        }
    }
}
