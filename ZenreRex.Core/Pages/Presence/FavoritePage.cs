/*
 * Builds the favourites list: a search bar and sort button on top, and a Syncfusion SfListView
 * below them. The search text, sort icon and sort command, the list's data and its refresh state
 * all bind to the page model. Each row is made by Row. Row puts tap and swipe recognizers on the
 * row and hands each gesture to a FavoritePageModel command, with the row's item as parameter.
 */
using Xamarin.Forms;
using ZenreRex.Core.Controls;
using ZenreRex.Core.Pages.Base;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;

namespace ZenreRex.Core.Pages.Presence
{
    /// <summary>
    /// The favourite colleagues with their status; search, sort, tap for the business card,
    /// swipe for the actions (left) or the calendar (right).
    /// </summary>
    class FavoritePage : MasterDetailBasePage
    {
        public FavoritePage()
        {
            var search = new CustomSearchBar { Placeholder = AppResources.SEARCH, FontSize = 14 };
            search.SetBinding(SearchBar.TextProperty, "SearchBarText");
            // The model supplies both the sort button's image and its command; the background
            // comes from the colour set in SimpleStorage.
            var sort = new Button { WidthRequest = 50, BackgroundColor = SimpleStorage.ColorSet.Background };
            sort.SetBinding(Button.ImageSourceProperty, "SortButtonImage");
            sort.SetBinding(Button.CommandProperty, "SortButton");
            FormLayout.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { search.WithHorizontalOptions(LayoutOptions.FillAndExpand), sort } });

            var list = new Syncfusion.ListView.XForms.SfListView { IsPullToRefreshEnabled = true, ItemTemplate = new DataTemplate(Row) };
            list.SetBinding(Syncfusion.ListView.XForms.SfListView.DataSourceProperty, "DataSource");
            list.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, "StatusList");
            list.SetBinding(ListView.IsRefreshingProperty, "IsRefreshingProperty");
            list.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            FormLayout.Children.Add(list);
        }

        object Row()
        {
            // A narrow bar at the start of the row, coloured by the item's StatusColor.
            var status = new BoxView { WidthRequest = 8 };
            status.SetBinding(BoxView.ColorProperty, "StatusColor");
            var name = new Label { FontAttributes = FontAttributes.Bold, FontSize = 17 };
            name.SetBinding(Label.TextProperty, "LastnameAndFirstname");
            var hint = new Label { FontSize = 15 };
            hint.SetBinding(Label.TextProperty, "Hint");
            var row = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { status, new StackLayout { Children = { name, hint } } } };
            // The model's command is looked up when the gesture fires, not when the row is built,
            // so a null Model makes the gesture do nothing.
            var tap = new TapGestureRecognizer { Command = new Command(p => Model?.TapEmployeeCommand.Execute(p)) };
            // The "." binding passes the row's own item as the command parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            // Swipes to the left and to the right run different model commands. All three
            // recognizers sit on the row, not on the cell.
            var left = new SwipeGestureRecognizer { Direction = SwipeDirection.Left, Command = new Command(p => Model?.SwipedLEmployeeCommand.Execute(p)) };
            left.SetBinding(SwipeGestureRecognizer.CommandParameterProperty, ".");
            var right = new SwipeGestureRecognizer { Direction = SwipeDirection.Right, Command = new Command(p => Model?.SwipedREmployeeCommand.Execute(p)) };
            right.SetBinding(SwipeGestureRecognizer.CommandParameterProperty, ".");
            row.GestureRecognizers.Add(tap);
            row.GestureRecognizers.Add(left);
            row.GestureRecognizers.Add(right);
            return new ViewCell { View = row };
        }

        PageModels.Presence.FavoritePageModel Model => BindingContext as PageModels.Presence.FavoritePageModel;
    }
}
