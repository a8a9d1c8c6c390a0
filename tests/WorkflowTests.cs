/*
 * Drives tasks and workflow steps. Each test posts an absence application through the V2 API,
 * opens the task of the resulting workflow and works its items, either as the applicant or, after
 * a second login, as the approver. The helpers Apply, OpenTask, OpenItem and Click are used in
 * that order. Outcomes are checked on screen and again through direct API calls.
 */
using System;
using System.IO;
using System.Linq;
using NormeLin.ApiModel.Application;
using NormeLin.Net.Workflow.Contract.Enums;
using Xamarin.Forms;
using Xunit;
using ZenreRex.Core;
using ZenreRex.Core.PageModels.Workflow;
using ZenreRex.Core.PageModels.Workflow.Item;
using ZenreRex.Core.Pages.Workflow.Item;
using ZenreRex.Core.Resx;

namespace ZenreRex.Tests
{
    /// <summary>Tasks and workflow steps against the server stand-in.</summary>
    public class WorkflowTests
    {
        static AppHost Host => AppHost.Instance;
        /// <summary>
        /// Counts applications across the class so that each one lands on its own day.
        /// </summary>
        static int _week;

        /// <summary>An application of Anna's, as the application pages post it; the value is its workflow.</summary>
        static int Apply(int reason, int template)
        {
            Session.LoginAs("mueller", "geheim");
            // Each call moves one more week past 70 days from today, so the first lands 77 days
            // ahead, the next 84, and no two applications share a day.
            var day = DateTime.Today.AddDays(70 + 7 * ++_week);
            var result = Host.Phone.Run(() => ((IApiV2)Host.Api).PostApplication(new ApplicationCreateModel { EmployeeID = 1, DatumVon = day, DatumBis = day, AbsenceID = reason, workflowTemplateID = template, Text = "Test", SyncID = Guid.NewGuid() }));
            // The workflow ID comes back as Value, and a non-positive value fails the test with
            // the status code as its message.
            Assert.True(result.Value > 0, result.StatusCode.ToString());
            return result.Value;
        }

        static WorkflowItemsPageModel OpenTask(int workflow)
        {
            var tasks = Session.Open<TasksPageModel>(AppPage.Tasks, "TasksPage");
            // Waits until a task of that workflow is listed, taps it, and returns the item list
            // once both its items and the application are loaded.
            Assert.True(Host.WaitFor(() => tasks.ItemsSource?.Values.Any(t => t.WorkflowID == workflow) == true));
            Host.Do(() => tasks.TappedCommand.Execute(tasks.ItemsSource.First(t => t.Value.WorkflowID == workflow)));
            var items = Host.WaitForPage<WorkflowItemsPageModel>("WorkflowItemsPage");
            Assert.True(Host.WaitFor(() => items.WorkflowItemsSource?.Count > 0 && items.WorkflowApplication != null));
            return items;
        }

        static T OpenItem<T>(WorkflowItemsPageModel items, Func<NormeLin.ApiModel.Workflow.WFItemModel, bool> which, string page)
        {
            // Taps the first item the predicate selects, then waits for the named page.
            Host.Do(() => items.TappedCommand.Execute(items.WorkflowItemsSource.First(which)));
            return Host.WaitForPage<T>(page);
        }

        static void Click(string text)
        {
            // First throws if no button with that text is on the step page. SendClicked through
            // IButtonController raises Clicked just as a tap would.
            var button = ((WFItemBasePage)Host.Page).StackLayoutContent.OfType<Button>().First(b => b.Text == text);
            Host.Do(() => ((IButtonController)button).SendClicked());
        }

        [Fact]
        public void OpenTasksListOneTaskPerWorkflow()
        {
            int first = Apply(1, 1), second = Apply(3, 1);
            var tasks = Session.Open<TasksPageModel>(AppPage.Tasks, "TasksPage");
            Assert.True(Host.WaitFor(() => tasks.ItemsSource?.Values.Any(t => t.WorkflowID == second) == true));
            // The two applications have separate workflows, and the first still has exactly one
            // task, so one task is listed per workflow.
            Assert.Single(tasks.ItemsSource.Values, t => t.WorkflowID == first);
            Assert.Equal("Antrag Gleittag", tasks.ItemsSource.Values.Single(t => t.WorkflowID == second).Title);
        }

