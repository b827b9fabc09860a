/*
 * Builds a two-tab gallery screen in code, with photo and video lists stacked under a tab bar in
 * an AbsoluteLayout, a corner filter button and a centred "no data" label. InitializeComponent
 * creates every control and wires the tab Clicked handlers. OnAppearing then rebinds lists,
 * loaders, load-more buttons and tab commands to the view model each time the page shows. A tab
 * tap both runs the bound GalleryTappedCommand and, for the image and text buttons, a local
 * handler that swaps which list is visible and repoints the "no data" label at that list's count.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Forms.Views;
using SELRIREN.Animations;
using SELRIREN.Behavior;
using SELRIREN.Constants.Enums;
using SELRIREN.Controls;
using SELRIREN.Converters;
using SELRIREN.Resx;
using SELRIREN.Services.Common;
using SELRIREN.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    public partial class GalleryPage : MvxContentPage<GalleryViewModel>
    {
        /// <summary>
        /// Controls created in InitializeComponent; OnAppearing and the tab handlers read them, so
        /// InitializeComponent must run before either.
        /// </summary>
        private ListView LV_Gallery_Photos;
        private ListViewItemBehavior LV_Gallery_Photos_Behavior;
        private Label Lbl_Photos_Selected_Year;
        private ActivityIndicator LV_Photos_Loader;
        private EButton Btn_Photos_LoadMore;
        private ListView LV_Gallery_Videos;
        private Label Lbl_Videos_Selected_Year;
        private ActivityIndicator LV_Videos_Loader;
        private EButton Btn_Videos_LoadMore;
        private ImageButton FilterGallery;
        private Label LV_Gallery_Result;
        private Grid TabBarLayout;
        private StackLayout TabPhotos;
        private TapGestureRecognizer TabPhotosCommand;
        private ImageButton ImgBtn_Photos;
        private EButton Btn_Photos;
        private StackLayout TabVideos;
        private TapGestureRecognizer TabVideosCommand;
        private ImageButton ImgBtn_Videos;
        private EButton Btn_Videos;

        public GalleryPage()
        {
            InitializeComponent();

            // The popup opens and closes at the centre with no scaling; only the in and out
            // durations differ.
            FilterGallery.Clicked += (sender, e) =>
            {
                var animation = new MoveAnimation();
                animation.PositionIn = MoveAnimationOptions.Center;
                animation.PositionOut = MoveAnimationOptions.Center;
                animation.DurationIn = 100;
                animation.DurationOut = 300;
                animation.ScaleIn = 1;
                animation.ScaleOut = 1;
                // The view model takes only the year messages tagged "Gallery".
                PopUpPageService.Instance.PushModalAsync(new YearFilterPage("Gallery"), animation);
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing runs on every appearance, so clearing first makes the new set replace
            // the old bindings rather than add to them.
            this.ClearAllBindings();
            var set = this.CreateBindingSet<GalleryPage, GalleryViewModel>();
            set.Bind(LV_Gallery_Photos).For(v => v.ItemsSource).To(vm => vm.ListPhotos);
            set.Bind(LV_Gallery_Photos_Behavior).For(v => v.Command).To(vm => vm.ItemSelectedCommand);
            set.Bind(LV_Gallery_Videos).For(v => v.ItemsSource).To(vm => vm.ListVideos);
            set.Bind(Lbl_Photos_Selected_Year).For(v => v.Text).To(vm => vm.GallerySelectedYear);
            set.Bind(Lbl_Videos_Selected_Year).For(v => v.Text).To(vm => vm.GallerySelectedYear);
            set.Bind(LV_Photos_Loader).For(v => v.IsRunning).To(vm => vm.IsLoading);
            set.Bind(LV_Videos_Loader).For(v => v.IsRunning).To(vm => vm.IsLoading);
            // Both load-more buttons share RefreshCommand; their CommandParameter ("Photos" or
            // "Videos") is what tells the lists apart.
            set.Bind(Btn_Photos_LoadMore).For(v => v.Command).To(vm => vm.RefreshCommand);
            set.Bind(Btn_Videos_LoadMore).For(v => v.Command).To(vm => vm.RefreshCommand);
            // All six tab controls run one command and differ only by CommandParameter. The two
            // TapGestureRecognizers run only this command, not the Clicked handlers.
            set.Bind(TabPhotosCommand).For(v => v.Command).To(vm => vm.GalleryTappedCommand);
            set.Bind(ImgBtn_Photos).For(v => v.Command).To(vm => vm.GalleryTappedCommand);
            set.Bind(Btn_Photos).For(v => v.Command).To(vm => vm.GalleryTappedCommand);
            set.Bind(TabVideosCommand).For(v => v.Command).To(vm => vm.GalleryTappedCommand);
            set.Bind(ImgBtn_Videos).For(v => v.Command).To(vm => vm.GalleryTappedCommand);
            set.Bind(Btn_Videos).For(v => v.Command).To(vm => vm.GalleryTappedCommand);
            set.Apply();
            // Restores the label binding for whichever tab the view model last recorded, since
            // ClearAllBindings removed it.
            BindGalleryResult(ViewModel.SelectedTemplate);
        }

        /// <summary>
        /// The one "no data" label follows the list of the tab shown.
        /// </summary>
        private void BindGalleryResult(string tab)
        {
            var set = this.CreateBindingSet<GalleryPage, GalleryViewModel>();
            // The path is built from the tab name, so "Photos" gives "ListPhotos.Count". That
            // count goes through the "Translate" converter with the given parameter to set
            // IsVisible.
            set.Bind(LV_Gallery_Result).For(v => v.IsVisible).To("List" + tab + ".Count").WithConversion("Translate", "InvisibiltyBasedOnArrayCount");
            set.Apply();
        }

        /// <summary>
        /// Resources are filled before any FindResource call, because FindResource checks the page
        /// dictionary first. The video list starts hidden and the videos tab dimmed, so the page
        /// opens showing photos.
        /// </summary>
        private void InitializeComponent()
        {
            var instantConverter = new InstantConverter();
            Resources = new ResourceDictionary();
            Resources.MergedDictionaries.Add(new Styles());
            Resources.Add("valueTranslator", new ValueTranslateConverter());
            Resources.Add("InstantConverter", instantConverter);
            Resources.Add("EventCommandConverter", new EventArgsToCommandConverter());

            BackgroundColor = (Color)FindResource("PageBackground");
            Title = "Gallery";

            LV_Gallery_Photos_Behavior = new ListViewItemBehavior();
            Lbl_Photos_Selected_Year = CreateHeaderLabel(LayoutOptions.StartAndExpand);
            LV_Photos_Loader = CreateLoader();
            Btn_Photos_LoadMore = CreateLoadMoreButton("Photos");
            LV_Gallery_Photos = CreateGalleryList(Lbl_Photos_Selected_Year, LV_Photos_Loader, Btn_Photos_LoadMore, instantConverter);
            LV_Gallery_Photos.Behaviors.Add(LV_Gallery_Photos_Behavior);
            LV_Gallery_Photos.ItemTemplate = new DataTemplate(LoadPhotoItemTemplate);

            Lbl_Videos_Selected_Year = CreateHeaderLabel(LayoutOptions.StartAndExpand);
            LV_Videos_Loader = CreateLoader();
            Btn_Videos_LoadMore = CreateLoadMoreButton("Videos");
            LV_Gallery_Videos = CreateGalleryList(Lbl_Videos_Selected_Year, LV_Videos_Loader, Btn_Videos_LoadMore, instantConverter);
            LV_Gallery_Videos.IsVisible = false;
            LV_Gallery_Videos.ItemTemplate = new DataTemplate(LoadVideoItemTemplate);

            var listsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 57, 0, 0),
                Children = { LV_Gallery_Photos, LV_Gallery_Videos }
            };
            AbsoluteLayout.SetLayoutFlags(listsLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(listsLayout, new Rectangle(0, 0, 1, 1));

            FilterGallery = new ImageButton
            {
                Source = "icon_filter.png",
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(16),
                CornerRadius = 30,
                WidthRequest = 60,
                HeightRequest = 60
            };
            AbsoluteLayout.SetLayoutFlags(FilterGallery, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(FilterGallery, new Rectangle(1, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            LV_Gallery_Result = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = (Color)FindResource("ParagraphColor"),
                Text = Translate("NoDataText")
            };
            AbsoluteLayout.SetLayoutFlags(LV_Gallery_Result, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(LV_Gallery_Result, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            double tabSpacing = Device.RuntimePlatform == Device.iOS ? 5 : -10;

            TabPhotosCommand = new TapGestureRecognizer { CommandParameter = "Photos" };
            ImgBtn_Photos = new ImageButton
            {
                CommandParameter = "Photos",
                WidthRequest = 20,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = "icon_photos.png"
            };
            ImgBtn_Photos.Clicked += PhotosClickedAsync;
            Btn_Photos = new EButton
            {
                Text = Translate("PhotosText"),
                CommandParameter = "Photos",
                BackgroundColor = Color.Transparent,
                TextColor = Color.White
            };
            Btn_Photos.Clicked += PhotosClickedAsync;
            TabPhotos = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = tabSpacing,
                Children = { ImgBtn_Photos, Btn_Photos }
            };
            TabPhotos.GestureRecognizers.Add(TabPhotosCommand);
            Grid.SetColumn(TabPhotos, 0);

            TabVideosCommand = new TapGestureRecognizer { CommandParameter = "Videos" };
            ImgBtn_Videos = new ImageButton
            {
                CommandParameter = "Videos",
                WidthRequest = 20,
                BackgroundColor = Color.Transparent,
                Source = "icon_videos.png"
            };
            ImgBtn_Videos.Clicked += VideosClickedAsync;
            Btn_Videos = new EButton
            {
                Text = Translate("VideosText"),
                CommandParameter = "Videos",
                BackgroundColor = Color.Transparent,
                TextColor = Color.White
            };
            Btn_Videos.Clicked += VideosClickedAsync;
            TabVideos = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Opacity = 0.5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = tabSpacing,
                Children = { ImgBtn_Videos, Btn_Videos }
            };
            TabVideos.GestureRecognizers.Add(TabVideosCommand);
            Grid.SetColumn(TabVideos, 0);

            var tabSeparator = new BoxView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 1,
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.FromHex("#5E243A")
            };
            var videosColumn = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { tabSeparator, TabVideos }
            };
            Grid.SetColumn(videosColumn, 1);

            TabBarLayout = new Grid
            {
                BackgroundColor = (Color)FindResource("LogoPrimary"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
                Children = { TabPhotos, videosColumn }
            };
            AbsoluteLayout.SetLayoutFlags(TabBarLayout, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            AbsoluteLayout.SetLayoutBounds(TabBarLayout, new Rectangle(0, 0, 1, AbsoluteLayout.AutoSize));

            var tabBarLine = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 1,
                BackgroundColor = Color.FromHex("#5E243A"),
                Margin = new Thickness(0, 0, 0, 5),
                IsVisible = Device.RuntimePlatform == Device.Android
            };
            AbsoluteLayout.SetLayoutFlags(tabBarLine, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            AbsoluteLayout.SetLayoutBounds(tabBarLine, new Rectangle(0, 0, 1, AbsoluteLayout.AutoSize));

            var galleryLayout = new AbsoluteLayout
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { listsLayout, FilterGallery, LV_Gallery_Result, TabBarLayout, tabBarLine }
            };

            Content = new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        BackgroundColor = Color.Transparent,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children = { galleryLayout }
                    }
                }
            };
        }

        /// <summary>
        /// The DataTemplate calls this factory to build cells, so each call makes a new template
        /// object.
        /// </summary>
        private object LoadPhotoItemTemplate()
        {
            return new GalleryItemTemplate().LoadDataTemplate();
        }

        private object LoadVideoItemTemplate()
        {
            // Passes this page to the video cell template through parentValues.
            return new VideoItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate();
        }

        /// <summary>
        /// Each list gets its own "Year" label followed by the caller's selected-year label.
        /// FlowDirection is bound to the whole binding context through the given converter, with
        /// "FlowDirectionProperty" as the parameter.
        /// </summary>
        private ListView CreateGalleryList(Label selectedYearLabel, ActivityIndicator loader, EButton loadMoreButton, IValueConverter flowDirectionConverter)
        {
            var yearLabel = CreateHeaderLabel(LayoutOptions.Start);
            yearLabel.Text = Translate("YearText");

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10),
                Children = { yearLabel, selectedYearLabel }
            };
            header.SetBinding(VisualElement.FlowDirectionProperty, new Binding(".", converter: flowDirectionConverter, converterParameter: "FlowDirectionProperty"));

            // RecycleElement reuses cells while scrolling. The footer holds the loader above the
            // load-more button.
            return new ListView(ListViewCachingStrategy.RecycleElement)
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Header = header,
                Footer = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children = { loader, loadMoreButton }
                }
            };
        }

        private Label CreateHeaderLabel(LayoutOptions horizontalOptions)
        {
            return new Label
            {
                HorizontalOptions = horizontalOptions,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = (Style)FindResource("BoldLabelFont"),
                FontSize = 20,
                TextColor = (Color)FindResource("ParagraphColor")
            };
        }

        private ActivityIndicator CreateLoader()
        {
            // IsRunning starts true, but OnAppearing later binds it to IsLoading.
            return new ActivityIndicator
            {
                Margin = new Thickness(5),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsRunning = true,
                Color = (Color)FindResource("SubTitleColor"),
                BackgroundColor = Color.Transparent,
                Scale = Device.RuntimePlatform == Device.iOS ? 1.5 : 0.8
            };
        }

        private EButton CreateLoadMoreButton(string commandParameter)
        {
            return new EButton
            {
                Text = "Load More",
                CommandParameter = commandParameter,
                Margin = new Thickness(10, 10, 10, 25),
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = (Color)FindResource("LineSeprator"),
                TextColor = (Color)FindResource("SubTitleColor"),
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = Device.RuntimePlatform == Device.iOS ? 14 : 25
            };
        }

        /// <summary>
        /// Looks in the page resources first, then the application resources. The application
        /// indexer throws KeyNotFoundException if the key is missing there too.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // Calls the markup extension directly with no service provider and casts the result to
            // a string.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Shows the videos loader for 150 ms and then always hides it, whatever the load state.
        /// Both handlers await this, so a tab switch takes at least 150 ms before the lists swap.
        /// </summary>
        private async Task Videos_FilterLoader()
        {
            LV_Videos_Loader.IsVisible = true;
            await Task.Delay(150);
            LV_Videos_Loader.IsVisible = false;
        }

        /// <summary>
        /// Same as Videos_FilterLoader, for the photos loader.
        /// </summary>
        private async Task Photos_FilterLoader()
        {
            LV_Photos_Loader.IsVisible = true;
            await Task.Delay(150);
            LV_Photos_Loader.IsVisible = false;
        }

        /// <summary>
        /// The sender is the ImageButton or the EButton, and both carry "Photos" as
        /// CommandParameter. A sender with no parameter would make ToString throw.
        /// </summary>
        private async void PhotosClickedAsync(object sender, EventArgs e)
        {
            object commandParameter = sender is ImageButton btn ? btn.CommandParameter : ((Button)sender).CommandParameter;
            (this.BindingContext as GalleryViewModel).SelectedTemplate = commandParameter.ToString();
            TabPhotos.BackgroundColor = Color.Transparent;
            Btn_Photos.BackgroundColor = Color.FromHex("#004CFB2E");
            Btn_Photos.TextColor = Color.Gray;
            TabVideos.BackgroundColor = Color.Gray;
            // The videos loader shows for 150 ms before the lists swap.
            await Videos_FilterLoader();
            // Holds for both wired senders, so the swap below always runs when this handler fires.
            if (commandParameter.ToString() == "Photos")
            {
                Lbl_Videos_Selected_Year.IsVisible = false;
                Btn_Videos_LoadMore.IsVisible = false;
                LV_Videos_Loader.IsVisible = false;
                LV_Gallery_Videos.IsVisible = false;

                LV_Gallery_Photos.IsVisible = true;
                Lbl_Photos_Selected_Year.IsVisible = true;
                Btn_Photos_LoadMore.IsVisible = true;
                // Repoints the "no data" label at ListPhotos.Count, because only the photos list
                // is now visible.
                BindGalleryResult("Photos");
                await Photos_FilterLoader();
            }
        }

        /// <summary>
        /// Mirrors PhotosClickedAsync with the order changed: the photos tab greys and its loader
        /// runs for 150 ms before the photo button's colours reset.
        /// </summary>
        private async void VideosClickedAsync(object sender, EventArgs e)
        {
            object commandParameter = sender is ImageButton btn ? btn.CommandParameter : ((Button)sender).CommandParameter;
            (this.BindingContext as GalleryViewModel).SelectedTemplate = commandParameter.ToString();
            TabPhotos.BackgroundColor = Color.Gray;
            await Photos_FilterLoader();
            Btn_Photos.BackgroundColor = Color.Transparent;
            Btn_Photos.TextColor = Color.White;
            TabVideos.BackgroundColor = Color.Transparent;


            if (commandParameter.ToString() == "Videos")
            {
                LV_Gallery_Photos.IsVisible = false;
                Lbl_Photos_Selected_Year.IsVisible = false;
                Btn_Photos_LoadMore.IsVisible = false;
                LV_Photos_Loader.IsVisible = false;

                LV_Gallery_Videos.IsVisible = true;
                Lbl_Videos_Selected_Year.IsVisible = true;
                Btn_Videos_LoadMore.IsVisible = true;
                // Now follows ListVideos.Count. The videos loader then shows briefly after the
                // swap.
                BindGalleryResult("Videos");
                await Videos_FilterLoader();
            }
        }
    }
}
