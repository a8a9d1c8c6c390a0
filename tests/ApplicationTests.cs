using System;
using System.Linq;
using FreshMvvm;
using Xunit;
using ZenreRex.Core;
using ZenreRex.Core.Models.Calendar;
using ZenreRex.Core.PageModels.Applications;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.PageModels.Calendar;
using ZenreRex.Core.PageModels.Projects;
using ZenreRex.Core.PageModels.Workflow;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using ZenreRex.Core.SQL.Models;

namespace ZenreRex.Tests
{
    /// <summary>Applications reached from the day details, against the server stand-in.</summary>
    public class ApplicationTests
    {
        /// <summary>
        /// One static instance serves every test, so the login, the open page and the local storage
        /// are shared between tests.
        /// </summary>
        static AppHost Host => AppHost.Instance;

        /// <summary>The day details of the own calendar, as a tap on the month calendar opens them, then the chosen action.</summary>
        static T FromDay<T>(DateTime day, string action, string page)
        {
            // The day details must be the open page before the toolbar lookup: Single throws when
            // no ACTION item, or more than one, is found.
            DayDetails(day);
            Host.Do(() => Host.Page.ToolbarItems.Single(t => t.Text == AppResources.ACTION).Command.Execute(null));
            Host.Answer(action);
            return Host.WaitForPage<T>(page);
        }

        static void DayDetails(DateTime day)
        {
            Session.LoginAs("mueller", "geheim");
            var today = Host.Phone.Run(() => ((IApiV2)Host.Api).GetCalender(1, day, day)).Calendar[day];
            Host.Do(() => ((MasterDetailBasePageModel)Host.Model).CoreMethods.PushPageModel<DayInfoPageModel>(new CalendarModel(1, day)
            {
                FehlzeitAntragHinzufuegen = today.FehlzeitAntragHinzufuegen, TagesInfoBerechtigung = today.TagesInfoBerechtigung,
                FehlzeitLoeschbar = today.FehlzeitLoeschbar, DienstreiseAntrag = today.DienstreiseAntrag, NachtragArbeitszeit = today.NachtragArbeitszeit
            }));
            Host.WaitForPage<DayInfoPageModel>("DayInfoPage");
        }

        /// <summary>
        /// The modulo gives the days until the next Monday, 0 on a Monday, and 7 more are added. On
        /// a Wednesday (3): (1 − 3 + 7) % 7 = 5, plus 7 gives 12 days ahead. The result is always a
        /// Monday 7 to 13 days away.
        /// </summary>
        static DateTime NextMonday() => DateTime.Today.AddDays(7 + ((int)DayOfWeek.Monday - (int)DateTime.Today.DayOfWeek + 7) % 7);

        [Fact]
        public void AbsenceApplicationOpensItsWorkflow()
        {
            // 140 days is 20 whole weeks, so the day is still a Monday.
            var reasons = FromDay<AbsencePageModel>(NextMonday().AddDays(140), AppResources.APPLICATION_OF_ABSENCE, "AbsencePage");
            Assert.True(Host.WaitFor(() => reasons.ItemsSource?.Count == 4));
            Host.Do(() => reasons.TappedCommand.Execute(reasons.ItemsSource.First(r => r.Title == "Urlaub")));
            var detail = Host.WaitForPage<AbsenceDetailPageModel>("AbsenceDetailPage");
            // Passes if the half-day choice is shown or the absence already counts as a half day.
            Assert.True(detail.HalfDayVisible || detail.DataModel.Absence.IsHalberTag);
            Assert.True(Host.WaitFor(() => detail.SelectedWorkFlow?.ID == 1));
            // The end date and the comment are set in the same Do before DoSend, so the send sees
            // both.
            Host.Do(() => { detail.DateTo = detail.DateFrom.AddDays(2); detail.Comment = "Familie"; detail.DoSend.Execute(null); });
            var items = Host.WaitForPage<WorkflowItemsPageModel>("WorkflowItemsPage");
            Assert.True(Host.WaitFor(() => items.WorkflowItemsSource?.Count >= 2));
            // Workflows.Item marks an item executable only when it is the current step and its
            // executor is the logged-in employee.
            Assert.Contains(items.WorkflowItemsSource, i => i.Typ == NormeLin.Net.Workflow.Contract.Enums.ItemType.ApplicationSubstitute && i.IsExecutable);
        }

