/*
 * Empty view model that holds no state and exposes no properties or commands.
 */
using MvvmCross.ViewModels;

namespace SELRIREN.ViewModels
{
    public class SocialMediaViewModel : MvxViewModel
    {
        public SocialMediaViewModel()
        {
        }
    }
}
