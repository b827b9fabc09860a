using MvvmCross.Forms.Presenters.Attributes;
using Xamarin.Forms;
using SELRIREN.ViewModels;
using MvvmCross.Plugin.Messenger;

namespace SELRIREN.Views
{
    public partial class IGCCPage
    {
        public IGCCPage()
        {
            // Loads the page's XAML; members declared there are null until this runs.
            InitializeComponent();
        }
    }
}
