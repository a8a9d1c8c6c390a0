/*
 * Shows a list of records. Each row has a coloured status stripe, a date and time header, and a
 * title underneath. The items, the refresh state and the refresh command all come by property name
 * from the list's binding context. A row's tap runs that row item's own TappedCommand, and the
 * list clears its built-in selection on every tap.
 */
using static ZenreRex.Core.SQL.SimpleStorage;
using ZenreRex.Core.Converter;
using Xamarin.Forms;

namespace ZenreRex.Core.Pages.Settings
{
    class OfflineRecordsList : ListView
    {
        public OfflineRecordsList()
        {
            BackgroundColor = ColorSet.Background;
            SeparatorColor = ColorSet.ButtonHighlight;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            // A row height of 50 matches the stripe image's HeightRequest of 50, so the status
            // colour fills the full height of each row.
            RowHeight = 50;
            HeightRequest = 1000;
            ItemTemplate = SetupListTemplate();
            // Resolved against whatever BindingContext the list has; until one is set, the list
            // has no items.
            this.SetBinding(ItemsSourceProperty, "ItemsSource");
            IsPullToRefreshEnabled = true;
            this.SetBinding(IsRefreshingProperty, "IsRefreshingProperty");
            this.SetBinding(RefreshCommandProperty, "RefreshCommand");
            // Nulling SelectedItem on each tap stops a row from staying highlighted; the real tap
            // action comes from the cell's TappedCommand binding.
            ItemTapped += (s, e) => { SelectedItem = null; };
        }

        /// <summary>
        /// The factory runs once for each cell the list creates, so every row gets its own control
        /// tree, and its bindings resolve against that row's item.
        /// </summary>
        private DataTemplate SetupListTemplate()
        {
            return new DataTemplate(() =>
            {
            // Only the background colour of this image shows, as an 8-wide vertical stripe,
            // because no Source is set.
            var cl = new Image()
                        {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 8,
                HeightRequest = 50
            };
            // Status is converted to a colour by KGColorValueConverter; OneWay means the stripe
            // never writes back to the item.
            cl.SetBinding(BackgroundColorProperty, new Binding("Status", BindingMode.OneWay,
                new KGColorValueConverter()));

                    var date = new Label()
                    {
                        TextColor = ColorSet.Text,
                        FontSize = 15,
                        FontAttributes = FontAttributes.Bold
                    };
                    // The format string shows day, month and four-digit year separated by dots,
                    // and drops the time part.
                    date.SetBinding(Label.TextProperty, new Binding("DateTime", BindingMode.Default, null, null, "{0:dd.MM.yyyy}"));

                    var time = new Label()
                    {
                        TextColor = ColorSet.Text,
                        FontSize = 15,
                        FontAttributes = FontAttributes.Bold
                    };
                    // Time comes from its own property, not from DateTime.
                    time.SetBinding(Label.TextProperty, "Time");

                    var message = new Label()
                    {
                        TextColor = ColorSet.Text,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        WidthRequest = 200,
                        FontSize = 12
                    };
                    message.SetBinding(Label.TextProperty, new Binding("Title"));
                    var dateTimeSl = new StackLayout()
                    {
                        Children = {date, time},
                        Orientation = StackOrientation.Horizontal,
                        BackgroundColor = ColorSet.Background
                    };

                    var  smallGridLayout = new StackLayout()
                    {
                        Children = { dateTimeSl , message},
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Center,
                        BackgroundColor = ColorSet.Background,
                        Spacing = 1
                    };


                    // Puts the stripe on the left and the text column on the right; the right
                    // padding of 5 keeps the text off the edge.
                    var gridLayout = new StackLayout()
                    {
                        Children = { cl, smallGridLayout },
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = ColorSet.Background,
                        Padding = new Thickness(0, 0, 5, 0)
                    };


                    var vCell = new MR.Gestures.ViewCell()
                    {
                        View = gridLayout
                    };
                    // The command is looked up on each row item, not on the list's context.
                    vCell.SetBinding(MR.Gestures.ViewCell.TappedCommandProperty, "TappedCommand");
                    // The path "." passes the row item itself as the command parameter.
                    vCell.SetBinding(MR.Gestures.ViewCell.TappedCommandParameterProperty, ".");

                    return vCell;
                });
        }
    }
}
