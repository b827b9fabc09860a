/*
 * A view model with no state or behavior of its own.
 */
using MvvmCross.ViewModels;

namespace SELRIREN.ViewModels
{
    public class NotificationViewModel : MvxViewModel
    {
        public NotificationViewModel()
        {
        }
    }
}
