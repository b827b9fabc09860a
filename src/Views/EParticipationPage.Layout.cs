/*
 * Builds the page's view tree in code: a tab strip, a hidden poll-results panel with a loader,
 * ratings list and totals, and a hidden policy panel whose absolute layout stacks a dimmed
 * backdrop and a bottom download sheet over the policy card. The fields keep controls that other
 * methods show, hide or update, and click handlers are attached here. Colors and styles come from
 * FindResource, texts from Translate, and per-platform sizes from PlatformValue.
 */
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using FFImageLoading;
using MvvmCross.Forms.Views;
using SELRIREN.ViewModels;
using System.Net.Http;
using System.Net.Http.Headers;
using SELRIREN.Controls;
using SELRIREN.Converters;
using SELRIREN.Helpers;
using SELRIREN.Resx;
using Application = Xamarin.Forms.Application;
using Color = Xamarin.Forms.Color;
using TextAlignment = Xamarin.Forms.TextAlignment;

namespace SELRIREN.Views
{
    public partial class EParticipationPage : MvxContentPage<EParticipationViewModel>
    {
        private TabbedControliOS TabbedControl;
        private StackLayout PollResultsContainerVisible;
        private StackLayout LV_Polls_Loader;
        private Button BtnRateUs;
        private ListView LV_Polls;
        private Label Lbl_TotalRatings;
        private Label Lbl_TotalRatingRespondents;
        private StackLayout PolicyContainerVisible;
        private StackLayout BottomDownloaderContainer;
        private Frame BottomDownloaderSheet;
        private Label DownloadFileName;
        private ImageButton ImgBtnFileDownload;
        private Slider PBProgress;
        private Label LblDownloaderResult;
        private EButton Btn_OpenFile;

        /// <summary>
        /// Resources is filled first so that later FindResource calls can find PropertyConverter
        /// and the merged Styles.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.MergedDictionaries.Add(new Styles());
            Resources.Add("PropertyConverter", new InstantConverter());

            BackgroundColor = FindResource<Color>("PageBackground");
            Title = Translate("EParticipationTitle");

