/*
 * Builds the login form, with user and password entries bound to "User" and "Pass" and buttons
 * bound to the "DoLogin" and "DoDatenschutz" commands. A release and version footer sits at the
 * bottom of the page.
 */
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Pages.Base;
using ZenreRex.Core.Resx;
using static ZenreRex.Core.SQL.SimpleStorage;
using Syncfusion.Licensing;
using Xamarin.Forms;
using ZenreRex.Core.Controls;

namespace ZenreRex.Core.Pages.Authentication
{
    public class LoginPage : NavigationBasePage
    {
        public LoginPage()
        {
            FormLayout.Children.Add(Form.FormRow(Form.Label(AppResources.USER),
                Form.Entry(120).WithBinding(Entry.TextProperty, "User"), orientation: StackOrientation.Vertical));
            // WithValue(isPassword: true) masks the typed characters, while the text still binds
            // to Pass.
            FormLayout.Children.Add(Form.FormRow(Form.Label(AppResources.PASSWORD),
                Form.Entry(120).WithValue(isPassword: true).WithBinding(Entry.TextProperty, "Pass"), orientation: StackOrientation.Vertical));
            FormLayout.Children.Add(Form.Spacer(20));

            FormLayout.Children.Add(Form.Button(AppResources.LOGIN).WithBinding(MR.Gestures.Button.TappedCommandProperty, "DoLogin"));
            FormLayout.Children.Add(Form.Button(AppResources.DATA_PRIVACY).WithBinding(MR.Gestures.Button.TappedCommandProperty, "DoDatenschutz"));

            // Letting FormLayout fill the page height leaves spare vertical space, which the
            // footer label below absorbs to reach the bottom.
            FormLayout.VerticalOptions = LayoutOptions.FillAndExpand;

            // EndAndExpand takes the leftover height, pushing this label and the version row after
            // it to the bottom edge. Both texts are literals, not read from the app package.
            FormLayout.Children.Add(Form.Label("StableUpdate October",
               fontSize: 14,
               fontAttributes: FontAttributes.Bold)
               .WithVerticalOptions(LayoutOptions.EndAndExpand)
               .WithHorizontalOptions(LayoutOptions.End));

            FormLayout.Children.Add(Form.FormRow(
               Form.Label(AppResources.VERSION,
               fontSize: 14,
               fontAttributes: FontAttributes.Bold),
               Form.Label("Rel.102 2024.24.10.29 ,R176439",
               fontSize: 14,
               fontAttributes: FontAttributes.Bold)
               .WithHorizontalOptions(LayoutOptions.EndAndExpand), orientation: StackOrientation.Horizontal).WithVerticalOptions(LayoutOptions.End));
        }
    }
}
