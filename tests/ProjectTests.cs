/*
 * Drives project booking and rebooking through the page models. The tests book a favourite
 * directly, and book another favourite that still needs a choice. They also end the running
 * booking and pick a booking down through ProjectList, CostCenterList, CostGenList and
 * ActivityList. The last test rebooks the worked time of a past day. Success is judged by
 * Host.LastMessage and by which page is on top after saving.
 */
using System;
using System.Linq;
using NormeLin.ApiModel.Recording;
using Xunit;
using ZenreRex.Core;
using ZenreRex.Core.PageModels.Projects;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using ZenreRex.Core.SQL.Models;

namespace ZenreRex.Tests
{
    /// <summary>Project bookings and rebooking against the server stand-in.</summary>
    public class ProjectTests
    {
        static AppHost Host => AppHost.Instance;

        /// <summary>
        /// Logs in and opens the booking page. Each ItemsSource entry holds the booking data as its
        /// Key and the favourite, with its Taste number, as its Value; two entries are expected.
        /// </summary>
        static ProjectBookingPageModel Favourites()
        {
            Session.LoginAs("mueller", "geheim");
            var page = Session.Open<ProjectBookingPageModel>(AppPage.ProjectBooking, "ProjectBookingPage");
            Assert.True(Host.WaitFor(() => page.ItemsSource?.Count == 2));
            return page;
        }

        [Fact]
        public void FavouriteWithoutOpenChoicesIsBookedAtOnce()
        {
            var page = Favourites();
            var first = page.ItemsSource.First(kv => kv.Value.Taste == 1);
            Assert.Equal("Kundenprojekt Nord", first.Key.Project);
            // A favourite with every choice fixed is booked at once. Only a message follows, and
            // the booking page stays on top.
            Host.Do(() => page.TappedCommand.Execute(first));
            Assert.True(Host.WaitFor(() => Host.LastMessage == "Projekt Kundenprojekt Nord gebucht."));
            Assert.Equal("ProjectBookingPage", Host.Page.GetType().Name);
        }

        [Fact]
        public void FavouriteWithOpenChoicesAsksForThem()
        {
            var page = Favourites();
            var second = page.ItemsSource.First(kv => kv.Value.Taste == 2);
            // An ActivityID of -1 leaves the activity open, and tapping this favourite opens the
            // add page instead of booking.
            Assert.Equal(-1, second.Key.ActivityID);
            Host.Do(() => page.TappedCommand.Execute(second));
            var add = Host.WaitForPage<ProjectBookingAddPageModel>("ProjectBookingAddPage");
            // The add page is prefilled with the favourite's cost centre, shows the memo field and
            // offers three activities.
            Assert.Equal("Schulung", add.SelectedCostCenter.Bezeichnung);
            Assert.True(add.IsMemo);
            Assert.Equal(3, add.ActivityList.Count);
            // Saving before an activity is chosen is refused with PLEASE_SELECT.
            Host.Do(() => add.DoSave.Execute(null));
            Assert.Equal(AppResources.PLEASE_SELECT, Host.LastMessage);
            Host.Pick(add.ActivityList[1].Bezeichnung);
            Host.Do(() => { add.Memo = "Vorbereitung"; add.DoSave.Execute(null); });
            Host.WaitForPage<ProjectBookingPageModel>("ProjectBookingPage");
            Assert.Equal("Projekt Interne Schulung gebucht.", Host.LastMessage);
        }

        [Fact]
        public void RunningProjectBookingIsEnded()
        {
            var page = Favourites();
            // DoEnd stops the running project booking, and the message confirms it.
            Host.Do(() => page.DoEnd.Execute(null));
            Assert.True(Host.WaitFor(() => Host.LastMessage == "Projektbuchung beendet."));
        }

