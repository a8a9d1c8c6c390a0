/*
 * Lists substitute entries from the binding context's ItemsSource, with an X button on each row.
 * Each row shows the entry's Substitute and its Responsibility list converted to text. The X
 * button runs the StatusButton command taken from the list's own binding context and passes the
 * row's item as the parameter. Rows are 80 high, and whenever ItemsSource changes the list sets
 * its own height request so that it matches the total height of the rows.
 */
namespace ZenreRex.Core.Pages.Workflow.Item
{
    using System;
    using Xamarin.Forms;
    using static ZenreRex.Core.SQL.SimpleStorage;
    using Converter;
    using Syncfusion.DataSource.Extensions;
    using System.Linq;
    using Controls;

    class SubstituteList : ListView
    {
        public SubstituteList()
        {
            this.BackgroundColor = ColorSet.Background;
            this.SeparatorColor = ColorSet.ButtonHighlight;
            this.WidthRequest = 10;
            this.HasUnevenRows = true;

            this.ItemTemplate = SetupListTemplate();

            this.SetBinding(ListView.ItemsSourceProperty, "ItemsSource");

            // A tap only clears the selection, so no row stays selected afterwards and the same
            // row can be tapped again.
            this.ItemTapped += (s, e) => { this.SelectedItem = null; };
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The height follows the item count. For example, three items give 3 × 80 = 240, which
            // matches the 80-high cells built by the template.
            if (this.ItemsSource != null && propertyName.Equals("ItemsSource"))
            {
                HeightRequest = this.ItemsSource.ToList().Count();
                HeightRequest = HeightRequest * 80;
            }
        }

        DataTemplate SetupListTemplate()
        {
            return new DataTemplate(() =>
            {

                Label lbSubstituteEmployee = new Label
                {
                    TextColor = ColorSet.Text,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    WidthRequest = 200,
                    FontSize = 12
                    };
                lbSubstituteEmployee.SetBinding(Label.TextProperty, "Substitute");

                Label lbResponsibilityList = new Label
                {
                    TextColor = ColorSet.Text,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    WidthRequest = 200,
                    FontSize = 12
                };
                lbResponsibilityList.SetBinding(Label.TextProperty, "Responsibility", converter: new ListToStringConverter());

                CustomButton btDelete = new Controls.CustomButton
                {
                    Text = "X",
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 13,
                    FontAttributes = FontAttributes.Bold,
                    BorderWidth = 1

                };


                // This binding's source is the list's BindingContext as it stands when the cell is
                // built, not the row item. The command therefore comes from the list's view model,
                // while the parameter below is the row item itself.
                btDelete.SetBinding(MR.Gestures.Button.TappedCommandProperty, new Binding("StatusButton", BindingMode.Default, source: this.BindingContext));
                btDelete.SetBinding(MR.Gestures.Button.TappedCommandParameterProperty, ".");

                StackLayout lbList = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = ColorSet.Background,
                    Spacing = 1,
                    Children =
                    {
                        lbSubstituteEmployee,
                        lbResponsibilityList,
                    }
                };

                StackLayout goList = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = ColorSet.Background,
                    Padding = new Thickness(0, 10, 5, 10),
                    Children =
                    {
                        lbList,
                        btDelete
                    }

                };

                // Both the layout and the cell are set to 80 high, the same per-row figure that
                // OnPropertyChanged multiplies by. HasUnevenRows lets this cell height take
                // effect.
                ViewCell cell = new ViewCell { View = goList };
                goList.HeightRequest = 80;
                cell.Height = 80;
                return cell;
            });

        }
    }
}
