/*
 * Base for modal pages: it starts with no toolbar items, creates a padded, background-colored
 * FormLayout, and makes it the page Content. On phones, a transparent divider is placed first so
 * that content added by subclasses starts below it. It also builds a bold title label bound to the
 * binding context's Title inside a horizontal headline row.
 */
using ZenreRex.Core.Extensions;
using ZenreRex.Core.SQL;
using Xamarin.Forms;

namespace ZenreRex.Core.Pages.Base
{
    public class ModalBasePage : BasePage
    {
        public ModalBasePage()
        {
            // Done first, so the page has no toolbar items regardless of what the base constructor
            // added.
            ToolbarItems.Clear();

            FormLayout = new StackLayout
            {
                BackgroundColor = SimpleStorage.ColorSet.Background,
                Padding = new Thickness(15, 10, 15, 20)
            };

            var title = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = SimpleStorage.ColorSet.Background,
                TextColor = SimpleStorage.ColorSet.HighlightText,
                FontSize = 17,
                FontAttributes = FontAttributes.Bold
            };

            // The binding is by name, so the label shows whatever Title the binding context
            // exposes.
            title.SetBinding(Label.TextProperty, new Binding("Title"));

            var headline = new StackLayout
            {
                BackgroundColor = SimpleStorage.ColorSet.Background,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 18, 10, 0),
                HeightRequest = 40
            };

            headline.Children.Add(title);

            // Because the divider is added before anything else, every child a subclass adds later
            // sits below this gap.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                FormLayout.Children.Add(Form.Divider(Color.Transparent,40));
            }

            Content = FormLayout;
        }
    }
}
