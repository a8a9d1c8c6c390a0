/*
 * Exercises clock bookings through the booking page model. Each test logs in, opens the booking
 * page, runs a command inside Host.Do, then polls ItemsSource, Host.LastMessage or the presence
 * board until the server's answer shows. Kept bookings are forced by switching the connectivity
 * plugin's IsConnected off, and position rules by Host.Phone.SetDevice; both are reset in finally
 * blocks. Rights tests edit SimpleStorage.Access and then build pages directly, so the controls
 * reflect the rights at the moment the page is created.
 */
using System;
using System.Linq;
using NormeLin.ApiModel.Access;
using NormeLin.ApiModel.Common;
using NormeLin.ApiModel.Recording;
using NormeLin.ApiModel.Units;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms;
using Xunit;
using ZenreRex.Core;
using ZenreRex.Core.Models.Booking;
using ZenreRex.Core.PageModels.Balances;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.PageModels.Booking;
using ZenreRex.Core.PageModels.Presence;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using ZenreRex.Core.SQL.Models;

namespace ZenreRex.Tests
{
    /// <summary>Clock bookings, kept bookings and balances against the server stand-in.</summary>
    public class BookingTests
    {
        static AppHost Host => AppHost.Instance;

        /// <summary>
        /// Logs in, opens the booking page through the menu page model's command and returns its
        /// model once the page is shown.
        /// </summary>
        static BookingPageModel BookingPage()
        {
            Session.LoginAs("mueller", "geheim");
            Host.Do(() => ((MasterDetailBasePageModel)Host.Model).GoToBookingPage.Execute(null));
            return Host.WaitForPage<BookingPageModel>("BookingPage");
        }

        /// <summary>
        /// Sets the unit filter to AK so the presence board lists that unit. It waits for the
        /// board's four entries and returns the status text of the person with the given last name.
        /// </summary>
        static string StatusOnBoard(string lastname)
        {
            SimpleStorage.LastUnitFilter = new OrgUnitModel { Key = "AK", Name = "AK" };
            var board = Session.Open<PresencePageModel>(AppPage.Presence, "PresencePage");
            Assert.True(Host.WaitFor(() => board.StatusList?.Count == 4));
            return board.StatusList.Single(p => p.Lastname == lastname).Status;
        }

        [Fact]
        public void ClockingInShowsInTheListAndOnTheBoard()
        {
            var booking = BookingPage();
            Host.Do(() => booking.DoComing.Execute(null));
            // The newest booking is first in ItemsSource. A plain clock-in is titled "Kommen" and
            // flagged IsKG.
            Assert.True(Host.WaitFor(() => booking.ItemsSource.FirstOrDefault()?.Title == "Kommen"));
            Assert.True(booking.ItemsSource[0].IsKG);
            Assert.Equal("Anwesend", StatusOnBoard("Müller"));
        }

        [Fact]
        public void ClockingOutAfterwardsKeepsDateTimeAndMemo()
        {
            var booking = BookingPage();
            var yesterday = DateTime.Today.AddDays(-1);
            // Date, time and memo are set in the same Host.Do as the command so the booking picks
            // them up. Yesterday at 17:05 must then appear with the time text "17:05".
            Host.Do(() => { booking.DateTimeVisible = true; booking.Date = yesterday; booking.Time = new TimeSpan(17, 5, 0); booking.IsMemo = true; booking.Memo = "Kunde"; booking.DoGoing.Execute(null); });
            Assert.True(Host.WaitFor(() => booking.ItemsSource.Any(r => r.DateTime == yesterday && r.Time == "17:05")));
            // After booking, the page hides the date and time fields and clears the memo.
            Assert.False(booking.DateTimeVisible);
            Assert.Null(booking.Memo);
        }

