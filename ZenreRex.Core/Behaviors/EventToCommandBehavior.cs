/*
 * Bridges a ListView event, named at run time, to a bindable command. On attach, the event is
 * looked up by reflection and a delegate of the event's own handler type is built from OnEvent; on
 * detach, both the handler and the context subscription are removed. The behavior copies the
 * list's binding context so that Command can bind to the page model.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZenreRex.Core.Behaviors
{
    /// <summary>
    /// Runs Command when the list raises the event EventName, with the event args passed
    /// through Converter.
    /// </summary>
    public class EventToCommandBehavior : Behavior<ListView>
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        Delegate _handler;
        EventInfo _event;
        ListView _list;

        public string EventName { get; set; }
        public IValueConverter Converter { get; set; }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        protected override void OnAttachedTo(ListView list)
        {
            base.OnAttachedTo(list);
            _list = list;
            BindingContext = list.BindingContext;
            list.BindingContextChanged += OnBindingContextChanged;
            // GetRuntimeEvent returns null for a name the list type lacks, so EventName must name
            // a ListView event before the behavior is attached.
            _event = list.GetType().GetRuntimeEvent(EventName);
            _handler = GetType().GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(_event.EventHandlerType, this);
            _event.AddEventHandler(list, _handler);
        }

        protected override void OnDetachingFrom(ListView list)
        {
            _event.RemoveEventHandler(list, _handler);
            list.BindingContextChanged -= OnBindingContextChanged;
            base.OnDetachingFrom(list);
        }

        void OnBindingContextChanged(object sender, EventArgs e) => BindingContext = _list.BindingContext;

        void OnEvent(object sender, EventArgs e)
        {
            // Without a converter the raw event args reach the command; Execute runs only when
            // CanExecute is true for that same parameter.
            var parameter = Converter == null ? e : Converter.Convert(e, typeof(object), null, null);
            if (Command?.CanExecute(parameter) == true)
                Command.Execute(parameter);
        }
    }
}