        [Fact]
        public void ApprovedAbsenceIsCancelled()
        {
            var storno = FromDay<AbsenceStornoPageModel>(new DateTime(2027, 1, 12), AppResources.CANCEL_ABSENCE, "AbsenceStornoPage");
            Assert.True(Host.WaitFor(() => storno.AbsenceRecordVisible && storno.SelectedAbsenceRecord?.Reason.Title == "Urlaub"));
            Assert.True(Host.WaitFor(() => storno.SelectedWorkFlow?.ID == 3));
            // A period without absences drops the selection, and sending asks for one.
            Host.Do(() => storno.DateFrom = new DateTime(2027, 3, 1));
            Host.Do(() => storno.DateTo = new DateTime(2027, 3, 1));
            Assert.True(Host.WaitFor(() => !storno.AbsenceRecordVisible && storno.SelectedAbsenceRecord == null));
            Host.Do(() => storno.DoSend.Execute(null));
            // With no absence record selected, sending only shows NO_DATA_FOUND and leaves the
            // storno page open.
            Assert.Equal(AppResources.NO_DATA_FOUND, Host.LastMessage);
            Assert.Equal("AbsenceStornoPage", Host.Page.GetType().Name);
            Host.Do(() => storno.DateTo = new DateTime(2027, 1, 12));
            Host.Do(() => storno.DateFrom = new DateTime(2027, 1, 12));
            Assert.True(Host.WaitFor(() => storno.SelectedAbsenceRecord?.Reason.Title == "Urlaub" && storno.SelectedWorkFlow?.ID == 3));
            Host.Do(() => { storno.Comment = "verschoben"; storno.DoSend.Execute(null); });
            // Either page counts as success here.
            Assert.True(Host.WaitFor(() => Host.Page?.GetType().Name == "WorkflowItemsPage" || Host.Page?.GetType().Name == "DayInfoPage"));
            var tasks = Host.Phone.Run(() => Host.Api.GetCurrentOpenTasks());
            // Workflows.Title builds this text for a Storno application from "Stornierung " and
            // the reason's title.
            Assert.Contains(tasks.WorkFlowTasks, t => t.Title == "Stornierung Urlaub");
        }

        [Fact]
        public void BusinessTripTimeIsAppliedForWithThePlannedTimes()
        {
            var trip = FromDay<DienstreisePageModel>(new DateTime(2026, 12, 10), AppResources.TRAVELLING_TIME, "DienstreisePage");
            Assert.True(Host.WaitFor(() => trip.SelectedAbsenceRecord?.Reason.Title == "Dienstreise" && trip.SelectedWorkFlow?.ID == 4));
            // The start time is taken from the planned times of the trip day.
            Assert.True(Host.WaitFor(() => trip.TimeFrom == new TimeSpan(8, 0, 0)));
            // A day without the trip drops its reason, and sending asks for one.
            Host.Do(() => trip.Date = new DateTime(2026, 12, 11));
            Assert.True(Host.WaitFor(() => trip.SelectedAbsenceRecord == null));
            Host.Do(() => trip.DoSend.Execute(null));
            // Without a trip reason for the day, sending only shows NO_DATA_FOUND.
            Assert.Equal(AppResources.NO_DATA_FOUND, Host.LastMessage);
            Host.Do(() => trip.Date = new DateTime(2026, 12, 10));
            Assert.True(Host.WaitFor(() => trip.SelectedAbsenceRecord?.Reason.Title == "Dienstreise" && trip.SelectedWorkFlow?.ID == 4));
            Host.Do(() => trip.DoSend.Execute(null));
            Assert.True(Host.WaitFor(() => Host.Page?.GetType().Name == "WorkflowItemsPage"));
            // Workflows.Title gives "Reisezeit" for that type, whatever the reason is.
            Assert.Contains(Host.Phone.Run(() => Host.Api.GetCurrentOpenTasks()).WorkFlowTasks, t => t.Title == "Reisezeit");
        }

