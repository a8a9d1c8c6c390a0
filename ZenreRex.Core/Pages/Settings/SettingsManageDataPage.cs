/*
 * Builds a form of labelled switches that choose which data categories are kept for offline use,
 * followed by a Clear and a Download button. Every control is bound by property name to the page's
 * binding context. In each row the label and the switch share one visibility property, so the
 * context can hide a whole row at once, while the switch carries its own flag. The employee-photos
 * row depends on the employee-list flag rather than its own, and rows appear top to bottom in the
 * order they are added.
 */
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Resx;
using ZenreRex.Core.Controls;
using Xamarin.Forms;

namespace ZenreRex.Core.Pages.Settings
{
    public class SettingsManageDataPage : Base.NavigationBasePage

    {
        public SettingsManageDataPage()
        {


            // Booking row: BookingInfoVisible hides the label and the switch together, and the
            // switch's IsToggled binding is two-way by Switch's default, so toggling writes
            // BookingInfo back.
            var offlineModeLabel = Form.Label(AppResources.BOOKING);
            offlineModeLabel.SetBinding(IsVisibleProperty, "BookingInfoVisible");
            var offlineModeSwitch = new Switch { HorizontalOptions = LayoutOptions.End };
            offlineModeSwitch.SetBinding(Switch.IsToggledProperty, "BookingInfo");
            offlineModeSwitch.SetBinding(IsVisibleProperty, "BookingInfoVisible");

            var offlineListLabel = Form.Label(AppResources.EMPLOYEELIST);
            offlineListLabel.SetBinding(IsVisibleProperty, "EmployeeListVisible");
            var offlineListSwitch = new Switch { HorizontalOptions = LayoutOptions.End };
            offlineListSwitch.SetBinding(Switch.IsToggledProperty, "EmployeeList");
            offlineListSwitch.SetBinding(IsVisibleProperty, "EmployeeListVisible");

            var offlineEmployeesLabel = Form.Label(AppResources.LOADING_EMPLOYEE_PHOTOS);
            // This row's visibility is bound to EmployeeList, the same flag the previous switch
            // toggles. Turning employee lists off therefore hides the photo option at once, while
            // EmployeesImage keeps whatever value it had.
            offlineEmployeesLabel.SetBinding(IsVisibleProperty, "EmployeeList");
            var offlineEmployeesSwitch = new Switch { HorizontalOptions = LayoutOptions.End };
            offlineEmployeesSwitch.SetBinding(Switch.IsToggledProperty, "EmployeesImage");
            offlineEmployeesSwitch.SetBinding(IsVisibleProperty, "EmployeeList");

            // The balances, calendar and project rows follow the same pattern: one Visible flag
            // shared by the label and the switch, plus a separate toggled flag.
            var offlineBalancesLabel = Form.Label(AppResources.BALANCES);
            offlineBalancesLabel.SetBinding(IsVisibleProperty, "BalancesVisible");
            var offlineBalancesSwitch = new Switch { HorizontalOptions = LayoutOptions.End };
            offlineBalancesSwitch.SetBinding(Switch.IsToggledProperty, "Balances");
            offlineBalancesSwitch.SetBinding(IsVisibleProperty, "BalancesVisible");

            var offlineCalendarLabel = Form.Label(AppResources.CALENDAR);
            offlineCalendarLabel.SetBinding(IsVisibleProperty, "CalendarVisible");
            var offlineCalendarSwitch = new Switch { HorizontalOptions = LayoutOptions.End };
            offlineCalendarSwitch.SetBinding(Switch.IsToggledProperty, "Calendar");
            offlineCalendarSwitch.SetBinding(IsVisibleProperty, "CalendarVisible");

            var offlineProjectLabel = Form.Label(AppResources.PROJECT_RECORDING);
            offlineProjectLabel.SetBinding(IsVisibleProperty, "ProjectsVisible");
            var offlineProjectSwitch = new Switch { HorizontalOptions = LayoutOptions.End };
            offlineProjectSwitch.SetBinding(Switch.IsToggledProperty, "Projects");
            offlineProjectSwitch.SetBinding(IsVisibleProperty, "ProjectsVisible");

            var offlineDownloadButton = Form.Button(AppResources.DOWNLOAD);
            // The button runs LoadOffline through the gesture button's TappedCommand, not the
            // standard Command property.
            offlineDownloadButton.SetBinding(MR.Gestures.Button.TappedCommandProperty, "LoadOffline");

            var offlineClearButton = Form.Button(AppResources.CLEAR);
            offlineClearButton.SetBinding(MR.Gestures.Button.TappedCommandProperty, "ClearCache");




            // The order of these Add calls fixes the on-screen order of the rows.
            FormLayout.Children.Add(Form.FormRow(offlineModeLabel, offlineModeSwitch, StackOrientation.Horizontal));
            FormLayout.Children.Add(Form.FormRow(offlineListLabel, offlineListSwitch, StackOrientation.Horizontal));
            FormLayout.Children.Add(Form.FormRow(offlineEmployeesLabel, offlineEmployeesSwitch, StackOrientation.Horizontal));
            FormLayout.Children.Add(Form.FormRow(offlineBalancesLabel, offlineBalancesSwitch, StackOrientation.Horizontal));
            FormLayout.Children.Add(Form.FormRow(offlineCalendarLabel, offlineCalendarSwitch, StackOrientation.Horizontal));
            FormLayout.Children.Add(Form.FormRow(offlineProjectLabel, offlineProjectSwitch, StackOrientation.Horizontal));
            // Clear sits first and Download second in one row; unlike the switch rows, neither has
            // a visibility binding, so both always show.
            FormLayout.Children.Add(Form.FormRow(offlineClearButton, offlineDownloadButton, StackOrientation.Horizontal));
        }
    }

}
