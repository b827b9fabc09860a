using Xamarin.Forms;

namespace SELRIREN.Controls
{
    /// <summary>
    /// The app's button: a Forms button that each platform's renderer draws with its rounded
    /// corners.
    /// </summary>
    public class EButton : Button
    {
    }
}
