using Xamarin.Forms;

namespace ZenreRex.Core.Pages.Base
{
    /// <summary>
    /// Base of the pages; the derived pages build their content in FormLayout.
    /// </summary>
    public class BasePage : ContentPage
    {
        public BasePage()
        {
            this.SetBinding(TitleProperty, "Title");
        }

        public StackLayout FormLayout { get; set; }
    }
}
