/*
 * Builds the form for adding one rebooking entry: a duration picker, then project, cost centre,
 * cost-unit and activity pickers, then save and cancel buttons. The page holds no logic. Every
 * control is bound by path to the page's binding context. That context supplies the option lists,
 * takes back the chosen items through two-way bindings, and provides the SaveBooking and
 * CancelBooking commands and the flag that enables saving. The cost-unit row follows
 * DataModel.KtrInHierarchie for its visibility.
 */
using Xamarin.Forms;

using ZenreRex.Core.Resx;
using ZenreRex.Core.Controls;
using ZenreRex.Core.Extensions;
using static ZenreRex.Core.SQL.SimpleStorage;

namespace ZenreRex.Core.Pages.Projects
{
    class ProjectRebookingAddPage : Base.NavigationBasePage
    {
        public ProjectRebookingAddPage() : base()
        {
            var timeLabel = Extensions.Form.Label(AppResources.DURATION);
            // Format "HH:mm" shows the duration as hours and minutes, so ninety minutes appears as
            // 01:30. WidthRequest 120 keeps the picker narrow enough to sit beside its label.
            var timePicker = new TimePicker { 
                
                Format = "HH:mm",
                BackgroundColor = ColorSet.Field,
                HorizontalOptions = LayoutOptions.Fill,
                WidthRequest = 120
            };
            // TimePicker.Time binds two-way by default, so the picked duration is written back to
            // Time without naming a mode.
            timePicker.SetBinding(TimePicker.TimeProperty, "Time");

            var projectLabel = Extensions.Form.Label(AppResources.PROJECT);
            var projectPicker = new ExtendedPicker
            {
                DisplayProperty = "Bezeichnung",
                BackgroundColor = ColorSet.Field,
                HorizontalOptions = LayoutOptions.Fill,
            };
            projectPicker.SetBinding(ExtendedPicker.ItemsSourceProperty, "ProjectList");
            // Two-way is set explicitly so a choice made in the picker is written back to
            // SelectedProject, not only read from it. The other three pickers repeat this pattern.
            projectPicker.SetBinding(ExtendedPicker.SelectedItemProperty, "SelectedProject", BindingMode.TwoWay );

            var costCenterLabel = Extensions.Form.Label(AppResources.COSTCENTER);
            var costCenterPicker = new ExtendedPicker
            {
                DisplayProperty = "Bezeichnung", 
                BackgroundColor = ColorSet.Field,
                HorizontalOptions = LayoutOptions.Fill,
            };
            costCenterPicker.SetBinding(ExtendedPicker.ItemsSourceProperty, "CostCenterList");
            costCenterPicker.SetBinding(ExtendedPicker.SelectedItemProperty, "SelectedCostCenter", BindingMode.TwoWay);
            
            var costGenLabel = Extensions.Form.Label(AppResources.COST_UNITS);
            // The label and the picker below bind IsVisible to the same path, so the cost-unit row
            // hides or shows as a whole.
            costGenLabel.SetBinding(Label.IsVisibleProperty, "DataModel.KtrInHierarchie");
            var costGenPicker = new ExtendedPicker
            {
                DisplayProperty = "Bezeichnung",
                BackgroundColor = ColorSet.Field,
                HorizontalOptions = LayoutOptions.Fill,
            };
            costGenPicker.SetBinding(ExtendedPicker.ItemsSourceProperty, "CostGenList");
            costGenPicker.SetBinding(ExtendedPicker.SelectedItemProperty, "SelectedCostGen", BindingMode.TwoWay);
            costGenPicker.SetBinding(Picker.IsVisibleProperty, "DataModel.KtrInHierarchie");

            var activityLabel = Extensions.Form.Label(AppResources.ACTIVITY);
            var activityPicker = new ExtendedPicker
            {
                DisplayProperty = "Bezeichnung",
                BackgroundColor = ColorSet.Field,
                HorizontalOptions = LayoutOptions.Fill,
            };
            activityPicker.SetBinding(ExtendedPicker.ItemsSourceProperty, "ActivityList");
            activityPicker.SetBinding(ExtendedPicker.SelectedItemProperty, "SelectedActivity", BindingMode.TwoWay);

            var saveButton = Extensions.Form.Button(AppResources.SAVE);
            saveButton.SetBinding(MR.Gestures.Button.TappedCommandProperty, "SaveBooking");
            // Enabling is bound separately from the command, so SaveBookingIsEnabled alone decides
            // whether Save can be tapped.
            saveButton.SetBinding(Button.IsEnabledProperty, "SaveBookingIsEnabled");

            var cancelButton = Extensions.Form.Button(AppResources.CANCEL);
            cancelButton.SetBinding(MR.Gestures.Button.TappedCommandProperty, "CancelBooking");

            // Rows appear top to bottom in the order they are added. Only the duration row and the
            // button row are horizontal: the narrow time picker sits beside its label, and the two
            // buttons sit side by side. The picker rows stack each label above its control.
            FormLayout.Children.Add(Extensions.Form.FormRow(timeLabel, timePicker, StackOrientation.Horizontal));
            FormLayout.Children.Add(Extensions.Form.FormRow(projectLabel, projectPicker, StackOrientation.Vertical));
            FormLayout.Children.Add(Extensions.Form.FormRow(costCenterLabel, costCenterPicker, StackOrientation.Vertical));
            FormLayout.Children.Add(Extensions.Form.FormRow(costGenLabel, costGenPicker, StackOrientation.Vertical));
            FormLayout.Children.Add(Extensions.Form.FormRow(activityLabel, activityPicker, StackOrientation.Vertical));

            FormLayout.Children.Add(Extensions.Form.FormRow(saveButton, cancelButton, StackOrientation.Horizontal));

        } 

    }
}
