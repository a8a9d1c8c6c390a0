using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using ZenreRex.Core.Models.Booking;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;

namespace ZenreRex.Core.PageModels.Booking
{
    /// <summary>
    /// Clocking in and out, now or afterwards, with or without a reason; the last bookings.
    /// </summary>
    public class BookingPageModel : NavigationBasePageModel
    {
        public bool DateTimeVisible { get; set; }
        public DateTime Date { get; set; } = DateTime.Today;
        public TimeSpan Time { get; set; }
        public bool IsMemo { get; set; }
        public string Memo { get; set; }
        public string StatusText { get; set; }
        public ObservableCollection<TimeRecordModel> ItemsSource { get; set; } = new ObservableCollection<TimeRecordModel>();
        public bool IsRefreshingProperty { get; set; }

        public ICommand DoComing => new Command(() => { });
        public ICommand DoGoing => new Command(() => { });
        public ICommand ShowComingOptions => new Command(() => { });
        public ICommand ShowGoingOptions => new Command(() => { });
        public ICommand RefreshCommand => new Command(() => { });
        public ICommand DoToggleBookingState => new Command<TimeRecordModel>(item => { });
        public ICommand DoToggleOfflineState => new Command<TimeRecordModel>(item => { });

        public override void Init(object initData)
        {
            base.Init(initData);
            Title = AppResources.BOOKING;
        }
    }
}
