using MvvmCross.Forms.Presenters.Attributes;
using Xamarin.Forms;
using SELRIREN.ViewModels;
using MvvmCross.Plugin.Messenger;

namespace SELRIREN.Views
{
    public partial class IGCCPage
    {
    }
}
