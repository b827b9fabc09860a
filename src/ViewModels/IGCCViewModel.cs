/*
 * MvvmCross view model with a parameterless constructor and no members.
 */
using MvvmCross.ViewModels;

namespace SELRIREN.ViewModels
{
    public class IGCCViewModel : MvxViewModel
    {
        public IGCCViewModel()
        {
        }
    }
}
