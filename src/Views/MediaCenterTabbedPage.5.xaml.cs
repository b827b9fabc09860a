using SELRIREN.Converters;
using SELRIREN.ViewModels;
using Xamarin.Forms;

namespace SELRIREN.Views
{
    public partial class MediaCenterTabbedPage
    {
        #region Constructors
        public MediaCenterTabbedPage()
        {
            // Builds the XAML card list; partial class pairs with MediaCenterTabbedPage.xaml.
            InitializeComponent();
        }
        #endregion
    }
}
