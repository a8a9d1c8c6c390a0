// Stand-in for MR.Gestures, which no package registry serves: Xamarin.Forms views with tap,
// swipe and long-press commands. The phone stand-in raises the gestures; a command gets its
// parameter where one is bound, else the gesture's event args.
using System.Windows.Input;
using Xamarin.Forms;

namespace MR.Gestures
{
    public enum Direction
    {
        NotClear, Left, Right, Up, Down
    }

    public class BaseGestureEventArgs : System.EventArgs
    {
        public Element Sender { get; set; }
    }

    public class TapEventArgs : BaseGestureEventArgs
    {
    }

    public class LongPressEventArgs : BaseGestureEventArgs
    {
    }

    public class SwipeEventArgs : BaseGestureEventArgs
    {
        public Direction Direction { get; set; }
    }

    static class Gesture
    {
        public static BindableProperty Command<T>(string name) => BindableProperty.Create(name, typeof(ICommand), typeof(T));
        public static BindableProperty Parameter<T>(string name) => BindableProperty.Create(name, typeof(object), typeof(T));

        public static void Raise(BindableObject view, BindableProperty command, BindableProperty parameter, BaseGestureEventArgs args)
        {
            var cmd = (ICommand)view.GetValue(command);
            var value = parameter == null ? null : view.GetValue(parameter);
            var arg = value ?? args;
            if (cmd != null && cmd.CanExecute(arg))
                cmd.Execute(arg);
        }
    }

    public class Button : Xamarin.Forms.Button
    {
        public static readonly BindableProperty TappedCommandProperty = Gesture.Command<Button>(nameof(TappedCommand));
        public static readonly BindableProperty TappedCommandParameterProperty = Gesture.Parameter<Button>(nameof(TappedCommandParameter));

        public ICommand TappedCommand { get => (ICommand)GetValue(TappedCommandProperty); set => SetValue(TappedCommandProperty, value); }
        public object TappedCommandParameter { get => GetValue(TappedCommandParameterProperty); set => SetValue(TappedCommandParameterProperty, value); }

        public void RaiseTapped()
        {
            Gesture.Raise(this, TappedCommandProperty, TappedCommandParameterProperty, new TapEventArgs { Sender = this });
        }
    }

    public class ViewCell : Xamarin.Forms.ViewCell
    {
        public static readonly BindableProperty TappedCommandProperty = Gesture.Command<ViewCell>(nameof(TappedCommand));
        public static readonly BindableProperty TappedCommandParameterProperty = Gesture.Parameter<ViewCell>(nameof(TappedCommandParameter));
        /// <summary>
        /// There is no SwipedCommandParameter, so a swipe command always gets the SwipeEventArgs.
        /// MR.Gestures offers a parameter property for each gesture command.
        /// </summary>
        public static readonly BindableProperty SwipedCommandProperty = Gesture.Command<ViewCell>(nameof(SwipedCommand));
        public static readonly BindableProperty LongPressingCommandProperty = Gesture.Command<ViewCell>(nameof(LongPressingCommand));
        public static readonly BindableProperty LongPressingCommandParameterProperty = Gesture.Parameter<ViewCell>(nameof(LongPressingCommandParameter));

        public ICommand TappedCommand { get => (ICommand)GetValue(TappedCommandProperty); set => SetValue(TappedCommandProperty, value); }
        public object TappedCommandParameter { get => GetValue(TappedCommandParameterProperty); set => SetValue(TappedCommandParameterProperty, value); }
        public ICommand SwipedCommand { get => (ICommand)GetValue(SwipedCommandProperty); set => SetValue(SwipedCommandProperty, value); }
        public ICommand LongPressingCommand { get => (ICommand)GetValue(LongPressingCommandProperty); set => SetValue(LongPressingCommandProperty, value); }
        public object LongPressingCommandParameter { get => GetValue(LongPressingCommandParameterProperty); set => SetValue(LongPressingCommandParameterProperty, value); }

        public void RaiseTapped()
        {
            Gesture.Raise(this, TappedCommandProperty, TappedCommandParameterProperty, new TapEventArgs { Sender = this });
        }

        public void RaiseSwiped(Direction direction)
        {
            Gesture.Raise(this, SwipedCommandProperty, null, new SwipeEventArgs { Sender = this, Direction = direction });
        }

        public void RaiseLongPressing()
        {
            Gesture.Raise(this, LongPressingCommandProperty, LongPressingCommandParameterProperty, new LongPressEventArgs { Sender = this });
        }
    }

    /// <summary>
    /// Label and Entry add nothing here. In MR.Gestures these views carry the same gesture commands
    /// as Button.
    /// </summary>
    public class Label : Xamarin.Forms.Label
    {
    }

    public class Entry : Xamarin.Forms.Entry
    {
    }
}