        [Fact]
        public void FreeChoiceFollowsTheHierarchy()
        {
            var page = Favourites();
            // DoStart opens the add page with nothing chosen. KtrInHierarchie makes each list
            // depend on the choice above it.
            Host.Do(() => page.DoStart.Execute(null));
            var add = Host.WaitForPage<ProjectBookingAddPageModel>("ProjectBookingAddPage");
            Assert.True(add.KtrInHierarchie);
            Assert.True(Host.WaitFor(() => add.ProjectList?.Count == 2));
            Host.Pick("Kundenprojekt Nord");
            // Each pick narrows the next list. The project yields two cost centres, K11 yields the
            // single CostGen entry T101, and that entry yields two activities.
            Assert.True(Host.WaitFor(() => add.CostCenterList?.Count == 2));
            Host.Pick(add.CostCenterList.First(k => k.Kuerzel == "K11").Bezeichnung);
            Assert.True(Host.WaitFor(() => add.CostGenList?.Count == 1));
            Assert.Equal("T101", add.CostGenList[0].Kuerzel);
            Host.Pick(add.CostGenList[0].Bezeichnung);
            Assert.True(Host.WaitFor(() => add.ActivityList?.Count == 2));
            Host.Pick(add.ActivityList.First(a => a.Kuerzel == "A2").Bezeichnung);
            Assert.Equal("A2", add.SelectedActivity.Kuerzel);
            // Activity A2 asks for both quantities and no memo, so Menge1 and Menge2 are filled in
            // as text before saving.
            Assert.True(add.IsMenge1 && add.IsMenge2 && !add.IsMemo);
            Host.Do(() => { add.Menge1 = "2"; add.Menge2 = "3"; add.DoSave.Execute(null); });
            Host.WaitForPage<ProjectBookingPageModel>("ProjectBookingPage");
            Assert.Equal("Projekt Kundenprojekt Nord gebucht.", Host.LastMessage);
        }

        [Fact]
        public void WorkedTimeIsRebookedOntoProjects()
        {
            Session.LoginAs("mueller", "geheim");
            // Two records are posted for a day 17 days back, a K at hour 8 and a G at hour 12. The
            // page below totals them as 4h 0min.
            var day = DateTime.Today.AddDays(-17);
            foreach (var (kg, hour) in new[] { ("K", 8), ("G", 12) })
                Assert.Equal(ApiStatusCode.Ok, Host.Phone.Run(() => Host.Api.PostTimeRecord(new TimeRecordingModel { EmployeeID = 1, KG = kg, DateAndTime = new DateTimeOffset(day.AddHours(hour)), SyncID = Guid.NewGuid() })).StatusCode);
            var page = Session.Open<ProjectRebookingPageModel>(AppPage.ProjectRebooking, "ProjectRebookingPage");
            Host.Do(() => page.Date = day);
            // The failure message shows the total displayed, the date and the last three phone
            // messages, to help trace a mismatch.
            Assert.True(Host.WaitFor(() => page.GesMinText == "4h 0min"), $"{page.GesMinText} on {page.Date:d} ({string.Join(" | ", Host.Phone.Messages.TakeLast(3))})");
            // Nothing is rebooked yet, so the free time equals the total.
            Assert.Equal("4h 0min", page.FreeMinText);

            Host.Do(() => page.AddBooking.Execute(null));
            var add = Host.WaitForPage<ProjectRebookingAddPageModel>("ProjectRebookingAddPage");
            // Both the project list and the cost centre list must be loaded before picking.
            Assert.True(Host.WaitFor(() => add.ProjectList?.Count == 2 && add.CostCenterList != null));
            Host.Pick("Interne Schulung");
            Assert.True(Host.WaitFor(() => add.CostCenterList?.Any(k => k.Kuerzel == "K20") == true));
            Host.Pick("Schulung");
            Assert.True(Host.WaitFor(() => add.CostGenList?.Any(g => g.Kuerzel == "T200") == true));
            // Five hours exceeds the four free hours and is refused with FREE_TIME_EXCEED. Three
            // hours is then accepted, leaving 4h − 3h = 1h 0min free.
            Host.Do(() => { add.Time = new TimeSpan(5, 0, 0); add.SaveBooking.Execute(null); });
            Assert.Equal(AppResources.FREE_TIME_EXCEED, Host.LastMessage);
            Host.Do(() => { add.Time = new TimeSpan(3, 0, 0); add.SaveBooking.Execute(null); });
            Host.WaitForPage<ProjectRebookingPageModel>("ProjectRebookingPage");
            Assert.Single(page.ItemsSource);
            Assert.Equal("1h 0min", page.FreeMinText);
            // SaveBookingList sends the pending rebookings. The list empties and the synchronised
            // message follows.
            Host.Do(() => page.SaveBookingList.Execute(null));
            Assert.True(Host.WaitFor(() => page.ItemsSource.Count == 0 && Host.LastMessage == AppResources.MESSAGE_SYNCHRONIZED));
        }
    }
}
