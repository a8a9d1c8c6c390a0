/*
 * Shows plan entries as a pull-to-refresh list of simple rows, each made of a coloured strip and a
 * bold text. Its bindings use the Plan-prefixed names, so it can share one binding context with a
 * list bound to ItemsSource and RefreshCommand without their bindings colliding.
 */
using Xamarin.Forms;
using ZenreRex.Core.Extensions;
using static ZenreRex.Core.SQL.SimpleStorage;

namespace ZenreRex.Core.Pages.Calendar
{
    internal class PlanInfoList : ListView
    {
        public PlanInfoList()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            BackgroundColor = ColorSet.Background;
            SeparatorColor = ColorSet.ButtonHighlight;
            HasUnevenRows = true;
            ItemTemplate = SetupListTemplate();
            IsPullToRefreshEnabled = true;
            // As in the other lists, the refresh-flag path is a literal property name, here
            // IsPlanRefreshingProperty.
            SetBinding(IsRefreshingProperty, new Binding("IsPlanRefreshingProperty"));
            SetBinding(ItemsSourceProperty, new Binding("PlanItemsSource"));
            SetBinding(RefreshCommandProperty, new Binding("PlanRefreshCommand"));
        }

        private DataTemplate SetupListTemplate()
        {
            return new DataTemplate(() =>
            {
                Image btnStatusColumn;
                Label btnTitle;
                StackLayout btnLine;
                MR.Gestures.ViewCell viewCell;

                btnStatusColumn = new Image { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, WidthRequest = 8, HeightRequest = 50 };
                // Bound without a converter, so each item's BackgroundColor must already be a
                // value that the BackgroundColor property accepts, unlike the Status-based strips
                // in the booking lists.
                btnStatusColumn.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");

                btnTitle = new Label { TextColor = ColorSet.Text, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.Center, FontSize = 15, FontAttributes = FontAttributes.Bold };
                // Rows carry no buttons or commands; the template reads only BackgroundColor and
                // Value from each item.
                btnTitle.SetBinding(Label.TextProperty, "Value");

                btnLine = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = ColorSet.Background, Padding = new Thickness(0, 0, 5, 0)};
                btnLine.Children.Add(btnStatusColumn);
                btnLine.Children.Add(btnTitle);

                viewCell = new MR.Gestures.ViewCell { View = btnLine };

                return viewCell;
            });
        }
    }
}
