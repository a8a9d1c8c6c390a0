/*
 * Builds a password change form with three masked entries bound to "OldPass", "NewPass" and
 * "RepeatPass", followed by a submit button. The page does not compare the new and repeated
 * passwords, so any check lies with the command the button runs.
 */
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Pages.Base;
using ZenreRex.Core.Resx;
using static ZenreRex.Core.SQL.SimpleStorage;
using Xamarin.Forms;
using ZenreRex.Core.Controls;

namespace ZenreRex.Core.Pages.Authentication
{
    class PasswordChangePage : NavigationBasePage
    {
        public PasswordChangePage()
        {
            FormLayout.Children.Add(Form.Label(AppResources.MESSAGE_ENTER_NEW_PASSWORD,
                fontSize: 17,
                fontAttributes: FontAttributes.Bold));

            FormLayout.Children.Add(Form.Spacer(10));

            // Each entry is created directly as a CustomEntry 120 wide, rather than through
            // Form.Entry, and is masked with isPassword.
            FormLayout.Children.Add(Form.FormRow(Form.Label(AppResources.CURRENT_PASSWORD),
                new CustomEntry(new CustomEntryParams { Width = 120, }).WithBinding(Entry.TextProperty, "OldPass").WithValue(isPassword: true),
                orientation: StackOrientation.Vertical));

            FormLayout.Children.Add(Form.FormRow(Form.Label(AppResources.NEW_PASSWORD),
                new CustomEntry(new CustomEntryParams { Width = 120, }).WithBinding(Entry.TextProperty, "NewPass").WithValue(isPassword: true),
                orientation: StackOrientation.Vertical));

            FormLayout.Children.Add(Form.FormRow(Form.Label(AppResources.REPEAT),
                new CustomEntry(new CustomEntryParams { Width = 120, }).WithBinding(Entry.TextProperty, "RepeatPass").WithValue(isPassword: true),
                orientation: StackOrientation.Vertical));
            FormLayout.Children.Add(Form.Spacer(20));
            // The button binds to the "DoLogin" path, the same name the login page uses, so the
            // binding context must expose a command with that name.
            FormLayout.Children.Add(Form.Button(AppResources.PASSWORD_CHANGE).WithBinding(MR.Gestures.Button.TappedCommandProperty, "DoLogin"));
        }
    }
}
