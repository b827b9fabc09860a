/*
 * Empty MvvmCross view model with no state, commands or dependencies.
 */
using MvvmCross.ViewModels;

namespace SELRIREN.ViewModels
{
    public class AccreditionOfForeignCorrespondentsViewModel : MvxViewModel
    {
        public AccreditionOfForeignCorrespondentsViewModel()
        {
        }
    }
}
