/*
 * Builds the service details page's list row templates in code, sizes those lists, and loads the
 * user manual's HTML into a web view with its links stripped. LoadTemplatesAndUserManualAsync
 * chooses ArTemplate or EnTemplate by the device culture. Each builds one DataTemplate whose
 * factory creates a fresh row for every item. Outside iOS, each builds one template and assigns it
 * to every section list whose view-model collection is not null, with heights computed from item
 * counts. CreateFeeItemTemplate builds a separate fee row with a cash icon.
 */
using System;
using Plugin.Multilingual;
using SELRIREN.Helpers;
using SELRIREN.Controls;
using Plugin.Settings.Abstractions;
using Plugin.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using SELRIREN.Interface;
using MvvmCross;
using MvvmCross.Forms.Views;
using SELRIREN.ViewModels;
using SELRIREN.Resx;
using System.Net;
using System.Text.RegularExpressions;

namespace SELRIREN.Views
{
    public partial class ServiceDetailsPage : MvxContentPage<ServiceDetailsViewModel>
    {
        /// <summary>
        /// The fee list's row template: a row with an icon, a label bound to NameEn and a tap
        /// arrow, above a 1-unit separator.
        /// </summary>
        private DataTemplate CreateFeeItemTemplate()
        {
            // The factory lambda runs for every row the list creates. The controls below are
            // therefore new for each row and bind to that row's item through the cell's
            // BindingContext.
            Xamarin.Forms.DataTemplate LeftSideTemplate = new DataTemplate(() => {

                // Both the icon and the arrow are 30 units high and pinned to the row's top. A
                // label that wraps onto more lines makes the row taller while they stay at the
                // top.
                var TargetAudience_Img = new Image
                {
                    Source = "pay_cash.png",
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 30,
                };

                // StartAndExpand lets the label take the spare width between icon and arrow, which
                // pushes the arrow to the end. The colour comes from the ParagraphColor
                // application resource, and the indexer throws if that key is missing.
                var TargetAudience_Label = new Label()
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = (Color)Xamarin.Forms.Application.Current.Resources["ParagraphColor"],
                    FontSize = 14,
                };

                // ArrowImageButton picks its image from the current language when TypeName is set.
                // The TypeName string itself does not choose the image.
                var TargetAudience_TapArrowImageButton = new ArrowImageButton
                {
                    TypeName = "ServiceFeesItemImage",
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.End,
                    HeightRequest = 30,
                };

                // Thickness is left, top, right, bottom, so this gives 10 on the left, top and
                // bottom and 0 on the right. The arrow therefore reaches the row's right edge.
                var LeftView = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(10, 10, 0, 10),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = { TargetAudience_Img, TargetAudience_Label, TargetAudience_TapArrowImageButton }
                };

                // A 1-unit BoxView under the row draws the divider in the LineSeprator resource
                // colour.
                var separator = new BoxView()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 1,
                    BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["LineSeprator"]
                };

                // Spacing 0 keeps the divider flush under the row instead of leaving the stack's
                // default gap.
                var MainDataTemplate = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    Children =
                    {
                        LeftView,
                        separator,
                    }
                };

                // The binding has a path only, so the text is the NameEn of each row's own item.
                // An item without that property leaves the label empty.
                TargetAudience_Label.SetBinding(Label.TextProperty, new Binding("NameEn"));

                var viewCell = new ViewCell
                {
                    View = MainDataTemplate,
                };
                // Each cell gets a new, empty NameScope of its own, apart from the page's.
                NameScope.SetNameScope(viewCell, new NameScope());

