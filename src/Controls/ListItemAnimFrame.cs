using Xamarin.Forms;

namespace SELRIREN.Controls
{
    /// <summary>
    /// A list row's frame that scales in, later for each later row: Value is the row's number.
    /// </summary>
    public class ListItemAnimFrame : Frame
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(int), typeof(ListItemAnimFrame), 0,
            propertyChanged: (b, o, n) => ((ListItemAnimFrame)b).Animate((int)n));

        public int Value { get { return (int)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }

        private async void Animate(int value)
        {
            await System.Threading.Tasks.Task.Delay(100 * value);
            new Animation(d => Scale = d, 0.5, 1, Easing.SpringOut).Commit(this, "Loop", 16, 1000);
        }
    }
}
