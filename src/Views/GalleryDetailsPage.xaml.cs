/*
 * Shows a gallery page with up to three preview images, a title, a photo count and a flow list of
 * photos, all bound to the view model in OnAppearing. The PhotoItem bound into the View All
 * button's CommandParameter is the shared state. Each tap handler reads that item's images list to
 * choose a starting index. OpenCrouselPage then passes the item and the index to a carousel page
 * that is pushed as a modal.
 */
using System;
using DLToolkit.Forms.Controls;
using FFImageLoading.Forms;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Forms.Views;
using SELRIREN.Animations;
using SELRIREN.Constants.Enums;
using SELRIREN.Controls;
using SELRIREN.Models;
using SELRIREN.Resx;
using SELRIREN.Services.Common;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace SELRIREN.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class GalleryDetailsPage : MvxContentPage<GalleryDetailsViewModel>
  {
    static double ScreenHeight;
    static double ScreenWidth;
    public GalleryDetailsPage()
    {
      InitializeComponent();
      NavigationPage.SetTitleView(this, new TitleView(AppResources.PhotosText));
      FLv_Photos.FlowItemTapped += async (sender, e) =>
      {
        FLv_Photos.SelectedItem = null;
        // The index is found by matching the tapped item's string form against the images list. If
        // the tapped item equals images[2], the carousel opens at 2. If there is no match, IndexOf
        // gives -1 and that value is passed on unchanged.
        var CurentIndex = ((PhotoItem)Btn_Photos_View_All.CommandParameter).images.IndexOf(FLv_Photos.FlowLastTappedItem.ToString());
        OpenCrouselPage(CurentIndex);
      };
      ImageViewer1.GestureRecognizers.Add(new TapGestureRecognizer
      {
        Command = new Command(async () =>
        {
          // Each preview's guard requires the list to be longer than the index it opens (0, 1 or
          // 2), so a tap on an empty slot does nothing.
          if (((PhotoItem)Btn_Photos_View_All.CommandParameter).images.Count > 0)
          {
            OpenCrouselPage(0);
          }
        })
      });
      ImageViewer2.GestureRecognizers.Add(new TapGestureRecognizer
      {
        Command = new Command(async () =>
        {
          if (((PhotoItem)Btn_Photos_View_All.CommandParameter).images.Count > 1)
          {
            OpenCrouselPage(1);
          }
        })
      });
      ImageViewer3.GestureRecognizers.Add(new TapGestureRecognizer
      {
        Command = new Command(async () =>
        {
          if (((PhotoItem)Btn_Photos_View_All.CommandParameter).images.Count > 2)
          {
            OpenCrouselPage(2);
          }
        })
      });
    }
    void OpenCrouselPage(int ItemIndex)
    {
      // Entry and exit both use the centre position, a duration of 300 and a scale of 0.
      var animation = new MoveAnimation();
      animation.PositionIn = MoveAnimationOptions.Center;
      animation.PositionOut = MoveAnimationOptions.Center;
      animation.DurationIn = 300;
      animation.DurationOut = 300;
      animation.ScaleIn = 0;
      animation.ScaleOut = 0;
      // The carousel receives the CommandParameter object as it stands, so it opens the same
      // PhotoItem the tap handlers indexed into.
      PopUpPageService.Instance.PushCarouselModalAsync(new GalleryCarousalPage(Btn_Photos_View_All.CommandParameter, ItemIndex), animation);
    }
    void ViewAllClickedAsync(object sender, EventArgs e)
    {
      // View All always starts the carousel at the first image.
      OpenCrouselPage(0);
    }
    protected override void OnSizeAllocated(double width, double height)
    {
      base.OnSizeAllocated(width, height);
      // These fields are static, so every instance of this page overwrites the same values.
      ScreenHeight = height;
      ScreenWidth = width;
    }
    protected override void OnAppearing()
    {
      base.OnAppearing();
      // Bindings are built in OnAppearing, so they are created again each time the page appears;
      // the previous ones are cleared first so they do not pile up.
      this.ClearAllBindings();
      var set = this.CreateBindingSet<GalleryDetailsPage, GalleryDetailsViewModel>();
      set.Bind(ImageViewer1)
        .For(v => v.Source)
        .To(vm => vm.Image1);
      set.Bind(ImageViewer2)
        .For(v => v.Source)
        .To(vm => vm.Image2);
      set.Bind(ImageViewer3)
        .For(v => v.Source)
        .To(vm => vm.Image3);
      // Only the second and third containers have their visibility bound, each through the named
      // converter applied to its image value.
      set.Bind(ImageViewer2_container)
        .For(v => v.IsVisible)
        .To(vm => vm.Image2)
        .WithConversion("Translate", "VisibiltyBasedOnString");
      set.Bind(ImageViewer3_container)
        .For(v => v.IsVisible)
        .To(vm => vm.Image3)
        .WithConversion("Translate", "VisibiltyBasedOnString");
      set.Bind(Lbl_Title)
      .For(v => v.Text)
      .To(vm => vm.Title);
      set.Bind(Lbl_PhotosCount)
      .For(v => v.Text)
      .To(vm => vm.PhotosTotalCount);
      set.Bind(FLv_Photos)
      .For(v => v.FlowItemsSource)
      .To(vm => vm.ListPhotos);
      // This binding fills the CommandParameter that every tap handler casts to PhotoItem.
      set.Bind(Btn_Photos_View_All)
     .For(v => v.CommandParameter)
     .To(vm => vm.PhotoItem);
      set.Apply();
    }
  }
}
