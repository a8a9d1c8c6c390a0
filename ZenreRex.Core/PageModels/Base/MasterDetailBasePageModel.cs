using System.Windows.Input;
using Xamarin.Forms;
using ZenreRex.Core.PageModels.Booking;

namespace ZenreRex.Core.PageModels.Base
{
    /// <summary>
    /// Base of the top-level pages of the main menu, whose toolbar leads to the booking page.
    /// </summary>
    public abstract class MasterDetailBasePageModel : BasePageModel
    {
        public ICommand GoToBookingPage => new Command(async () => await CoreMethods.PushPageModel<BookingPageModel>());
    }
}
