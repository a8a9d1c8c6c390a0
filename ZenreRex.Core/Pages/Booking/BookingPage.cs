/*
 * Builds the clock-in/clock-out screen, with every control bound by name to the view model and
 * shown according to the rights in SimpleStorage.Access. From top to bottom, it adds an optional
 * post-booking row with date and time pickers, a comment switch with its editor, the clock-in and
 * clock-out buttons, optional clock-in and clock-out buttons with a cause, and finally either the
 * recent-bookings list or a status line. Each permission is checked only once during construction,
 * so a change of rights shows only when the page is rebuilt.
 */
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Pages.Base;
using Xamarin.Forms;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using NormeLin.Net.Security.Contract.Enums;
using NormeLin.ApiModel.Access;
using ZenreRex.Core.Controls;

namespace ZenreRex.Core.Pages.Booking
{
    public class BookingPage : NavigationBasePage
    {
        public BookingPage()
        {
            // FormLayout's padding is zeroed so that each inner stack sets its own 15-unit side
            // padding.
            FormLayout.Padding = new Thickness(0, 0, 0, 0);

            StackLayout stack = new StackLayout { Orientation = StackOrientation.Vertical };
            stack.HorizontalOptions = LayoutOptions.FillAndExpand;
            stack.BackgroundColor = SimpleStorage.ColorSet.Background;
            stack.Padding = new Thickness(15, 10, 15, 0);

            // The post-booking row requires Execute rights on FA_POST_BOOKING; without them, the
            // page has no date or time inputs.
            if (SimpleStorage.Access.IsAllowed(new AccessModel(FunctionAreaKey.FA_POST_BOOKING.ToString(), new AccessFlag
            {
                Execute = true
            })))
            {
                var postLabel = Form.Label(AppResources.EX_POST_BOOKING);
                var postSwitch = new Switch { IsToggled = false, HorizontalOptions = LayoutOptions.End };
                // The switch and both pickers share DateTimeVisible, so toggling the switch shows
                // or hides the date and time pickers together through the view model.
                postSwitch.SetBinding(Switch.IsToggledProperty, "DateTimeVisible");

                // The date is shown as day.month.year with a four-digit year, and the time below
                // in 24-hour HH:mm.
                var datePicker = new DatePicker { Format = "dd.MM.yyyy", BackgroundColor = SimpleStorage.ColorSet.Field, HorizontalOptions = LayoutOptions.FillAndExpand };
                datePicker.SetBinding(DatePicker.DateProperty, "Date");
                datePicker.SetBinding(IsVisibleProperty, "DateTimeVisible");

                var timePicker = new TimePicker { Format = "HH:mm", BackgroundColor = SimpleStorage.ColorSet.Field, HorizontalOptions = LayoutOptions.FillAndExpand, WidthRequest = 120 };
                timePicker.SetBinding(TimePicker.TimeProperty, "Time");
                timePicker.SetBinding(IsVisibleProperty, "DateTimeVisible");

                stack.Children.Add(Form.FormRow(postLabel, postSwitch, StackOrientation.Horizontal));
                stack.Children.Add(Form.FormRow(datePicker, timePicker, StackOrientation.Horizontal));
            }

            var memoLabel = Form.Label(AppResources.COMMENT);
            var memoSwitch = new Switch { IsToggled = false, HorizontalOptions = LayoutOptions.End };
            // IsMemo drives both the switch and the editor's visibility, so the comment box
            // appears only while the switch is on.
            memoSwitch.SetBinding(Switch.IsToggledProperty, "IsMemo");

            var memoEditor = new Editor { HeightRequest = 100, Placeholder = AppResources.COMMENT };
            // The typed comment flows two-way into the view model's Memo property.
            memoEditor.SetBinding(Editor.TextProperty, "Memo");
            memoEditor.SetBinding(IsVisibleProperty, "IsMemo");

            stack.Children.Add(Form.FormRow(memoLabel, memoSwitch, StackOrientation.Horizontal));
            stack.Children.Add(memoEditor);
            
            FormLayout.Children.Add(stack);

            // The clock-in and clock-out buttons are always present; taps run the view model's
            // DoComing and DoGoing commands through the MR.Gestures TappedCommand. On phones, each
            // gets a height request of 100.
            var comming = Form.Button(AppResources.CLOCK_IN, Color.Green, Color.White);
            comming.SetBinding(MR.Gestures.Button.TappedCommandProperty, "DoComing");
            if (Device.Idiom == TargetIdiom.Phone)
                comming.HeightRequest = 100;
            comming.HorizontalOptions = LayoutOptions.FillAndExpand;

            var going = Form.Button(AppResources.CLOCK_OUT, Color.Red, Color.White);
            going.SetBinding(MR.Gestures.Button.TappedCommandProperty, "DoGoing");
            if (Device.Idiom == TargetIdiom.Phone)
                going.HeightRequest = 100;
            going.HorizontalOptions = LayoutOptions.FillAndExpand;

            // Both buttons fill and expand in one horizontal row, so they share its width.
            StackLayout bookStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            bookStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            bookStack.BackgroundColor = SimpleStorage.ColorSet.Background;
            bookStack.Padding = new Thickness(15, 10, 15, 0);

            bookStack.Children.Add(comming);
            bookStack.Children.Add(going);

            FormLayout.Children.Add(bookStack);

            // The buttons with a cause require Create on FA_BOOKING__POST_BOOKING, a different key
            // from the FA_POST_BOOKING checked above; they bind ShowComingOptions and
            // ShowGoingOptions.
            if (SimpleStorage.Access.IsAllowed(new AccessModel(FunctionAreaKey.FA_BOOKING__POST_BOOKING.ToString(), new AccessFlag
            {
                Create = true
            })))
            {
                var commingOpt = Form.Button(AppResources.CLOCK_IN_CAUSE, Color.Green, Color.White);
                commingOpt.SetBinding(MR.Gestures.Button.TappedCommandProperty, "ShowComingOptions");
                if (Device.Idiom == TargetIdiom.Phone)
                    commingOpt.HeightRequest = 100;
                commingOpt.HorizontalOptions = LayoutOptions.FillAndExpand;

                var goingOpt = Form.Button(AppResources.CLOCK_OUT_CAUSE, Color.Red, Color.White);
                goingOpt.SetBinding(MR.Gestures.Button.TappedCommandProperty, "ShowGoingOptions");
                if (Device.Idiom == TargetIdiom.Phone)
                    goingOpt.HeightRequest = 100;
                goingOpt.HorizontalOptions = LayoutOptions.FillAndExpand;

                StackLayout bookOpt = new StackLayout { Orientation = StackOrientation.Horizontal };
                bookOpt.HorizontalOptions = LayoutOptions.FillAndExpand;
                bookOpt.BackgroundColor = SimpleStorage.ColorSet.Background;
                // The top padding here is 0, unlike the 10 on the main button row, so this row
                // sits directly under it.
                bookOpt.Padding = new Thickness(15, 0, 15, 0);

                bookOpt.Children.Add(commingOpt);
                bookOpt.Children.Add(goingOpt);

                FormLayout.Children.Add(bookOpt);
            }

            // ListView rights on FA_BOOKING__LASTBOOKINGS show a headed list of recent bookings.
            // Without them, a bold status label takes its place, and either one follows a spacer
            // of 10.
            if (SimpleStorage.Access.IsAllowed(new AccessModel(FunctionAreaKey.FA_BOOKING__LASTBOOKINGS.ToString(), new AccessFlag
            {
                ListView = true
            })))
            {
                LastBookingsList bookings = new LastBookingsList();
                FormLayout.Children.Add(Form.Spacer(10));
                FormLayout.Children.Add(Form.WithPadding(Form.Label(AppResources.LAST_RECORDINGS, 17, FontAttributes.Bold, SimpleStorage.ColorSet.Highlight), 15, 0, 0, 0));
                FormLayout.Children.Add(bookings);
            }
            else
            {
                // The label starts empty, and its binding to StatusText supplies the text shown.
                var statusText = Form.Label("", 17, FontAttributes.Bold, SimpleStorage.ColorSet.HighlightText);
                statusText.SetBinding(Label.TextProperty, "StatusText");
                FormLayout.Children.Add(Form.Spacer(10));
                FormLayout.Children.Add(statusText);
            }
        }
    }
}