                return viewCell;
            });

            // Callers receive the template, not a cell. The list calls its factory once for each
            // row it realises.
            return LeftSideTemplate;
        }

        /// <summary>
        /// Run by OnAppearing: builds the language-specific list templates and sets list heights
        /// from the view model. It then loads the user manual HTML. Any exception inside the try
        /// ends here without reaching the caller, and the finally block still reveals the page.
        /// </summary>
        async void LoadTemplatesAndUserManualAsync()
        {
            // This is async void, so OnAppearing cannot await it. The page goes on appearing while
            // the download runs, and completion shows only through the loader and LayoutPage
            // flags.
            try
            {
                // Only the exact code "ar" selects the Arabic layout. Any other value, including a
                // regional form such as "ar-AE", gets the English one.
                if (CultureSettings.DeviceCulture == "ar")
                {
                    ArTemplate();
                }
                else
                    EnTemplate();

                // The web view is put into its frame before the download, so the frame holds it
                // with no source until Source is set below.
                Frame_UserManual.Content = WVUserManual;
                // Each path below turns the spinner off again: the download branch, the no-URL
                // branch and the catch.
                this.WVUserManual_Loader.IsRunning = true;
                // The view model has already picked the manual of the app's language.
                var userManualPDFURL = this.ViewModel.UserManualUrl;
                // A null or empty URL skips the download entirely, and the web view keeps no
                // source.
                if (!string.IsNullOrEmpty(userManualPDFURL))
                {
                    // The WebClient is disposed when the block ends, which is after the awaited
                    // download has completed.
                    using (WebClient wc = new WebClient())
                    {
                        // new Uri throws UriFormatException for a relative or malformed address,
                        // and a failed request throws as well. Both land in the catch below.
                        string result = await wc.DownloadStringTaskAsync(new Uri(userManualPDFURL));

                        // The pattern removes each link, from its "<a" tag to the nearest "</a>",
                        // and may cross at most one line break, because "." does not match
                        // newlines. Links that span more lines are kept.
                        var parsedHtmlString = Regex.Replace(result, @"<a\b.*?[\r\n]?.*?</a>", "");

                        // BaseUrl is the manual's own address, so relative images, styles and
                        // scripts in the HTML resolve against the place it was downloaded from.
                        WVUserManual.Source = new HtmlWebViewSource
                        {
                            BaseUrl = userManualPDFURL,
                            Html = parsedHtmlString
                        };
                    }
                    this.WVUserManual_Loader.IsRunning = false;
                }
                else
                {
                    WVUserManual_Loader.IsRunning = false;
                }
            }
            catch (Exception ex)
            {
                // No message is shown to the user. The manual area simply stays without the
                // downloaded HTML, and only the spinner is stopped.
                WVUserManual_Loader.IsRunning = false;
            }
            finally
            {
                ProgressLoader.IsVisible = false;
                LayoutPage.IsVisible = true;
            }
        }

        /// <summary>
        /// Builds the Arabic row template and applies it to the section lists. On iOS the template
        /// is built but given to no list, and no height is set.
        /// </summary>
        void ArTemplate()
        {
            Xamarin.Forms.DataTemplate LeftSideTemplate;

            // Each row is built by the template's factory, since a view can have only one parent.
            LeftSideTemplate = new DataTemplate(() =>
            {
            // Rotation 180 turns enarow.png, which the English row shows upright, to point the
            // opposite way. It sits in its own end-aligned stack.
            var TargetAudience_Rightlayout = new StackLayout()
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Children =
                        {
                            new Image
                            {
                                Source = "enarow.png",
                                VerticalOptions = LayoutOptions.Start,
                                Rotation = 180,
                                HeightRequest = 30
                            }
                        }
            };

            // FontSize is 16 here against 14 in the English row. StartAndExpand lets the label
            // take the row's spare width.
            var TargetAudience_Label = new Label()
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Xamarin.Forms.Application.Current.Resources["ParagraphColor"],
                FontSize = 16,
            };
            // Each row's text is its item's NameAr.
            TargetAudience_Label.SetBinding(Label.TextProperty, new Binding("NameAr"));

            // The TypeName differs from the fee row's, but as in every row the arrow image is
            // chosen by language alone.
            var TargetAudience_TapArrowImageButton = new ArrowImageButton
            {
                TypeName = "ServiceTargetAudiences",
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 30,
            };

            // Here the label comes first and the rotated image second, whereas the English row
            // puts its image before the label.
            var TargetAudience_RightView = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 10, 0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { TargetAudience_Label, TargetAudience_Rightlayout,  TargetAudience_TapArrowImageButton }
            };

            NameScope.SetNameScope(TargetAudience_RightView, new NameScope());

            // The cell's own stack below is horizontal, so its 1-unit-high BoxView sits beside
            // this wrapper rather than under it.
            var MainDataTemplate = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                    {
                        TargetAudience_RightView
                    }
            };

            TargetAudience_Label.SetBinding(Label.TextProperty, new Binding("NameAr"));
            NameScope.SetNameScope(MainDataTemplate, new NameScope());

            // The factory returns a cell around the row's MainDataTemplate, followed by a 1-unit
            // separator line whose colour comes from the LineSeprator resource.
                return new ViewCell
                {
                    View = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            MainDataTemplate,
                            new BoxView
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                HeightRequest = 1,
                                BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["LineSeprator"]
                            }
                        },
                        Spacing = 0,
                    }
                };
            });
            // On iOS the lists keep whatever template and height they already had. Only other
            // platforms get this template and the computed heights.
            if (Device.RuntimePlatform != Device.iOS)
            {


                // More than 4 items caps the height at 122. Otherwise it is 31 per item: 3 items
                // give 93 and 4 give 124, a little above the cap that 5 or more receive.
                if (this.ViewModel.ListTargetAudience != null && this.ViewModel.ListTargetAudience.Count > 4)
                {
                    this.Lv_TargetAudience.HeightRequest = 122;
                    this.Lv_TargetAudience.ItemTemplate = LeftSideTemplate;
                    this.Lv_TargetAudience.ItemTemplate = LeftSideTemplate;

                }
                else if (this.ViewModel.ListTargetAudience != null)
                {
                    this.Lv_TargetAudience.HeightRequest = this.ViewModel.ListTargetAudience.Count * 31;
                    this.Lv_TargetAudience.ItemTemplate = LeftSideTemplate;
                    this.Lv_TargetAudience.ItemTemplate = LeftSideTemplate;
                }

                // In this layout the procedure list's height is left unchanged. Only its template
                // is set, for any item count.
                if (this.ViewModel.ListProcedure != null && this.ViewModel.ListProcedure.Count > 4)
                {
                    this.Lv_Procedure.ItemTemplate = LeftSideTemplate;
                    this.Lv_Procedure.ItemTemplate = LeftSideTemplate;
                }
                else if (this.ViewModel.ListProcedure != null)
                {
                    this.Lv_Procedure.ItemTemplate = LeftSideTemplate;
                    this.Lv_Procedure.ItemTemplate = LeftSideTemplate;
                }

                // Same rule as the target-audience list: 122 above 4 items, otherwise 31 each, so
                // 2 conditions give 62.
                if (this.ViewModel.ListGeneralConditions != null && this.ViewModel.ListGeneralConditions.Count > 4)
                {
                    this.Lv_GeneralConditions.HeightRequest = 122;
                    this.Lv_GeneralConditions.ItemTemplate = LeftSideTemplate;
                    this.Lv_GeneralConditions.ItemTemplate = LeftSideTemplate;
                }
                else if (this.ViewModel.ListGeneralConditions != null)
                {
                    this.Lv_GeneralConditions.HeightRequest = this.ViewModel.ListGeneralConditions.Count * 31;
                    this.Lv_GeneralConditions.ItemTemplate = LeftSideTemplate;
                    this.Lv_GeneralConditions.ItemTemplate = LeftSideTemplate;
                }

                // Same 122 cap above 4 items, otherwise 31 per item.
                if (this.ViewModel.ListChiefEditorConditions != null && this.ViewModel.ListChiefEditorConditions.Count > 4)
                {
                    this.Lv_ChiefEditorConditions.HeightRequest = 122;
                    this.Lv_ChiefEditorConditions.ItemTemplate = LeftSideTemplate;
                    this.Lv_ChiefEditorConditions.ItemTemplate = LeftSideTemplate;
                }
                else if (this.ViewModel.ListChiefEditorConditions != null)
                {
                    this.Lv_ChiefEditorConditions.HeightRequest = this.ViewModel.ListChiefEditorConditions.Count * 31;
                    this.Lv_ChiefEditorConditions.ItemTemplate = LeftSideTemplate;
                    this.Lv_ChiefEditorConditions.ItemTemplate = LeftSideTemplate;
                }

                // Same 122 cap above 4 items, otherwise 31 per item, so 1 document gives 31.
                if (this.ViewModel.ListSupportDocumentsRequired != null && this.ViewModel.ListSupportDocumentsRequired.Count > 4)
                {
                    this.Lv_SupportDocumentsRequired.HeightRequest = 122;
                    this.Lv_SupportDocumentsRequired.ItemTemplate = LeftSideTemplate;
                    this.Lv_SupportDocumentsRequired.ItemTemplate = LeftSideTemplate;
                }
                else if (this.ViewModel.ListSupportDocumentsRequired != null)
                {
                    this.Lv_SupportDocumentsRequired.HeightRequest = this.ViewModel.ListSupportDocumentsRequired.Count * 31;
                    this.Lv_SupportDocumentsRequired.ItemTemplate = LeftSideTemplate;
                    this.Lv_SupportDocumentsRequired.ItemTemplate = LeftSideTemplate;
                }

                // Fees use a lower threshold and a taller row. Above 3 fees the height is 122,
                // otherwise 39 each, so 2 fees give 78 and 3 give 117. A transparent
                // SeparatorColor hides the list's own lines, leaving the template's BoxView.
                if (this.ViewModel.ListServiceFees != null && this.ViewModel.ListServiceFees.Count > 3)
                {
                    this.Lv_ServiceFees.HeightRequest = 122;
                    this.Lv_ServiceFees.ItemTemplate = LeftSideTemplate;
                    this.Lv_ServiceFees.SeparatorColor = Color.Transparent;
                }
                else if (this.ViewModel.ListServiceFees != null)
                {
                    // An empty fee list gets height 0, so it takes no space.
                    this.Lv_ServiceFees.HeightRequest = this.ViewModel.ListServiceFees.Count * 39;
                    this.Lv_ServiceFees.ItemTemplate = LeftSideTemplate;
                    this.Lv_ServiceFees.SeparatorColor = Color.Transparent;
                }
            }
        }

        /// <summary>
        /// Left-to-right counterpart of ArTemplate. The row shows enarow.png, then the NameEn
        /// label, then the arrow, above a 1-unit divider. Outside iOS the section lists receive it
        /// through LeftTemplate, whose change handler on SectionListView copies it into
        /// ItemTemplate.
        /// </summary>
        void EnTemplate()
        {
            Xamarin.Forms.DataTemplate LeftSideTemplate;

            // Each row is built by the template's factory, since a view can have only one parent.
            LeftSideTemplate = new DataTemplate(() =>
            {
            // The image is not rotated here, and it is the row's first child.
            var TargetAudience_Img = new Image
            {
                Source = "enarow.png",
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 30,
            };

            // FontSize is 14 against 16 in the Arabic row, and the label is vertically centred
            // rather than top-aligned.
            var TargetAudience_Label = new Label()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)Xamarin.Forms.Application.Current.Resources["ParagraphColor"],
                FontSize = 14,
            };

            TargetAudience_Label.SetBinding(Label.TextProperty, new Binding("NameEn"));

            var TargetAudience_TapArrowImageButton = new ArrowImageButton
            {
                TypeName = "ServiceTargetAudiences",
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 30,
            };

            var LeftView = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 10, 0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { TargetAudience_Img, TargetAudience_Label, TargetAudience_TapArrowImageButton }
            };

            // Here the divider is a StackLayout with a background colour, where the fee template
            // uses a BoxView. Both draw a 1-unit line in the LineSeprator colour.
            var separator = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 1,
                BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["LineSeprator"]
            };

            NameScope.SetNameScope(TargetAudience_Img, new NameScope());
            NameScope.SetNameScope(LeftView, new NameScope());

            // Vertical with Spacing 0, so the divider sits directly under the row. The Arabic row
            // places it side by side instead.
            var MainDataTemplate = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Children =
                    {
                        LeftView,
                        separator,
                    }
            };

            TargetAudience_Label.SetBinding(Label.TextProperty, new Binding("NameEn"));
            NameScope.SetNameScope(MainDataTemplate, new NameScope());

            // Every cell created by this factory wraps the MainDataTemplate built for it above.
                return new ViewCell
                {
                    View = MainDataTemplate,
                };
            });

            // As in ArTemplate, lists on iOS keep their existing template and height.
            if (Device.RuntimePlatform != Device.iOS)
            {
                // Above 4 items the height is 122. Otherwise it is 31 each, so 2 items give 62 and
                // 4 give 124.
                if (this.ViewModel.ListTargetAudience != null && this.ViewModel.ListTargetAudience.Count > 4)
                {
                    this.Lv_TargetAudience.HeightRequest = 122;
                    this.Lv_TargetAudience.LeftTemplate = LeftSideTemplate;

                }
                else if (this.ViewModel.ListTargetAudience != null)
                {
                    this.Lv_TargetAudience.HeightRequest = this.ViewModel.ListTargetAudience.Count * 31;
                    this.Lv_TargetAudience.LeftTemplate = LeftSideTemplate;
                }

                // Unlike the Arabic layout, the procedure list is sized here, at 35 per item, so 3
                // steps give 105. Above 4 items it is capped at 122.
                if (this.ViewModel.ListProcedure != null && this.ViewModel.ListProcedure.Count > 4)
                {
                    this.Lv_Procedure.HeightRequest = 122;
                    this.Lv_Procedure.LeftTemplate = LeftSideTemplate;
                }
                else if (this.ViewModel.ListProcedure != null)
                {
                    this.Lv_Procedure.HeightRequest = this.ViewModel.ListProcedure.Count * 35;
                    this.Lv_Procedure.LeftTemplate = LeftSideTemplate;
                }

                // Same 122 cap above 4 items, otherwise 31 per item.
                if (this.ViewModel.ListGeneralConditions != null && this.ViewModel.ListGeneralConditions.Count > 4)
                {
                    this.Lv_GeneralConditions.HeightRequest = 122;
                    this.Lv_GeneralConditions.LeftTemplate = LeftSideTemplate;
                }
                else if (this.ViewModel.ListGeneralConditions != null)
                {
                    this.Lv_GeneralConditions.HeightRequest = this.ViewModel.ListGeneralConditions.Count * 31;
                    this.Lv_GeneralConditions.LeftTemplate = LeftSideTemplate;
                }

                // Same 122 cap above 4 items, otherwise 31 per item.
                if (this.ViewModel.ListChiefEditorConditions != null && this.ViewModel.ListChiefEditorConditions.Count > 4)
                {
                    this.Lv_ChiefEditorConditions.HeightRequest = 122;
                    this.Lv_ChiefEditorConditions.LeftTemplate = LeftSideTemplate;
                }
                else if (this.ViewModel.ListChiefEditorConditions != null)
                {
                    this.Lv_ChiefEditorConditions.HeightRequest = this.ViewModel.ListChiefEditorConditions.Count * 31;
                    this.Lv_ChiefEditorConditions.LeftTemplate = LeftSideTemplate;
                }

                // Same 122 cap above 4 items, otherwise 31 per item.
                if (this.ViewModel.ListSupportDocumentsRequired != null && this.ViewModel.ListSupportDocumentsRequired.Count > 4)
                {
                    this.Lv_SupportDocumentsRequired.HeightRequest = 122;
                    this.Lv_SupportDocumentsRequired.LeftTemplate = LeftSideTemplate;
                }
                else if (this.ViewModel.ListSupportDocumentsRequired != null)
                {
                    this.Lv_SupportDocumentsRequired.HeightRequest = this.ViewModel.ListSupportDocumentsRequired.Count * 31;
                    this.Lv_SupportDocumentsRequired.LeftTemplate = LeftSideTemplate;
                }

                // The fee list is given the template through ItemTemplate, not LeftTemplate. It
                // uses the 39-per-item rule with the 122 cap above 3 fees, so 3 fees give 117.
                if (this.ViewModel.ListServiceFees != null && this.ViewModel.ListServiceFees.Count > 3)
                {
                    this.Lv_ServiceFees.HeightRequest = 122;
                    this.Lv_ServiceFees.ItemTemplate = LeftSideTemplate;
                    this.Lv_ServiceFees.SeparatorColor = Color.Transparent;
                }
                else if (this.ViewModel.ListServiceFees != null)
                {
                    this.Lv_ServiceFees.HeightRequest = this.ViewModel.ListServiceFees.Count * 39;
                    this.Lv_ServiceFees.ItemTemplate = LeftSideTemplate;
                    this.Lv_ServiceFees.SeparatorColor = Color.Transparent;
                }
            }
        }
    }
}
