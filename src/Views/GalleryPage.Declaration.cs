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
	public partial class GalleryPage : MvxContentPage<GalleryViewModel>
	{
	}
}
