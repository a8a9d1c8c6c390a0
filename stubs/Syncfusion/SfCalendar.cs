// Stand-in for Syncfusion's SfCalendar, which no package registry serves: a month of days with
// their events, shown as a Xamarin.Forms list of days. Tapping a day, or moving to the next or
// previous month, raises the calendar's events.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    public enum ViewMode
    {
        Month, Year
    }

    public class ViewModeChangedEventArgs : EventArgs
    {
        public ViewMode ViewMode { get; set; }
        public DateTime DateTime { get; set; }
    }

    public class MonthChangedEventArgs : EventArgs
    {
        public DateTime CurrentValue { get; set; }
    }

    public class CalendarTappedEventArgs : EventArgs
    {
        public DateTime DateTime { get; set; }
    }

    public class CalendarInlineEvent
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string Subject { get; set; }
        public Color Color { get; set; }
    }

    public class CalendarEventCollection : ObservableCollection<CalendarInlineEvent>
    {
    }

    public class SfCalendar : Xamarin.Forms.ListView
    {
        class Day
        {
            public DateTime Date;
            public string Text;
            public override string ToString() => $"{Date:ddd dd.MM.yyyy} {Text}".TrimEnd();
        }

        public SfCalendar()
        {
            ItemTapped += (s, e) => OnCalendarTapped?.Invoke(this, new CalendarTappedEventArgs { DateTime = ((Day)e.Item).Date });
        }

        public event EventHandler<CalendarTappedEventArgs> OnCalendarTapped;
        public event EventHandler<MonthChangedEventArgs> MonthChanged;
        public event EventHandler<ViewModeChangedEventArgs> ViewModeChanged;

        public DateTime MoveToDate { get; set; } = DateTime.Today;
        public CalendarEventCollection DataSource { get; set; } = new CalendarEventCollection();

        /// <summary>Shows the days of the month of MoveToDate with their events.</summary>
        public void Refresh()
        {
            var first = new DateTime(MoveToDate.Year, MoveToDate.Month, 1);
            ItemsSource = Enumerable.Range(0, DateTime.DaysInMonth(first.Year, first.Month)).Select(i => first.AddDays(i))
                .Select(d => new Day { Date = d, Text = string.Join(", ", DataSource.Where(e => e.StartTime.Date <= d && d <= e.EndTime.Date).Select(e => e.Subject)) })
                .ToList();
        }

        /// <summary>Moves the given number of months forward (or back).</summary>
        public void Move(int months)
        {
            MoveToDate = new DateTime(MoveToDate.Year, MoveToDate.Month, 1).AddMonths(months);
            MonthChanged?.Invoke(this, new MonthChangedEventArgs { CurrentValue = MoveToDate });
            Refresh();
        }
    }
}
