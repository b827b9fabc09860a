using MvvmCross;
using MvvmCross.Forms.Views;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsFlowControl = DLToolkit.Forms.Controls.FlowListView;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaCenterTabbedPage : MvxContentPage<MediaCenterTabbedViewModel>
    {
    }
}
