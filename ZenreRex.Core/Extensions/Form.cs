/*
 * Factory helpers that build Xamarin.Forms controls styled from SimpleStorage.ColorSet, so screens
 * share one colour scheme. Button and FormRow change layout by device idiom: on a phone, buttons
 * fill the width. Elsewhere, buttons get a quarter of App.ScreenWidth and tablet rows get a fifth
 * of it as padding on each side. Divider draws a line, Spacer reuses it as a transparent gap, and
 * WithPadding wraps any view in a borderless Frame.
 */
using ZenreRex.Core.Controls;
using ZenreRex.Core.SQL;
using Xamarin.Forms;

namespace ZenreRex.Core.Extensions
{
    public static class Form
    {
        /// <summary>
        /// A fontColor left at default(Color) falls back to the theme text colour.
        /// </summary>
        public static MR.Gestures.Label Label(string title, double fontSize = 14, FontAttributes fontAttributes = FontAttributes.None, Color fontColor = default(Color))
        {
            MR.Gestures.Label label = new MR.Gestures.Label()
            {
                BackgroundColor = SimpleStorage.ColorSet.Background,
                TextColor = fontColor != default(Color) ? fontColor : SimpleStorage.ColorSet.Text,
                Text = title,
                FontSize = fontSize,
                FontAttributes = fontAttributes,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            return label;
        }

        public static MR.Gestures.Entry Entry(int width)
        {
            MR.Gestures.Entry entry = new MR.Gestures.Entry();
            entry.BackgroundColor = SimpleStorage.ColorSet.Field;
            entry.TextColor = SimpleStorage.ColorSet.Text;

            entry.HorizontalOptions = LayoutOptions.Fill;
            entry.WidthRequest = width;
            return entry;
        }

        public static CustomButton Button(string title)
        {
            return Button(title,
            SimpleStorage.ColorSet.ButtonBackground, SimpleStorage.ColorSet.ButtonText, 1);
        }

        /// <summary>
        /// On a screen 800 wide, any non-phone idiom gives a centred button with a width of 200.
        /// </summary>
        public static CustomButton Button(string title, Color buttonColor, Color textColor, int borderWidth = 1)
        {
            CustomButton btn = new CustomButton()
            {
                BackgroundColor = buttonColor,
                BorderWidth = borderWidth,
                TextColor = textColor,
                Text = title,
                CornerRadius=10
            };
            if (Device.Idiom == TargetIdiom.Phone)
            {
                btn.HorizontalOptions = LayoutOptions.FillAndExpand;
            }
            else
            {
                btn.HorizontalOptions = LayoutOptions.Center;
                btn.WidthRequest = App.ScreenWidth / 4;
                btn.MinimumWidthRequest = App.ScreenWidth / 4;
            }
            return btn;
        }

        public static CustomButton ButtonWithImage(string iconFileName)
        {
            return new CustomButton
            {
                ImageSource = iconFileName
            };
        }

        public static View FormRow(View child1, StackOrientation orientation)
        {
            StackLayout parent = new StackLayout()
            {
                Orientation = orientation
            };
            parent.Children.Add(child1);

            // With a width of 1000, the row gets 200 of padding at left and right, keeping the
            // form in the central band.
            if (Device.Idiom == TargetIdiom.Tablet)
                    parent.Padding = new Thickness(App.ScreenWidth/5, 0, App.ScreenWidth/5, 0);
            return parent;
        }

        public static View FormRow(View child1, View child2, StackOrientation orientation)
        {
            StackLayout parent = new StackLayout()
            {
                Orientation = orientation
            };
            parent.Children.Add(child1);
            parent.Children.Add(child2);

            if (Device.Idiom == TargetIdiom.Tablet)
                parent.Padding = new Thickness(App.ScreenWidth / 5, 0, App.ScreenWidth / 5, 0);
            return parent;
        }

        public static View Divider(Color color, int thickness = 1)
        {
            BoxView boxView = new BoxView() { Color = color };
            boxView.HeightRequest = thickness;
            boxView.HorizontalOptions = LayoutOptions.FillAndExpand;
            boxView.VerticalOptions = LayoutOptions.Start;
            return boxView;
        }

        /// <summary>
        /// A transparent Divider whose thickness serves as the gap height.
        /// </summary>
        public static View Spacer(int height)
        {
            return Divider(Color.Transparent, height);
        }

        /// <summary>
        /// The Frame copies view.IsVisible once, when it is built; a later change to the view's
        /// visibility does not reach the frame. A default background becomes transparent.
        /// </summary>
        public static View WithPadding(this View view, int left, int top, int right = 0, int bottom = 0, Color background = default(Color), LayoutOptions horizontalOptions = default(LayoutOptions))
        {
            var frame = new Frame
            {
                BackgroundColor = background == default(Color) ? Color.Transparent : background,
                HorizontalOptions = horizontalOptions,
                Padding = new Thickness(left, top, right, bottom),
                HasShadow = false,
                IsVisible = view.IsVisible,
                Content = view
            };
            return frame;
        }
    }
}
