/*
 * Lists the entries of one day in a pull-to-refresh list whose rows size to their content. Each
 * row shows a strip coloured from Status, the time beside the title, an offline icon and, when the
 * page model allows status changes, a booking-state button. The item, refresh-state and
 * refresh-command bindings target the list's binding context. The template also reads that context
 * directly as a DayInfoPageModel while it builds each cell.
 */
using Xamarin.Forms;
using ZenreRex.Core.Controls;
using ZenreRex.Core.Converter;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.PageModels.Calendar;
using static ZenreRex.Core.SQL.SimpleStorage;

namespace ZenreRex.Core.Pages.Calendar
{
    internal class DayInfoList : ListView
    {
        public DayInfoList()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            BackgroundColor = ColorSet.Background;
            SeparatorColor = ColorSet.ButtonHighlight;
            // Uneven rows let each cell take the height of its content instead of a fixed row
            // height; the status strip still requests 50.
            HasUnevenRows = true;
            ItemTemplate = SetupListTemplate();
            IsPullToRefreshEnabled = true;
            SetBinding(IsRefreshingProperty, new Binding("IsRefreshingProperty"));
            SetBinding(ItemsSourceProperty, new Binding("ItemsSource"));
            SetBinding(RefreshCommandProperty, new Binding("RefreshCommand"));
        }

        private DataTemplate SetupListTemplate()
        {
            return new DataTemplate(() =>
            {
                Image statusColumn;
                Label timeField, textField;
                CustomButton btn, btnOff;
                StackLayout bookingLine, bookingTimeTitleLine, layout;
                MR.Gestures.ViewCell viewCell;

                statusColumn = new Image { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, WidthRequest = 8, HeightRequest = 50 };
                statusColumn.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Status", BindingMode.OneWay, new KGColorValueConverter()));

                // MinimumWidthRequest reserves at least 50 units for the time when the title
                // leaves little room on the line.
                timeField = new Label { TextColor = ColorSet.Text, HorizontalOptions = LayoutOptions.Start, FontSize = 15, FontAttributes = FontAttributes.Bold, MinimumWidthRequest = 50 };
                timeField.SetBinding(Label.TextProperty, "Time");

                textField = new Label { TextColor = ColorSet.Text, HorizontalOptions = LayoutOptions.StartAndExpand, FontSize = 15, FontAttributes = FontAttributes.Bold };
                textField.SetBinding(Label.TextProperty, "Title");

                btn = Form.ButtonWithImage("iconkgchange");
                btn.VerticalOptions = LayoutOptions.Center;
                btn.HorizontalOptions = LayoutOptions.End;
                btn.SetBinding(IsVisibleProperty, "IsKG");
                // The source is the list's BindingContext as read when the cell is created, so the
                // command resolves on the page model, while "." passes the row item as the
                // parameter.
                btn.SetBinding(MR.Gestures.Button.TappedCommandProperty, new Binding("DoToggleBookingState", BindingMode.Default, null, null, null, BindingContext));
                btn.SetBinding(MR.Gestures.Button.TappedCommandParameterProperty, new Binding("."));


                btnOff = Form.ButtonWithImage("iconoffline");
                btnOff.VerticalOptions = LayoutOptions.Center;
                btnOff.HorizontalOptions = LayoutOptions.End;
                btnOff.SetBinding(MR.Gestures.Button.TappedCommandProperty, new Binding("DoToggleOfflineState", BindingMode.Default, null, null, null, BindingContext));
                btnOff.SetBinding(MR.Gestures.Button.TappedCommandParameterProperty, new Binding("."));
                btnOff.SetBinding(IsVisibleProperty, "IsOffline");
                
                bookingTimeTitleLine = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, BackgroundColor = ColorSet.Background, Spacing = 4.0 };
                bookingTimeTitleLine.Children.Add(timeField);
                bookingTimeTitleLine.Children.Add(textField);

                bookingLine = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = ColorSet.Background, Padding = new Thickness(0, 0, 5, 0) };
                bookingLine.Children.Add(statusColumn);
                bookingLine.Children.Add(bookingTimeTitleLine);
                bookingLine.Children.Add(btnOff.WithPadding(0,5,0,5));

                // layout is the same StackLayout as bookingLine, so the conditional button below
                // is appended after the offline icon.
                layout = bookingLine;
                // Precondition: the list's BindingContext must already be a DayInfoPageModel when
                // cells are created. A null context throws NullReferenceException, and a context
                // of another type throws InvalidCastException. The flag is read for each cell, so
                // cells built after it changes can differ from earlier ones.
                if (((DayInfoPageModel)BindingContext).StatusChangeAllowed)
                {
                    layout.Children.Add(btn.WithPadding(0, 5, 10, 5));
                }

                viewCell = new MR.Gestures.ViewCell { View = layout };

                return viewCell;
            });
        }
    }
}
