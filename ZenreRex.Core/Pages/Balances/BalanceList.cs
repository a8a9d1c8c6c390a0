/*
 * Shows balance entries as a full-height list of rows, each with a caption on the left and a bold
 * value on the right, colored from SimpleStorage.ColorSet. The list takes its items, its
 * refreshing state and its refresh command from its binding context, so the page's view model
 * supplies the data and handles pull-to-refresh. The row template is built once in the constructor
 * by SetupListTemplate.
 */
using ZenreRex.Core.SQL;
using Xamarin.Forms;

namespace ZenreRex.Core.Pages.Balances
{
    public class BalanceList : ListView
    {
        public BalanceList()
        {
            BackgroundColor = SimpleStorage.ColorSet.Background;
            SeparatorColor = SimpleStorage.ColorSet.ButtonHighlight;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            // Rows have a fixed height of 50, and the height request of 1000 asks for ample
            // vertical room on top of FillAndExpand.
            RowHeight = 50;
            HeightRequest = 1000;

            ItemTemplate = SetupListTemplate();

            // ItemsSource is bound to a binding-context property of the same name, so the view
            // model, not this control, owns the collection.
            this.SetBinding(ItemsSourceProperty, "ItemsSource");

            // Pull-to-refresh only works if the binding context provides the refresh command and
            // refreshing flag bound below.
            IsPullToRefreshEnabled = true;
            this.SetBinding(IsRefreshingProperty, "IsRefreshingProperty");
            this.SetBinding(RefreshCommandProperty, "RefreshCommand");
            

            // Clearing SelectedItem on each tap drops the selection highlight, so rows act as
            // read-only entries and the same row can be tapped again.
            ItemTapped += (s,e) => {
                SelectedItem = null;
            };
        }

        private DataTemplate SetupListTemplate()
        {
            return new DataTemplate(() =>
            {
                // The caption takes the free width, with a 200 width request, which pushes the
                // End-aligned value label to the right edge of the row.
                var captionLabel = new Label
                {
                    TextColor = SimpleStorage.ColorSet.Text,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 200,
                    FontSize = 17,
                };
                captionLabel.SetBinding(Label.TextProperty, "Label");

                var valueLabel = new Label
                {
                    TextColor = SimpleStorage.ColorSet.Text,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 20,
                    FontAttributes = FontAttributes.Bold,
                };
                valueLabel.SetBinding(Label.TextProperty, "Value");

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = SimpleStorage.ColorSet.Background,
                    Padding = new Thickness(10, 5, 10, 5),
                };

                stack.Children.Add(captionLabel);
                stack.Children.Add(valueLabel);

                // Each row is wrapped in a new ViewCell because a ListView template must return
                // cells, not bare views.
                return new ViewCell { View = stack };
            });
        }
    }
}
