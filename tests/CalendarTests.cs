/*
 * Checks the month, list and plan calendar views and the day details. Own logs in, stores the
 * chosen CalendarType in SimpleStorage and opens the calendar entry, so the stored type decides
 * which page model appears. Month tests move the Syncfusion calendar by whole months with
 * calendar.Move and poll IsLoaded, since each move reloads entries and holidays.
 */
using System;
using System.Linq;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using Xunit;
using ZenreRex.Core;
using ZenreRex.Core.Models.Presence;
using ZenreRex.Core.PageModels.Calendar;
using ZenreRex.Core.Pages.Calendar;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;

namespace ZenreRex.Tests
{
    /// <summary>Month calendar, list, plan, view switches and day details against the server stand-in.</summary>
    public class CalendarTests
    {
        static AppHost Host => AppHost.Instance;

        static T Own<T>(CalendarType type, string page)
        {
            Session.LoginAs("mueller", "geheim");
            SimpleStorage.CalenderType = type;
            return Session.Open<T>(AppPage.Calendar, page);
        }

        [Fact]
        public void MonthCalendarShowsEntriesAndHolidays()
        {
            var month = Own<CalendarPageModel>(CalendarType.Default, "CalendarPage");
            Assert.True(Host.WaitFor(() => month.IsLoaded));
            Assert.Equal(1, month.EmployeeID);
            // The holiday check is tied to one fixed date, so the month offset from today is
            // computed for Move. From March 2026, for example, it is 0*12 + 12 - 3 = 9.
            var christmas = new DateTime(2026, 12, 25);
            var calendar = ((CalendarPage)Host.Page).calendar;
            int toSeedMonth = (christmas.Year - DateTime.Today.Year) * 12 + christmas.Month - DateTime.Today.Month;
            if (toSeedMonth != 0)
            {
                Host.Do(() => calendar.Move(toSeedMonth));
                Assert.True(Host.WaitFor(() => month.IsLoaded && month.SelectedDate.Month == 12 && month.SelectedDate.Year == 2026));
            }
            Assert.Equal("1. Weihnachtstag", month.Feiertage[christmas].Text);
            // A holiday carries no appointment on its day.
            Assert.False(month.Appointments.ContainsKey(christmas));
            Host.Do(() => calendar.Move(1));
            Assert.True(Host.WaitFor(() => month.IsLoaded && month.SelectedDate.Month == 1));
            // In the following month every day has either an appointment or a holiday.
            // Appointments plus holidays without an appointment therefore equal the days in that
            // month.
            Assert.Equal(DateTime.DaysInMonth(month.SelectedDate.Year, month.SelectedDate.Month), month.Appointments.Count + month.Feiertage.Count(f => !month.Appointments.ContainsKey(f.Key)));
            // The month announced again is already loaded.
            Host.Do(() => calendar.Move(0));
            Assert.True(Host.WaitFor(() => month.IsLoaded, 3000));
        }

        [Fact]
        public void CalendarListLoadsMoreDaysAtItsEnds()
        {
            var list = Own<CalendarListPageModel>(CalendarType.List, "CalendarListPage");
            // The first load covers DaysBefore days, DaysAfter days and the day between them.
            int days = SimpleStorage.CalendarListDaysBefore + SimpleStorage.CalendarListDaysAfter + 1;
            Assert.True(Host.WaitFor(() => list.ItemsSource?.Count == days));
            Host.Step();
            var first = list.ItemsSource[0].Date;
            // Scrolling to the end appends DaysAfter days. Scrolling to the top then prepends
            // DaysBefore days, so the first date moves back by exactly DaysBefore.
            Host.Type("scroll 4 end");
            Assert.True(Host.WaitFor(() => list.ItemsSource.Count == days + SimpleStorage.CalendarListDaysAfter));
            Host.Type("scroll 4 top");
            Assert.True(Host.WaitFor(() => list.ItemsSource.Count == days + SimpleStorage.CalendarListDaysAfter + SimpleStorage.CalendarListDaysBefore));
            Assert.Equal(first.AddDays(-SimpleStorage.CalendarListDaysBefore), list.ItemsSource[0].Date);
        }

