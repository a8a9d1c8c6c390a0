/*
 * Builds the row visuals for the employee page's substitutes and contacts lists, both from one
 * shared factory, so rows in both lists look alike. Each row is an outer grid with a star-height
 * content row over a one-unit separator row; the content holds a bold name bound to the item's
 * Name beside a dimmed disclosure icon in a fixed 20-unit column.
 */
using ZenreRex.Core.Controls;
using ZenreRex.Core.Pages.Base;
using Xamarin.Forms;
namespace ZenreRex.Core.Pages.Presence
{
    public partial class EmployeePage : NavigationBasePage
    {
        // Row template of the substitutes list
        private DataTemplate CreateSubstitutesListItemTemplate()
        {
            // Passing the method group lets the template call CreateListItem once per row, so each
            // row gets its own controls.
            return new DataTemplate(CreateListItem);
        }

        // Row template of the contacts list
        private DataTemplate CreateContactListItemTemplate()
        {
            return new DataTemplate(CreateListItem);
        }

        /// <summary>
        /// Returns a new grid on every call, because one element can have only one parent and
        /// cannot sit in several rows.
        /// </summary>
        private object CreateListItem()
        {
            var itemGrid = new Grid
            {
                StyleId = "contactListDataTemplate",
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0)
            };
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            // The height of 1 matches the separator's HeightRequest, which gives a one-unit line
            // under each row.
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 10,
                Margin = new Thickness(0)
            };
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            Grid.SetRow(contentGrid, 0);

            var nameLabel = new CustomLabel
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 17
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            Grid.SetColumn(nameLabel, 0);
            contentGrid.Children.Add(nameLabel);

            var discloseImage = new Image
            {
                Source = ImageSource.FromFile("icondisclose"),
                Scale = 0.6,
                Opacity = 0.4
            };
            Grid.SetColumn(discloseImage, 1);
            contentGrid.Children.Add(discloseImage);

            itemGrid.Children.Add(contentGrid);

            var separator = new StackLayout
            {
                HeightRequest = 1
            };
            // The source is the page, so the path goes through the page's BindingContext; the
            // row's own binding context is only the list item.
            separator.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BindingContext.ColorSet.ButtonHighlight", source: this));
            Grid.SetRow(separator, 1);
            itemGrid.Children.Add(separator);

            return itemGrid;
        }
    }
}
