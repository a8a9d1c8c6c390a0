/*
 * Shows the month on a Syncfusion SfCalendar and keeps it in step with a CalendarPageModel.
 * Toolbar items step the month or bind to the model's navigation commands. The calendar's tap,
 * month and view-mode events go to the model's commands. When the model's appointments or holidays
 * change, the calendar's events are rebuilt from both.
 */
using System.ComponentModel;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.PageModels.Calendar;
using ZenreRex.Core.Pages.Base;
using ZenreRex.Core.Resx;

namespace ZenreRex.Core.Pages.Calendar
{
    /// <summary>
    /// The month calendar: the days of the month with their entries, the holidays marked.
    /// </summary>
    class CalendarPage : MasterDetailBasePage
    {
        public SfCalendar calendar = new SfCalendar();

        public CalendarPage()
        {
            AddToolbar("<", new Command(() => calendar.Move(-1)));
            AddToolbar(">", new Command(() => calendar.Move(1)));
            AddToolbar(AppResources.COMPLETE_VIEW, null, "PushCalendarList");
            AddToolbar(AppResources.PLAN_TIME, null, "PushCalendarPlan");
            // Model is null until a CalendarPageModel is the binding context, so events raised
            // before then are dropped.
            calendar.OnCalendarTapped += (s, e) => Model?.Tapped.Execute(e);
            calendar.MonthChanged += (s, e) => Model?.MonthChanged.Execute(e);
            calendar.ViewModeChanged += (s, e) => Model?.ViewModeChanged.Execute(e);
            FormLayout.Children.Add(calendar);
        }

        CalendarPageModel Model => BindingContext as CalendarPageModel;

        /// <summary>
        /// When a binding path is given, the item's command comes from that model property and
        /// replaces the command passed in, which is null in those calls.
        /// </summary>
        void AddToolbar(string text, Command command, string binding = null)
        {
            var item = new ToolbarItem { Text = text, Command = command };
            if (binding != null)
                item.SetBinding(MenuItem.CommandProperty, binding);
            ToolbarItems.Add(item);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (Model != null)
                Model.PropertyChanged += OnModelChanged;
        }

        void OnModelChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these two properties trigger a rebuild. The rebuild reads both collections, so
            // both must be non-null once either one changes.
            if (e.PropertyName != nameof(CalendarPageModel.Appointments) && e.PropertyName != nameof(CalendarPageModel.Feiertage))
                return;
            calendar.MoveToDate = Model.SelectedDate;
            // Each rebuild starts from a new collection, so holidays and entries from earlier
            // rebuilds don't pile up.
            calendar.DataSource = new CalendarEventCollection();
            foreach (var day in Model.Feiertage)
                calendar.DataSource.Add(new CalendarInlineEvent { StartTime = day.Key, EndTime = day.Key, Subject = day.Value.Text, Color = day.Value.Color?.Color.FromHexApi() ?? Color.Default });
            foreach (var day in Model.Appointments)
                foreach (var entry in day.Value.Calendar)
                    calendar.DataSource.Add(new CalendarInlineEvent { StartTime = day.Key, EndTime = day.Key, Subject = entry.Text, Color = entry.Color?.Color.FromHexApi() ?? Color.Default });
        }
    }
}
