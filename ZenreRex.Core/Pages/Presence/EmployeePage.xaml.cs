/*
 * Builds the employee detail page in code. The page has a status strip and a header with name,
 * status, hint and photo, then a scrolling details grid with business and private contact rows and
 * the substitute and emergency contact lists, then a footer of action buttons. Every view binds by
 * path to the page model. Colours bind through the page itself, so they follow the page model's
 * ColorSet. The small static helpers place each label or button in a grid cell.
 */
using ZenreRex.Core.Controls;
using ZenreRex.Core.Converter;
using ZenreRex.Core.Resx;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenreRex.Core.Pages.Presence
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Pages/Presence/EmployeePage.xaml")]
    public partial class EmployeePage : Base.NavigationBasePage
    {
        /// <summary>
        /// Both lists are built in InitializeComponent; each gets its row template from the shared
        /// CreateListItem layout.
        /// </summary>
        private SfListView substitutesList;
        private SfListView contactList;

        public EmployeePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Row indices used below must match the order of rowVisibilityPaths: each entry's value,
        /// passed through GridRowVisibilityConverter, sets that row's height, so inserting a row
        /// means shifting every later index.
        /// </summary>
        private void InitializeComponent()
        {
            var gridRowVisibilityConverter = new GridRowVisibilityConverter();
            Resources = new ResourceDictionary();
            Resources.Add("gridRowVisibilityConverter", gridRowVisibilityConverter);

            var mainGrid = new Grid
            {
                RowSpacing = 4,
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            // status bar on the left
            var statusImage = new Image();
            statusImage.SetBinding(VisualElement.BackgroundColorProperty, "EmployeePresence.StatusColor");
            Grid.SetColumn(statusImage, 0);
            Grid.SetRowSpan(statusImage, 4);
            mainGrid.Children.Add(statusImage);

            // header
            var headerGrid = new Grid
            {
                RowSpacing = 4,
                ColumnSpacing = 0,
                Padding = new Thickness(10),
                Margin = new Thickness(0)
            };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 1);
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(128) });

            var nameLabel = new CustomLabel { FontAttributes = FontAttributes.Bold, FontSize = 24 };
            nameLabel.SetBinding(Label.TextProperty, "EmployeePresence.Name");
            Grid.SetColumn(nameLabel, 0);
            Grid.SetRow(nameLabel, 0);
            headerGrid.Children.Add(nameLabel);

            var statusLabel = new CustomLabel { FontSize = 15 };
            statusLabel.SetBinding(Label.TextProperty, "EmployeePresence.Status");
            Grid.SetColumn(statusLabel, 0);
            Grid.SetRow(statusLabel, 1);
            headerGrid.Children.Add(statusLabel);

            var hintLabel = new CustomLabel { FontSize = 15 };
            hintLabel.SetBinding(Label.TextProperty, "EmployeePresence.Hint");
            Grid.SetColumn(hintLabel, 0);
            Grid.SetRow(hintLabel, 2);
            headerGrid.Children.Add(hintLabel);

            var employeeImage = new Image();
            employeeImage.SetBinding(Image.SourceProperty, "EmployeeImage");
            Grid.SetColumn(employeeImage, 1);
            Grid.SetRowSpan(employeeImage, 3);
            headerGrid.Children.Add(employeeImage);

            mainGrid.Children.Add(headerGrid);

            var headerSeparator = CreateSeparator("BindingContext.ColorSet.Highlight");
            Grid.SetColumn(headerSeparator, 1);
            Grid.SetRow(headerSeparator, 1);
            mainGrid.Children.Add(headerSeparator);

            // details
            var scrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10, 0, 10, 0)
            };
            scrollView.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BindingContext.ColorSet.Background", source: this));
            Grid.SetColumn(scrollView, 1);
            Grid.SetRow(scrollView, 2);

            var detailsGrid = new Grid
            {
                RowSpacing = 2,
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };

            var rowVisibilityPaths = new[]
            {
                "BusinessIsVisible",
                "EmployeePresence.BusinessPhone",
                "EmployeePresence.BusinessMobile",
                "EmployeePresence.BusinessEmail",
                "PrivateIsVisible",
                "EmployeePresence.PrivatePhone",
                "EmployeePresence.PrivateMobile",
                "EmployeePresence.PrivateEmail",
                "SubstitutesIsVisible",
                "SubstitutesIsVisible",
                "SubstitutesIsVisible",
                "ContactsIsVisible",
                "ContactsIsVisible",
                "ContactsIsVisible"
            };
            foreach (var path in rowVisibilityPaths)
            {
                var row = new RowDefinition();
                row.SetBinding(RowDefinition.HeightProperty, new Binding(path, converter: gridRowVisibilityConverter));
                detailsGrid.RowDefinitions.Add(row);
            }
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            // business
            detailsGrid.Children.Add(CreateSectionHeader(AppResources.COMPANY, 0, 2));

            detailsGrid.Children.Add(CreateCaption(AppResources.PHONE, 1));
            detailsGrid.Children.Add(CreateValue("EmployeePresence.BusinessPhone", 1, 1));
            detailsGrid.Children.Add(CreateActionButton("BubbleImage", "ContextMenuBusinessPhone", 2, 1));

            detailsGrid.Children.Add(CreateCaption(AppResources.MOBILE, 2));
            detailsGrid.Children.Add(CreateValue("EmployeePresence.BusinessMobile", 2, 1));
            detailsGrid.Children.Add(CreateActionButton("BubbleImage", "ContextMenuBusinessMobile", 2, 2));

            detailsGrid.Children.Add(CreateCaption(AppResources.EMAIL, 3));
            detailsGrid.Children.Add(CreateValue("EmployeePresence.BusinessEmail", 3, 1));
            detailsGrid.Children.Add(CreateActionButton("EmailImage", "SendBusinessEmail", 2, 3));

            // private
            detailsGrid.Children.Add(CreateSectionHeader(AppResources.PRIVATE, 4, 2));

            detailsGrid.Children.Add(CreateCaption(AppResources.PHONE, 5));
            detailsGrid.Children.Add(CreateValue("EmployeePresence.PrivatePhone", 5, 1));
            detailsGrid.Children.Add(CreateActionButton("BubbleImage", "ContextMenuPrivatePhone", 2, 5));

            detailsGrid.Children.Add(CreateCaption(AppResources.MOBILE, 6));
            detailsGrid.Children.Add(CreateValue("EmployeePresence.PrivateMobile", 6, 1));
            detailsGrid.Children.Add(CreateActionButton("BubbleImage", "ContextMenuPrivateMobile", 2, 6));

            detailsGrid.Children.Add(CreateCaption(AppResources.EMAIL, 7));
            detailsGrid.Children.Add(CreateValue("EmployeePresence.PrivateEmail", 7, 1));
            detailsGrid.Children.Add(CreateActionButton("EmailImage", "SendPrivateEmail", 2, 7));

            // substitutes
            detailsGrid.Children.Add(CreateSectionHeader(AppResources.SUBSTITUTE, 8, 3));

            var substitutesSeparator = CreateSeparator("BindingContext.ColorSet.ButtonHighlight");
            Grid.SetRow(substitutesSeparator, 9);
            Grid.SetColumnSpan(substitutesSeparator, 3);
            detailsGrid.Children.Add(substitutesSeparator);

            substitutesList = new SfListView
            {
                ItemSize = 45,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                IsStickyGroupHeader = true
            };
            substitutesList.SetBinding(SfListView.ItemsSourceProperty, "SubstitutesList");
            substitutesList.SetBinding(SfListView.TapCommandProperty, "SubstitutesListItemTapped");
            Grid.SetRow(substitutesList, 10);
            Grid.SetColumnSpan(substitutesList, 3);
            substitutesList.ItemTemplate = CreateSubstitutesListItemTemplate();
            detailsGrid.Children.Add(substitutesList);

            // emergency contacts
            detailsGrid.Children.Add(CreateSectionHeader(AppResources.EMERGENCY_CONTACTS, 11, 3));

            var contactsSeparator = CreateSeparator("BindingContext.ColorSet.ButtonHighlight");
            Grid.SetRow(contactsSeparator, 12);
            Grid.SetColumnSpan(contactsSeparator, 3);
            detailsGrid.Children.Add(contactsSeparator);

            contactList = new SfListView
            {
                MinimumHeightRequest = 50,
                ItemSize = 45,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                IsStickyGroupHeader = true
            };
            contactList.SetBinding(SfListView.ItemsSourceProperty, "ContactsList");
            contactList.SetBinding(SfListView.TapCommandProperty, "ContactsListItemTapped");
            Grid.SetRow(contactList, 13);
            Grid.SetColumnSpan(contactList, 3);
            contactList.ItemTemplate = CreateContactListItemTemplate();
            detailsGrid.Children.Add(contactList);

            var detailsStack = new StackLayout();
            detailsStack.Children.Add(detailsGrid);
            scrollView.Content = detailsStack;
            mainGrid.Children.Add(scrollView);

            var footerSeparator = CreateSeparator("BindingContext.ColorSet.Highlight");
            Grid.SetRow(footerSeparator, 3);
            Grid.SetColumnSpan(footerSeparator, 2);
            mainGrid.Children.Add(footerSeparator);

            // footer
            var footerGrid = new Grid();
            Grid.SetRow(footerGrid, 4);
            Grid.SetColumnSpan(footerGrid, 2);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var calendarColumn = new ColumnDefinition();
            calendarColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("CalendarIsVisible", converter: gridRowVisibilityConverter));
            footerGrid.ColumnDefinitions.Add(calendarColumn);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            footerGrid.Children.Add(CreateActionButton("ContactImage", "AddContact", 0, 0));

            var calendarButton = CreateActionButton("CalendarImage", "PushCalendar", 1, 0);
            calendarButton.SetBinding(VisualElement.IsVisibleProperty, "CalendarIsVisible");
            footerGrid.Children.Add(calendarButton);

            footerGrid.Children.Add(CreateActionButton("FavoriteImage", "ToggleFavorite", 2, 0));

            mainGrid.Children.Add(footerGrid);

            Content = mainGrid;
        }

        /// <summary>
        /// Binds against the page rather than the element's own context, so the path must start
        /// with "BindingContext.".
        /// </summary>
        private StackLayout CreateSeparator(string colorPath)
        {
            // Placed in a 1-unit grid row, this one-unit-high layout shows only as a thin coloured
            // line.
            var separator = new StackLayout { HeightRequest = 1 };
            separator.SetBinding(VisualElement.BackgroundColorProperty, new Binding(colorPath, source: this));
            return separator;
        }

        /// <summary>
        /// Always starts in column 0; columnSpan 2 leaves the action-button column free, 3 spans
        /// the whole details grid.
        /// </summary>
        private CustomLabel CreateSectionHeader(string text, int row, int columnSpan)
        {
            var label = new CustomLabel
            {
                Text = text,
                FontAttributes = FontAttributes.Bold,
                FontSize = 17
            };
            // Captions get no colour binding, so only section headers follow the HighlightText
            // colour.
            label.SetBinding(Label.TextColorProperty, new Binding("BindingContext.ColorSet.HighlightText", source: this));
            Grid.SetColumn(label, 0);
            Grid.SetRow(label, row);
            Grid.SetColumnSpan(label, columnSpan);
            return label;
        }

        /// <summary>
        /// Column 0 is the fixed 70-unit caption column, which is sized for short words such as the
        /// phone and email captions.
        /// </summary>
        private static CustomLabel CreateCaption(string text, int row)
        {
            var label = new CustomLabel
            {
                Text = text,
                FontAttributes = FontAttributes.Bold,
                FontSize = 17
            };
            Grid.SetColumn(label, 0);
            Grid.SetRow(label, row);
            return label;
        }

        /// <summary>
        /// Always column 1, so a columnSpan of 2 runs over the action-button column.
        /// </summary>
        private static CustomLabel CreateValue(string path, int row, int columnSpan)
        {
            var label = new CustomLabel();
            // The path resolves against the inherited binding context, the page model, for example
            // EmployeePresence.BusinessPhone.
            label.SetBinding(Label.TextProperty, path);
            Grid.SetColumn(label, 1);
            Grid.SetRow(label, row);
            Grid.SetColumnSpan(label, columnSpan);
            return label;
        }

        private static CustomButton CreateActionButton(string imagePath, string commandPath, int column, int row)
        {
            var button = new CustomButton();
            button.SetBinding(Button.ImageProperty, imagePath);
            // Both the icon and the tap command come from page model properties, for example
            // BubbleImage with ContextMenuBusinessPhone in column 2, row 1.
            button.SetBinding(MR.Gestures.Button.TappedCommandProperty, commandPath);
            Grid.SetColumn(button, column);
            Grid.SetRow(button, row);
            return button;
        }
    }
}
