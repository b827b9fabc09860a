using Android.Content.Res;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Forms.Presenters.Attributes;
using Xamarin.Forms;
using Android.OS;
using SELRIREN.ViewModels;
using MvvmCross.Plugin.Messenger;
using SELRIREN.Messengers;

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
