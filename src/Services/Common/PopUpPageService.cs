/*
 * Returns the pop-up page service registered with Xamarin.Forms' DependencyService, looking it up
 * again on every access.
 */
using Xamarin.Forms;

namespace SELRIREN.Services.Common
{
   public class PopUpPageService
    {      
        public static Interface.Common.IPopUpPageService Instance => DependencyService.Get<Interface.Common.IPopUpPageService>();
    }
}