            var rootLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Tabs
            TabbedControl = new TabbedControliOS();
            TabbedControl.SetValue(ScrollView.OrientationProperty, ScrollOrientation.Horizontal);
            TabbedControl.SetValue(ScrollView.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Never);
            TabbedControl.BackgroundColor = FindResource<Color>("LogoPrimary");
            TabbedControl.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0, 0, 0, 50));
            rootLayout.Children.Add(TabbedControl);

            // Poll results
            PollResultsContainerVisible = new StackLayout
            {
                Margin = new Thickness(10, -50, 10, 0),
                BackgroundColor = Color.Transparent,
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            LV_Polls_Loader = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            var pollsIndicator = new ActivityIndicator
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsRunning = true,
                Color = Color.White,
                BackgroundColor = Color.Transparent,
                Scale = PlatformValue(1.5, 0.8)
            };
            LV_Polls_Loader.Children.Add(pollsIndicator);
            PollResultsContainerVisible.Children.Add(LV_Polls_Loader);

            var ratingsFrame = new Frame
            {
                CornerRadius = 15,
                HasShadow = true,
                IsClippedToBounds = true,
                Margin = new Thickness(0, 10, 0, 0),
                BorderColor = PlatformValue(FindResource<Color>("LineSeprator"), default(Color))
            };
            var ratingsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var ratingsHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 20)
            };
            var overallRatingsLabel = new Label
            {
                Text = Translate("OverAllRatingsText"),
                FontSize = 18,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = FindResource<Color>("SubTitleColor"),
                FontAttributes = FontAttributes.Bold
            };
            ratingsHeader.Children.Add(overallRatingsLabel);

            BtnRateUs = new Button
            {
                Text = Translate("RatingLabel"),
                HeightRequest = 22,
                FontSize = 12,
                CornerRadius = 10,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(10, 0, 10, 0),
                BackgroundColor = FindResource<Color>("LineSeprator"),
                TextColor = Color.FromRgb(113, 113, 117)
            };
            ratingsHeader.Children.Add(BtnRateUs);
            ratingsLayout.Children.Add(ratingsHeader);

            LV_Polls = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HeightRequest = 200,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                BackgroundColor = Color.Transparent
            };
            var pollTemplate = new DataTemplate();
            var pollTemplateLoader = new PollItemTemplate
            {
                parentValues = new object[] { pollTemplate, LV_Polls, ratingsLayout, ratingsFrame, PollResultsContainerVisible, rootLayout, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)pollTemplate).LoadTemplate = pollTemplateLoader.LoadDataTemplate;
            LV_Polls.ItemTemplate = pollTemplate;
            ratingsLayout.Children.Add(LV_Polls);

            var totalRatingsFrame = new Frame
            {
                HasShadow = false,
                CornerRadius = 15,
                HorizontalOptions = LayoutOptions.Center,
                BorderColor = FindResource<Color>("SubTitleColor")
            };
            var totalRatingsLayout = new StackLayout();
            var ratingValueLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            Lbl_TotalRatings = new Label
            {
                Text = "4.6",
                FontSize = 60,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = FindResource<Color>("SubTitleColor"),
                FontFamily = FontFamilyType.FontName_Regular,
                FontAttributes = FontAttributes.Bold
            };
            ratingValueLayout.Children.Add(Lbl_TotalRatings);

            var starImage = new Image
            {
                Source = "icon_star.png",
                HeightRequest = 60,
                BackgroundColor = Color.Transparent
            };
            starImage.SetBinding(View.MarginProperty, new Binding(".", converter: FindResource<IValueConverter>("PropertyConverter"), converterParameter: "RatingStarMargin"));
            ratingValueLayout.Children.Add(starImage);
            totalRatingsLayout.Children.Add(ratingValueLayout);

            Lbl_TotalRatingRespondents = new Label
            {
                Text = "92345 Ratings",
                FontSize = 20,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = FindResource<Color>("ParagraphColor"),
                FontFamily = FontFamilyType.FontName_Regular,
                FontAttributes = FontAttributes.Bold
            };
            totalRatingsLayout.Children.Add(Lbl_TotalRatingRespondents);
            totalRatingsFrame.Content = totalRatingsLayout;
            ratingsLayout.Children.Add(totalRatingsFrame);

            ratingsFrame.Content = ratingsLayout;
            PollResultsContainerVisible.Children.Add(ratingsFrame);
            rootLayout.Children.Add(PollResultsContainerVisible);

            // Policy
            PolicyContainerVisible = new StackLayout
            {
                Margin = new Thickness(0, -40, 0, 0),
                BackgroundColor = Color.Transparent,
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var policyAbsoluteLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var policyFrame = new Frame
            {
                Padding = new Thickness(0),
                HasShadow = true,
                IsClippedToBounds = true,
                Margin = new Thickness(10, 0, 10, 0),
                CornerRadius = 15,
                BackgroundColor = Color.White,
                BorderColor = PlatformValue(FindResource<Color>("LineSeprator"), default(Color))
            };
            AbsoluteLayout.SetLayoutFlags(policyFrame, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            AbsoluteLayout.SetLayoutBounds(policyFrame, new Rectangle(0, 0, 1, AbsoluteLayout.AutoSize));

            var policyLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            var policyLabel = new Label
            {
                Text = Translate("EParticipationPolicyLabel"),
                Margin = new Thickness(10),
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = FindResource<Style>("BoldLabelFont"),
                TextColor = FindResource<Color>("SubTitleColor")
            };
            policyLayout.Children.Add(policyLabel);

            var policySeparator = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 0.5,
                Margin = new Thickness(10, 0, 10, 0),
                BackgroundColor = FindResource<Color>("LineSeprator")
            };
            policyLayout.Children.Add(policySeparator);

            var policyGrid = new Grid
            {
                ColumnSpacing = 8,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            policyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            policyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.3, GridUnitType.Star) });
            policyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
            policyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.3, GridUnitType.Star) });

            var readLayout = new StackLayout
            {
                Spacing = -10,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(readLayout, 0);
            var readImageButton = new ImageButton
            {
                Source = "icon_read.png",
                HeightRequest = 40,
                WidthRequest = 30,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            readImageButton.Clicked += ImgReadClickedAsync;
            readLayout.Children.Add(readImageButton);

            var readButton = new EButton
            {
                Text = Translate("ReadTextText"),
                BackgroundColor = Color.Transparent,
                FontSize = 14,
                WidthRequest = 50,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.FromRgb(31, 100, 146)
            };
            readButton.Clicked += BtnReadClickedAsync;
            readLayout.Children.Add(readButton);
            policyGrid.Children.Add(readLayout);

            var columnSeparator = new BoxView
            {
                WidthRequest = 1,
                Margin = new Thickness(0, 0, 0, 5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = FindResource<Color>("LineSeprator")
            };
            Grid.SetColumn(columnSeparator, 1);
            policyGrid.Children.Add(columnSeparator);

            var downloadLayout = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(downloadLayout, 2);
            downloadLayout.Spacing = PlatformValue(0d, -10d);
            var downloadImageButton = new ImageButton
            {
                Source = "icon_download.png",
                BackgroundColor = Color.Transparent,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            downloadImageButton.Clicked += ImgDownloaderSheetClickedAsync;
            downloadLayout.Children.Add(downloadImageButton);

            var downloadButton = new EButton
            {
                Text = Translate("DownloadText"),
                BackgroundColor = Color.Transparent,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.FromRgb(31, 100, 146)
            };
            downloadButton.Clicked += BtnDownloaderSheetClickedAsync;
            downloadLayout.Children.Add(downloadButton);
            policyGrid.Children.Add(downloadLayout);

            policyLayout.Children.Add(policyGrid);
            policyFrame.Content = policyLayout;
            policyAbsoluteLayout.Children.Add(policyFrame);

            // Download sheet
            BottomDownloaderContainer = new StackLayout
            {
                IsVisible = false,
                BackgroundColor = Color.Black,
                Opacity = 0.5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutFlags(BottomDownloaderContainer, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(BottomDownloaderContainer, new Rectangle(0, 0, 1, 1));
            policyAbsoluteLayout.Children.Add(BottomDownloaderContainer);

            BottomDownloaderSheet = new Frame
            {
                Padding = new Thickness(10),
                TranslationY = 300
            };
            AbsoluteLayout.SetLayoutFlags(BottomDownloaderSheet, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            AbsoluteLayout.SetLayoutBounds(BottomDownloaderSheet, new Rectangle(0, 1, 1, AbsoluteLayout.AutoSize));

            var sheetLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var closeButton = new ImageButton
            {
                Source = "close_icon.png",
                BackgroundColor = FindResource<Color>("IconColor"),
                WidthRequest = 30,
                CornerRadius = 5,
                Padding = new Thickness(3),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            closeButton.Clicked += OnBottomDownloaderSheetClose_Clicked;
            sheetLayout.Children.Add(closeButton);

            var fileLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            var fileIcon = new Image
            {
                Source = "icon_file.png",
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            fileLayout.Children.Add(fileIcon);
            DownloadFileName = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                TextColor = FindResource<Color>("ParagraphColor"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            fileLayout.Children.Add(DownloadFileName);
            sheetLayout.Children.Add(fileLayout);

            ImgBtnFileDownload = new ImageButton
            {
                HeightRequest = 60,
                BackgroundColor = Color.Transparent,
                Source = "download_icon.png",
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            sheetLayout.Children.Add(ImgBtnFileDownload);

            PBProgress = new Slider
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Maximum = 100,
                ScaleY = 2,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                ThumbColor = Color.Transparent,
                MinimumTrackColor = FindResource<Color>("LineSeprator"),
                MaximumTrackColor = FindResource<Color>("LineSeprator")
            };
            sheetLayout.Children.Add(PBProgress);

            var progressLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TranslationY = PlatformValue(-10d, 0d)
            };
            var progressLabel = new Label
            {
                Text = "0%",
                Style = FindResource<Style>("BoldLabelFont"),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            progressLayout.Children.Add(progressLabel);
            LblDownloaderResult = new Label
            {
                Style = FindResource<Style>("BoldLabelFont"),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.Center
            };
            progressLayout.Children.Add(LblDownloaderResult);
            sheetLayout.Children.Add(progressLayout);

            Btn_OpenFile = new EButton
            {
                Text = Translate("OpenFileText"),
                IsVisible = false,
                TextColor = FindResource<Color>("LogoSecondary"),
                BackgroundColor = Color.White,
                BorderColor = FindResource<Color>("LogoSecondary"),
                WidthRequest = 150,
                Margin = new Thickness(0, 0, 0, 20),
                BorderWidth = 1,
                FontAttributes = FontAttributes.Bold,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = PlatformValue(14, 25)
            };
            sheetLayout.Children.Add(Btn_OpenFile);

            BottomDownloaderSheet.Content = sheetLayout;
            policyAbsoluteLayout.Children.Add(BottomDownloaderSheet);

            PolicyContainerVisible.Children.Add(policyAbsoluteLayout);
            rootLayout.Children.Add(PolicyContainerVisible);

            Content = rootLayout;
        }

        private T FindResource<T>(string key)
        {
            object value;
            // Page resources are searched before application ones; a key found in neither yields
            // default(T), such as null for a Style.
            if (Resources.TryGetValue(key, out value) || Application.Current.Resources.TryGetValue(key, out value))
                return (T)value;
            return default(T);
        }

        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static T PlatformValue<T>(T iOS, T android)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                default:
                    // Any other platform gets default(T), so CornerRadius would be 0.
                    return default(T);
            }
        }
    }
}