        [Fact]
        public void ClockingOutWithAReasonShowsTheReason()
        {
            var booking = BookingPage();
            Host.Do(() => booking.ShowGoingOptions.Execute(null));
            // The reason is chosen in a dialog. The title then reads "Gehen: " plus the reason,
            // IsKG is false, and the board shows the reason as the status.
            Host.Answer("Dienstgang");
            Assert.True(Host.WaitFor(() => booking.ItemsSource.FirstOrDefault()?.Title == "Gehen: Dienstgang"));
            Assert.False(booking.ItemsSource[0].IsKG);
            Assert.Equal("Dienstgang", StatusOnBoard("Müller"));
        }

        [Fact]
        public void BookingStateIsToggled()
        {
            var booking = BookingPage();
            Host.Do(() => booking.DoComing.Execute(null));
            Assert.True(Host.WaitFor(() => booking.ItemsSource.FirstOrDefault()?.Title == "Kommen"));
            var row = booking.ItemsSource[0];
            // Toggling a row changes that booking, and the row with the same ID must come back
            // titled "Gehen".
            Host.Do(() => booking.DoToggleBookingState.Execute(row));
            Assert.True(Host.WaitFor(() => booking.ItemsSource.Any(r => r.ID == row.ID && r.Title == "Gehen")));
        }

        [Fact]
        public void UnsentBookingIsKeptAndSentLater()
        {
            var booking = BookingPage();
            // With no connection the booking is kept on the device. Connectivity is restored in
            // finally, so the connected state is not left off for other tests.
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = false;
            try
            {
                Host.Do(() => booking.DoComing.Execute(null));
                Assert.True(Host.WaitFor(() => Host.LastMessage == AppResources.OFFLINE_BOOKING_SAVED));
            }
            finally
            {
                Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true;
            }
            Assert.True(Host.WaitFor(() => booking.ItemsSource.Any(r => r.IsOffline)));
            var kept = booking.ItemsSource.First(r => r.IsOffline);
            int before = booking.ItemsSource.Count;
            // Sending the kept row clears its offline flag. The list may stay the same size or
            // grow once the sent booking comes back from the server, and no kept bookings remain
            // for employee 1.
            Host.Do(() => booking.DoToggleOfflineState.Execute(kept));
            Assert.True(Host.WaitFor(() => !booking.ItemsSource.Any(r => r.IsOffline) && booking.ItemsSource.Count >= before));
            Assert.Empty(BookingOfflineModel.GetAll(1).Result);
        }

        [Fact]
        public void KeptBookingsAreListedPerEmployee()
        {
            // A kept booking for employee 99 is inserted directly and deleted in finally. GetAll
            // filters by employee ID, so it appears only under 99.
            var other = new BookingOfflineModel(new TimeRecordingModel { EmployeeID = 99, KG = "K", DateAndTime = DateTimeOffset.Now });
            other.Insert().Wait();
            try
            {
                Assert.DoesNotContain(BookingOfflineModel.GetAll(1).Result, b => b.EmployeeId == 99);
                Assert.Contains(BookingOfflineModel.GetAll(99).Result, b => b.EmployeeId == 99);
            }
            finally
            {
                other.Delete().Wait();
            }
        }

