/*
 * Sets up a navigation page with no toolbar items and a padded, background-colored FormLayout as
 * Content. On phones, a transparent divider is added first, so subclass content starts below it.
 */
using ZenreRex.Core.Extensions;
using ZenreRex.Core.SQL;
using Xamarin.Forms;

namespace ZenreRex.Core.Pages.Base
{
    public class NavigationBasePage : BasePage
    {
        public NavigationBasePage()
        {
            ToolbarItems.Clear();

            FormLayout = new StackLayout
            {
                BackgroundColor = SimpleStorage.ColorSet.Background,
                Padding = new Thickness(15, 10, 15, 20)
            };

            // Only phones get this top spacer.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                FormLayout.Children.Add(Form.Divider(Color.Transparent, 40));
            }

            Content = FormLayout;
        }
    }
}