        [Fact]
        public void WorkingTimeCorrectionLoadsItsTemplatesAndPlanOfTheChosenDay()
        {
            // (DayOfWeek + 6) % 7 counts the days since Monday (Monday 0, Sunday 6), and 7 more
            // days go back one week. On a Wednesday, (3 + 6) % 7 = 2, so the day is 9 days back,
            // the Monday of the previous week. The page opens on the Saturday two days before it.
            var day = DateTime.Today.AddDays(-7 - ((int)DateTime.Today.DayOfWeek + 6) % 7);
            var correction = FromDay<NachtragArbeitzeitPageModel>(day.AddDays(-2), AppResources.CORRECTION_PRESENCE, "NachtragArbeitzeitPage");
            Assert.True(Host.WaitFor(() => correction.SelectedWorkFlow?.ID == 5));
            // No plan is shown for the Saturday the page opened on.
            Assert.Null(correction.DailySchedule);
            Host.Do(() => correction.Date = day);
            // The plan appears only after the date changes to the Monday.
            Assert.True(Host.WaitFor(() => correction.DailySchedule == "08:00 - 16:30"));
            Host.Do(() => { correction.Date = day; correction.DoSend.Execute(null); });
            Assert.True(Host.WaitFor(() => Host.Page?.GetType().Name == "WorkflowItemsPage"));
        }

        [Fact]
        public void KeptApplicationAndProjectBookingAreSentFromTheDayDetails()
        {
            Session.LoginAs("mueller", "geheim");
            var projects = Session.Open<ProjectBookingPageModel>(AppPage.ProjectBooking, "ProjectBookingPage");
            Assert.True(Host.WaitFor(() => projects.ItemsSource?.Count == 2));
            var day = NextMonday().AddDays(147);
            // The project booking is made offline, so the tap below asks whether to keep it
            // locally.
            SimpleStorage.OfflineModus = true;
            try
            {
                Host.Do(() => projects.TappedCommand.Execute(projects.ItemsSource.First(kv => kv.Value.Taste == 1)));
                Host.Answer(AppResources.SAVE_OFFLINE_BOOKING);
                // Result blocks on the local-storage query.
                Assert.True(Host.WaitFor(() => ProjectBookingOfflineModel.GetAll(1).Result.Count == 1));
                // Online again while the absence pages load; offline mode is switched back on only
                // for the send, so only the application is kept.
                SimpleStorage.OfflineModus = false;
                var reasons = FromDay<AbsencePageModel>(day, AppResources.APPLICATION_OF_ABSENCE, "AbsencePage");
                Assert.True(Host.WaitFor(() => reasons.ItemsSource?.Count == 4));
                Host.Do(() => reasons.TappedCommand.Execute(reasons.ItemsSource.First(r => r.Title == "Gleittag")));
                var detail = Host.WaitForPage<AbsenceDetailPageModel>("AbsenceDetailPage");
                Assert.True(Host.WaitFor(() => detail.SelectedWorkFlow?.ID == 1));
                SimpleStorage.OfflineModus = true;
                Host.Do(() => detail.DoSend.Execute(null));
                Host.Answer(AppResources.OFFLINE_APPLICATION_SAVE);
                Assert.True(Host.WaitFor(() => ApplicationOfflineModel.GetAll(1).Result.Count == 1));
                Host.WaitForPage<DayInfoPageModel>("DayInfoPage");
                SimpleStorage.OfflineModus = false;

                DayDetails(day);
                // Tapping the offline icon in the kept application's row sends it. The local queue
                // then empties and the server calendar shows the application.
                Host.TapInRow(AppResources.APPLICATION_OF_ABSENCE + ": Gleittag", "iconoffline");
                Assert.True(Host.WaitFor(() => ApplicationOfflineModel.GetAll(1).Result.Count == 0));
                Assert.Contains(Host.Phone.Run(() => ((IApiV2)Host.Api).GetCalender(1, day, day)).Calendar[day].Calendar, e => e.Text == "Antrag: Gleittag");

                DayDetails(DateTime.Today);
                Host.TapInRow("Projektstart (1/", "iconoffline");
                Assert.True(Host.WaitFor(() => ProjectBookingOfflineModel.GetAll(1).Result.Count == 0));
                Assert.Equal("Projekt Kundenprojekt Nord gebucht.", Host.LastMessage);
            }
            finally
            {
                // Runs even when an assertion fails, so later tests start online with no kept
                // applications or bookings.
                SimpleStorage.OfflineModus = false;
                foreach (var kept in ApplicationOfflineModel.GetAll(1).Result)
                    kept.Delete().Wait();
                foreach (var kept in ProjectBookingOfflineModel.GetAll(1).Result)
                    kept.Delete().Wait();
            }
        }
    }
}
