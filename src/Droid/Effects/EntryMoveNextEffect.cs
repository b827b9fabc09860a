/*
 * Android effect that makes the keyboard's action key a Next key on a MultiTextEntry that has a
 * following entry, and calls the entry's OnNext when that key is pressed. Any other element is
 * left as it is.
 */
using Android.Views.InputMethods;
using Android.Widget;
using SELRIREN.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ResolutionGroupName("NMCMOBAPP.Effects")]
[assembly: ExportEffect(typeof(SELRIREN.Droid.Effects.EntryMoveNextEffect), "EntryMoveNextEffect")]
namespace SELRIREN.Droid.Effects
{
    public class EntryMoveNextEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            if (Element is MultiTextEntry entry && entry.NextEntry != null)
            {
                var nControl = (EditText)Control;
                nControl.ImeOptions = ImeAction.Next;
                nControl.EditorAction += (sender, args) =>
                {
                    entry.OnNext();
                };
            }
        }
        protected override void OnDetached()
        {

        }
    }
}
