/*
 * Builds the plan view: toolbar items bound to the model's month-step and navigation commands, and
 * a ListView over the model's ItemsSource.
 */
using Xamarin.Forms;
using ZenreRex.Core.Pages.Base;
using ZenreRex.Core.Resx;

namespace ZenreRex.Core.Pages.Calendar
{
    /// <summary>The plan calendar: one row a day with its planned times.</summary>
    class CalendarPlanPage : MasterDetailBasePage
    {
        public CalendarPlanPage()
        {
            // Each pair is a title and the name of the model command that the item's Command
            // property binds to.
            foreach (var (text, command) in new[] { ("<", "PreviousMonth"), (">", "NextMonth"), (AppResources.CALENDAR, "PushCalendar"), (AppResources.COMPLETE_VIEW, "PushCalendarList") })
                ToolbarItems.Add(new ToolbarItem { Text = text }.WithBinding(MenuItem.CommandProperty, command));
            FormLayout.Children.Add(new ListView().WithBinding(ListView.ItemsSourceProperty, "ItemsSource"));
        }
    }
}
