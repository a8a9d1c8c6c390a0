/*
 * Shows a day's calendar entries as a list that can be pulled to refresh. Each row has a
 * status-colored stripe, time and title, an offline button and, when allowed, a status-change
 * button. The constructor binds refresh state, items and the refresh command to the list's binding
 * context. The row template from SetupListTemplate runs once per created cell and reads that same
 * context to get the button commands. It casts that context to DayInfoPageModel, so the context
 * must be that type before rows are built, or the cast throws.
 */
using ZenreRex.Core.Converter;
using ZenreRex.Core.Extensions;
using MR.Gestures;
using Xamarin.Forms;
using ZenreRex.Core.Models;
using Syncfusion.ListView.XForms;
using static ZenreRex.Core.SQL.SimpleStorage;
using ZenreRex.Core.Controls;
using ZenreRex.Core.PageModels.Calendar;

namespace ZenreRex.Core.Pages.Calendar
{
    internal class CalendarInfoList:Xamarin.Forms.ListView
    {
        public CalendarInfoList()
        {
            HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            BackgroundColor = ColorSet.Background;
            SeparatorColor = ColorSet.ButtonHighlight;
            // Rows take their height from their content, here at least the 50-unit stripe image.
            HasUnevenRows = true;


            ItemTemplate = SetupListTemplate();

            IsPullToRefreshEnabled = true;
            // These paths resolve against the list's binding context (the page model), not against
            // each item.
            this.SetBinding(IsRefreshingProperty, "IsCalendarRefreshingProperty");
            this.SetBinding(ItemsSourceProperty, "CalendarItemsSource");

            this.SetBinding(RefreshCommandProperty, "CalendarRefreshCommand");
        }

        private Xamarin.Forms.DataTemplate SetupListTemplate()
        {
            return new Xamarin.Forms.DataTemplate(() =>
            {


                // Start Cell definition
                var image = new Xamarin.Forms.Image
                {
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.Start,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Start,
                    WidthRequest = 8,
                    HeightRequest = 50,
                };
                // The stripe's color follows the item's Status through the converter; OneWay means
                // the view never writes back.
                image.SetBinding(Xamarin.Forms.VisualElement.BackgroundColorProperty,
                   new Xamarin.Forms.Binding("Status", Xamarin.Forms.BindingMode.OneWay, new KGColorValueConverter()));


                var labelTime = new Xamarin.Forms.Label
                {
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.Start,
                    TextColor = ColorSet.Text,
                    FontSize = 15,
                    FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                    MinimumWidthRequest=50,
                };
                labelTime.SetBinding(Xamarin.Forms.Label.TextProperty, "Time");

                var labelTitle = new Xamarin.Forms.Label
                {
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.StartAndExpand,
                    TextColor = ColorSet.Text,
                    FontSize = 15,
                    FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                };
                labelTitle.SetBinding(Xamarin.Forms.Label.TextProperty, "Title");


                CustomButton kg = Extensions.Form.ButtonWithImage("iconkgchange");
                kg.HorizontalOptions = Xamarin.Forms.LayoutOptions.End;
                kg.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
                kg.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, "IsKG");
                // Inside the template lambda, BindingContext is the list's context at the moment
                // the cell is created. So the command comes from the page model, while the tap
                // parameter comes from the row's own item.
                kg.SetBinding(MR.Gestures.Button.TappedCommandProperty,
                      new Xamarin.Forms.Binding("DoToggleBookingState", source: BindingContext));
                // The path "." passes the whole item bound to this cell as the command parameter,
                // so the command knows which entry was tapped.
                kg.SetBinding(MR.Gestures.Button.TappedCommandParameterProperty, new Xamarin.Forms.Binding("."));


                CustomButton offline = Extensions.Form.ButtonWithImage("iconoffline");
                offline.HorizontalOptions = Xamarin.Forms.LayoutOptions.End;
                offline.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
                offline.SetBinding(MR.Gestures.Button.TappedCommandProperty,
                       new Xamarin.Forms.Binding("DoToggleOfflineState", source: BindingContext));
                offline.SetBinding(MR.Gestures.Button.TappedCommandParameterProperty, new Xamarin.Forms.Binding("."));
                // The offline button shows only for items whose IsOffline is true.
                offline.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, "IsOffline");


                var innerRowLayout = new Xamarin.Forms.StackLayout
                {
                    Orientation = Xamarin.Forms.StackOrientation.Horizontal,
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                    BackgroundColor = ColorSet.Background,
                    Spacing = 4,
                    Children =
                    {
                        labelTime,
                        labelTitle,
                    }
                };


                var rowLayout = new Xamarin.Forms.StackLayout
                {
                    Orientation = Xamarin.Forms.StackOrientation.Horizontal,
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                    BackgroundColor = ColorSet.Background,
                    Padding = new Xamarin.Forms.Thickness(0, 0, 5, 0),
                    Children =
                    {
                        image,
                        innerRowLayout,
                        offline.WithPadding(0, 5, 0, 5),
                    }
                };
                // This is the same StackLayout instance, not a copy, so adding to it changes
                // rowLayout too.
                var rowLayoutWithKg = rowLayout;

                // StatusChangeAllowed is read once, when each cell is created. Cells that already
                // exist keep or lack the status button even if the flag changes later.
                if (((DayInfoPageModel)((Xamarin.Forms.BindableObject)this).BindingContext).StatusChangeAllowed)
                {
                    // When added, the status button comes after the offline button, so it sits at
                    // the far right of the row.
                    rowLayoutWithKg.Children.Add(kg.WithPadding(0, 5, 10, 5));
                }

                // The row goes in an MR.Gestures ViewCell rather than the standard one.
                var cell = new MR.Gestures.ViewCell
                {
                    View = rowLayoutWithKg
                };

                return cell;

            });
        }
    }
}
