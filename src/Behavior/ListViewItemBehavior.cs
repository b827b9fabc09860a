/*
 * Forwards a ListView's ItemTapped to a bound ICommand, passing the tapped row's data item rather
 * than the event arguments. The handler is added on attach and removed on detach, so the list
 * stops calling the behavior once it is detached.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace SELRIREN.Behavior
{
    /// <summary>
    /// Runs the bound command with the tapped row's item, so a list's taps reach the view model.
    /// </summary>
    public class ListViewItemBehavior : BehaviorBase<ListView>
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ListViewItemBehavior));

        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.ItemTapped += OnItemTapped;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.ItemTapped -= OnItemTapped;
        }

        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // With no command bound, or with CanExecute refusing this item, the tap is ignored.
            if (Command != null && Command.CanExecute(e.Item))
                Command.Execute(e.Item);
        }
    }
}
