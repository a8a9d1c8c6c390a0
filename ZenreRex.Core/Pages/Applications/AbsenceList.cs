/*
 * A list view whose rows show an item's Title and a disclosure icon, colored through the item's
 * Color path. Tap and swipe gestures on each row go to TappedCommand and SwipedCommand on the
 * list's own binding context, with the tapped item as the tap parameter.
 */
using Xamarin.Forms;
using ZenreRex.Core.Resx;
using static ZenreRex.Core.SQL.SimpleStorage;

namespace ZenreRex.Core.Pages.Applications
{
    class AbsenceList : ListView
    {
        public AbsenceList()
        {

            BackgroundColor = ColorSet.MenuBackground;
            SeparatorColor = ColorSet.ButtonHighlight;
            RowHeight = 50;
            HeightRequest = 1000;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            ItemTemplate = SetupListTemplate();

            // Binds the list's items to a property named ItemsSource on the inherited binding
            // context, not on any item.
            SetBinding(ItemsSourceProperty, new Binding(nameof(ItemsSource)));

            ItemTapped += (s, e) =>
            {
                // Clearing the selection right after each tap keeps the row from staying
                // highlighted.
                SelectedItem = null;
            };
        }
        DataTemplate SetupListTemplate()
        {

            DataTemplate template = new DataTemplate(() =>
            {
                Label label = new Label();
                label.SetBinding(Label.TextProperty, "Title");
                // Text and background colors come from the Color.Color and Color.BackgroundColor
                // paths of each row item.
                label.SetBinding(Label.TextColorProperty, "Color.Color");
                label.HorizontalOptions = LayoutOptions.StartAndExpand;
                label.VerticalOptions = LayoutOptions.Center;
                label.FontSize = 15;

                Image disclosureIndicatorImage = new Image
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,

                    Source = "icondisclose"
                };

                disclosureIndicatorImage.WidthRequest = 20;
                disclosureIndicatorImage.HeightRequest = 20;
                disclosureIndicatorImage.Scale = 0.6;
                disclosureIndicatorImage.Opacity = 0.4;

                StackLayout stackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(10, 5, 10, 5),
                    Children = { label, disclosureIndicatorImage }
                };
                stackLayout.SetBinding(VisualElement.BackgroundColorProperty, "Color.BackgroundColor");
                MR.Gestures.ViewCell viewCell = new MR.Gestures.ViewCell
                {
                    View = stackLayout
                };

                // The source is the list's BindingContext as it stands when each cell is created,
                // so commands resolve on the owning model and not on the row item.
                viewCell.SetBinding(MR.Gestures.ViewCell.TappedCommandProperty, new Binding("TappedCommand", converter: null, source: BindingContext));
                // The path "." passes the row item itself as the tap parameter.
                viewCell.SetBinding(MR.Gestures.ViewCell.TappedCommandParameterProperty, new Binding("."));
                viewCell.SetBinding(MR.Gestures.ViewCell.SwipedCommandProperty, new Binding("SwipedCommand", converter: null, source: BindingContext));

                return viewCell;

            });
            return template;
        }
    }
}
