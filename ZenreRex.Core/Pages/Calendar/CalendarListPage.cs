using Xamarin.Forms;
using ZenreRex.Core.Pages.Base;
using ZenreRex.Core.Resx;

namespace ZenreRex.Core.Pages.Calendar
{
    /// <summary>
    /// The calendar as a list of days; earlier and later days load at the list's ends.
    /// </summary>
    class CalendarListPage : MasterDetailBasePage
    {
        public CalendarList calendarList;

        public CalendarListPage()
        {
            var month = new ToolbarItem { Text = AppResources.CALENDAR };
            month.SetBinding(MenuItem.CommandProperty, "PushCalendar");
            ToolbarItems.Add(month);
            var plan = new ToolbarItem { Text = AppResources.PLAN_TIME };
            plan.SetBinding(MenuItem.CommandProperty, "PushCalendarPlan");
            ToolbarItems.Add(plan);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The list reads its commands from the binding context when it is built.
            if (calendarList == null && BindingContext != null)
            {
                calendarList = new CalendarList();
                FormLayout.Children.Add(calendarList);
            }
        }
    }
}
