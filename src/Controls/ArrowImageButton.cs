using Xamarin.Forms;

namespace SELRIREN.Controls
{
    /// <summary>
    /// The arrow at the end of a menu row; TypeName names the arrow image, which points the way the
    /// text reads.
    /// </summary>
    public class ArrowImageButton : ImageButton
    {
        public static readonly BindableProperty TypeNameProperty = BindableProperty.Create(nameof(TypeName), typeof(string), typeof(ArrowImageButton), null,
            propertyChanged: (b, o, n) => ((ArrowImageButton)b).Source = ImageSource.FromFile((Helpers.CultureSettings.IsArabic ? "icon_arrow_left" : "icon_arrow_right") + ".png"));

        public string TypeName { get { return (string)GetValue(TypeNameProperty); } set { SetValue(TypeNameProperty, value); } }
    }
}
