/*
 * A stack layout that carries a start color and an end color as plain properties.
 */
using Xamarin.Forms;

namespace SELRIREN.Controls
{
    public class GradientLayout : StackLayout
    {
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
    }
}
