/*
 * Shows a list of project bookings together with a date picker, three time totals, an Add button
 * and a Send button, all bound by path to the page's binding context. ProjectList inherits that
 * context and binds its rows to the context's ItemsSource property. Each booking is drawn as
 * minutes beside a column of project, cost centre, cost unit and activity, with an X button at the
 * end. The X button's command and the cost-unit line's visibility come from the list's shared
 * context, not from the row item. As a result, one StatusButton command serves every row and
 * receives the tapped item as its parameter.
 */
using Xamarin.Forms;

using ZenreRex.Core.Resx;
using ZenreRex.Core.Controls;
using ZenreRex.Core.Extensions;
using static ZenreRex.Core.SQL.SimpleStorage;
using ZenreRex.Core.Converter;

namespace ZenreRex.Core.Pages.Projects
{
    class ProjectList : ListView
	{
		public ProjectList()
		{
			BackgroundColor = ColorSet.Background;
			SeparatorColor = ColorSet.ButtonHighlight;

			HorizontalOptions = LayoutOptions.FillAndExpand;
			VerticalOptions = LayoutOptions.FillAndExpand;

			// Rows have a fixed height, so every row is 80 units tall whether or not its cost-unit
			// line is visible.
			RowHeight = 80;
			HeightRequest = 1000;

			ItemTemplate = SetupListTemplate();
			// The path "ItemsSource" is looked up on the list's binding context, so the bookings
			// come from that object's own ItemsSource property.
			SetBinding(ItemsSourceProperty, new Binding("ItemsSource"));
			// Clearing the selection on every tap keeps a tapped row from staying highlighted.
			ItemTapped += (s, e) => { SelectedItem = null; };
		}

		DataTemplate SetupListTemplate()
		{
			// The factory runs for each cell created, so every row gets its own labels and button.
			return new DataTemplate(() => 
			{
                var minuteLabel = new Label { WidthRequest = 50, TextColor = ColorSet.Text, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 13, FontAttributes = FontAttributes.Bold, };
                // Minutes passes through TimeConverter before it becomes the label text.
                minuteLabel.SetBinding(Label.TextProperty, "Minutes", converter:new TimeConverter());



                var projectLabel = new Label { TextColor = ColorSet.Text, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, WidthRequest = 200, FontSize = 12 };
		        projectLabel.SetBinding(Label.TextProperty, "Project");

                var costCenterLabel = new Label { TextColor = ColorSet.Text, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, WidthRequest = 200, FontSize = 12 };
                costCenterLabel.SetBinding(Label.TextProperty, "CostCenter");

                var costGenLabel = new Label { TextColor = ColorSet.Text, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, WidthRequest = 200, FontSize = 12 };
                costGenLabel.SetBinding(Label.TextProperty, "CostGen");
		        // Here BindingContext is the ProjectList's context, read when the cell is built
		        // and fixed as the source. Visibility therefore follows KtrInHierarchie on that
		        // shared object rather than on the row item.
		        costGenLabel.SetBinding(IsVisibleProperty, new Binding("KtrInHierarchie", source: BindingContext));


                var activityLabel = new Label { TextColor = ColorSet.Text, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, WidthRequest = 200, FontSize = 12 };
                activityLabel.SetBinding(Label.TextProperty, "Activity");

                var statusButton = new CustomButton { Text = "X", HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center, FontSize = 13, FontAttributes = FontAttributes.Bold, BorderWidth = 1, };
                // The source is fixed the same way: StatusButton comes from the list's context.
                // The "." parameter path below passes the row's own item, which tells the shared
                // command which booking was tapped.
                statusButton.SetBinding(CustomButton.TappedCommandProperty, new Binding("StatusButton", source: BindingContext));
                statusButton.SetBinding(CustomButton.TappedCommandParameterProperty, ".");
                // CanDelete is read from the row item, so the X shows only on rows where it is
                // true.
                statusButton.SetBinding(CustomButton.IsVisibleProperty, "CanDelete");

                StackLayout timeProject = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = ColorSet.Background,
                    Spacing = 1,
                    Children = {  projectLabel, costCenterLabel, costGenLabel, activityLabel }
                };

                StackLayout mainContent = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = ColorSet.Background,
                    Padding = new Thickness(0, 10, 5, 10),
                    Children =
                    {
                        minuteLabel, timeProject
                    }
                };
                // It is added last so the X button sits at the right end, after the minutes and
                // the text column.
                mainContent.Children.Add(statusButton);

				return new ViewCell { View = mainContent };
			});
		}
	}


    class ProjectRebookingPage : Base.MasterDetailBasePage
    {
        public ProjectRebookingPage() : base()
        {
            // The base constructor has already run at this point, so this removes any toolbar
            // items present after it.
            ToolbarItems.Clear();
            var datePicker = new DatePicker
            {
                Format = "dd.MM.yyyy",
                BackgroundColor = ColorSet.Field,
                HorizontalOptions = LayoutOptions.Fill
            };
            // DatePicker.Date binds two-way by default, so a newly picked date is written back to
            // Date.
            datePicker.SetBinding(DatePicker.DateProperty, "Date");

            var gesLabel = Extensions.Form.Label(AppResources.TOTAL_TIME); //Gesamtstunden
            // The literal text stays only until the GesMinText binding supplies a value. The plan
            // and free rows work the same way.
            var gesMinLabel = Extensions.Form.Label("0h 0min"); //Gesamtstunden
            gesMinLabel.SetBinding(Label.TextProperty, "GesMinText");
            gesMinLabel.HorizontalOptions = LayoutOptions.EndAndExpand;

            var planLabel = Extensions.Form.Label(AppResources.PLAN_TIME); //PlanStunden
            var planMinLabel = Extensions.Form.Label("0h 0min"); //PlanStunden
            planMinLabel.SetBinding(Label.TextProperty, "PlanMinText");
            planMinLabel.HorizontalOptions = LayoutOptions.EndAndExpand;

            var freeLabel = Extensions.Form.Label(AppResources.FREE_TIME);
            var freeMinLabel = Extensions.Form.Label("0h 0min");
            freeMinLabel.SetBinding(Label.TextProperty, "FreeMinText");
            freeMinLabel.HorizontalOptions = LayoutOptions.EndAndExpand;

            var addButton = Extensions.Form.Button(AppResources.ADD);
            addButton.SetBinding(MR.Gestures.Button.TappedCommandProperty, "AddBooking");
            // Add and Send each have their own enabled flag, separate from the commands they
            // trigger.
            addButton.SetBinding(Button.IsEnabledProperty, "AddBookingIsEnabled");

            var projectList = new ProjectList();

            var saveButton = Extensions.Form.Button(AppResources.SEND);
            saveButton.SetBinding(MR.Gestures.Button.TappedCommandProperty, "SaveBookingList");
            saveButton.SetBinding(Button.IsEnabledProperty, "SaveBookingListIsEnabled");

            FormLayout.Children.Add(datePicker);
            FormLayout.Children.Add(Extensions.Form.FormRow(gesLabel, gesMinLabel, StackOrientation.Horizontal));
            FormLayout.Children.Add(Extensions.Form.FormRow(planLabel, planMinLabel, StackOrientation.Horizontal));
            FormLayout.Children.Add(Extensions.Form.FormRow(freeLabel, freeMinLabel, StackOrientation.Horizontal));
            FormLayout.Children.Add(addButton);
            // Children appear in the order they are added, so the list sits between the Add and
            // Send buttons.
            FormLayout.Children.Add(projectList);
            FormLayout.Children.Add(saveButton);
        } 

    }
}
