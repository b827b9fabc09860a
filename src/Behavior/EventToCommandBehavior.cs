/*
 * Connects a view's event to a bound ICommand. On attach, it uses reflection to find the event
 * named EventName on the view's runtime type. It then builds a delegate of that event's handler
 * type over OnEvent and subscribes it. Detaching unsubscribes that same stored delegate.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace SELRIREN.Behavior
{
    /// <summary>
    /// Runs the bound command, with the event's arguments, each time the view raises the event
    /// named by EventName (for example a search bar's TextChanged).
    /// </summary>
    public class EventToCommandBehavior : BehaviorBase<View>
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public string EventName { get; set; }

        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }

        EventInfo _eventInfo;
        Delegate _handler;

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            // EventName must be set before the behavior is attached. For an unknown name
            // GetRuntimeEvent returns null, and the next line then throws on EventHandlerType.
            _eventInfo = bindable.GetType().GetRuntimeEvent(EventName);
            // OnEvent takes (object, EventArgs), and delegate parameter variance lets it bind to
            // any handler type whose argument derives from EventArgs. One method therefore serves
            // every event.
            _handler = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(bindable, _handler);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            _eventInfo?.RemoveEventHandler(bindable, _handler);
            base.OnDetachingFrom(bindable);
        }

        void OnEvent(object sender, EventArgs eventArgs)
        {
            // The raw event arguments, not a converted value, go to both CanExecute and Execute.
            if (Command != null && Command.CanExecute(eventArgs))
                Command.Execute(eventArgs);
        }
    }
}
