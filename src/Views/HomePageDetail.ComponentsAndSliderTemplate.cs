/*
 * Loads the home detail page's XAML layout into this instance, then fetches each named element
 * from the page's name scope and stores it in a field. The menu image buttons, tap recognizers,
 * news list and loaders, carousel and bottom menu can then be reached from the rest of the partial
 * class. The XAML must be loaded before any lookup, since the names only exist in the scope after
 * loading. A static factory also builds, in code, a slide item template. Each slide is a two-row
 * grid with an image filling both rows and a translucent title band over the bottom row, bound by
 * property name to each item.
 */
using SELRIREN.ViewModels;
using FFImageLoading.Forms;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    public partial class HomePageDetail : MvxContentPage<HomeDetailsViewModel>
    {
        /// <summary>
        /// Must run before any of these fields is read. Each FindByName casts the found element to
        /// the given type, so every type here has to match the element declared under that x:Name
        /// in the XAML.
        /// </summary>
        private void __InitComponentRuntime() {
            // Builds the visual tree and registers every x:Name in this page's name scope; the
            // lookups below depend on that registration having happened first.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml<HomePageDetail>(this, typeof(HomePageDetail));
            this.ImgBtn_HappinessMenu = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.ImageButton>(((Xamarin.Forms.Element)(this)), "ImgBtn_HappinessMenu");
            this.ImgBtn_SearchMenu = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.ImageButton>(((Xamarin.Forms.Element)(this)), "ImgBtn_SearchMenu");
            this.NetworkContainer = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.StackLayout>(((Xamarin.Forms.Element)(this)), "NetworkContainer");
            // Tap recognizers are fetched as elements of their own, separate from the frames or
            // views they are attached to, so commands can be wired to them directly.
            this.CV_ContainerCommand = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.TapGestureRecognizer>(((Xamarin.Forms.Element)(this)), "CV_ContainerCommand");
            this.ImgBtn_Events_Reload = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.ImageButton>(((Xamarin.Forms.Element)(this)), "ImgBtn_Events_Reload");
            // The carousel comes from the CarouselView plugin rather than from Xamarin.Forms, so
            // the plugin's control type is used for the cast.
            this.cvSlider = Xamarin.Forms.NameScopeExtensions.FindByName<CarouselView.FormsPlugin.Abstractions.CarouselViewControl>(((Xamarin.Forms.Element)(this)), "cvSlider");
            this.About_us = Xamarin.Forms.NameScopeExtensions.FindByName<SELRIREN.Controls.AnimFrame>(((Xamarin.Forms.Element)(this)), "About_us");
            this.AboutUsCommand = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.TapGestureRecognizer>(((Xamarin.Forms.Element)(this)), "AboutUsCommand");
            this.E_Service = Xamarin.Forms.NameScopeExtensions.FindByName<SELRIREN.Controls.AnimFrame>(((Xamarin.Forms.Element)(this)), "E_Service");
            this.MediaCenterCommand = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.TapGestureRecognizer>(((Xamarin.Forms.Element)(this)), "MediaCenterCommand");
            this.OpenDataCommand = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.TapGestureRecognizer>(((Xamarin.Forms.Element)(this)), "OpenDataCommand");
            this.EParticipation = Xamarin.Forms.NameScopeExtensions.FindByName<SELRIREN.Controls.AnimFrame>(((Xamarin.Forms.Element)(this)), "EParticipation");
            this.EParticipationCommand = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.TapGestureRecognizer>(((Xamarin.Forms.Element)(this)), "EParticipationCommand");
            this.ContactUsCommand = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.TapGestureRecognizer>(((Xamarin.Forms.Element)(this)), "ContactUsCommand");
            this.InquiryCheckCommand = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.TapGestureRecognizer>(((Xamarin.Forms.Element)(this)), "InquiryCheckCommand");
            this.RMMediaLicenseServiceCommand = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.TapGestureRecognizer>(((Xamarin.Forms.Element)(this)), "RMMediaLicenseServiceCommand");
            this.RMMediaContentServiceCommand = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.TapGestureRecognizer>(((Xamarin.Forms.Element)(this)), "RMMediaContentServiceCommand");
            this.AgeClassificationCommand = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.TapGestureRecognizer>(((Xamarin.Forms.Element)(this)), "AgeClassificationCommand");
            this.ElectronicsMediaSystemCommand = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.TapGestureRecognizer>(((Xamarin.Forms.Element)(this)), "ElectronicsMediaSystemCommand");
            this.IGCCCommand = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.TapGestureRecognizer>(((Xamarin.Forms.Element)(this)), "IGCCCommand");
            this.AccreditionOfCorrespondentsCommand = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.TapGestureRecognizer>(((Xamarin.Forms.Element)(this)), "AccreditionOfCorrespondentsCommand");
            this.IssuenceOfFilmingCommand = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.TapGestureRecognizer>(((Xamarin.Forms.Element)(this)), "IssuenceOfFilmingCommand");
            this.Btn_News_Read_More = Xamarin.Forms.NameScopeExtensions.FindByName<SELRIREN.Controls.EButton>(((Xamarin.Forms.Element)(this)), "Btn_News_Read_More");
            this.LV_News_Loader = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.StackLayout>(((Xamarin.Forms.Element)(this)), "LV_News_Loader");
            this.ImgBtn_News_Reload = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.ImageButton>(((Xamarin.Forms.Element)(this)), "ImgBtn_News_Reload");
            this.LV_News = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.ListView>(((Xamarin.Forms.Element)(this)), "LV_News");
            this.BottomMenuView = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.StackLayout>(((Xamarin.Forms.Element)(this)), "BottomMenuView");
            this.GalleryMenu = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.ImageButton>(((Xamarin.Forms.Element)(this)), "GalleryMenu");
            this.SocialMediaMenu = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.ImageButton>(((Xamarin.Forms.Element)(this)), "SocialMediaMenu");
            this.HomeMenu = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.ImageButton>(((Xamarin.Forms.Element)(this)), "HomeMenu");
            this.NotificationMenu = Xamarin.Forms.NameScopeExtensions.FindByName<SELRIREN.Controls.NotificationView>(((Xamarin.Forms.Element)(this)), "NotificationMenu");
            // Unlike the tap recognizers above, the notification menu's command hangs on a
            // behavior object, so it is looked up with the app's CommandBehavior type.
            this.NotificationMenuCommand = Xamarin.Forms.NameScopeExtensions.FindByName<SELRIREN.Behavior.CommandBehavior>(((Xamarin.Forms.Element)(this)), "NotificationMenuCommand");
            this.ChatMenu = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.ImageButton>(((Xamarin.Forms.Element)(this)), "ChatMenu");
        }

        // Slide layout: full-size image with the title on a translucent band at the bottom.
        internal static DataTemplate CreateSliderItemTemplate()
        {
            // The factory lambda runs once for each item the template is applied to, so every
            // slide gets its own grid, image and label. The bindings below resolve against that
            // item's BindingContext.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // The star row takes all height the Auto row leaves over. The bottom row is only
                // as tall as the title band: 12 of padding on each side plus the label and its
                // 10-unit bottom margin.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // DownsampleToViewSize decodes the picture at the view's size instead of its full
                // resolution. AspectFill crops the picture so it covers the whole cell without
                // distortion.
                var image = new CachedImage
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill
                };
                // Spanning both rows keeps the image behind the title band as well, so the band
                // overlays the picture rather than sitting below it.
                Grid.SetRowSpan(image, 2);
                // The path must match the item's property name exactly; a missing property leaves
                // the image empty without raising an error.
                image.SetBinding(CachedImage.SourceProperty, "PublishingPageImage");
                grid.Children.Add(image);

                var titleBand = new StackLayout
                {
                    BackgroundColor = Color.FromRgba(0, 0, 0, 128),
                    Padding = new Thickness(12)
                };
                Grid.SetRow(titleBand, 1);

                var title = new Label
                {
                    TextColor = Color.White,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = 16,
                    Margin = new Thickness(0, 0, 0, 10),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                title.SetBinding(Label.TextProperty, "Title");
                titleBand.Children.Add(title);

                // Added after the image, so it is drawn on top of it within the shared bottom row.
                grid.Children.Add(titleBand);
                return grid;
            });
        }
    }
}
