using System;
using System.IO;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Forms.Views;
using Newtonsoft.Json;
using SELRIREN.Controls;
using SELRIREN.Core;
using SELRIREN.Resx;
using SELRIREN.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LawsAndLegislationsPage : MvxContentPage<LawsAndLegislationsViewModel>
    {
        public LawsAndLegislationsPage()
        {
            InitializeComponent();
        }

        private static ItemModel GetItem(object sender)
        {
            // Both the image buttons and the text buttons bind CommandParameter to the card's own
            // ItemModel ("."), so one lookup serves all four click handlers. Any other sender, or
            // a parameter of another type, yields null.
            return (sender is ImageButton imageButton ? imageButton.CommandParameter : (sender as Button)?.CommandParameter) as ItemModel;
        }

        private async void ImgDownloaderSheetClickedAsync(object sender, EventArgs e)
        {
            await PopupDownloadSheetAsync(sender, e);
        }

        private async void BtnDownloaderSheetClickedAsync(object sender, EventArgs e)
        {
            await PopupDownloadSheetAsync(sender, e);
        }

        private async Task PopupDownloadSheetAsync(object sender, EventArgs e)
        {
            try
            {

                // GetItem is evaluated again below and again in the catch block. All of these
                // calls resolve to the same CommandParameter of the sender.
                if (GetItem(sender) != null)
                {
                    // The download folder is created on demand. Add is given the path with a
                    // trailing slash, so App.rootdir must itself end with a separator for the two
                    // paths to agree.
                    if (!Directory.Exists(App.rootdir + "LawsAndLegislation"))
                    {
                        Directory.CreateDirectory(App.rootdir + "LawsAndLegislation");
                    }

                    // IsBusy is raised only when Add reports that it queued something. The
                    // downloader then runs anyway and processes the queue.
                    if (Add(GetItem(sender), App.rootdir + "LawsAndLegislation/") > 0)
                        IsBusy = true;

                    // The downloader runs on a thread-pool thread so the UI stays responsive. The
                    // await returns here before the popup is shown.
                    await Task.Run(async () => await App.FilesDownloader());

                    IsBusy = false;

                    // The popup is given the item's LocalPath to show where the file was saved.
                    PopUpMessageFrame popUpMessageFrame = new PopUpMessageFrame(GetItem(sender).FileX0020_x0028_ENG_x0029_.LocalPath);
                    popUpMessageFrame.WidthRequest = Content.Width * 0.9;
                    await Mvx.IoCProvider.Resolve<INavigationService>().PushCustomPopUpAsync(popUpMessageFrame);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                Logger.LogError(ex);
                // The localized alert is shown first. The JSON detail popup below carries the raw
                // exception message and the source URL.
                await DisplayAlert(values["ErrorTitle"], values["DownloadError"], values["OK"]);

                var data = new
                {
                    Exception = ex.Message,
                    FileName = GetItem(sender)?.FileX0020URL,
                };

                try
                {
                    await App.Current.MainPage.Navigation.PushModalAsync(new MessagePopUp(_errorTitle, _content, JsonConvert.SerializeObject(data), Languages.LocalLanguage.GetLanguage()));
                }
                catch (Exception)
                {
                    /* do nothing */
                }
            }
            finally
            {
                // IsBusy is cleared on every path, including when GetItem returns null and nothing
                // was started.
                IsBusy = false;
            }
        }

        private async void ImgReadClickedAsync(object sender, EventArgs e)
        {
            await OpenDesignationSheetAsync(sender, e);
        }

        private async void BtnReadClickedAsync(object sender, EventArgs e)
        {
            await OpenDesignationSheetAsync(sender, e);
        }

        private async Task OpenDesignationSheetAsync(object sender, EventArgs e)
        {
            var data = GetItem(sender);

            if (data?.FileX0020_x0028_ENG_x0029_ != null)
                try
                {
                    switch (Path.GetExtension(data.FileX0020_x0028_ENG_x0029_.LocalPath).ToLower().ToLocalDocumentType())
                    {
                        case LocalDocumentTypeEnum.Pdf:
                            IsBusy = true;
                            // The local path is rebuilt from the file name in AbsolutePath before
                            // any viewer sees it. This makes it match the folder that
                            // PopupDownloadSheetAsync downloads into, whatever LocalPath held
                            // before.
                            data.FileX0020_x0028_ENG_x0029_.LocalPath = App.rootdir + @"LawsAndLegislation/" + Path.GetFileName(data.FileX0020_x0028_ENG_x0029_.AbsolutePath);
                            var Extension = ".pdf";
                            // The stored "PDF - Open in" setting picks the viewer. When the
                            // setting is absent, nothing is navigated to and IsBusy stays true,
                            // because only the navigation branches below clear it.
                            if (App.Current.Properties.ContainsKey("PDF - Open in"))
                            {
                                if (App.Current.Properties["PDF - Open in"].ToInt32() == 1)
                                {
                                    // In this branch the extension comes from AbsolutePath and is
                                    // not lowercased, so ".PDF" or ".DOCX" falls through to the
                                    // default case and is treated as "Slide".
                                    Extension = Path.GetExtension(Path.GetFileName(data.FileX0020_x0028_ENG_x0029_.AbsolutePath));
                                    #region PDF Views
                                    // This initial value is always overwritten by the switch
                                    // below, since the default case sets "Slide".
                                    string contentType = "Image";
                                    switch (Extension)
                                    {
                                        case ".htm":
                                        case ".html":
                                        case ".txt":
                                        case ".rtf":
                                            contentType = "Text";
                                            break;
                                        case ".jpg":
                                        case ".png":
                                        case ".gif":
                                            contentType = "Image";
                                            break;
                                        case ".doc":
                                        case ".docx":
                                            contentType = "Word";
                                            break;
                                        case ".xls":
                                        case ".xlsx":
                                            contentType = "Excel";
                                            break;
                                        case ".ppt":
                                        case ".pptx":
                                            contentType = "Powerpoint";
                                            break;
                                        default:
                                            contentType = "Slide";
                                            break;

                                    }

                                    // Office formats first open through the native-app page. They
                                    // then still reach the third switch, which navigates a second
                                    // time to the matching "docx", "excel" or "pptx" route.
                                    switch (contentType)
                                    {
                                        case "Word":
                                        case "Excel":
                                        case "Powerpoint":
                                            // ConfigureAwait(false) means the code after this
                                            // await may run off the UI thread. That includes the
                                            // later Navigate calls, which would then run there
                                            // too.
                                            await Mvx.IoCProvider.Resolve<INavigationService>().Navigate("OpenFileInNativeApp", new Page_Open_FileInNativeApp(App.rootdir + @"LawsAndLegislation/" + (data.FileX0020_x0028_ENG_x0029_.AbsolutePath)))
                                                .ConfigureAwait(false);
                                            break;
                                        default:

                                            // When the file name is non-empty and the device
                                            // reports "Internet", the user's choice in
                                            // PopUpContentType replaces contentType. Offline, the
                                            // extension-based type is kept.
                                            if ((data.FileX0020_x0028_ENG_x0029_ != null) && (Path.GetFileName(data.FileX0020_x0028_ENG_x0029_.AbsolutePath) != ""))
                                            {

                                                if (Connectivity.NetworkAccess.ToString() == "Internet")
                                                {
                                                    contentType = await Mvx.IoCProvider.Resolve<INavigationService>().PushCustomPopUpAsync(new PopUpContentType(data)).ConfigureAwait(true);
                                                }
                                                break;
                                            }
                                            else if ((Path.GetFileName(data.FileX0020_x0028_ENG_x0029_.AbsolutePath) == "") && (Connectivity.NetworkAccess.ToString() == "Internet"))
                                            {
                                                App.ShowError(values["EmptyFile"]);
                                                return;
                                            }
                                            break;
                                    }

                                    // The routes below receive the whole ItemModel serialized to
                                    // JSON, including the rewritten LocalPath, not just a path.
                                    switch (contentType)
                                    {
                                        case "Text":
                                            await Mvx.IoCProvider.Resolve<INavigationService>().Navigate("txt", JsonConvert.SerializeObject(data));
                                            break;
                                        case "Image":
                                            await Mvx.IoCProvider.Resolve<INavigationService>().Navigate("images", JsonConvert.SerializeObject(data));
                                            break;
                                        case "Word":
                                            await Mvx.IoCProvider.Resolve<INavigationService>().Navigate("docx", JsonConvert.SerializeObject(data));
                                            break;
                                        case "Excel":
                                            await Mvx.IoCProvider.Resolve<INavigationService>().Navigate("excel", JsonConvert.SerializeObject(data));
                                            break;
                                        case "Powerpoint":
                                            await Mvx.IoCProvider.Resolve<INavigationService>().Navigate("pptx", JsonConvert.SerializeObject(data));
                                            break;
                                        case "Slide":
                                            await Mvx.IoCProvider.Resolve<INavigationService>().Navigate("ppt", JsonConvert.SerializeObject(data));
                                            break;
                                        default:
                                            break;
                                    }
                                    #endregion
                                }
                                else
                                {
                                    // Values 2 and 3 select the viewer. Any other value, including
                                    // 0, falls back to the same "pdf" route as 3.
                                    switch (App.Current.Properties["PDF - Open in"].ToInt32())
                                    {
                                        case 2:
                                            await Mvx.IoCProvider.Resolve<INavigationService>().Navigate("external", JsonConvert.SerializeObject(data));
                                            IsBusy = false;
                                            break;
                                        case 3:
                                            await Mvx.IoCProvider.Resolve<INavigationService>().Navigate("pdf", JsonConvert.SerializeObject(data));
                                            IsBusy = false;
                                            break;
                                        default:                                            
                                            await Mvx.IoCProvider.Resolve<INavigationService>().Navigate("pdf", JsonConvert.SerializeObject(data));                                           
                                            IsBusy = false;
                                            break;
                                    }
                                }
                            }
                            break;
                        default:
                            // Every non-PDF document type is sent to the "facebook" route, with
                            // LocalPath as a plain string instead of JSON.
                            IsBusy = true;

                            await Mvx.IoCProvider.Resolve<INavigationService>().Navigate("facebook", data.FileX0020_x0028_ENG_x0029_.LocalPath);
                            IsBusy = false;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    App.Preferences.Remove("M.Download." + Path.GetFileName(data.FileX0020_x0028_ENG_x0029_.LocalPath));
                    Logger.LogError(ex);
                    App.ShowError(values["LocalFileLoadingError1"] + "\r\n" + values["LocalFileLoadingError2"]);

                    var param = new
                    {
                        Exception = ex.Message,
                        FileName = Path.GetFileName(data.FileX0020_x0028_ENG_x0029_.LocalPath),
                    };

                    try
                    {
                        // The error detail popup is best effort. A failure to push it is swallowed
                        // so it cannot escape the async void click handler.
                        await App.Current.MainPage.Navigation.PushModalAsync(new MessagePopUp(_errorTitle, _content, JsonConvert.SerializeObject(param), Languages.LocalLanguage.GetLanguage()));
                    }
                    catch (Exception)
                    {
                        /* do nothing */
                    }
                }
        }

        private object GetResource(string key)
        {
            // A key found in the page's own resources wins. Otherwise the lookup falls back to the
            // application resources, whose indexer throws if the key is missing there too.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // ProvideValue is called with a null service provider. This works only because
            // TranslateExtension does not use it.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        private ViewCell CreateLawItemCell()
        {
            var buttonTextColor = Color.FromHex("#1F6492");

            var calendarImage = new Image
            {
                Source = "calendar_icon.png",
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };

            var modifiedLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)GetResource("LogoViolet")
            };
            // Modified is formatted by the shared DateTimeFormater converter, using the
            // "DateTimeFormat" parameter.
            modifiedLabel.SetBinding(Label.TextProperty, new Binding("Modified", converter: (IValueConverter)GetResource("DateTimeFormater"), converterParameter: "DateTimeFormat"));

            var dateLayout = new StackLayout
            {
                Margin = new Thickness(10, 10, 10, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { calendarImage, modifiedLabel }
            };

            var accentLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new BoxView
                    {
                        WidthRequest = 50,
                        HeightRequest = 3,
                        BackgroundColor = (Color)GetResource("LogoPrimary")
                    },
                    new BoxView
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Margin = new Thickness(-10, 0, -10, 0),
                        HeightRequest = 0.1,
                        BackgroundColor = (Color)GetResource("LineSeprator")
                    }
                }
            };

            var titleLabel = new Label
            {
                Margin = new Thickness(5),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)GetResource("BoldLabelFont"),
                TextColor = (Color)GetResource("ParagraphColor")
            };
            // The binding path is the model's property name with XML-escaped spaces, taken exactly
            // as the property is spelled.
            titleLabel.SetBinding(Label.TextProperty, "Laws_x0020_and_x0020_Legislation");

            var separator = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 0.5,
                Margin = new Thickness(10, 0, 10, 0),
                BackgroundColor = (Color)GetResource("LineSeprator")
            };

            var readImageButton = new ImageButton
            {
                Source = "icon_read.png",
                HeightRequest = 40,
                Opacity = 0.5,
                WidthRequest = 30,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Triggers =
                {
                    new DataTrigger(typeof(ImageButton))
                    {
                        // The read controls are disabled when DescriptionURL converts to "". The
                        // converter maps null to a string so that a null URL also matches this
                        // trigger.
                        Binding = new Binding("DescriptionURL", converter: (IValueConverter)GetResource("ValueTranslator"), converterParameter: "NullToString"),
                        Value = "",
                        Setters = { new Setter { Property = VisualElement.IsEnabledProperty, Value = false } }
                    }
                }
            };
            readImageButton.Clicked += ImgReadClickedAsync;
            readImageButton.SetBinding(ImageButton.CommandParameterProperty, ".");

            var readButton = new EButton
            {
                Text = Translate("DescriptionText"),
                BackgroundColor = Color.Transparent,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = buttonTextColor,
                Triggers =
                {
                    new DataTrigger(typeof(EButton))
                    {
                        Binding = new Binding("DescriptionURL", converter: (IValueConverter)GetResource("ValueTranslator"), converterParameter: "NullToString"),
                        Value = "",
                        Setters =
                        {
                            new Setter { Property = VisualElement.IsEnabledProperty, Value = false },
                            new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 }
                        }
                    }
                }
            };
            readButton.Clicked += BtnReadClickedAsync;
            readButton.SetBinding(Button.CommandParameterProperty, ".");

            var readLayout = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { readImageButton, readButton }
            };

            var columnSeparator = new BoxView
            {
                WidthRequest = 1,
                Margin = new Thickness(0, 0, 0, 5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = (Color)GetResource("LineSeprator")
            };

            var downloadImageButton = new ImageButton
            {
                Source = "icon_download.png",
                BackgroundColor = Color.Transparent,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Triggers =
                {
                    new DataTrigger(typeof(ImageButton))
                    {
                        // The download controls are disabled only when FileX0020URL is exactly "".
                        // A null value does not match this trigger and leaves them enabled.
                        Binding = new Binding("FileX0020URL"),
                        Value = "",
                        Setters = { new Setter { Property = VisualElement.IsEnabledProperty, Value = false } }
                    }
                }
            };
            downloadImageButton.Clicked += ImgDownloaderSheetClickedAsync;
            downloadImageButton.SetBinding(ImageButton.CommandParameterProperty, ".");

            var downloadButton = new EButton
            {
                Text = Translate("DownloadText"),
                BackgroundColor = Color.Transparent,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = buttonTextColor,
                Triggers =
                {
                    new DataTrigger(typeof(EButton))
                    {
                        Binding = new Binding("FileX0020URL"),
                        Value = "",
                        Setters = { new Setter { Property = VisualElement.IsEnabledProperty, Value = false } }
                    }
                }
            };
            downloadButton.Clicked += BtnDownloaderSheetClickedAsync;
            downloadButton.SetBinding(Button.CommandParameterProperty, ".");

            var downloadLayout = new StackLayout
            {
                Spacing = Device.RuntimePlatform == Device.Android ? -10 : 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { downloadImageButton, downloadButton }
            };

            var actionsGrid = new Grid
            {
                ColumnSpacing = 8,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1.3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1.3, GridUnitType.Star) }
                }
            };
            actionsGrid.Children.Add(readLayout, 0, 0);
            actionsGrid.Children.Add(columnSeparator, 1, 0);
            actionsGrid.Children.Add(downloadLayout, 2, 0);

            var contentLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = { dateLayout, accentLayout, titleLabel, separator, actionsGrid }
            };

            var frame = new Frame
            {
                HasShadow = true,
                Padding = new Thickness(0),
                IsClippedToBounds = true,
                CornerRadius = 15,
                Margin = new Thickness(10, 15, 10, 15),
                BackgroundColor = Color.White,
                BorderColor = Device.RuntimePlatform == Device.iOS ? (Color)GetResource("LineSeprator") : default(Color),
                Content = contentLayout
            };

            return new ViewCell { View = frame };
        }
    }
}
