using System;
using Xamarin.Forms;
using ZenreRex.Core.Controls;
using ZenreRex.Core.Extensions;

namespace ZenreRex.Core
{
    /// <summary>
    /// Extensions that let the pages set up a view in one expression.
    /// </summary>
    public static class FluentExtensions
    {
        public static T WithBinding<T>(this T view, BindableProperty property, string path) where T : BindableObject
        {
            view.SetBinding(property, path);
            return view;
        }

        public static T WithValue<T>(this T entry, Keyboard keyboard = null, bool isPassword = false) where T : Entry
        {
            entry.Keyboard = keyboard ?? Keyboard.Default;
            entry.IsPassword = isPassword;
            return entry;
        }

        public static T WithHorizontalOptions<T>(this T view, LayoutOptions options) where T : View
        {
            view.HorizontalOptions = options;
            return view;
        }

        public static T WithVerticalOptions<T>(this T view, LayoutOptions options) where T : View
        {
            view.VerticalOptions = options;
            return view;
        }

        /// <summary>Runs the action on the object and returns the object.</summary>
        public static T Tap<T>(this T target, Action<T> action)
        {
            action(target);
            return target;
        }

        /// <summary>Runs the action on the object and returns the object.</summary>
        public static T Apply<T>(this T target, Action<T> action)
        {
            action(target);
            return target;
        }

        public static CustomButton ToButton(this string title)
        {
            return Form.Button(title);
        }

        public static void Add(this StackLayout layout, View view)
        {
            layout.Children.Add(view);
        }
    }
}
