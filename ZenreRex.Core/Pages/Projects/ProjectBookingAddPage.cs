/*
 * Builds the form for entering a project booking: a current-time switch with date and time
 * pickers, pickers for project, cost centre, cost unit and activity, two quantity fields, a memo,
 * and send and cancel buttons. Each control is wired by binding to named properties on the page's
 * BindingContext. Values, list contents, visibility and both button commands therefore come from
 * that object, not from code here. Flags such as DateTimeVisible, KtrInHierarchie, IsMenge1,
 * IsMenge2 and IsMemo let the bound object hide parts of the form without rebuilding it. Rows are
 * stacked into the inherited FormLayout in the order they are added.
 */
using FreshMvvm;
using NormeLin.ApiModel.Projects;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Pages.Base;
using ZenreRex.Core.Resx;
using static ZenreRex.Core.SQL.SimpleStorage;
using Xamarin.Forms;

namespace ZenreRex.Core.Pages.Projects
{
	class ProjectBookingAddPage : ScrollBasePage
	{
		public ProjectBookingAddPage(FavoriteProjectModel item = null)
		{
			// First Row
			var cTimeLabel = Form.Label("Aktuelle Zeit");
			// Starts toggled on, but once the BindingContext supplies CurrentTimeToggled the
			// binding replaces this value, and TimeSelection decides whether the user may flip it
			// at all.
			var cTimeSwitch = new Switch
			{
				IsToggled = true,
				HorizontalOptions = LayoutOptions.End
			};
			cTimeSwitch.SetBinding(VisualElement.IsEnabledProperty, "TimeSelection");
			cTimeSwitch.SetBinding(Switch.IsToggledProperty, "CurrentTimeToggled");


			var dateToggle = new DatePicker
			{
				BackgroundColor = ColorSet.Field,
				HorizontalOptions = LayoutOptions.Fill,
				Format = "dd.MM.yyyy",
			};
			// DatePicker.Date binds two-way by default in Xamarin.Forms, so a picked date is
			// written back to Date; the same holds for Time below.
			dateToggle.SetBinding(DatePicker.DateProperty, "Date");
			// Date and time pickers share the DateTimeVisible flag, so they show and hide together
			// as one row.
			dateToggle.SetBinding(VisualElement.IsVisibleProperty, "DateTimeVisible");

			var timeToggle = new TimePicker
			{
				BackgroundColor = ColorSet.Field,
				HorizontalOptions = LayoutOptions.Fill,
				WidthRequest = 120,
				Format = "HH:mm",
			};
			timeToggle.SetBinding(TimePicker.TimeProperty, "Time");
			timeToggle.SetBinding(VisualElement.IsVisibleProperty, "DateTimeVisible");


			// Second Row
			var projectLabel = Form.Label(AppResources.PROJECT);
			var projectPicker = new Controls.ExtendedPicker
			{
				Title = "Bitte wählen",
				DisplayProperty = "Bezeichnung",
				BackgroundColor = ColorSet.Field,
				HorizontalOptions = LayoutOptions.Fill
			};
			projectPicker.SetBinding(Controls.ExtendedPicker.ItemsSourceProperty, "ProjectList");
			// The mode is stated explicitly so the user's choice is written back to
			// SelectedProject; the cost centre, cost unit and activity pickers follow the same
			// pattern.
			projectPicker.SetBinding(Controls.ExtendedPicker.SelectedItemProperty, "SelectedProject", BindingMode.TwoWay);



			// Third Row
			var costCenterLabel = Form.Label(AppResources.COSTCENTER);
			var costCenterPicker = new Controls.ExtendedPicker
			{
				Title = "Bitte wählen",
				DisplayProperty = "Bezeichnung",
				BackgroundColor = ColorSet.Field,
				HorizontalOptions = LayoutOptions.Fill
			};
			costCenterPicker.SetBinding(Controls.ExtendedPicker.ItemsSourceProperty, "CostCenterList");
			costCenterPicker.SetBinding(Controls.ExtendedPicker.SelectedItemProperty, "SelectedCostCenter", BindingMode.TwoWay);

			// Fourth Row
			var costGenLabel = Form.Label(AppResources.COST_UNITS);
			// Label and picker both bind to KtrInHierarchie, so the whole cost unit row disappears
			// when that flag is false instead of leaving a caption without a field.
			costGenLabel.SetBinding(VisualElement.IsVisibleProperty, "KtrInHierarchie");
			var costGenPicker = new Controls.ExtendedPicker
			{
				Title = "Bitte wählen",
				DisplayProperty = "Bezeichnung",
				BackgroundColor = ColorSet.Field,
				HorizontalOptions = LayoutOptions.Fill
			};

			costGenPicker.SetBinding(Controls.ExtendedPicker.ItemsSourceProperty, "CostGenList");
			costGenPicker.SetBinding(Controls.ExtendedPicker.SelectedItemProperty, "SelectedCostGen", BindingMode.TwoWay);
			costGenPicker.SetBinding(VisualElement.IsVisibleProperty, "KtrInHierarchie");

			// Fifth Row
			var activityLabel = Form.Label(AppResources.ACTIVITY);
			var activityPicker = new Controls.ExtendedPicker
			{
				Title = "Bitte wählen",
				DisplayProperty = "Bezeichnung",
				BackgroundColor = ColorSet.Field,
				HorizontalOptions = LayoutOptions.Fill
			};
			activityPicker.SetBinding(Controls.ExtendedPicker.ItemsSourceProperty, "ActivityList");
			activityPicker.SetBinding(Controls.ExtendedPicker.SelectedItemProperty, "SelectedActivity", BindingMode.TwoWay);

			// Sixth Row
			var m1Label = Form.Label("Menge1");
			m1Label.SetBinding(VisualElement.IsVisibleProperty, "IsMenge1");
			var m1Entry = Form.Entry(120);
			// Numeric only changes the on-screen keyboard; the text is still bound as a string to
			// Menge1, and the placeholder 0 is shown only while that text is empty, not stored as
			// a value.
			m1Entry.Keyboard = Keyboard.Numeric;
			m1Entry.SetBinding(Entry.TextProperty, "Menge1");
			m1Entry.SetBinding(VisualElement.IsVisibleProperty, "IsMenge1");
			m1Entry.Placeholder = "0";

			// Seventh Row
			var m2Label = Form.Label("Menge2");
			m2Label.SetBinding(VisualElement.IsVisibleProperty, "IsMenge2");
			var m2Entry = Form.Entry(120);
			m2Entry.Keyboard = Keyboard.Numeric;
			m2Entry.SetBinding(Entry.TextProperty, "Menge2");
			m2Entry.SetBinding(VisualElement.IsVisibleProperty, "IsMenge2");
			m2Entry.Placeholder = "0";

			// Eighths Row
			var memoEditor = new Editor { HeightRequest = 100, Placeholder = AppResources.COMMENT };
			// The memo has no caption and is added without a FormRow; its placeholder serves as
			// the hint, and IsMemo controls whether it is shown.
			memoEditor.SetBinding(Editor.TextProperty, "Memo");
			memoEditor.SetBinding(VisualElement.IsVisibleProperty, "IsMemo");

			// last Row
			var send = Form.Button(AppResources.SEND);
			// Tapping runs whatever command the bound object exposes as DoSave, and DoCancel for
			// the cancel button below; the page itself holds no save logic.
			send.SetBinding(MR.Gestures.Button.TappedCommandProperty, "DoSave");

			var cancel = Form.Button(AppResources.CANCEL);
			cancel.SetBinding(MR.Gestures.Button.TappedCommandProperty, "DoCancel");
			// Add
			FormLayout.Children.Add(Form.FormRow(cTimeLabel, cTimeSwitch, StackOrientation.Horizontal));
			FormLayout.Children.Add(Form.FormRow(dateToggle, timeToggle, StackOrientation.Horizontal));
			FormLayout.Children.Add(Form.FormRow(projectLabel, projectPicker, StackOrientation.Vertical));
			FormLayout.Children.Add(Form.FormRow(costCenterLabel, costCenterPicker, StackOrientation.Vertical));
			FormLayout.Children.Add(Form.FormRow(costGenLabel, costGenPicker, StackOrientation.Vertical));
			FormLayout.Children.Add(Form.FormRow(activityLabel, activityPicker, StackOrientation.Vertical));
			FormLayout.Children.Add(Form.FormRow(m1Label, m1Entry, StackOrientation.Vertical));
			FormLayout.Children.Add(Form.FormRow(m2Label, m2Entry, StackOrientation.Vertical));
			FormLayout.Children.Add(memoEditor);
			var btnform = Form.FormRow(send, cancel, StackOrientation.Horizontal);
			// EndAndExpand, together with FormLayout set to FillAndExpand below, pushes the send
			// and cancel row to the bottom when the form is shorter than the available space.
			btnform.VerticalOptions = LayoutOptions.EndAndExpand;
			FormLayout.Children.Add(btnform);
			FormLayout.VerticalOptions = LayoutOptions.FillAndExpand;
		}
	}
}
