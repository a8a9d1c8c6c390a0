/*
 * Clears the toolbar items and places a padded, background-colored FormLayout inside a ScrollView,
 * so subclass content taller than the screen can scroll.
 */
using ZenreRex.Core.Extensions;
using ZenreRex.Core.SQL;
using Xamarin.Forms;

namespace ZenreRex.Core.Pages.Base
{
    public class ScrollBasePage : BasePage
    {
        public ScrollBasePage()
        {
            ToolbarItems.Clear();

            FormLayout = new StackLayout
            {
                BackgroundColor = SimpleStorage.ColorSet.Background,
                Padding = new Thickness(15, 10, 15, 20)
            };

            Content = new ScrollView {Content = FormLayout};
        }
    }
}
