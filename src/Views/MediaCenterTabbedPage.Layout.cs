/*
 * Builds the page in code: a tab strip above three initially hidden containers (events, news,
 * publications), each stacking a loader over a list with a no-data label; publications also hold a
 * dimmed overlay and a download sheet.
 */
using System.Collections.Generic;
using SELRIREN.Controls;
using SELRIREN.Converters;
using SELRIREN.Resx;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    public partial class MediaCenterTabbedPage : MvvmCross.Forms.Views.MvxContentPage<MediaCenterTabbedViewModel>
    {
        private TabbedControliOS TabbedControl;
        private StackLayout EventsContainer, LV_Events_Loader, NewsContainer, Lv_News_Loader, PublicationsContainer, LV_Publications_Loader, BottomDownloaderContainer;
        private ListView LV_Events, LV_News, LV_Publications;
        private Label LV_Events_Result, LV_News_Result, LV_Publications_Result, DownloadFileName, LblDownloaderResult;
        private ImageButton FilterEvents, FilterNews, ImgBtnFileDownload;
        private Frame BottomDownloaderSheet;
        private Slider PBProgress;
        private EButton Btn_OpenFile;

        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Resources is assigned first because every later style and colour lookup reads it; each
        /// container's -50 top margin overlaps the tab strip's 50-unit bottom padding.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary { new Styles(), { "DateTimeFormater", new InstantConverter() } };
            this.BackgroundColor = (Color)Resources["PageBackground"];
            this.Title = Translate("MediaCenterTitle");
            StackLayout pageLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            TabbedControl = new TabbedControliOS();
            TabbedControl.Orientation = ScrollOrientation.Horizontal;
            TabbedControl.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
            TabbedControl.BackgroundColor = (Color)Resources["LogoPrimary"];
            TabbedControl.Padding = new Thickness(0, 0, 0, 50);
            pageLayout.Children.Add(TabbedControl);

            EventsContainer = new StackLayout();
            EventsContainer.Margin = new Thickness(0, -50, 0, 0);
            EventsContainer.BackgroundColor = Color.Transparent;
            EventsContainer.IsVisible = new VisibilityConverter().ConvertFromInvariantString("false") is bool value && value;
            EventsContainer.HorizontalOptions = LayoutOptions.FillAndExpand;
            EventsContainer.VerticalOptions = LayoutOptions.FillAndExpand;
            LV_Events_Loader = new StackLayout();
            LV_Events_Loader.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.LV_Events_Loader.Children.Add(new ActivityIndicator
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsRunning = true,
                Color = Color.White,
                BackgroundColor = Color.Transparent,
                Scale = new OnPlatform<double> { Platforms =
                                                        {
                                                             new On { Platform = new List<string> { "iOS" }, Value = 1.5 },
                                                             new On { Platform = new List<string> { "Android" }, Value = .8 },
                                                        }
                }
            });
            EventsContainer.Children.Add(LV_Events_Loader);
            AbsoluteLayout eventsLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            LV_Events = new ListView(ListViewCachingStrategy.RecycleElement);
            LV_Events.VerticalOptions = LayoutOptions.FillAndExpand;
            AbsoluteLayout.SetLayoutBounds(LV_Events, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(LV_Events, AbsoluteLayoutFlags.All);
            LV_Events.HasUnevenRows = true;
            LV_Events.SeparatorVisibility = SeparatorVisibility.None;
            LV_Events.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
            LV_Events.BackgroundColor = Color.Transparent;
            LV_Events.ItemTemplate = new DataTemplate(() =>
            {
                var layout2 = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Style = (Style)Resources["CommonListItemContainer"],
                };
                layout2.Children.Add(((ViewCell)new NewsEventsItemTemplate().LoadDataTemplate()).View);
                return new ViewCell { View = layout2 };
            });
            eventsLayout.Children.Add(LV_Events);
            LV_Events_Result = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontAttributes = FontAttributes.Bold,
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18"),
                TextColor = (Color)Resources["ParagraphColor"],
                Text = Translate("NoDataText")
            };
            eventsLayout.Children.Add(LV_Events_Result, flags: AbsoluteLayoutFlags.PositionProportional, bounds: new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            FilterEvents = new ImageButton();
            FilterEvents.Margin = new Thickness(16);
            FilterEvents.Source = "icon_filter.png";
            FilterEvents.BackgroundColor = Color.Transparent;
            FilterEvents.CornerRadius = 30;
            FilterEvents.WidthRequest = 60;
            FilterEvents.HeightRequest = 60;
            AbsoluteLayout.SetLayoutBounds(FilterEvents, new Rectangle(1, 1, -1, -1));
            AbsoluteLayout.SetLayoutFlags(FilterEvents, AbsoluteLayoutFlags.PositionProportional);
            eventsLayout.Children.Add(FilterEvents);
            this.EventsContainer.Children.Add(eventsLayout);
            pageLayout.Children.Add(EventsContainer);

            NewsContainer = new StackLayout();
            NewsContainer.Margin = new Thickness(0, -50, 0, 0);
            NewsContainer.BackgroundColor = Color.Transparent;
            NewsContainer.IsVisible = new VisibilityConverter().ConvertFromInvariantString("false") is bool value2 && value2;
            this.NewsContainer.Orientation = StackOrientation.Vertical;
            this.NewsContainer.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.NewsContainer.VerticalOptions = LayoutOptions.FillAndExpand;
            Lv_News_Loader = new StackLayout();
            Lv_News_Loader.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.Lv_News_Loader.Children.Add(new ActivityIndicator
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsRunning = true,
                Color = Color.White,
                BackgroundColor = Color.Transparent,
                Scale = new OnPlatform<double> { Platforms =
                                                        {
                                                             new On { Platform = new List<string> { "iOS" }, Value = 1.5 },
                                                             new On { Platform = new List<string> { "Android" }, Value = .8 },
                                                        }
                }
            });
            NewsContainer.Children.Add(Lv_News_Loader);
            AbsoluteLayout newsLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            LV_News = new ListView(ListViewCachingStrategy.RecycleElement);
            LV_News.VerticalOptions = LayoutOptions.FillAndExpand;
            AbsoluteLayout.SetLayoutBounds(LV_News, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(LV_News, AbsoluteLayoutFlags.All);
            LV_News.HasUnevenRows = true;
            LV_News.BackgroundColor = Color.Transparent;
            LV_News.RefreshControlColor = Color.White;
            LV_News.SeparatorVisibility = SeparatorVisibility.None;
            LV_News.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
            LV_News.ItemTemplate = new DataTemplate(() =>
            {
                var layout2 = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Style = (Style)Resources["CommonListItemContainer"],
                };
                layout2.Children.Add(((ViewCell)new NewsEventsItemTemplate().LoadDataTemplate()).View);
                return new ViewCell { View = layout2 };
            });
            newsLayout.Children.Add(LV_News);
            LV_News_Result = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontAttributes = FontAttributes.Bold,
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18"),
                TextColor = (Color)Resources["ParagraphColor"],
                Text = Translate("NoDataText")
            };
            newsLayout.Children.Add(LV_News_Result, flags: AbsoluteLayoutFlags.PositionProportional, bounds: new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            FilterNews = new ImageButton();
            FilterNews.Margin = new Thickness(16);
            FilterNews.Source = "icon_filter.png";
            FilterNews.BackgroundColor = Color.Transparent;
            FilterNews.CornerRadius = 30;
            FilterNews.WidthRequest = 60;
            FilterNews.HeightRequest = 60;
            AbsoluteLayout.SetLayoutBounds(FilterNews, new Rectangle(1, 1, -1, -1));
            AbsoluteLayout.SetLayoutFlags(FilterNews, AbsoluteLayoutFlags.PositionProportional);
            newsLayout.Children.Add(FilterNews);
            this.NewsContainer.Children.Add(newsLayout);
            pageLayout.Children.Add(NewsContainer);

            PublicationsContainer = new StackLayout();
            PublicationsContainer.IsVisible = new VisibilityConverter().ConvertFromInvariantString("false") is bool value3 && value3;
            PublicationsContainer.Margin = new Thickness(0, -50, 0, 0);
            PublicationsContainer.BackgroundColor = Color.Transparent;
            PublicationsContainer.HorizontalOptions = LayoutOptions.FillAndExpand;
            PublicationsContainer.VerticalOptions = LayoutOptions.FillAndExpand;
            LV_Publications_Loader = new StackLayout();
            LV_Publications_Loader.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.LV_Publications_Loader.Children.Add(new ActivityIndicator
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsRunning = true,
                Color = Color.White,
                BackgroundColor = Color.Transparent,
                Scale = new OnPlatform<double> { Platforms =
                                                        {
                                                             new On { Platform = new List<string> { "iOS" }, Value = 1.5 },
                                                             new On { Platform = new List<string> { "Android" }, Value = .8 },
                                                        }
                }
            });
            PublicationsContainer.Children.Add(LV_Publications_Loader);
            AbsoluteLayout publicationsLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            LV_Publications = new ListView(ListViewCachingStrategy.RecycleElement);
            LV_Publications.VerticalOptions = LayoutOptions.FillAndExpand;
            AbsoluteLayout.SetLayoutBounds(LV_Publications, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(LV_Publications, AbsoluteLayoutFlags.All);
            LV_Publications.HasUnevenRows = true;
            LV_Publications.BackgroundColor = Color.Transparent;
            LV_Publications.RefreshControlColor = Color.White;
            LV_Publications.SeparatorVisibility = SeparatorVisibility.None;
            LV_Publications.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
            LV_Publications.ItemTemplate = new DataTemplate(() =>
            {
                var layout2 = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Style = (Style)Resources["CommonListItemContainer"],
                };
                layout2.Children.Add(((ViewCell)new PublicationItemTemplate { root = this }.LoadDataTemplate()).View);
                return new ViewCell { View = layout2 };
            });
            publicationsLayout.Children.Add(LV_Publications);
            LV_Publications_Result = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontAttributes = FontAttributes.Bold,
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18"),
                TextColor = (Color)Resources["ParagraphColor"],
                Text = Translate("NoDataText")
            };
            publicationsLayout.Children.Add(LV_Publications_Result, flags: AbsoluteLayoutFlags.PositionProportional, bounds: new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            BottomDownloaderContainer = new StackLayout();
            BottomDownloaderContainer.IsVisible = new VisibilityConverter().ConvertFromInvariantString("false") is bool value4 && value4;
            AbsoluteLayout.SetLayoutBounds(BottomDownloaderContainer, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(BottomDownloaderContainer, AbsoluteLayoutFlags.All);
            BottomDownloaderContainer.BackgroundColor = Color.Black;
            BottomDownloaderContainer.Opacity = 0.5;
            BottomDownloaderContainer.HorizontalOptions = LayoutOptions.FillAndExpand;
            BottomDownloaderContainer.VerticalOptions = LayoutOptions.FillAndExpand;
            publicationsLayout.Children.Add(BottomDownloaderContainer);
            BottomDownloaderSheet = new Frame();
            BottomDownloaderSheet.Padding = new Thickness(10);
            BottomDownloaderSheet.TranslationY = 300;
            AbsoluteLayout.SetLayoutBounds(BottomDownloaderSheet, new Rectangle(0, 1, 1, -1));
            AbsoluteLayout.SetLayoutFlags(BottomDownloaderSheet, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            ImageButton closeButton = new ImageButton
            {
                Source = "close_icon.png",
                BackgroundColor = (Color)Resources["IconColor"],
                WidthRequest = 30,
                CornerRadius = 5,
                Padding = new Thickness(3),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            closeButton.Clicked += OnBottomDownloaderSheetClose_Clicked;
            StackLayout stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    closeButton
                }
            };
            DownloadFileName = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("14"),
                TextColor = (Color)Resources["ParagraphColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            StackLayout stackLayout2 = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = {
                    new Image
                    {
                        Source="icon_file.png",
                        HeightRequest=20,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                    },
                    DownloadFileName
                }
            };
            stackLayout.Children.Add(stackLayout2);
            ImgBtnFileDownload = new ImageButton();
            ImgBtnFileDownload.HeightRequest = 60;
            ImgBtnFileDownload.BackgroundColor = Color.Transparent;
            ImgBtnFileDownload.Source = "download_icon.png";
            ImgBtnFileDownload.Padding = new Thickness(5);
            ImgBtnFileDownload.HorizontalOptions = LayoutOptions.CenterAndExpand;
            stackLayout.Children.Add(ImgBtnFileDownload);
            PBProgress = new Slider();
            PBProgress.HorizontalOptions = LayoutOptions.FillAndExpand;
            PBProgress.Maximum = 100;
            PBProgress.ScaleY = 2;
            PBProgress.BackgroundColor = Color.Transparent;
            PBProgress.VerticalOptions = LayoutOptions.Center;
            PBProgress.ThumbColor = Color.Transparent;
            PBProgress.MinimumTrackColor = (Xamarin.Forms.Color)Resources["LineSeprator"];
            PBProgress.MaximumTrackColor = (Xamarin.Forms.Color)Resources["LineSeprator"];
            stackLayout.Children.Add(PBProgress);
            LblDownloaderResult = new Label
            {
                Style = (Style)Resources["BoldLabelFont"],
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("14"),
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center")
            };
            StackLayout stackLayout3 = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TranslationY = (double)new OnPlatform<double>
                {
                    Platforms = {
                        new On{Platform=new List<string>{ "iOS" }, Value="-15"},
                        new On{Platform=new List<string>{ "Android" }, Value="-10"},
                    }
                },
                Children = {
                    new Label
                    {
                        Style = (Style)Resources["BoldLabelFont"],
                        FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("14"),
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Text = "0%",
                        HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center")
                    },
                    LblDownloaderResult
                }
            };
            stackLayout.Children.Add(stackLayout3);
            Btn_OpenFile = new Controls.EButton();
            Btn_OpenFile.Text = Translate("OpenFileText");
            Btn_OpenFile.IsVisible = new VisibilityConverter().ConvertFromInvariantString("false") is bool value5 && value5;
            Btn_OpenFile.BackgroundColor = new Color(1, 1, 1, 1);
            Btn_OpenFile.TextColor = (Color)Resources["LogoSecondary"];
            Btn_OpenFile.WidthRequest = 150;
            Btn_OpenFile.Margin = new Thickness(0, 0, 0, 20);
            Btn_OpenFile.BorderColor = (Color)Resources["LogoSecondary"];
            Btn_OpenFile.BorderWidth = 1;
            Btn_OpenFile.FontAttributes = new FontAttributesConverter().ConvertFromInvariantString("Bold") is FontAttributes value6 ? value6 : FontAttributes.None;
            Btn_OpenFile.HeightRequest = 30;
            Btn_OpenFile.HorizontalOptions = LayoutOptions.Center;
            Btn_OpenFile.CornerRadius = (int)new OnPlatform<int>
            {
                Platforms = {
                     new On{ Platform=new List<string>{"iOS"},Value="14"},
                    new On{ Platform=new List<string>{"Android"},Value="25"},
                }
            };
            stackLayout.Children.Add(Btn_OpenFile);
            BottomDownloaderSheet.Content = stackLayout;
            publicationsLayout.Children.Add(BottomDownloaderSheet);
            PublicationsContainer.Children.Add(publicationsLayout);
            pageLayout.Children.Add(PublicationsContainer);
            Content = pageLayout;
        }
    }
}
