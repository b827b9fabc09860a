using SELRIREN.Animations;
using Xamarin.Forms;

namespace SELRIREN.Interface.Common
{
    /// <summary>
    /// Shows a page over the current one, as a native dialog does, and closes it again.
    /// </summary>
    public interface IPopUpPageService
    {
        void PushModalAsync(ContentPage page, MoveAnimation animation = null);
        void PopModalAsync(ContentPage page = null);
        void PushCarouselModalAsync(CarouselPage page, MoveAnimation animation = null);
        void PopCarouselModalAsync(CarouselPage page = null);
    }
}
