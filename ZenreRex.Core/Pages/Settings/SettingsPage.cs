/*
 * Builds the settings form. The login check runs only once, in the constructor, so a page created
 * while logged out shows just the last three buttons. When logged in, the page adds switches for
 * offline mode, photo loading and Wi-Fi-only photos, two calendar range sliders (only when the
 * current API is at least V1), and buttons for managing offline data and changing the password.
 * Controls start with values read from SimpleStorage and are then bound by name to the page's
 * context, which replaces those starting values once it is set.
 */
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using Xamarin.Forms;
using ZenreRex.Core.Controls;

namespace ZenreRex.Core.Pages.Settings
{
    public class SettingsPage : Base.MasterDetailBasePage
    {
        public SettingsPage() : base(true)
        {
            if (SimpleStorage.IsLoggedIn == true)
            {
                var offlineModeLabel = Form.Label(AppResources.OFFLINE_MODE);
                // The stored OfflineModus value shows until a binding context supplies Offline.
                var offlineModeSwitch = new Switch { IsToggled = SimpleStorage.OfflineModus, HorizontalOptions = LayoutOptions.End };
                offlineModeSwitch.SetBinding(Switch.IsToggledProperty, "Offline");

                var imagelabel = Form.Label(AppResources.LOADING_EMPLOYEE_PHOTOS);
                // The photo row, the manage-data button and the password button all hide together
                // through StateOnline.
                imagelabel.SetBinding(IsVisibleProperty, "StateOnline");
                var imageSwitch = new Switch { IsToggled = SimpleStorage.LoadImages, HorizontalOptions = LayoutOptions.End };
                imageSwitch.SetBinding(Switch.IsToggledProperty, "LoadImages");
                imageSwitch.SetBinding(IsVisibleProperty, "StateOnline");

                var imageWifilabel = Form.Label(AppResources.ONLY_WITH_WIFI);
                // The Wi-Fi-only row has its own WlanVisible flag, separate from StateOnline.
                imageWifilabel.SetBinding(IsVisibleProperty, "WlanVisible");
                var imageWifiSwitch = new Switch { IsToggled = SimpleStorage.ImagesWiFiOnly, HorizontalOptions = LayoutOptions.End };
                imageWifiSwitch.SetBinding(Switch.IsToggledProperty, "ImagesWifiOnly");
                imageWifiSwitch.SetBinding(IsVisibleProperty, "WlanVisible");

                var imageDayslabel = Form.Label(AppResources.NUMBER_OF_DAYS_IN_THE_CALENDAR_LIST);
                // The CalendarDaysBeforeText binding replaces the initial text once a context is
                // set.
                var imageDaysTextBeforelabel = Form.Label(" - " + AppResources.PAST + " " + SimpleStorage.CalendarListDaysBefore);
                imageDaysTextBeforelabel.SetBinding(Label.TextProperty, "CalendarDaysBeforeText");
                // The slider covers 10 to 90 days, and a stored value outside that range is
                // clamped by the slider. The label's starting text shows the raw stored number
                // until CalendarDaysBeforeText is bound in.
                var imageDayslider = new Slider(10, 90, SimpleStorage.CalendarListDaysBefore) { HorizontalOptions = LayoutOptions.End, WidthRequest = 130 };
                imageDayslider.SetBinding(Slider.ValueProperty, "CalendarDaysBefore");

                // Works like the past-days label, but with the FUTURE text, the
                // CalendarListDaysAfter value and the CalendarDaysAfterText binding.
                var imageDaysTextAfterlabel = Form.Label(" - " + AppResources.FUTURE + " " + SimpleStorage.CalendarListDaysAfter);
                imageDaysTextAfterlabel.SetBinding(Label.TextProperty, "CalendarDaysAfterText");
                
                // The future range is 20 to 180 days, twice the past range at both ends.
                var imageDaysAfterslider = new Slider(20, 180, SimpleStorage.CalendarListDaysAfter) { HorizontalOptions = LayoutOptions.End, WidthRequest = 130 };
                imageDaysAfterslider.SetBinding(Slider.ValueProperty, "CalendarDaysAfter");


                var manageDataButton = Form.Button(AppResources.MANAGE_OFFLINE_DATA);
                manageDataButton.SetBinding(MR.Gestures.Button.TappedCommandProperty, "ManageData");
                manageDataButton.SetBinding(IsVisibleProperty, "StateOnline");

                var changePasswordButton = Form.Button(AppResources.PASSWORD_CHANGE);
                changePasswordButton.SetBinding(MR.Gestures.Button.TappedCommandProperty, "ChangePassword");
                changePasswordButton.SetBinding(IsVisibleProperty, "StateOnline");

                FormLayout.Children.Add(Form.FormRow(offlineModeLabel, offlineModeSwitch, StackOrientation.Horizontal));
                FormLayout.Children.Add(Form.FormRow(imagelabel, imageSwitch, StackOrientation.Horizontal));
                FormLayout.Children.Add(Form.FormRow(imageWifilabel, imageWifiSwitch, StackOrientation.Horizontal));
                // The calendar labels and sliders are built in every case but are only added to
                // the layout when CurrentApi is at least V1.
                if (SimpleStorage.CurrentApi >= SUPPORTED_API.V1)
                {
                    //Calendar
                    FormLayout.Children.Add(Form.FormRow(imageDayslabel, StackOrientation.Horizontal));
                    FormLayout.Children.Add(Form.FormRow(imageDaysTextBeforelabel, imageDayslider, StackOrientation.Horizontal));
                    FormLayout.Children.Add(Form.FormRow(imageDaysTextAfterlabel, imageDaysAfterslider, StackOrientation.Horizontal));
                }
                // These two buttons go after the calendar rows, so they sit below them whenever
                // those rows are shown.
                FormLayout.Children.Add(manageDataButton);
                FormLayout.Children.Add(changePasswordButton);
            }

            var logoutButton = Form.Button(AppResources.LOGOUT);
            logoutButton.SetBinding(MR.Gestures.Button.TappedCommandProperty, "Logout");
            var serverSettingsButton = Form.Button(AppResources.SERVER_SETTINGS);
            serverSettingsButton.SetBinding(MR.Gestures.Button.TappedCommandProperty, "EditServer");
            // The "Crash" caption is a literal string, not an AppResources entry, and the button
            // is added whether or not the user is logged in.
            var crashButton = Form.Button("Crash");
            crashButton.SetBinding(MR.Gestures.Button.TappedCommandProperty, "CrashTest");

            // These three buttons are added after any logged-in rows, so they always end up at the
            // bottom of the form.
            FormLayout.Children.Add(crashButton);
            FormLayout.Children.Add(serverSettingsButton);
            FormLayout.Children.Add(logoutButton);
        }    }
}