        [Fact]
        public void SubstitutesAreChosenAndTheApproverDecides()
        {
            int workflow = Apply(1, 1);
            var items = OpenTask(workflow);
            // The applicant's items include the delete-application step.
            Assert.Contains(items.WorkflowItemsSource, i => i.Typ == ItemType.DeleteApplication);
            var substitutes = OpenItem<WFItemSubstitutePageModel>(items, i => i.Typ == ItemType.ApplicationSubstitute, "WFItemSubstitutePage");
            Host.Do(() => substitutes.AddBooking.Execute(null));
            var detail = Host.WaitForPage<WFItemSubstituteDetailPageModel>("WFItemSubstituteDetailPage");
            Assert.True(Host.WaitFor(() => detail.ItemsSource?.Count > 0 && detail.Responsibility?.Count == 2));
            Host.Do(() => detail.SaveBooking.Execute(null));
            // Saving without a chosen substitute is refused.
            Assert.Equal(AppResources.NO_SUBSTITUTE_SELECTED, Host.LastMessage);
            var auto = ((ZenreRex.Core.Pages.Base.BasePage)Host.Page).FormLayout.Children.OfType<Syncfusion.SfAutoComplete.XForms.SfAutoComplete>().Single();
            Host.Do(() => auto.Text = "Clara");
            // Typing a name into the autocomplete selects the matching colleague, making
            // SelectedValue employee 3.
            Assert.Equal(3, Convert.ToInt32(detail.SelectedValue));
            // roleRow finds the rendered line of one responsibility by its title. The line's first
            // token is the tap target that Host.Type sends.
            string roleRow(int i) => Host.Screen.Render().Split('\n').Single(l => l.Contains(" - " + detail.Responsibility[i].Item.Title));
            // Role 0 is tapped once and role 1 twice, so the first ends checked and the second
            // unchecked.
            foreach (int i in new[] { 0, 1, 1 })
                Host.Type("tap " + roleRow(i).Trim().Split(' ')[0]);
            Assert.EndsWith("[x]", roleRow(0).TrimEnd());
            Assert.EndsWith("[ ]", roleRow(1).TrimEnd());
            // After saving, only the checked responsibility may appear on the substitute page.
            string shownOn = detail.Responsibility[0].Item.Title, shownOff = detail.Responsibility[1].Item.Title;
            Host.Do(() => detail.SaveBooking.Execute(null));
            Host.WaitForPage<WFItemSubstitutePageModel>("WFItemSubstitutePage");
            Assert.Equal("Clara Weber", substitutes.ItemsSource.Single().Substitute);
            Assert.Contains(shownOn, Host.Screen.Render());
            Assert.DoesNotContain(shownOff, Host.Screen.Render());
            // Sending hands the step on and returns to the item list.
            Click("Senden");
            Host.WaitForPage<WorkflowItemsPageModel>("WorkflowItemsPage");

            // The approver logs in and opens the same workflow's task.
            Session.LoginAs("fischer", "chef");
            items = OpenTask(workflow);
            OpenItem<WFItemCommandsPageModel>(items, i => i.IsExecutable, "WFItemCommandsPage");
            var page = (WFItemCommandsPage)Host.Page;
            // The executable item's page builds two command buttons.
            Assert.True(Host.WaitFor(() => page.StackLayoutContent.OfType<Button>().Count() == 2));
            // Disappearing and then appearing again must not add the buttons a second time, so the
            // count stays at 2.
            Host.Do(() => { ((IPageController)page).SendDisappearing(); ((IPageController)page).SendAppearing(); });
            Assert.Equal(2, page.StackLayoutContent.OfType<Button>().Count());
            // A visible Editor for the remark sits in a StackLayout among the content, and the
            // scroll view holds more than one child.
            Assert.Contains(page.StackLayoutContent, v => v is StackLayout s && s.Children.OfType<Editor>().Any(e => e.IsVisible));
            Assert.True(((StackLayout)page.Content.LogicalChildren.OfType<ScrollView>().Single().Content).Children.Count > 1);
            Host.Do(() => page.FindByName<Editor>("EditRemark").Text = "Gute Erholung");
            Click("Genehmigen");
            // After approval the app returns to the task list, and the status text read back from
            // the API reflects the decision.
            Assert.True(Host.WaitFor(() => Host.Page?.GetType().Name == "TasksPage"));
            Assert.Equal("genehmigt", Host.Phone.Run(() => Host.Api.GetApplication(items.WorkflowApplication.ID)).Application.FullStatusText);
        }

        [Fact]
        public void SickNoteIsUploadedFromTheCamera()
        {
            // A small file is written to the phone's data folder and set as the photo that the
            // media plugin returns.
            var photo = Path.Combine(Host.Phone.DataFolder, "krankmeldung.jpg");
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 });
            Plugin.Media.CrossMedia.Current.PhotoFile = photo;
            int workflow = Apply(2, 2);
            var items = OpenTask(workflow);
            // Reason 2 with template 2 yields a workflow that has an illness-notification step.
            var sick = OpenItem<WFItemNotificationOfIllnessPageModel>(items, i => i.Typ == ItemType.NotificationOfIllness, "WFItemNotificationOfIllnessPage");
            Host.Do(() => sick.TakePhoto.Execute(null));
            // The taken photo appears as a StreamImageSource.
            Assert.True(Host.WaitFor(() => sick.ImageSource is StreamImageSource));
            Click("Senden");
            Host.WaitForPage<WorkflowItemsPageModel>("WorkflowItemsPage");
            // Once sent, the step has an ExecutionLastAt on the server.
            Assert.True(Host.Phone.Run(() => Host.Api.GetTasksOfWorkflow(workflow)).WorkFlowItems.First(i => i.Typ == ItemType.NotificationOfIllness).ExecutionLastAt != null);
        }

        [Fact]
        public void OwnApplicationIsWithdrawn()
        {
            int workflow = Apply(3, 1);
            var items = OpenTask(workflow);
            OpenItem<WFItemDeleteApplicationPageModel>(items, i => i.Typ == ItemType.DeleteApplication, "WFItemDeleteApplicationPage");
            // Deleting withdraws the application, after which no open task belongs to its
            // workflow.
            Click("Löschen");
            Assert.True(Host.WaitFor(() => Host.LastMessage == "Der Antrag wurde zurückgezogen."));
            Assert.DoesNotContain(Host.Phone.Run(() => Host.Api.GetCurrentOpenTasks()).WorkFlowTasks, t => t.WorkflowID == workflow);
        }

        [Fact]
        public void StepThatCannotBeExecutedIsShownForReading()
        {
            int workflow = Apply(1, 1);
            var items = OpenTask(workflow);
            // A step the user cannot act on opens in the generic WFItemBasePage, which shows the
            // reason, the applicant's remark and the title for reading only.
            var step = OpenItem<WFItemBasePageModel>(items, i => i.Typ == ItemType.ApplicationLeavePerson, "WFItemBasePage");
            Assert.Equal("Urlaub", step.AntragsReason);
            Assert.Equal("Test", step.RemarkApplicant);
            Assert.Contains("Fischer", step.DataModel.Title);
        }
    }
}
