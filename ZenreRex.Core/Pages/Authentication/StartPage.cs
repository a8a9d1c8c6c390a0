/*
 * Shows a splash screen: a bound image, a running activity indicator and a bound status line,
 * centred on the background colour. Unlike the form pages, it derives from ContentPage directly
 * and builds its own Content tree.
 */
using ZenreRex.Core.Controls;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.SQL;
using static ZenreRex.Core.SQL.SimpleStorage;
using Xamarin.Forms;
using FreshMvvm;

namespace ZenreRex.Core.Pages.Authentication
{
    class StartPage : ContentPage
    {
        public StartPage()
        {
            // The image is requested at a quarter of the screen height and half its width. For
            // example, a screen 1600 high and 800 wide gives 400 by 400.
            Image SPMStart = new Image {  
            HeightRequest = ((App.ScreenHeight / 4)),
            WidthRequest = (App.ScreenWidth /2),
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            } ;
            SPMStart.SetBinding(Image.SourceProperty, new Binding("Image"));

            Label status = Form.Label("",
                fontSize: 17,
                fontAttributes: FontAttributes.Bold).WithHorizontalOptions(LayoutOptions.Center);

            // Status starts empty, so only the binding fills this label.
            status.SetBinding(Label.TextProperty, "Status");

            ContentView v = new ContentView { BackgroundColor = ColorSet.Background }; 

            StackLayout sl = new StackLayout() { VerticalOptions = LayoutOptions.CenterAndExpand,};
            sl.Add(SPMStart.WithPadding(10,0,10,0,horizontalOptions: LayoutOptions.Center));
            // The indicator is created already running, and nothing here binds or stops it.
            sl.Add(new ActivityIndicator { Color = ColorSet.Highlight, IsEnabled = true, IsVisible = true, IsRunning=true, HorizontalOptions = LayoutOptions.Center });
            sl.Add(status);
            v.Content = sl;
            Content = v;
        }
    }
}
