/*
 * Makes any View tappable for a bound command: attaching adds a tap gesture recognizer whose
 * command runs Command with CommandParameter, both read from the behavior's bindable properties.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace SELRIREN.Behavior
{
    public class CommandBehavior : Xamarin.Forms.Behavior<View>
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(propertyName: "Command", returnType: typeof(ICommand), declaringType: typeof(CommandBehavior), defaultValue: default(ICommand));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(propertyName: "CommandParameter", returnType: typeof(string), declaringType: typeof(CommandBehavior), defaultValue: default(string));

        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }

        public string CommandParameter { get { return (string)GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);

            var tap = new TapGestureRecognizer();
            // The wrapper reads Command and CommandParameter at tap time, not at attach time, so
            // later binding updates take effect; a null Command makes the tap do nothing.
            tap.Command = new Command(() =>
            {
                Command?.Execute(CommandParameter);
            });

            bindable.GestureRecognizers.Add(tap);
        }
    }
}
