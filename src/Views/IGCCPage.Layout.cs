/*
 * Builds the page's right-to-left card layout in code from translated resource keys, using
 * platform-specific fonts.
 */
using System;
using System.Diagnostics;
using SELRIREN.ViewModels;
using System.Threading.Tasks;
using System.Net.Http;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;
using SELRIREN.Resx;
using SELRIREN.Controls;
using SELRIREN.Services; 

namespace SELRIREN.Views
{
    public partial class IGCCPage : MvvmCross.Forms.Views.MvxContentPage<IGCCViewModel>
    {
        /// <summary>
        /// The ScrollView's -50 top margin pulls the cards up over the 50-high colored BoxView.
        /// Both download controls share the OpenFileClickedAsync handler.
        /// </summary>
        private void InitializeComponent()
        {
            string Translate(string key) => (string)new TranslateExtension { Text = key }.ProvideValue(null);
            T Resource<T>(string key) => (T)Application.Current.Resources[key];

            string boldFont = Device.RuntimePlatform == Device.iOS ? "DroidArabicKufi-Bold"
                : Device.RuntimePlatform == Device.Android ? "DroidKufi-Bold.ttf#DroidKufi" : null;
            string regularFont = Device.RuntimePlatform == Device.iOS ? "DroidArabicKufi"
                : Device.RuntimePlatform == Device.Android ? "DroidKufi-Regular.ttf#DroidKufi" : null;
            Color frameBorder = Device.RuntimePlatform == Device.iOS ? Resource<Color>("LineSeprator") : default(Color);

            Label HeadLabel(string key) => new Label
            {
                Style = Resource<Style>("BoldLabelFont"),
                Text = Translate(key),
                TextColor = Resource<Color>("DarkGrey"),
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = boldFont
            };

            Label ParagraphLabel(string key) => new Label
            {
                Text = Translate(key),
                VerticalOptions = LayoutOptions.Center,
                FontSize = 14,
                TextColor = Resource<Color>("ParagraphColor"),
                FontFamily = regularFont
            };

            BulletinLabel Bulletin(string key)
            {
                var bulletin = new BulletinLabel { Text = Translate(key) };
                bulletin.SetValue(BulletinLabel.FontFamilyProperty, boldFont);
                return bulletin;
            }

            StackLayout SectionHead(string key) => new StackLayout
            {
                Padding = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Resource<Color>("LogoPrimary"),
                Children =
                {
                    new Label
                    {
                        Style = Resource<Style>("BoldLabelFont"),
                        Text = Translate(key),
                        TextColor = Color.White,
                        FontSize = 18,
                        FontAttributes = FontAttributes.Bold,
                        VerticalTextAlignment = TextAlignment.Center,
                        FontFamily = boldFont
                    }
                }
            };

            ListFrame Card(Thickness margin, View content) => new ListFrame
            {
                HasShadow = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = margin,
                CornerRadius = 15,
                Padding = 0,
                IsClippedToBounds = true,
                BackgroundColor = Color.White,
                BorderColor = frameBorder,
                Content = content
            };

            BackgroundColor = Resource<Color>("PageBackground");
            Title = "IGCC";

            var description = ParagraphLabel("IGCCSubHeadDescriptionText");
            description.Margin = new Thickness(0, 0, 0, 10);

            var contentHead = new Label
            {
                Style = Resource<Style>("BoldLabelFont"),
                Text = Translate("IGCCContentHeadText"),
                VerticalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                TextColor = Resource<Color>("ParagraphColor"),
                FontFamily = boldFont
            };

            var downloadButton = new ImageButton
            {
                Source = "icon_download.png",
                HeightRequest = 40,
                WidthRequest = 30,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            downloadButton.Clicked += OpenFileClickedAsync;

            var downloadText = new EButton
            {
                Text = Translate("IGCCContentDownloadText"),
                BackgroundColor = Color.Transparent,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.FromHex("#1F6492"),
                FontFamily = boldFont
            };
            downloadText.Clicked += OpenFileClickedAsync;

            var sendEmailLabel = new Label
            {
                Style = Resource<Style>("BoldLabelFont"),
                Text = Translate("IGCCContentSendEmailText"),
                VerticalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                TextColor = Resource<Color>("ParagraphColor"),
                FontFamily = regularFont
            };

            Content = new StackLayout
            {
                FlowDirection = FlowDirection.RightToLeft,
                Children =
                {
                    new BoxView { HeightRequest = 50, BackgroundColor = Resource<Color>("LogoPrimary") },
                    new ScrollView
                    {
                        Margin = new Thickness(0, -50, 0, 0),
                        VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                        Content = new StackLayout
                        {
                            Spacing = 10,
                            Children =
                            {
                                Card(new Thickness(7), new StackLayout
                                {
                                    Padding = new Thickness(10, 10, 10, 10),
                                    Orientation = StackOrientation.Vertical,
                                    Children =
                                    {
                                        new Image { Source = "partner_igcc.png", HeightRequest = 100, HorizontalOptions = LayoutOptions.Center },
                                        HeadLabel("IGCCHeadText"),
                                        HeadLabel("IGCCSubHeadText"),
                                        description,
                                        contentHead,
                                        Bulletin("IGCCContentSubHead1Text"),
                                        ParagraphLabel("IGCCContentSubContent1Text"),
                                        Bulletin("IGCCContentSubHead2Text"),
                                        ParagraphLabel("IGCCContentSubContent2Text")
                                    }
                                }),
                                Card(new Thickness(7, 0, 7, 7), new StackLayout
                                {
                                    Orientation = StackOrientation.Vertical,
                                    Children =
                                    {
                                        SectionHead("IGCCContentSubHead3Text"),
                                        new StackLayout
                                        {
                                            Padding = 5,
                                            HorizontalOptions = LayoutOptions.FillAndExpand,
                                            Children =
                                            {
                                                Bulletin("IGCCContentSubContent3Text1"),
                                                Bulletin("IGCCContentSubContent3Text2"),
                                                Bulletin("IGCCContentSubContent3Text3"),
                                                Bulletin("IGCCContentSubContent3Text4")
                                            }
                                        }
                                    }
                                }),
                                Card(new Thickness(7, 0, 7, 7), new StackLayout
                                {
                                    Orientation = StackOrientation.Vertical,
                                    Children =
                                    {
                                        SectionHead("IGCCContentSubHead4Text"),
                                        new StackLayout
                                        {
                                            Padding = 5,
                                            HorizontalOptions = LayoutOptions.FillAndExpand,
                                            Children =
                                            {
                                                Bulletin("IGCCContentSubContent4Text1"),
                                                Bulletin("IGCCContentSubContent4Text2"),
                                                Bulletin("IGCCContentSubContent4Text3")
                                            }
                                        }
                                    }
                                }),
                                Card(new Thickness(7, 0, 7, 7), new StackLayout
                                {
                                    Orientation = StackOrientation.Vertical,
                                    Margin = 10,
                                    Children =
                                    {
                                        new ListFrame
                                        {
                                            HasShadow = false,
                                            HorizontalOptions = LayoutOptions.Center,
                                            CornerRadius = 20,
                                            Padding = new Thickness(20, 0, 20, 0),
                                            BorderColor = Resource<Color>("LineSeprator"),
                                            BackgroundColor = Color.White,
                                            Content = new StackLayout
                                            {
                                                Spacing = 0,
                                                Orientation = StackOrientation.Horizontal,
                                                HorizontalOptions = LayoutOptions.Center,
                                                Children = { downloadButton, downloadText }
                                            }
                                        },
                                        sendEmailLabel
                                    }
                                })
                            }
                        }
                    }
                }
            };
        }
    }
}
