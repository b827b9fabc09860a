using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BoardDirectors : ContentPage
    {
    }
}
