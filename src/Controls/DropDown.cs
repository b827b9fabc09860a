/*
 * A Picker with one extra bindable string property, Image, which defaults to empty and is only
 * stored here.
 */
using Xamarin.Forms;

namespace SELRIREN.Controls
{
    public class DropDown : Picker
    {
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(string), typeof(DropDown), string.Empty);

        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }
    }
}
