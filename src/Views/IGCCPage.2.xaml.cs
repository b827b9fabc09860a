using System;
using System.Diagnostics;
using SELRIREN.ViewModels;
using Plugin.CurrentActivity;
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
        public IGCCPage()
        {
            InitializeComponent();
            // The navigation bar is hidden only on iOS; other platforms keep it.
            if (Device.RuntimePlatform == Device.iOS) { 
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }

        /// <summary>
        /// Builds the whole page in code. Fonts resolve to null on platforms other than iOS and
        /// Android, which leaves the default font, and the card border stays default except on iOS.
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
        
        private async void OpenFileClickedAsync(object sender, EventArgs e)
        {
            // Storage permission is asked before anything is checked or written. If it is refused,
            // the user gets the error message and nothing is downloaded or opened.
            var request = await Permissions.RequestAsync<Permissions.StorageWrite>();

            if (request != PermissionStatus.Granted)
            {
                // Permission is not granted.
                showErrorMessage();
                return;
            }
            // A PDF already saved at this path is opened straight away, with no prompt and no
            // network call.
            if (!File.Exists(FilePath.iGCCPath))
            {
                // If the sheet is dismissed without choosing either button, neither branch runs
                // and the method ends silently.
                var result = await DisplayActionSheet(TranslateExtension.getSplitString(0), TranslateExtension.getSplitString(leftButton), TranslateExtension.getSplitString(rightButton));
                if (result == TranslateExtension.getSplitString(leftButton))
                {
                    // With no download URL configured, nothing is fetched or written.
                    if (String.IsNullOrEmpty(APIEndPoints.URLiGCCFile))
                    {
                        showErrorMessage();
                        return;
                    }

                    showLoading();
                    var path = FilePath.iGCCPath;
                    try
                    {
                        using (var client = new HttpClient())
                        {
                            // Escapes the characters that would otherwise break the request URI,
                            // e.g. "a b{1}" becomes "a%20b%7B1%7D". Other characters pass through
                            // unchanged.
                            var response = await client.GetAsync((APIEndPoints.URLiGCCFile)
                                .Replace(" ", "%20")
                                .Replace("{", "%7B")
                                .Replace("'", "%27")
                                .Replace("}", "%7D")).ConfigureAwait(true);

                            // Any status other than 200 returns before the file is created, so the
                            // next tap offers the download again.
                            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                            {
                                // There was an error on the server
                                showErrorMessage();
                                return;
                            }

                            // The file is created only after a 200 response and is overwritten if
                            // it exists. The streams are closed before the viewer is launched.
                            using (var content = await response.Content.ReadAsStreamAsync().ConfigureAwait(true))
                            using (var fs = File.Create(path))
                            {
                                await content.CopyToAsync(fs).ConfigureAwait(true);
                            }

                        };
                        hideLoading();
                        // Android's way for displaying a pdf file
                        // Put the shared storage path to where the pdf got saved
                        Java.IO.File pdfFile = new Java.IO.File(path);
                        // I assume that the existing Android apps know how to determine the file type by its extension
                        // so the app will be opened inside one of those apps
                        Android.Net.Uri pdfUri = Android.Net.Uri.FromFile(pdfFile);

                        // Asks Android for any app that views "application/pdf" and points it at
                        // the saved file.
                        Android.Content.Intent pdfIntent = new Android.Content.Intent(Android.Content.Intent.ActionView);
                        pdfIntent.SetDataAndType(pdfUri, "application/pdf");
                        pdfIntent.SetFlags(Android.Content.ActivityFlags.ClearWhenTaskReset);
                        pdfIntent.SetFlags(Android.Content.ActivityFlags.NewTask);
                        pdfIntent.AddFlags(Android.Content.ActivityFlags.GrantReadUriPermission);
                        pdfIntent.AddFlags(Android.Content.ActivityFlags.GrantWriteUriPermission);

                        switch (Xamarin.Forms.Device.RuntimePlatform)
                        {
                            // On iOS and UWP the file stays saved, but nothing is opened.
                            case Device.iOS:
                                break;
                            case Device.Android:

                                try
                                {
                                    // Shows a chooser titled "Open With" over the current activity
                                    // so the user picks the viewer.
                                    Task.Run(() => CrossCurrentActivity.Current.Activity.StartActivity(Android.Content.Intent.CreateChooser(pdfIntent, "Open With")));
                                }
                                catch (Exception ex)
                                {

                                    _ = DisplayAlert("", TranslateExtension.getSplitString(pleaseInstallPDF), TranslateExtension.getSplitString(ok));
                                }
                                break;
                            case Device.UWP:
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in downloading, writing or building the intent ends here
                        // with the generic error message.
                        Debug.WriteLine(ex.Message);
                        showErrorMessage();
                    }
                    return;
                }
                else if (result == TranslateExtension.getSplitString(rightButton))
                {
                    return;
                }
            }
            else
            {
                // Android's way for displaying a pdf file
                // Put the shared storage path to where the pdf got saved

                Java.IO.File pdfFile = new Java.IO.File(FilePath.iGCCPath);
                // I assume that the existing Android apps know how to determine the file type by its extension
                // so the app will be opened inside one of those apps
                Android.Net.Uri pdfUri = Android.Net.Uri.FromFile(pdfFile);

                Android.Content.Intent pdfIntent = new Android.Content.Intent(Android.Content.Intent.ActionView);
                pdfIntent.SetDataAndType(pdfUri, "application/pdf");
                pdfIntent.SetFlags(Android.Content.ActivityFlags.ClearWhenTaskReset);
                pdfIntent.SetFlags(Android.Content.ActivityFlags.NewTask);
                pdfIntent.AddFlags(Android.Content.ActivityFlags.GrantReadUriPermission);
                pdfIntent.AddFlags(Android.Content.ActivityFlags.GrantWriteUriPermission);

                switch (Xamarin.Forms.Device.RuntimePlatform)
                {
                    case Device.iOS:
                        break;
                    case Device.Android:

                        try
                        {
                            Task.Run(() => CrossCurrentActivity.Current.Activity.StartActivity(Android.Content.Intent.CreateChooser(pdfIntent, "Open With")));
                        }
                        catch (Exception ex)
                        {

                            _ = DisplayAlert("", TranslateExtension.getSplitString(pleaseInstallPDF), TranslateExtension.getSplitString(ok));
                        }
                        break;
                    case Device.UWP:
                        break;
                }
            }
        }
    }
}
