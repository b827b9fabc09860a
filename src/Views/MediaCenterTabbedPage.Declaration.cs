using SELRIREN.Converters;
using SELRIREN.ViewModels;
using Xamarin.Forms;

namespace SELRIREN.Views
{
    public partial class MediaCenterTabbedPage
    {
    }
}
