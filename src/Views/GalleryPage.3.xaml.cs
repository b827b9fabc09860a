using MvvmCross.Forms.Views;
using SELRIREN.Models;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross;
using FFImageLoading;
using FFImageLoading.Forms;

namespace SELRIREN.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GalleryPage : MvxContentPage<GalleryViewModel>
	{
		/// <summary>
		/// Page bound to GalleryViewModel through MvxContentPage; layout is compiled from XAML at
		/// build time.
		/// </summary>
		public GalleryPage ()
		{
			// Builds the XAML-defined controls; named elements are null until this runs.
			InitializeComponent ();
		}
	}
}
