using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using ZenreRex.Core.Models.Booking;
using ZenreRex.Core.Models.Calendar;
using ZenreRex.Core.Models.Presence;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;

namespace ZenreRex.Core.PageModels.Calendar
{
    /// <summary>
    /// The details of a day: its calendar entries, bookings and plan.
    /// </summary>
    public class DayInfoPageModel : NavigationBasePageModel
    {
        public CalendarModel DataModel { get; private set; }
        public bool StatusChangeAllowed { get; private set; }
        public bool ShowCalendar { get; private set; } = true;
        public bool ShowZeiten { get; private set; } = true;
        public bool ShowPlan { get; private set; } = true;

        public ObservableCollection<TimeRecordModel> CalendarItemsSource { get; private set; } = new ObservableCollection<TimeRecordModel>();
        public bool IsCalendarRefreshingProperty { get; private set; }
        public ObservableCollection<TimeRecordModel> ItemsSource { get; private set; } = new ObservableCollection<TimeRecordModel>();
        public bool IsRefreshingProperty { get; private set; }
        public ObservableCollection<PlanInfoModel> PlanItemsSource { get; private set; } = new ObservableCollection<PlanInfoModel>();
        public bool IsPlanRefreshingProperty { get; private set; }

        public ICommand CalendarRefreshCommand => new Command(() => { });
        public ICommand RefreshCommand => new Command(() => { });
        public ICommand PlanRefreshCommand => new Command(() => { });
        public ICommand DoToggleBookingState => new Command<TimeRecordModel>(item => { });
        public ICommand DoToggleOfflineState => new Command<TimeRecordModel>(item => { });

        public override void Init(object initData)
        {
            base.Init(initData);
            Title = AppResources.DAY_INFO;
            DataModel = (CalendarModel)initData;
        }
    }
}
