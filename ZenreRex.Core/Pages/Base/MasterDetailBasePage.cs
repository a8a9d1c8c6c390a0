/*
 * Base for top-level pages: it may add a Booking toolbar button when access rules allow, then
 * builds the shared padded FormLayout, either directly as Content or inside a ScrollView.
 * Subclasses fill FormLayout after this constructor runs.
 */
using Plugin.Connectivity;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.SQL;
using NormeLin.ApiModel.Access;
using NormeLin.Net.Security.Contract.Enums;
using Xamarin.Forms;

namespace ZenreRex.Core.Pages.Base
{
    public class MasterDetailBasePage : BasePage
    {
        public MasterDetailBasePage(bool scroll = false)
        {
            // && binds tighter than ||, so the booking check runs when the device is online and
            // not in offline mode, or, regardless of connectivity, when Create access on
            // FA_BALANCES is granted.
            if (CrossConnectivity.Current.IsConnected && !SimpleStorage.OfflineModus || SimpleStorage.Access.IsAllowed(new AccessModel(FunctionAreaKey.FA_BALANCES.ToString(), new AccessFlag
            {
                Create = true
            })))
            {
                if (SimpleStorage.Access.IsAllowed(new AccessModel(FunctionAreaKey.FA_BOOKING.ToString(), new AccessFlag
                {
                    Create = true
                })))
                {
                    var booking = new ToolbarItem { IconImageSource = "iconbooking", Text = "Booking" };
                    // The command is resolved by name from the binding context, so the view model
                    // must expose GoToBookingPage for the button to do anything.
                    booking.SetBinding(MenuItem.CommandProperty, "GoToBookingPage");
                    ToolbarItems.Add(booking);
                }
            }    
           
            FormLayout = new StackLayout { BackgroundColor = SimpleStorage.ColorSet.Background, Padding = new Thickness(15, 10, 15, 20) };
            
            // BalancesPage passes false here, so its ListView does the scrolling on its own.
            if (scroll)
            {
                Content = new ScrollView { Content = FormLayout};
            }
            else
            {
                Content = FormLayout;
            }
        }
    }
}
