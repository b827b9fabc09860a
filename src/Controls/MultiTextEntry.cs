/*
 * An Editor that moves focus to the view in NextEntry when its Completed event fires, so input
 * fields can be chained. The handler is attached inside OnPropertyChanged instead of a
 * constructor. OnNext can also be called directly.
 */
using Xamarin.Forms;
using System.Runtime.CompilerServices;

namespace SELRIREN.Controls
{
    public class MultiTextEntry : Editor
    {
        public static readonly BindableProperty NextEntryProperty =
            BindableProperty.Create("NextEntry", typeof(View), typeof(Entry), null, BindingMode.TwoWay);

        public View NextEntry
        {
            get { return (View)GetValue(NextEntryProperty); }
            set { SetValue(NextEntryProperty, value); }
        }

        /// <summary>
        /// Stays true for the life of the instance once the handler is attached.
        /// </summary>
        bool completedHandled;

        protected override void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // This runs on every property change, so the handler is added on the first one only.
            if (!completedHandled)
            {
                completedHandled = true;
                Completed += (sender, e) => OnNext();
            }
        }

        public void OnNext()
        {
            // Does nothing while NextEntry is unset, so the last field in a chain keeps focus.
            NextEntry?.Focus();
        }
    }
}
