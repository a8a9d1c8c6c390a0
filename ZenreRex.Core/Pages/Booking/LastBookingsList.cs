/*
 * Shows recent bookings in a pull-to-refresh list. Each row has a coloured status strip, the date
 * and time, a title and up to two icon buttons. The constructor binds the items, the refresh state
 * and the refresh command to the list's binding context, and the row template builds the view tree
 * of each cell. Button taps run commands taken from the list's context rather than from the row
 * item, and the row item is passed as the command parameter. Whether the booking-state button
 * exists in a row is decided by an access check each time a cell is built.
 */
using System;
using Xamarin.Forms;
using NormeLin.ApiModel.Access;
using NormeLin.Net.Security.Contract.Enums;
using ZenreRex.Core.Controls;
using ZenreRex.Core.Converter;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.SQL;
using static ZenreRex.Core.SQL.SimpleStorage;

namespace ZenreRex.Core.Pages.Booking
{
    internal class LastBookingsList : ListView
    {
        public LastBookingsList()
        {
            BackgroundColor = ColorSet.Background;
            SeparatorColor = ColorSet.ButtonHighlight;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            // A fixed row height of 50 matches the 50-high status strip in the template, so the
            // strip spans the full row; rows here do not size to their content.
            RowHeight = 50;
            HeightRequest = 1000;
            ItemTemplate = SetupListTemplate();
            SetBinding(ItemsSourceProperty, new Binding("ItemsSource"));
            IsPullToRefreshEnabled = true;
            // Refresh state and refresh command come from the same context as ItemsSource; the
            // path is the literal property name IsRefreshingProperty.
            SetBinding(IsRefreshingProperty, new Binding("IsRefreshingProperty"));
            SetBinding(RefreshCommandProperty, new Binding("RefreshCommand"));
            // Clears the selection right after any tap so that no row stays selected; row actions
            // happen only through the icon buttons.
            ItemTapped += (s, e) => {
                SelectedItem = null;
            };
        }

        private DataTemplate SetupListTemplate()
        {
            // The factory runs once for each created cell, so every step below runs per cell,
            // including reading BindingContext and the access check.
            return new DataTemplate(() =>
            {
                Image statusColumn;
                Label timeField, titleField, dateField;
                CustomButton btn, btnOff;
                StackLayout dateTimeLine, dateTimeTitleLine, layout;
                MR.Gestures.ViewCell viewCell;

                statusColumn = new Image { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, WidthRequest = 8, HeightRequest = 50 };
                statusColumn.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Status", BindingMode.OneWay, new KGColorValueConverter()));

                dateField = new Label { TextColor = ColorSet.Text, FontSize = 15, FontAttributes = FontAttributes.Bold };
                // Formats the item's DateTime as a two-digit day, a two-digit month and a
                // four-digit year, joined by dots.
                dateField.SetBinding(Label.TextProperty, new Binding("DateTime", stringFormat: "{0:dd.MM.yyyy}"));

                timeField = new Label { TextColor = ColorSet.Text, FontSize = 15, FontAttributes = FontAttributes.Bold };
                timeField.SetBinding(Label.TextProperty, "Time");

                titleField = new Label { TextColor = ColorSet.Text, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, WidthRequest=200, FontSize = 12 };
                titleField.SetBinding(Label.TextProperty, "Title");

                btn = Form.ButtonWithImage("iconkgchange");
                btn.VerticalOptions = LayoutOptions.Center;
                btn.HorizontalOptions = LayoutOptions.End;
                btn.SetBinding(IsVisibleProperty, "IsKG");
                // The explicit source is the list's BindingContext as it is when this cell is
                // built, so the command is looked up on the page-level context. The "." binding on
                // the next line hands the row's own item to the command. Cells built before the
                // list's context changes keep their old source.
                btn.SetBinding(MR.Gestures.Button.TappedCommandProperty, new Binding("DoToggleBookingState", BindingMode.Default, null, null, null, BindingContext));
                btn.SetBinding(MR.Gestures.Button.TappedCommandParameterProperty, new Binding("."));


                btnOff = Form.ButtonWithImage("iconoffline");
                btnOff.VerticalOptions = LayoutOptions.Center;
                btnOff.HorizontalOptions = LayoutOptions.End;
                btnOff.SetBinding(MR.Gestures.Button.TappedCommandProperty, new Binding("DoToggleOfflineState", BindingMode.Default, null, null, null, BindingContext));
                btnOff.SetBinding(MR.Gestures.Button.TappedCommandParameterProperty, new Binding("."));
                // Wired like the booking-state button, but shown only while the item's IsOffline
                // is true.
                btnOff.SetBinding(IsVisibleProperty, "IsOffline");

                dateTimeTitleLine = new StackLayout { Orientation = StackOrientation.Horizontal, BackgroundColor = ColorSet.Background };
                dateTimeTitleLine.Children.Add(dateField);
                dateTimeTitleLine.Children.Add(timeField);

                dateTimeLine = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, BackgroundColor = ColorSet.Background, Spacing = 1.0 };
                dateTimeLine.Children.Add(dateTimeTitleLine);
                dateTimeLine.Children.Add(titleField);

                
                layout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = ColorSet.Background, Padding = new Thickness(0, 0, 5, 0)};
                layout.Children.Add(statusColumn);
                layout.Children.Add(dateTimeLine);
                // The order of children fixes the layout: strip, then the date/time/title column,
                // then the offline icon, and last the optional booking-state icon at the right
                // edge.
                layout.Children.Add(btnOff.WithPadding(0, 5, 0, 5));
                // The booking-state button is added only when access to
                // DelegationBookingManagement with Execute is granted. Otherwise btn is never
                // placed in the row, whatever IsKG says.
                if (SimpleStorage.Access.IsAllowed(new AccessModel(FunctionAreaKey.DelegationBookingManagement.ToString(), new AccessFlag { Execute = true })))
                {
                    layout.Children.Add(btn.WithPadding(0, 5, 10, 5));
                }

                viewCell = new MR.Gestures.ViewCell { View = layout };

                return viewCell;
            });
        }
    }
}
