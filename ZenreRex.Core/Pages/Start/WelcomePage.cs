/*
 * Builds a greeting screen: a centred greeting with the current user's name, then a centred logo
 * whose image source comes from the binding context's Image property.
 */
namespace ZenreRex.Core.Pages.Start
{
    using Base;
    using Xamarin.Forms;
    using Extensions;
    using static SQL.SimpleStorage;
    using Resx;

    public class WelcomePage : MasterDetailBasePage
    {
        public WelcomePage (): base (false)
		{
            Image logoso = new Image
            {
                HeightRequest = App.ScreenHeight / 4,
                WidthRequest = App.ScreenWidth / 2,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            logoso.SetBinding(Image.SourceProperty, "Image");

            // The top padding is a quarter of the screen height minus 10. On an 800-unit screen
            // the greeting therefore starts 190 units down.
            this.FormLayout.Children.Add(Form.WithPadding(Form.Label(AppResources.HELLO + CurrentUser.UserName, 17),
                                                          10, (App.ScreenHeight / 4) - 10, 10, 0,
                                                          horizontalOptions: LayoutOptions.Center));

            this.FormLayout.Children.Add(Form.WithPadding(logoso, 10, 0, 10, 0, horizontalOptions: LayoutOptions.Center));
        }
    }
}
