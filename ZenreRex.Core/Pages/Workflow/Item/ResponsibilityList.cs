/*
 * Shows the responsibilities from the binding context's Responsibility collection. Each row pairs
 * the item's Item.Title with a switch bound to its IsSelected flag. Tapping a row flips IsSelected
 * in code and then clears the selection, so both the switch and a tap on the row drive the same
 * flag.
 */
namespace ZenreRex.Core.Pages.Workflow.Item
{
    using Xamarin.Forms;
    using static SQL.SimpleStorage;
    using Models.Workflow;

    class ResponsibilityList: ListView
    {
        public ResponsibilityList()
        {
            this.BackgroundColor = ColorSet.Background;
            this.SeparatorColor = ColorSet.ButtonHighlight;

            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalOptions = LayoutOptions.FillAndExpand;
            this.RowHeight = 50;
            this.HeightRequest = 1000;

            // Bind the desired template for each Item in the ListView
            this.ItemTemplate = SetupListTemplate();

            // Set binding for ItemsSource
            this.SetBinding(ListView.ItemsSourceProperty, "Responsibility");

            // Set ListView events
            this.ItemSelected += (sender, e) =>
            {
                // Clearing SelectedItem below raises ItemSelected again with a null item, and this
                // check ignores that second call. Clearing the selection also lets the same row be
                // tapped again to toggle it back.
                if (e.SelectedItem == null)
                    return;

                Responsibility item = (Responsibility)e.SelectedItem;
                item.IsSelected = !item.IsSelected;
                ((ListView)sender).SelectedItem = null;

            };
        }

        DataTemplate SetupListTemplate()
        {
            return new DataTemplate(() =>
            {
                Label lbEmployeeName = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                };

                lbEmployeeName.SetBinding(Label.TextProperty, "Item.Title");

                Switch sIsSelected = new Switch();
                sIsSelected.SetBinding(Switch.IsToggledProperty, "IsSelected");

                RelativeLayout goList = new RelativeLayout();

                // The label starts 5 in from the left and top and stops 60 short of the right
                // edge. In a 400-wide row it spans 5 to 345, and in the 50-high row it is 40 high.
                goList.Children.Add(lbEmployeeName,
                                    Constraint.Constant(5),
                                    Constraint.Constant(5),
                                    Constraint.RelativeToParent(parent => { return parent.Width - 60; }),
                                    Constraint.RelativeToParent(parent => { return parent.Height - 10; })
                                   );

                // The switch starts 55 from the right edge and is 50 wide, leaving a 5-unit margin
                // on the right.
                goList.Children.Add(sIsSelected,
                                    Constraint.RelativeToParent(parent => { return parent.Width - 55; }),
                                    Constraint.Constant(5),
                                    Constraint.Constant(50),
                                    Constraint.RelativeToParent(parent => { return parent.Height - 10; })
                                   );

                return new ViewCell { View = goList };
            });

        }
    }
}