        [Fact]
        public void PlanCalendarShowsPlannedTimes()
        {
            var plan = Own<CalendarPlanPageModel>(CalendarType.Plan, "CalendarPlanPage");
            Assert.True(Host.WaitFor(() => plan.ItemsSource.Count > 0));
            // The plan view has one entry per day of the current month, and some of them end with
            // the planned time range.
            Assert.Contains(plan.ItemsSource, d => d.EndsWith("08:00 - 16:30"));
            Assert.Equal(DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month), plan.ItemsSource.Count);
        }

        [Fact]
        public void OwnCalendarSwitchesViewInTheMenu()
        {
            var month = Own<CalendarPageModel>(CalendarType.Default, "CalendarPage");
            // Each view switch stores the new CalendarType, so the next calendar opened starts in
            // that view.
            Host.Do(() => month.PushCalendarList.Execute(null));
            Host.WaitForPage<CalendarListPageModel>("CalendarListPage");
            Assert.Equal(CalendarType.List, SimpleStorage.CalenderType);
            Host.Do(() => ((CalendarListPageModel)Host.Model).PushCalendarPlan.Execute(null));
            Host.WaitForPage<CalendarPlanPageModel>("CalendarPlanPage");
            Assert.Equal(CalendarType.Plan, SimpleStorage.CalenderType);
        }

        [Fact]
        public void ColleaguesCalendarIsReplacedOnTheStack()
        {
            Session.LoginAs("mueller", "geheim");
            SimpleStorage.CalenderType = CalendarType.Default;
            // Pushing CalendarPageModel with an employee model opens that colleague's calendar.
            // Switching to the plan view keeps the ID and replaces the month page on the
            // navigation stack.
            Host.Do(() => ((ZenreRex.Core.PageModels.Base.MasterDetailBasePageModel)Host.Model).CoreMethods.PushPageModel<CalendarPageModel>(new EmployeeDataModel(2, "Bernd Schmidt")));
            var month = Host.WaitForPage<CalendarPageModel>("CalendarPage");
            Assert.Equal(2, month.EmployeeID);
            Host.Do(() => month.PushCalendarPlan.Execute(null));
            var plan = Host.WaitForPage<CalendarPlanPageModel>("CalendarPlanPage");
            Assert.Equal(2, plan.EmployeeID);
            Assert.DoesNotContain(Host.Page.Navigation.NavigationStack, p => p is CalendarPage);
        }

        [Fact]
        public void DayDetailsShowEntriesBookingsPlanAndActions()
        {
            var month = Own<CalendarPageModel>(CalendarType.Default, "CalendarPage");
            Assert.True(Host.WaitFor(() => month.IsLoaded));
            // The day to tap must be a past weekday that is not a holiday. If the current month
            // has none yet, for example early in the month, the previous month is loaded.
            Func<DateTime, bool> pastWorkday = d => d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday && d < DateTime.Today && !month.Feiertage.ContainsKey(d);
            if (!month.Appointments.Keys.Any(pastWorkday))
            {
                Host.Do(() => ((CalendarPage)Host.Page).calendar.Move(-1));
                Assert.True(Host.WaitFor(() => month.IsLoaded && month.Appointments.Keys.Any(pastWorkday)));
            }
            var day = month.Appointments.Keys.Where(pastWorkday).Max();
            // The latest such day is tapped, which opens that day's info page.
            Host.Do(() => month.Tapped.Execute(new CalendarTappedEventArgs { DateTime = day }));
            var info = Host.WaitForPage<DayInfoPageModel>("DayInfoPage");
            Assert.Equal(day, info.DataModel.Date);
            // The day info shows exactly one plan row with the planned time range.
            Assert.True(Host.WaitFor(() => info.PlanItemsSource.Count == 1));
            Assert.Equal("Tagesplan: 08:00 - 16:30", info.PlanItemsSource[0].Value);
            var action = Host.Page.ToolbarItems.Single(t => t.Text == AppResources.ACTION);
            // The action toolbar item opens a choice dialog that must offer presence correction.
            // The dialog is then cancelled so no action runs.
            Host.Do(() => action.Command.Execute(null));
            Assert.True(Host.WaitFor(() => Host.Screen.PendingDialog != null));
            Assert.Contains(AppResources.CORRECTION_PRESENCE, Host.Screen.PendingDialog.Choices);
            Host.Answer(AppResources.CANCEL);
        }
    }
}