        [Fact]
        public void BookingCarriesThePositionWhereRequired()
        {
            Session.LoginAs("fischer", "chef");
            // For this user the server requires a position with each booking.
            Assert.True(SimpleStorage.CurrentUser.BookingGeoPosRequired);
            Host.Do(() => ((MasterDetailBasePageModel)Host.Model).GoToBookingPage.Execute(null));
            var booking = Host.WaitForPage<BookingPageModel>("BookingPage");
            var grant = new[] { Plugin.Permissions.Abstractions.Permission.Location };
            try
            {
                // Location permission is granted but there is no position. The no-position prompt
                // is declined, and the booking is refused with the too-old message.
                Host.Phone.SetDevice(true, null, null, grant);
                Host.Do(() => booking.DoComing.Execute(null));
                Host.Answer(AppResources.LOCATION_NO_POS_FOUND_NO);
                Assert.True(Host.WaitFor(() => Host.LastMessage == AppResources.LOCATION_TO_OLD));

                var fix = new Position { Latitude = 48.78, Longitude = 9.18, Accuracy = 5 };
                // With a fresh fix the booking succeeds, and the latest stored record carries its
                // latitude and longitude.
                Host.Phone.SetDevice(true, fix, null, grant);
                Host.Do(() => booking.DoComing.Execute(null));
                Assert.True(Host.WaitFor(() => Host.LastMessage?.StartsWith("Kommen um") == true));
                var booked = Host.Phone.Run(() => Host.Api.GetLastBookings(4)).TimeRecords;
                Assert.Equal((48.78, 9.18), (booked.First().La, booked.First().Lo));

                // No fix now, and the last one is ten minutes old: nothing is booked.
                fix.Timestamp = DateTimeOffset.UtcNow.AddMinutes(-10);
                Host.Phone.SetDevice(true, null, null, grant);
                Host.Do(() => booking.DoGoing.Execute(null));
                Host.Answer(AppResources.LOCATION_NO_POS_FOUND_NO);
                Assert.True(Host.WaitFor(() => Host.LastMessage == AppResources.LOCATION_TO_OLD));
                Host.Step();
                // The record count is compared after Host.Step and must equal the earlier count,
                // so the refused Going added nothing.
                Assert.Equal(booked.Count(), Host.Phone.Run(() => Host.Api.GetLastBookings(4)).TimeRecords.Count());
            }
            finally
            {
                // Leaves the device with location granted and no position.
                Host.Phone.SetDevice(true, null, null, grant);
            }
        }

        [Fact]
        public void RightsShowOrHideTheBookingControls()
        {
            Session.LoginAs("mueller", "geheim");
            var access = SimpleStorage.Access;
            try
            {
                // Removing the post-booking and last-bookings rights before the page is built
                // hides the clock-in-with-cause button and the booking list, while plain clock-in
                // stays.
                SimpleStorage.Access = access.Where(a => a.Key != "FA_BOOKING__POST_BOOKING" && a.Key != "FA_POST_BOOKING" && a.Key != "FA_BOOKING__LASTBOOKINGS").ToList();
                var page = (ZenreRex.Core.Pages.Base.BasePage)Activator.CreateInstance(typeof(ZenreRex.Core.Pages.Booking.BookingPage));
                var texts = page.FormLayout.Children.OfType<StackLayout>().SelectMany(s => s.Children).OfType<Button>().Select(b => b.Text).ToList();
                Assert.Contains(AppResources.CLOCK_IN, texts);
                Assert.DoesNotContain(AppResources.CLOCK_IN_CAUSE, texts);
                Assert.DoesNotContain(page.FormLayout.Children, v => v is ListView);
                // Without the booking right at all, the welcome page gets no toolbar items.
                SimpleStorage.Access = access.Where(a => a.Key != "FA_BOOKING").ToList();
                Assert.Empty(new ZenreRex.Core.Pages.Start.WelcomePage().ToolbarItems);
            }
            finally
            {
                SimpleStorage.Access = access;
            }
        }

        [Fact]
        public void BalancesAreComputedByTheServer()
        {
            Session.LoginAs("mueller", "geheim");
            var balances = Session.Open<BalancesPageModel>(AppPage.Balances, "BalancesPage");
            // The server returns five balance rows. Values use {0:#0.00} in the current culture,
            // so 30 days compare as "30.00" or "30,00" depending on the culture.
            Assert.True(Host.WaitFor(() => balances.ItemsSource?.Count == 5));
            Assert.Equal(string.Format("{0:#0.00}", 30.0), balances.ItemsSource.Single(v => v.Label == "Anspruch [Tg]").Value);
            Assert.Contains(balances.ItemsSource, v => v.Label == "Gleitzeitsaldo [h]");
        }
    }
}
