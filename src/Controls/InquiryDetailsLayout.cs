/*
 * Builds a read-only details view for one license record by turning it into a vertical column of
 * section bands and labeled cards. Setting ItemSource, directly or through a binding, fires
 * ItemSourceChanged, which stores the record in a static field and calls Render on the changed
 * instance. Render clears the children and walks the record's sub-objects in a fixed order, adding
 * a band and cards for each one that is present. Every card comes from the private factory
 * helpers: a header label, a thin separator and a value label stacked in a layout, wrapped in a
 * rounded frame. Arabic or English values are chosen from the culture the constructor copies into
 * the resource class, except in the books section, which reads a separate Arabic flag.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using SELRIREN.Models;
using SELRIREN.Helpers;

namespace SELRIREN.Controls
{
    /// <summary>
    /// A StackLayout whose children are all generated in code. Render begins with Children.Clear,
    /// so any children declared on the control elsewhere are removed the first time a record is
    /// assigned.
    /// </summary>
    public class InquiryDetailsLayout : StackLayout
    {
        /// <summary>
        /// Declares ItemSource as a one-way bindable property typed as object with a null default.
        /// The change callback drives all rendering, so assigning the property in code and binding
        /// it behave the same. Any non-null value must be a MediaLicenseItem, because the callback
        /// casts it directly.
        /// </summary>
        public static readonly BindableProperty ItemSourceProperty = BindableProperty.Create(propertyName: "ItemSource", returnType: typeof(object), declaringType: typeof(InquiryDetailsLayout), defaultValue: default(object), defaultBindingMode: BindingMode.OneWay, propertyChanged: ItemSourceChanged);
        /// <summary>
        /// Static, so every instance of the control shares this one slot. It holds whatever was
        /// most recently assigned to ItemSource on any instance, and Render reads this slot rather
        /// than the instance's own ItemSource value.
        /// </summary>
        static MediaLicenseItem MediaLicenseItem;

        /// <summary>
        /// CLR wrapper over ItemSourceProperty. The setter goes through SetValue, so assigning it
        /// runs ItemSourceChanged and the layout is rebuilt.
        /// </summary>
        public Object ItemSource
        {
            get { return GetValue(ItemSourceProperty); }
            set { this.SetValue(ItemSourceProperty, value); }
        }

        /// <summary>
        /// Runs after ItemSource changes. The record is stored before the bindable is cast, so the
        /// static field already points at the new value when Render reads it. A null new value is
        /// stored as null, and Render then only clears the children.
        /// </summary>
        static void ItemSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // This compares object references. Assigning the same instance again returns without
            // rebuilding, while a different instance with identical contents still triggers a full
            // render.
            if (oldValue == newValue)
                return;
            // The cast succeeds for null and for MediaLicenseItem instances. Any other type throws
            // InvalidCastException here, before the try block is entered.
            MediaLicenseItem = (MediaLicenseItem)newValue;
            // bindable is the instance whose property changed, so that instance is the one
            // rebuilt, even though the data it shows comes from the shared static field.
            var control = (InquiryDetailsLayout)bindable;
            try
            {
                // Render runs synchronously inside the property-changed callback, so the new
                // children exist as soon as the ItemSource assignment returns.
                control.Render();
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Copies the multilingual plugin's current culture into the generated resource class.
        /// Resource strings fetched later, and the Culture.Name checks in Render, then follow that
        /// culture. The target is a static property, so the assignment affects every resource
        /// lookup in the app, not only this control, and it repeats each time an instance is
        /// constructed.
        /// </summary>
        public InquiryDetailsLayout()
        {
            Resx.AppResources.Culture = Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo;
        }
        /// <summary>
        /// Rebuilds the whole view from the stored record. Sections are appended in this order:
        /// service name, owner, establishment, each permit kind, activities, entry regulation, the
        /// two circulation permits, then books. Each section is gated only on its own sub-object
        /// being non-null, so a record that carries several sub-objects shows all of them, each
        /// permit kind under its own band.
        /// </summary>
        internal void Render()
        {
            // Orientation and horizontal fill are reapplied on every render, so values set for
            // them in markup are overwritten.
            Orientation = StackOrientation.Vertical;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            // Clearing first means a second call with the same record yields the same set of
            // children instead of appending a second copy.
            Children.Clear();

            // With no record, the control is left empty after the clear.
            if (MediaLicenseItem != null)
            {

                // The title is added when either language has non-blank text, but the text shown
                // is picked by culture alone. For example, an Arabic culture with only
                // ServiceNameEn filled adds a title label that shows the blank Arabic value.
                if (!string.IsNullOrWhiteSpace(MediaLicenseItem.ServiceNameAr) || !string.IsNullOrWhiteSpace(MediaLicenseItem.ServiceNameEn))
                {
                    // Starts from the card header style, which supplies the centring and color,
                    // then overrides size, margin and font. The result is an 18-point title with
                    // 15-unit vertical margins, larger than the 14-point card headers.
                    var lblServiceName = getHeaderLabel("");
                    lblServiceName.FontSize = 18;
                    lblServiceName.Margin = new Thickness(10,15,10,15);
                    lblServiceName.FontFamily = FontFamilyType.FontName_Bold;
                    // Contains is a substring test on the culture name. "ar" and "ar-AE" select
                    // the Arabic field, while "en-US" or "fr-FR" select the English one. The same
                    // test is repeated for each bilingual field in the sections below.
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        lblServiceName.Text = MediaLicenseItem.ServiceNameAr;
                    }
                    else
                    {
                        lblServiceName.Text = MediaLicenseItem.ServiceNameEn;
                    }
                    // The title goes directly onto the control with no band or frame, so it sits
                    // above the first band.
                    Children.Add(lblServiceName);

                }


                // Owner section: a band with the license-details title, then owner and media file
                // number cards. Individual and Company are checked independently. When both are
                // present, both sections appear and a media file number card is shown twice, once
                // from each sub-object.
                if (MediaLicenseItem.Individual != null)
                {
                    // Each section opens with a band from getContentGroupLayout, added straight to
                    // the control ahead of its cards.
                    Children.Add(getContentGroupLayout(Resx.AppResources.LicenseDetailsText));

                    #region Person detials
       
                    // Every card follows this recipe: a vertical stack holding a header label, a
                    // one-unit separator and a value label becomes the Content of a rounded frame,
                    // and the frame, not the stack, is added to the control.
                    var frmLicenseOwner = getContentLayout();
                    frmLicenseOwner.Children.Add(getHeaderLabel(Resx.AppResources.LicenseOwnerText));
                    frmLicenseOwner.Children.Add(getSeprator());
                    frmLicenseOwner.Children.Add(getItemLabel(MediaLicenseItem.Individual.LicenseOwner));
                    // The frame is what carries the border, the rounded corners and the inset
                    // margins. Adding the bare stack instead would lose all three.
                    var frmLicenseOwnerFrame = getContentFrame();
                    frmLicenseOwnerFrame.Content = frmLicenseOwner;
                    Children.Add(frmLicenseOwnerFrame);
                    #endregion

                    #region MediaFileNumber
                    var frmMediaFileNumber = getContentLayout();
                    frmMediaFileNumber.Children.Add(getHeaderLabel(Resx.AppResources.MediaFileNumberText));
                    frmMediaFileNumber.Children.Add(getSeprator());
                    frmMediaFileNumber.Children.Add(getItemLabel(MediaLicenseItem.Individual.MediaFileNumber));
                    var frmMediaFileNumberFrame = getContentFrame();
                    frmMediaFileNumberFrame.Content = frmMediaFileNumber;
                    Children.Add(frmMediaFileNumberFrame);
                    #endregion
                }

                if (MediaLicenseItem.Company != null)
                {
                    // Establishment section. Name, media file number and emirate are always shown.
                    // The trade license and reserved trade name numbers appear only when they are
                    // not null.
                    Children.Add(getContentGroupLayout(Resx.AppResources.EstablishmentDetailsText));

                    #region Establishment Name
                    var frmName = getContentLayout();
                    frmName.Children.Add(getHeaderLabel(Resx.AppResources.EstablishmentNameText));
                    frmName.Children.Add(getSeprator());
                    // The establishment name switches on the same culture-name test as the title,
                    // choosing NameAr or NameEn.
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmName.Children.Add(getItemLabel(MediaLicenseItem.Company.NameAr));
                    }
                    else
                    {
                        frmName.Children.Add(getItemLabel(MediaLicenseItem.Company.NameEn));
                    }
                    var frmNameFrame = getContentFrame();
                    frmNameFrame.Content = frmName;
                    Children.Add(frmNameFrame);
                    #endregion

                    // Only null suppresses this card. An empty or whitespace number still adds a
                    // card with an empty value.
                    if(MediaLicenseItem.Company.TradeLicenseNumber != null)
                    {
                        #region TradeLicenseNumber
                        var frmTradeLicenseNumber = getContentLayout();
                        frmTradeLicenseNumber.Children.Add(getHeaderLabel(Resx.AppResources.TradeLicenseNumberText));
                        frmTradeLicenseNumber.Children.Add(getSeprator());
                        frmTradeLicenseNumber.Children.Add(getItemLabel(MediaLicenseItem.Company.TradeLicenseNumber));
                        var frmTradeLicenseNumberFrame = getContentFrame();
                        frmTradeLicenseNumberFrame.Content = frmTradeLicenseNumber;
                        Children.Add(frmTradeLicenseNumberFrame);
                        #endregion
                    }

                    // Gated the same way as the trade license number: null hides the card, and any
                    // string, including an empty one, shows it.
                    if (MediaLicenseItem.Company.ReservedTradeNameNumber != null)
                    {
                        #region ReservedTradeNameNumber
                        var frmReservedTradeNameNumber = getContentLayout();
                        frmReservedTradeNameNumber.Children.Add(getHeaderLabel(Resx.AppResources.ReservedTradeNameNumberText));
                        frmReservedTradeNameNumber.Children.Add(getSeprator());
                        frmReservedTradeNameNumber.Children.Add(getItemLabel(MediaLicenseItem.Company.ReservedTradeNameNumber));
                        var frmReservedTradeNameNumberFrame = getContentFrame();
                        frmReservedTradeNameNumberFrame.Content = frmReservedTradeNameNumber;
                        Children.Add(frmReservedTradeNameNumberFrame);
                        #endregion
                    }
                    
                    #region MediaFileNumber
                    // Media file number for the company, shown without a condition and independent
                    // of the Individual card of the same name.
                    var frmMediaFileNumber = getContentLayout();
                    frmMediaFileNumber.Children.Add(getHeaderLabel(Resx.AppResources.MediaFileNumberText));
                    frmMediaFileNumber.Children.Add(getSeprator());
                    frmMediaFileNumber.Children.Add(getItemLabel(MediaLicenseItem.Company.MediaFileNumber));
                    var frmMediaFileNumberFrame = getContentFrame();
                    frmMediaFileNumberFrame.Content = frmMediaFileNumber;
                    Children.Add(frmMediaFileNumberFrame);
                    #endregion

                    #region EmirateName
                    // Emirate is placed last in the establishment section and picks EmirateNameAr
                    // or EmirateNameEn by culture.
                    var frmEmirateName = getContentLayout();
                    frmEmirateName.Children.Add(getHeaderLabel(Resx.AppResources.EmirateNameText));
                    frmEmirateName.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmEmirateName.Children.Add(getItemLabel(MediaLicenseItem.Company.EmirateNameAr));
                    }
                    else
                    {
                        frmEmirateName.Children.Add(getItemLabel(MediaLicenseItem.Company.EmirateNameEn));
                    }
                    var frmEmirateNameFrame = getContentFrame();
                    frmEmirateNameFrame.Content = frmEmirateName;
                    Children.Add(frmEmirateNameFrame);
                    #endregion
                }




                #region PublishAndTextPrintingMapOT
                // Permit section for the MapOT printing kind. Service and printed type switch
                // language by culture, while the publication title and Languages come from single
                // fields and are shown as stored.
                if (MediaLicenseItem.PublishAndTextPrintingMapOT != null)
                {
                    // The band title is the generic permit-details text. The other permit sections
                    // use the same text, so each present permit kind shows an identical band.
                    Children.Add(getContentGroupLayout(Resx.AppResources.PermitDetailsText));

                    #region Service
                    var frmService = getContentLayout();
                    frmService.Children.Add(getHeaderLabel(Resx.AppResources.ServiceText));
                    frmService.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmService.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingMapOT.ServiceAr));
                    }
                    else
                    {
                        frmService.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingMapOT.ServiceEn));
                    }
                    var frmServiceFrame = getContentFrame();
                    frmServiceFrame.Content = frmService;
                    Children.Add(frmServiceFrame);
                    #endregion

                    #region PrintedType
                    // Printed type appears in this section, the Book section and the MVSRAD
                    // section. The trading and business directory sections have no printed type
                    // card.
                    var frmPrintedType = getContentLayout();
                    frmPrintedType.Children.Add(getHeaderLabel(Resx.AppResources.PrintedTypeText));
                    frmPrintedType.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmPrintedType.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingMapOT.PrintedTypeAr));
                    }
                    else
                    {
                        frmPrintedType.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingMapOT.PrintedTypeEn));
                    }
                    var frmPrintedTypeFrame = getContentFrame();
                    frmPrintedTypeFrame.Content = frmPrintedType;
                    Children.Add(frmPrintedTypeFrame);
                    #endregion

                    #region PublicationTitle
                    // PublicationTitle has no Ar/En pair, so it is displayed unchanged in either
                    // culture.
                    var frmPublicationTitle = getContentLayout();
                    frmPublicationTitle.Children.Add(getHeaderLabel(Resx.AppResources.PublicationTitleText));
                    frmPublicationTitle.Children.Add(getSeprator());
                    frmPublicationTitle.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingMapOT.PublicationTitle));
                    var frmPublicationTitleFrame = getContentFrame();
                    frmPublicationTitleFrame.Content = frmPublicationTitle;
                    Children.Add(frmPublicationTitleFrame);
                    #endregion

                    #region Language
                    var frmLanguage = getContentLayout();
                    frmLanguage.Children.Add(getHeaderLabel(Resx.AppResources.LanguageText));
                    frmLanguage.Children.Add(getSeprator());
                    // Languages is a single string field here and is not switched by culture,
                    // unlike the Book sections, which read LanguageAr or LanguageEn.
                    frmLanguage.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingMapOT.Languages));
                    var frmLanguageFrame = getContentFrame();
                    frmLanguageFrame.Content = frmLanguage;
                    Children.Add(frmLanguageFrame);
                    #endregion

                   

                }
                #endregion

                #region PublishAndTextPrintingBook
                // Book printing permit: five fixed cards (service, printed type, book name,
                // author, language) plus an optional age-classification card.
                if (MediaLicenseItem.PublishAndTextPrintingBook != null)
                {
                    Children.Add(getContentGroupLayout(Resx.AppResources.PermitDetailsText));

                    #region Service
                    var frmService = getContentLayout();
                    frmService.Children.Add(getHeaderLabel(Resx.AppResources.ServiceText));
                    frmService.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmService.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBook.ServiceAr));
                    }
                    else
                    {
                        frmService.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBook.ServiceEn));
                    }
                    var frmServiceFrame = getContentFrame();
                    frmServiceFrame.Content = frmService;
                    Children.Add(frmServiceFrame);
                    #endregion

                    #region PrintedType
                    var frmPrintedType = getContentLayout();
                    frmPrintedType.Children.Add(getHeaderLabel(Resx.AppResources.PrintedTypeText));
                    frmPrintedType.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmPrintedType.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBook.PrintedTypeAr));
                    }
                    else
                    {
                        frmPrintedType.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBook.PrintedTypeEn));
                    }
                    var frmPrintedTypeFrame = getContentFrame();
                    frmPrintedTypeFrame.Content = frmPrintedType;
                    Children.Add(frmPrintedTypeFrame);
                    #endregion

                    #region BookName
                    // Book name and author are single fields, shown as stored regardless of
                    // culture.
                    var frmBookName = getContentLayout();
                    frmBookName.Children.Add(getHeaderLabel(Resx.AppResources.BookNameText));
                    frmBookName.Children.Add(getSeprator());
                    frmBookName.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBook.BookName));
                    var frmBookNameFrame = getContentFrame();
                    frmBookNameFrame.Content = frmBookName;
                    Children.Add(frmBookNameFrame);
                    #endregion

                    #region AuthorName
                    var frmAuthorName = getContentLayout();
                    frmAuthorName.Children.Add(getHeaderLabel(Resx.AppResources.AuthorNameText));
                    frmAuthorName.Children.Add(getSeprator());
                    frmAuthorName.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBook.AuthorName));
                    var frmAuthorNameFrame = getContentFrame();
                    frmAuthorNameFrame.Content = frmAuthorName;
                    Children.Add(frmAuthorNameFrame);
                    #endregion

                    #region Language
                    // Unlike the MapOT section, the language here has separate Arabic and English
                    // fields chosen by culture.
                    var frmLanguage = getContentLayout();
                    frmLanguage.Children.Add(getHeaderLabel(Resx.AppResources.LanguageText));
                    frmLanguage.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmLanguage.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBook.LanguageAr));
                    }
                    else
                    {
                        frmLanguage.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBook.LanguageEn));
                    }
                    var frmLanguageFrame = getContentFrame();
                    frmLanguageFrame.Content = frmLanguage;
                    Children.Add(frmLanguageFrame);
                    #endregion

                    #region Age
                    // Only an exactly empty string skips this card. A null classification is not
                    // equal to "", so it still adds a card with no visible value.
                    if(MediaLicenseItem.PublishAndTextPrintingBook.AgeClassification != "")
                    {
                        var frmAge = getContentLayout();
                        frmAge.Children.Add(getHeaderLabel(Resx.AppResources.AgeClassificationText));
                        frmAge.Children.Add(getSeprator());
                        frmAge.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBook.AgeClassification));
                        var frmAgeFrame = getContentFrame();
                        frmAgeFrame.Content = frmAge;
                        Children.Add(frmAgeFrame);
                    }
                    #endregion
                }
                #endregion

                #region PublishAndTextPrintingBookTrading
                // Book trading permit: service, book name, author, language and subject are always
                // shown. ISBN appears only when non-null, and age classification only when it is
                // not exactly empty. There is no printed type card here.
                if (MediaLicenseItem.PublishAndTextPrintingBookTrading != null)
                {
                    Children.Add(getContentGroupLayout(Resx.AppResources.PermitDetailsText));

                    #region Service
                    var frmService = getContentLayout();
                    frmService.Children.Add(getHeaderLabel(Resx.AppResources.ServiceText));
                    frmService.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmService.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBookTrading.ServiceAr));
                    }
                    else
                    {
                        frmService.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBookTrading.ServiceEn));
                    }
                    var frmServiceFrame = getContentFrame();
                    frmServiceFrame.Content = frmService;
                    Children.Add(frmServiceFrame);
                    #endregion

                    #region BookName
                    var frmBookName = getContentLayout();
                    frmBookName.Children.Add(getHeaderLabel(Resx.AppResources.BookNameText));
                    frmBookName.Children.Add(getSeprator());
                    frmBookName.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBookTrading.BookName));
                    var frmBookNameFrame = getContentFrame();
                    frmBookNameFrame.Content = frmBookName;
                    Children.Add(frmBookNameFrame);
                    #endregion

                    #region AuthorName
                    var frmAuthorName = getContentLayout();
                    frmAuthorName.Children.Add(getHeaderLabel(Resx.AppResources.AuthorNameText));
                    frmAuthorName.Children.Add(getSeprator());
                    frmAuthorName.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBookTrading.AuthorName));
                    var frmAuthorNameFrame = getContentFrame();
                    frmAuthorNameFrame.Content = frmAuthorName;
                    Children.Add(frmAuthorNameFrame);
                    #endregion

                    #region Language
                    var frmLanguage = getContentLayout();
                    frmLanguage.Children.Add(getHeaderLabel(Resx.AppResources.LanguageText));
                    frmLanguage.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmLanguage.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBookTrading.LanguageAr));
                    }
                    else
                    {
                        frmLanguage.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBookTrading.LanguageEn));
                    }
                    var frmLanguageFrame = getContentFrame();
                    frmLanguageFrame.Content = frmLanguage;
                    Children.Add(frmLanguageFrame);
                    #endregion

                    #region Subject
                    // Subject appears only in the trading section and switches between SubjectAr
                    // and SubjectEn by culture.
                    var frmSubject = getContentLayout();
                    frmSubject.Children.Add(getHeaderLabel(Resx.AppResources.SubjectText));
                    frmSubject.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmSubject.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBookTrading.SubjectAr));
                    }
                    else
                    {
                        frmSubject.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBookTrading.SubjectEn));
                    }
                    var frmSubjectFrame = getContentFrame();
                    frmSubjectFrame.Content = frmSubject;
                    Children.Add(frmSubjectFrame);
                    #endregion

                    #region ISBN
                    // Gated on null, while AgeClassification below is gated on the empty string. A
                    // blank ISBN therefore still gets a card.
                    if (MediaLicenseItem.PublishAndTextPrintingBookTrading.ISBN != null)
                    {
                        var frmISBN = getContentLayout();
                        frmISBN.Children.Add(getHeaderLabel(Resx.AppResources.ISBNText));
                        frmISBN.Children.Add(getSeprator());
                        frmISBN.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBookTrading.ISBN));
                        var frmISBNFrame = getContentFrame();
                        frmISBNFrame.Content = frmISBN;
                        Children.Add(frmISBNFrame);
                    }
                    #endregion

                    #region Age
                    // Same rule as in the book printing section: null passes the test and produces
                    // a card, and only "" hides it.
                    if (MediaLicenseItem.PublishAndTextPrintingBookTrading.AgeClassification != "")
                    {
                        var frmAge = getContentLayout();
                        frmAge.Children.Add(getHeaderLabel(Resx.AppResources.AgeClassificationText));
                        frmAge.Children.Add(getSeprator());
                        frmAge.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingBookTrading.AgeClassification));
                        var frmAgeFrame = getContentFrame();
                        frmAgeFrame.Content = frmAge;
                        Children.Add(frmAgeFrame);
                    }
                    #endregion
                }
                #endregion

                #region PublishAndTextPrintingMVSRAD
                // Same card set as the MapOT section: service, printed type, publication title and
                // an unlocalized Languages field, read from the MVSRAD sub-object.
                if (MediaLicenseItem.PublishAndTextPrintingMVSRAD != null)
                {
                    Children.Add(getContentGroupLayout(Resx.AppResources.PermitDetailsText));

                    #region Service
                    var frmService = getContentLayout();
                    frmService.Children.Add(getHeaderLabel(Resx.AppResources.ServiceText));
                    frmService.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmService.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingMVSRAD.ServiceAr));
                    }
                    else
                    {
                        frmService.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingMVSRAD.ServiceEn));
                    }
                    var frmServiceFrame = getContentFrame();
                    frmServiceFrame.Content = frmService;
                    Children.Add(frmServiceFrame);
                    #endregion

                    #region PrintedType
                    // Printed type follows the culture test, choosing PrintedTypeAr or
                    // PrintedTypeEn.
                    var frmPrintedType = getContentLayout();
                    frmPrintedType.Children.Add(getHeaderLabel(Resx.AppResources.PrintedTypeText));
                    frmPrintedType.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmPrintedType.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingMVSRAD.PrintedTypeAr));
                    }
                    else
                    {
                        frmPrintedType.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingMVSRAD.PrintedTypeEn));
                    }
                    var frmPrintedTypeFrame = getContentFrame();
                    frmPrintedTypeFrame.Content = frmPrintedType;
                    Children.Add(frmPrintedTypeFrame);
                    #endregion

                    #region PublicationTitle
                    var frmPublicationTitle = getContentLayout();
                    frmPublicationTitle.Children.Add(getHeaderLabel(Resx.AppResources.PublicationTitleText));
                    frmPublicationTitle.Children.Add(getSeprator());
                    frmPublicationTitle.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingMVSRAD.PublicationTitle));
                    var frmPublicationTitleFrame = getContentFrame();
                    frmPublicationTitleFrame.Content = frmPublicationTitle;
                    Children.Add(frmPublicationTitleFrame);
                    #endregion

                    #region Language
                    var frmLanguage = getContentLayout();
                    frmLanguage.Children.Add(getHeaderLabel(Resx.AppResources.LanguageText));
                    frmLanguage.Children.Add(getSeprator());
                    frmLanguage.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingMVSRAD.Languages));
                    var frmLanguageFrame = getContentFrame();
                    frmLanguageFrame.Content = frmLanguage;
                    Children.Add(frmLanguageFrame);
                    #endregion
                }
                #endregion

                #region PublishAndTextPrintingPrintBusinessDirectory
                // Business directory permit: three cards, service, publication title and
                // Languages, with no printed type.
                if (MediaLicenseItem.PublishAndTextPrintingPrintBusinessDirectory != null)
                {
                    Children.Add(getContentGroupLayout(Resx.AppResources.PermitDetailsText));

                    #region Service
                    var frmService = getContentLayout();
                    frmService.Children.Add(getHeaderLabel(Resx.AppResources.ServiceText));
                    frmService.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmService.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingPrintBusinessDirectory.ServiceAr));
                    }
                    else
                    {
                        frmService.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingPrintBusinessDirectory.ServiceEn));
                    }
                    var frmServiceFrame = getContentFrame();
                    frmServiceFrame.Content = frmService;
                    Children.Add(frmServiceFrame);

                    #endregion

                    #region PublicationTitle
                    // The publication title is shown as stored, as in the other printing sections.
                    var frmPublicationTitle = getContentLayout();
                    frmPublicationTitle.Children.Add(getHeaderLabel(Resx.AppResources.PublicationTitleText));
                    frmPublicationTitle.Children.Add(getSeprator());
                    frmPublicationTitle.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingPrintBusinessDirectory.PublicationTitle));
                    var frmPublicationTitleFrame = getContentFrame();
                    frmPublicationTitleFrame.Content = frmPublicationTitle;
                    Children.Add(frmPublicationTitleFrame);
                    #endregion

                    #region Language
                    var frmLanguage = getContentLayout();
                    frmLanguage.Children.Add(getHeaderLabel(Resx.AppResources.LanguageText));
                    frmLanguage.Children.Add(getSeprator());
                    frmLanguage.Children.Add(getItemLabel(MediaLicenseItem.PublishAndTextPrintingPrintBusinessDirectory.Languages));
                    var frmLanguageFrame = getContentFrame();
                    frmLanguageFrame.Content = frmLanguage;
                    Children.Add(frmLanguageFrame);
                    #endregion
                }
                #endregion

                #region MediaLicenseEconomicActivities
                // Each activity becomes one composite card: its three fields are inner frames
                // inside a padded stack, and that stack sits inside a tinted outer frame. A null
                // list skips the section. An empty list still adds the Activities band with
                // nothing under it.
                if (MediaLicenseItem.MediaLicenseEconomicActivities != null)
                {
                    Children.Add(getContentGroupLayout(Resx.AppResources.ActivitiesText));

                    // Activities are rendered in the order the collection enumerates them, with no
                    // sorting or de-duplication.
                    foreach (var item in MediaLicenseItem.MediaLicenseEconomicActivities)
                    {
                        // Holds the inner frames of one activity. The 15-unit bottom padding
                        // leaves space under the last inner frame before the outer frame's edge.
                        var frmAll = new StackLayout{ Margin = new Thickness(0, 5, 0, 5), Padding = new Thickness(0, 5, 0, 15)};

                        #region Name
                        var frmName = getContentLayout();
                        frmName.Children.Add(getHeaderLabel(Resx.AppResources.NameText));
                        frmName.Children.Add(getSeprator());
                        
                        // The activity name uses the same culture-name test as the rest of the
                        // section builders, choosing NameAr or NameEn.
                        if (Resx.AppResources.Culture.Name.Contains("ar"))
                        {
                            frmName.Children.Add(getItemLabel(item.NameAr));
                        }
                        else
                        {
                            frmName.Children.Add(getItemLabel(item.NameEn));
                        }
                        var frmNameFrame = getContentFrame();
                        // Inner frames replace the default LineSeprator border with white. This is
                        // set on each of the three inner frames, and the tint comes from the outer
                        // frame below.
                        frmNameFrame.BorderColor = Color.White;
                        frmNameFrame.Content = frmName;
                        frmAll.Children.Add(frmNameFrame);
                        #endregion

                        #region IssueDate
                        var frmIssueDate = getContentLayout();
                        frmIssueDate.Children.Add(getHeaderLabel(Resx.AppResources.IssueDateText));
                        frmIssueDate.Children.Add(getSeprator());
                        // IssueDate and ExpiryDate go straight into getItemLabel, which takes a
                        // string, so they appear exactly as the record stores them with no date
                        // formatting.
                        frmIssueDate.Children.Add(getItemLabel(item.IssueDate));
                        var frmIssueDateFrame = getContentFrame();
                        frmIssueDateFrame.BorderColor = Color.White;
                        frmIssueDateFrame.Content = frmIssueDate;
                        frmAll.Children.Add(frmIssueDateFrame);
                        #endregion

                        #region ExpiryDate
                        var frmExpiryDate = getContentLayout();
                        frmExpiryDate.Children.Add(getHeaderLabel(Resx.AppResources.ExpiryDateText));
                        frmExpiryDate.Children.Add(getSeprator());
                        frmExpiryDate.Children.Add(getItemLabel(item.ExpiryDate));
                        var frmExpiryDateFrame = getContentFrame();
                        frmExpiryDateFrame.BorderColor = Color.White;
                        frmExpiryDateFrame.Content = frmExpiryDate;
                        frmAll.Children.Add(frmExpiryDateFrame);
                        #endregion

                        #region frmAll
                        // Outer frame for one activity. Background and border are set to the same
                        // value, so the outline merges into the fill and the white inner borders
                        // stand out against it.
                        var frmAllFrame = getContentFrame();
                        frmAllFrame.BackgroundColor = Color.FromHex("#b4c6d2");
                        frmAllFrame.BorderColor = Color.FromHex("#b4c6d2");
                        frmAllFrame.Content = frmAll;
                        // Only the outer frame is added to the control. The inner frames are
                        // reachable only through it.
                        Children.Add(frmAllFrame);
                        #endregion



                    }

                }
                #endregion

                #region RegulateEntries
                // Entry regulation permit: the AWBDEC number and date as stored, then arrival
                // country, arrival port and approval status chosen by culture. All five cards are
                // unconditional.
                if (MediaLicenseItem.RegulateEntries != null)
                {
                    Children.Add(getContentGroupLayout(Resx.AppResources.PermitDetailsText));

                    #region AWBDECNumber
                    var frmAWBDECNumber = getContentLayout();
                    frmAWBDECNumber.Children.Add(getHeaderLabel(Resx.AppResources.AWBDECNumberText));
                    frmAWBDECNumber.Children.Add(getSeprator());
                    frmAWBDECNumber.Children.Add(getItemLabel(MediaLicenseItem.RegulateEntries.AWBDECNumber));
                    var frmAWBDECNumberFrame = getContentFrame();
                    frmAWBDECNumberFrame.Content = frmAWBDECNumber;
                    Children.Add(frmAWBDECNumberFrame);
                    #endregion

                    #region AWBDECDate
                    // The date is a string passed through unchanged, like the other dates in this
                    // control.
                    var frmAWBDECDate = getContentLayout();
                    frmAWBDECDate.Children.Add(getHeaderLabel(Resx.AppResources.AWBDECDateText));
                    frmAWBDECDate.Children.Add(getSeprator());
                    frmAWBDECDate.Children.Add(getItemLabel(MediaLicenseItem.RegulateEntries.AWBDECDate));
                    var frmAWBDECDateFrame = getContentFrame();
                    frmAWBDECDateFrame.Content = frmAWBDECDate;
                    Children.Add(frmAWBDECDateFrame);
                    #endregion

                    #region ArrivalCountryName
                    var frmArrivalCountryName = getContentLayout();
                    frmArrivalCountryName.Children.Add(getHeaderLabel(Resx.AppResources.ArrivalCountryNameText));
                    frmArrivalCountryName.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmArrivalCountryName.Children.Add(getItemLabel(MediaLicenseItem.RegulateEntries.ArrivalCountryNameAr));
                    }
                    else
                    {
                        frmArrivalCountryName.Children.Add(getItemLabel(MediaLicenseItem.RegulateEntries.ArrivalCountryNameEn));
                    }
                    var frmArrivalCountryNameFrame = getContentFrame();
                    frmArrivalCountryNameFrame.Content = frmArrivalCountryName;
                    Children.Add(frmArrivalCountryNameFrame);
                    #endregion

                    #region ArrivalPortName
                    var frmArrivalPortName = getContentLayout();
                    frmArrivalPortName.Children.Add(getHeaderLabel(Resx.AppResources.ArrivalPortNameText));
                    frmArrivalPortName.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmArrivalPortName.Children.Add(getItemLabel(MediaLicenseItem.RegulateEntries.ArrivalPortNameAr));
                    }
                    else
                    {
                        frmArrivalPortName.Children.Add(getItemLabel(MediaLicenseItem.RegulateEntries.ArrivalPortNameEn));
                    }
                    var frmArrivalPortNameFrame = getContentFrame();
                    frmArrivalPortNameFrame.Content = frmArrivalPortName;
                    Children.Add(frmArrivalPortNameFrame);
                    #endregion

                    #region ApprovalStatus
                    // Approval status is read once at render time. A later change on the model is
                    // not reflected until ItemSource is set to a different instance.
                    var frmApprovalStatus = getContentLayout();
                    frmApprovalStatus.Children.Add(getHeaderLabel(Resx.AppResources.ApprovalStatusText));
                    frmApprovalStatus.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmApprovalStatus.Children.Add(getItemLabel(MediaLicenseItem.RegulateEntries.ApprovalStatusAr));
                    }
                    else
                    {
                        frmApprovalStatus.Children.Add(getItemLabel(MediaLicenseItem.RegulateEntries.ApprovalStatusEn));
                    }
                    var frmApprovalStatusFrame = getContentFrame();
                    frmApprovalStatusFrame.Content = frmApprovalStatus;
                    Children.Add(frmApprovalStatusFrame);
                    #endregion
                }
                #endregion

                #region CirculationMediaMaterialPermit
                if (MediaLicenseItem.CirculationMediaMaterialPermit != null)
                {
                    Children.Add(getContentGroupLayout(Resx.AppResources.PermitDetailsText));

                    #region Title
                    var frmTitle = getContentLayout();
                    frmTitle.Children.Add(getHeaderLabel(Resx.AppResources.TitleText));
                    frmTitle.Children.Add(getSeprator());
                    frmTitle.Children.Add(getItemLabel(MediaLicenseItem.CirculationMediaMaterialPermit.Title));
                    var frmTitleframe = getContentFrame();
                    frmTitleframe.Content = frmTitle;
                    Children.Add(frmTitleframe);
                    #endregion

                    #region ArtistWorkType
                    // Work type and subtype are separate cards, each picking its Ar or En field by
                    // culture.
                    var frmArtistWorkType = getContentLayout();
                    frmArtistWorkType.Children.Add(getHeaderLabel(Resx.AppResources.ArtistWorkTypeText));
                    frmArtistWorkType.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmArtistWorkType.Children.Add(getItemLabel(MediaLicenseItem.CirculationMediaMaterialPermit.ArtistWorkTypeAr));
                    }
                    else
                    {
                        frmArtistWorkType.Children.Add(getItemLabel(MediaLicenseItem.CirculationMediaMaterialPermit.ArtistWorkTypeEn));
                    }
                    var frmArtistWorkTypeframe = getContentFrame();
                    frmArtistWorkTypeframe.Content = frmArtistWorkType;
                    Children.Add(frmArtistWorkTypeframe);
                    #endregion

                    #region ArtistWorkSubType
                    var frmArtistWorkSubType = getContentLayout();
                    frmArtistWorkSubType.Children.Add(getHeaderLabel(Resx.AppResources.ArtistWorkSubTypeText));
                    frmArtistWorkSubType.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmArtistWorkSubType.Children.Add(getItemLabel(MediaLicenseItem.CirculationMediaMaterialPermit.ArtistWorkSubTypeAr));
                    }
                    else
                    {
                        frmArtistWorkSubType.Children.Add(getItemLabel(MediaLicenseItem.CirculationMediaMaterialPermit.ArtistWorkSubTypeEn));
                    }
                    var frmArtistWorkSubTypeframe = getContentFrame();
                    frmArtistWorkSubTypeframe.Content = frmArtistWorkSubType;
                    Children.Add(frmArtistWorkSubTypeframe);
                    #endregion

                    #region Language
                    var frmLanguage = getContentLayout();
                    frmLanguage.Children.Add(getHeaderLabel(Resx.AppResources.LanguageText));
                    frmLanguage.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmLanguage.Children.Add(getItemLabel(MediaLicenseItem.CirculationMediaMaterialPermit.LanguageAr));
                    }
                    else
                    {
                        frmLanguage.Children.Add(getItemLabel(MediaLicenseItem.CirculationMediaMaterialPermit.LanguageEn));
                    }
                    var frmLanguageFrame = getContentFrame();
                    frmLanguageFrame.Content = frmLanguage;
                    Children.Add(frmLanguageFrame);
                    #endregion

                    #region SourceCountry
                    var frmSourceCountry = getContentLayout();
                    frmSourceCountry.Children.Add(getHeaderLabel(Resx.AppResources.SourceCountryText));
                    frmSourceCountry.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmSourceCountry.Children.Add(getItemLabel(MediaLicenseItem.CirculationMediaMaterialPermit.SourceCountryAr));
                    }
                    else
                    {
                        frmSourceCountry.Children.Add(getItemLabel(MediaLicenseItem.CirculationMediaMaterialPermit.SourceCountryEn));
                    }
                    var frmSourceCountryFrame = getContentFrame();
                    frmSourceCountryFrame.Content = frmSourceCountry;
                    Children.Add(frmSourceCountryFrame);
                    #endregion

                    #region DurationInMinutes
                    var frmDurationInMinutes = getContentLayout();
                    frmDurationInMinutes.Children.Add(getHeaderLabel(Resx.AppResources.DurationInMinutesText));
                    frmDurationInMinutes.Children.Add(getSeprator());
                    // DurationInMinutes is passed to the string-taking getItemLabel, so it is
                    // shown as stored and this code adds no unit.
                    frmDurationInMinutes.Children.Add(getItemLabel(MediaLicenseItem.CirculationMediaMaterialPermit.DurationInMinutes));
                    var frmDurationInMinutesFrame = getContentFrame();
                    frmDurationInMinutesFrame.Content = frmDurationInMinutes;
                    Children.Add(frmDurationInMinutesFrame);
                    #endregion

                    #region CopyRightsType
                    var frmCopyRightsType = getContentLayout();
                    frmCopyRightsType.Children.Add(getHeaderLabel(Resx.AppResources.CopyRightsTypeText));
                    frmCopyRightsType.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmCopyRightsType.Children.Add(getItemLabel(MediaLicenseItem.CirculationMediaMaterialPermit.CopyRightsTypeAr));
                    }
                    else
                    {
                        frmCopyRightsType.Children.Add(getItemLabel(MediaLicenseItem.CirculationMediaMaterialPermit.CopyRightsTypeEn));
                    }
                    var frmCopyRightsTypeFrame = getContentFrame();
                    frmCopyRightsTypeFrame.Content = frmCopyRightsType;
                    Children.Add(frmCopyRightsTypeFrame);
                    #endregion

                    #region CopyRightsStartingDate
                    var frmCopyRightsStartingDate = getContentLayout();
                    frmCopyRightsStartingDate.Children.Add(getHeaderLabel(Resx.AppResources.CopyRightsStartingDateText));
                    frmCopyRightsStartingDate.Children.Add(getSeprator());
                    frmCopyRightsStartingDate.Children.Add(getItemLabel(MediaLicenseItem.CirculationMediaMaterialPermit.CopyRightsStartingDate));
                    var frmCopyRightsStartingDateFrame = getContentFrame();
                    frmCopyRightsStartingDateFrame.Content = frmCopyRightsStartingDate;
                    Children.Add(frmCopyRightsStartingDateFrame);
                    #endregion

                    #region CopyRightsEndingDate
                    var frmCopyRightsEndingDate = getContentLayout();
                    frmCopyRightsEndingDate.Children.Add(getHeaderLabel(Resx.AppResources.CopyRightsEndingDateText));
                    frmCopyRightsEndingDate.Children.Add(getSeprator());
                    frmCopyRightsEndingDate.Children.Add(getItemLabel(MediaLicenseItem.CirculationMediaMaterialPermit.CopyRightsEndingDate));
                    var frmCopyRightsEndingDateFrame = getContentFrame();
                    frmCopyRightsEndingDateFrame.Content = frmCopyRightsEndingDate;
                    Children.Add(frmCopyRightsEndingDateFrame);
                    #endregion

                    #region AgeClassification
                    // As in the book sections, null is not equal to "", so only an exactly empty
                    // value hides the card.
                    if (MediaLicenseItem.CirculationMediaMaterialPermit.AgeClassification != "")
                    {
                        var frmAgeClassification = getContentLayout();
                        frmAgeClassification.Children.Add(getHeaderLabel(Resx.AppResources.AgeClassificationText));
                        frmAgeClassification.Children.Add(getSeprator());
                        frmAgeClassification.Children.Add(getItemLabel(MediaLicenseItem.CirculationMediaMaterialPermit.AgeClassification));
                        var frmAgeClassificationFrame = getContentFrame();
                        frmAgeClassificationFrame.Content = frmAgeClassification;
                        Children.Add(frmAgeClassificationFrame);
                    }
                    #endregion
                }
                #endregion

                #region CirculationNewspaperMagazinePermit
                // Newspaper and magazine circulation permit: eight unconditional cards, then a
                // distribution area card gated on the value for the current language.
                if (MediaLicenseItem.CirculationNewspaperMagazinePermit != null)
                {
                    Children.Add(getContentGroupLayout(Resx.AppResources.PermitDetailsText));

                    #region Title
                    var frmTitle = getContentLayout();
                    frmTitle.Children.Add(getHeaderLabel(Resx.AppResources.TitleText));
                    frmTitle.Children.Add(getSeprator());
                    frmTitle.Children.Add(getItemLabel(MediaLicenseItem.CirculationNewspaperMagazinePermit.Title));
                    var frmTitleframe = getContentFrame();
                    frmTitleframe.Content = frmTitle;
                    Children.Add(frmTitleframe);
                    #endregion

                    #region PermitStartingDate
                    // Permit start and end dates are passed through as stored strings.
                    var frmPermitStartingDate = getContentLayout();
                    frmPermitStartingDate.Children.Add(getHeaderLabel(Resx.AppResources.PermitStartingDateText));
                    frmPermitStartingDate.Children.Add(getSeprator());
                    frmPermitStartingDate.Children.Add(getItemLabel(MediaLicenseItem.CirculationNewspaperMagazinePermit.PermitStartingDate));
                    var frmPermitStartingDateFrame = getContentFrame();
                    frmPermitStartingDateFrame.Content = frmPermitStartingDate;
                    Children.Add(frmPermitStartingDateFrame);
                    #endregion

                    #region PermitEndingDate
                    var frmPermitEndingDate = getContentLayout();
                    frmPermitEndingDate.Children.Add(getHeaderLabel(Resx.AppResources.PermitEndingDateText));
                    frmPermitEndingDate.Children.Add(getSeprator());
                    frmPermitEndingDate.Children.Add(getItemLabel(MediaLicenseItem.CirculationNewspaperMagazinePermit.PermitEndingDate));
                    var frmPermitEndingDateFrame = getContentFrame();
                    frmPermitEndingDateFrame.Content = frmPermitEndingDate;
                    Children.Add(frmPermitEndingDateFrame);
                    #endregion

                    #region PeriodicalTypeEn
                    var frmPeriodicalTypeEn = getContentLayout();
                    // The header text comes from PeriodicalTypeEnText in both cultures. The value
                    // below still switches between the Arabic and English fields.
                    frmPeriodicalTypeEn.Children.Add(getHeaderLabel(Resx.AppResources.PeriodicalTypeEnText));
                    frmPeriodicalTypeEn.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmPeriodicalTypeEn.Children.Add(getItemLabel(MediaLicenseItem.CirculationNewspaperMagazinePermit.PeriodicalTypeAr));
                    }
                    else
                    {
                        frmPeriodicalTypeEn.Children.Add(getItemLabel(MediaLicenseItem.CirculationNewspaperMagazinePermit.PeriodicalTypeEn));
                    }
                    var frmPeriodicalTypeEnFrame = getContentFrame();
                    frmPeriodicalTypeEnFrame.Content = frmPeriodicalTypeEn;
                    Children.Add(frmPeriodicalTypeEnFrame);
                    #endregion

                    #region VersionDate
                    var frmVersionDate = getContentLayout();
                    frmVersionDate.Children.Add(getHeaderLabel(Resx.AppResources.VersionDateText));
                    frmVersionDate.Children.Add(getSeprator());
                    frmVersionDate.Children.Add(getItemLabel(MediaLicenseItem.CirculationNewspaperMagazinePermit.VersionDate));
                    var frmVersionDateFrame = getContentFrame();
                    frmVersionDateFrame.Content = frmVersionDate;
                    Children.Add(frmVersionDateFrame);
                    #endregion

                    #region VersionNumber
                    var frmVersionNumber = getContentLayout();
                    frmVersionNumber.Children.Add(getHeaderLabel(Resx.AppResources.VersionNumberText));
                    frmVersionNumber.Children.Add(getSeprator());
                    // VersionNumber is converted with ToString because getItemLabel takes a
                    // string, so the model does not store it as a string.
                    frmVersionNumber.Children.Add(getItemLabel(MediaLicenseItem.CirculationNewspaperMagazinePermit.VersionNumber.ToString()));
                    var frmVersionNumberFrame = getContentFrame();
                    frmVersionNumberFrame.Content = frmVersionNumber;
                    Children.Add(frmVersionNumberFrame);
                    #endregion

                    #region LanguageEn
                    var frmLanguageEn = getContentLayout();
                    // The header uses the shared LanguageText resource, while the value picks
                    // LanguageAr or LanguageEn by culture.
                    frmLanguageEn.Children.Add(getHeaderLabel(Resx.AppResources.LanguageText));
                    frmLanguageEn.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmLanguageEn.Children.Add(getItemLabel(MediaLicenseItem.CirculationNewspaperMagazinePermit.LanguageAr));
                    }
                    else
                    {
                        frmLanguageEn.Children.Add(getItemLabel(MediaLicenseItem.CirculationNewspaperMagazinePermit.LanguageEn));
                    }
                    var frmLanguageEnFrame = getContentFrame();
                    frmLanguageEnFrame.Content = frmLanguageEn;
                    Children.Add(frmLanguageEnFrame);
                    #endregion

                    #region SourceCountry
                    var frmSourceCountry = getContentLayout();
                    frmSourceCountry.Children.Add(getHeaderLabel(Resx.AppResources.SourceCountryText));
                    frmSourceCountry.Children.Add(getSeprator());
                    if (Resx.AppResources.Culture.Name.Contains("ar"))
                    {
                        frmSourceCountry.Children.Add(getItemLabel(MediaLicenseItem.CirculationNewspaperMagazinePermit.SourceCountryAr));
                    }
                    else
                    {
                        frmSourceCountry.Children.Add(getItemLabel(MediaLicenseItem.CirculationNewspaperMagazinePermit.SourceCountryEn));
                    }
                    var frmSourceCountryFrame = getContentFrame();
                    frmSourceCountryFrame.Content = frmSourceCountry;
                    Children.Add(frmSourceCountryFrame);
                    #endregion


                    // The card is gated on the area of the current language, the one it shows.
                    if ((Resx.AppResources.Culture.Name.Contains("ar") ? MediaLicenseItem.CirculationNewspaperMagazinePermit.DistributionAreaAr : MediaLicenseItem.CirculationNewspaperMagazinePermit.DistributionAreaEn) != "")
                    {
                        #region DistributionAreaEn
                        var frmDistributionAreaEn = getContentLayout();
                        // The header is DistributionAreaEnText in both cultures, while the value
                        // follows the culture. With the gate above, an English culture whose
                        // DistributionAreaEn is "" skips the card even when the Arabic area is
                        // filled.
                        frmDistributionAreaEn.Children.Add(getHeaderLabel(Resx.AppResources.DistributionAreaEnText));
                        frmDistributionAreaEn.Children.Add(getSeprator());
                        if (Resx.AppResources.Culture.Name.Contains("ar"))
                        {
                            frmDistributionAreaEn.Children.Add(getItemLabel(MediaLicenseItem.CirculationNewspaperMagazinePermit.DistributionAreaAr));
                        }
                        else
                        {
                            frmDistributionAreaEn.Children.Add(getItemLabel(MediaLicenseItem.CirculationNewspaperMagazinePermit.DistributionAreaEn));
                        }
                        var frmDistributionAreaEnFrame = getContentFrame();
                        frmDistributionAreaEnFrame.Content = frmDistributionAreaEn;
                        Children.Add(frmDistributionAreaEnFrame);
                        #endregion
                    }

                }
                #endregion

                #region BooksPermit
                // Books section. Each book gets a numbered heading, a composite frame like the
                // activities, and a separator line after it. There is no section band here, so the
                // numbered headings are the only titles.
                if (MediaLicenseItem.BooksPermit != null)
                {
                

                    // Counts books for the headings. It is incremented before use, so the first
                    // book is labelled 1. For three books, the headings read BookText followed by
                    // " 1", " 2" and " 3".
                    int index = 0;
                    foreach (var item in MediaLicenseItem.BooksPermit)
                    {
                        index = index + 1;

                        // The heading text is the localized book word, a space and the running
                        // index, joined by plain concatenation.
                        var lblPermit = getHeaderLabel(Resx.AppResources.BookText + " " + index.ToString());
                        lblPermit.FontSize = 18;
                        // The negative bottom margin pulls the composite frame that follows up
                        // toward the heading. The Start alignment and options override the
                        // centring that getHeaderLabel sets.
                        lblPermit.Margin = new Thickness(10, 15, 10, -10);
                        lblPermit.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start;
                        lblPermit.HorizontalOptions = LayoutOptions.StartAndExpand;
                        lblPermit.FontFamily = FontFamilyType.FontName_Bold;
                        // The heading is added to the control before the book's frame, so each
                        // book appears as heading, frame, then separator.
                        Children.Add(lblPermit);

                        // Same container as for activities: 5-unit vertical margins and 15 units
                        // of bottom padding below the last inner frame.
                        var frmAll = new StackLayout { Margin = new Thickness(0, 5, 0, 5), Padding = new Thickness(0, 5, 0, 15) };

                        #region Title
                        var frmTitle = getContentLayout();
                        frmTitle.Children.Add(getHeaderLabel(Resx.AppResources.TitleText));
                        frmTitle.Children.Add(getSeprator());
                        frmTitle.Children.Add(getItemLabel(item.Title));
                        var frmTitleFrame = getContentFrame();
                        frmTitleFrame.BorderColor = Color.White;
                        frmTitleFrame.Content = frmTitle;
                        frmAll.Children.Add(frmTitleFrame);
                        #endregion

                        #region AuthorName
                        var frmAuthorName = getContentLayout();
                        frmAuthorName.Children.Add(getHeaderLabel(Resx.AppResources.AuthorNameText));
                        frmAuthorName.Children.Add(getSeprator());
                        frmAuthorName.Children.Add(getItemLabel(item.AuthorName));
                        var frmAuthorNameFrame = getContentFrame();
                        frmAuthorNameFrame.BorderColor = Color.White;
                        frmAuthorNameFrame.Content = frmAuthorName;
                        frmAll.Children.Add(frmAuthorNameFrame);
                        #endregion

                        #region ISBN
                        // Title, author and ISBN are added for every book, even when null.
                        // NationalDepositoryNo, VersionNumber, PrintYear and BookLanguages are
                        // each skipped when null.
                        var frmISBN = getContentLayout();
                        frmISBN.Children.Add(getHeaderLabel(Resx.AppResources.ISBNText));
                        frmISBN.Children.Add(getSeprator());
                        frmISBN.Children.Add(getItemLabel(item.Isbn));
                        var frmISBNFrame = getContentFrame();
                        frmISBNFrame.BorderColor = Color.White;
                        frmISBNFrame.Content = frmISBN;
                        frmAll.Children.Add(frmISBNFrame);
                        #endregion

                        #region NationalDepositoryNo
                        // A null depository number omits the card. Any non-null string, including
                        // an empty one, shows it.
                        if (item.NationalDepositoryNo != null)
                        {
                            var frmNationalDepositoryNo = getContentLayout();
                            frmNationalDepositoryNo.Children.Add(getHeaderLabel(Resx.AppResources.NationalDepositoryNoText));
                            frmNationalDepositoryNo.Children.Add(getSeprator());
                            frmNationalDepositoryNo.Children.Add(getItemLabel(item.NationalDepositoryNo));
                            var frmNationalDepositoryNoFrame = getContentFrame();
                            frmNationalDepositoryNoFrame.BorderColor = Color.White;
                            frmNationalDepositoryNoFrame.Content = frmNationalDepositoryNo;
                            frmAll.Children.Add(frmNationalDepositoryNoFrame);
                        }
                        #endregion

                        #region VersionNumber
                        if (item.VersionNumber != null)
                        {
                            var frmVersionNumber = getContentLayout();
                            frmVersionNumber.Children.Add(getHeaderLabel(Resx.AppResources.VersionNumberText));
                            frmVersionNumber.Children.Add(getSeprator());
                            // Reached only when VersionNumber is not null, so a missing version
                            // never produces an empty card here. ToString supplies the string
                            // getItemLabel needs.
                            frmVersionNumber.Children.Add(getItemLabel(item.VersionNumber.ToString()));
                            var frmVersionNumberFrame = getContentFrame();
                            frmVersionNumberFrame.BorderColor = Color.White;
                            frmVersionNumberFrame.Content = frmVersionNumber;
                            frmAll.Children.Add(frmVersionNumberFrame);
                        }
                        #endregion

                        #region PrintYear
                        if (item.PrintYear != null)
                        {
                            var frmPrintYear = getContentLayout();
                            frmPrintYear.Children.Add(getHeaderLabel(Resx.AppResources.PrintYearText));
                            frmPrintYear.Children.Add(getSeprator());
                            // PrintYear is converted with ToString the same way, under the same
                            // null gate.
                            frmPrintYear.Children.Add(getItemLabel(item.PrintYear.ToString()));
                            var frmPrintYearFrame = getContentFrame();
                            frmPrintYearFrame.BorderColor = Color.White;
                            frmPrintYearFrame.Content = frmPrintYear;
                            frmAll.Children.Add(frmPrintYearFrame);
                        }
                        #endregion

                        #region BookLanguages
                        // Language names are joined with ", " after repeats are removed. Distinct
                        // keeps first-seen order, so entries Arabic, English, Arabic give "Arabic,
                        // English".
                        if (item.BookLanguages != null)
                        {
                            var frmBookLanguages = getContentLayout();
                            frmBookLanguages.Children.Add(getHeaderLabel(Resx.AppResources.LanguageText));
                            frmBookLanguages.Children.Add(getSeprator());

                            string langName = string.Empty;

                            // Uses CultureSettings.IsArabic rather than the Culture.Name test used
                            // in the other sections.
                            if (CultureSettings.IsArabic) { 
                                // An empty BookLanguages list gives an empty name; each entry needs
                                // a non-null Language.
                                langName = string.Join(", ", item.BookLanguages.Select(x => x.Language.NameAr).Distinct());
                            }
                            else
                            {
                                langName = string.Join(", ", item.BookLanguages.Select(x => x.Language.NameEn).Distinct());
                            }

                            // The joined names fill a single value label, so several languages
                            // share one card.
                            frmBookLanguages.Children.Add(getItemLabel(langName));
                            var frmBookLanguagesFrame = getContentFrame();
                            frmBookLanguagesFrame.BorderColor = Color.White;
                            frmBookLanguagesFrame.Content = frmBookLanguages;
                            frmAll.Children.Add(frmBookLanguagesFrame);
                        }
                        #endregion

                        #region BookSubjectCategory
                        // Category sub-block: a narrower band (the group layout with its
                        // background and margin overridden) followed by name and description
                        // cards. All three go inside the book's composite frame rather than
                        // directly onto the control.
                        if (item.SubjectCategory != null)
                        {
                            var frmCategory = getContentGroupLayout(Resx.AppResources.CategoryText);
                            frmCategory.BackgroundColor = Color.FromHex("#a2b2bd");
                            // The -5 horizontal margins cancel the 5-unit padding of the outer
                            // frame from getContentFrame, so the band spans the frame's full inner
                            // width. Replacing the default margin of 0,10,0,0 keeps the same
                            // 10-unit top gap.
                            frmCategory.Margin = new Thickness(-5, 10, -5, 0);
                            frmAll.Children.Add(frmCategory);

                            var frmBookSubjectCategoryName = getContentLayout();
                            frmBookSubjectCategoryName.Children.Add(getHeaderLabel(Resx.AppResources.NameText));
                            frmBookSubjectCategoryName.Children.Add(getSeprator());

                            // Category name and description both switch on
                            // CultureSettings.IsArabic, matching the languages card above.
                            if (CultureSettings.IsArabic)
                            {
                                frmBookSubjectCategoryName.Children.Add(getItemLabel(item.SubjectCategory.NameAr));
                            }
                            else
                            {
                                frmBookSubjectCategoryName.Children.Add(getItemLabel(item.SubjectCategory.NameEn));
                            }

                            var frmBookSubjectCategoryNameFrame = getContentFrame();
                            frmBookSubjectCategoryNameFrame.BorderColor = Color.White;
                            frmBookSubjectCategoryNameFrame.Content = frmBookSubjectCategoryName;
                            frmAll.Children.Add(frmBookSubjectCategoryNameFrame);

                            var frmBookSubjectCategoryDesc = getContentLayout();
                            frmBookSubjectCategoryDesc.Children.Add(getHeaderLabel(Resx.AppResources.DescriptionText));
                            frmBookSubjectCategoryDesc.Children.Add(getSeprator());
                            if (CultureSettings.IsArabic)
                            {
                                frmBookSubjectCategoryDesc.Children.Add(getItemLabel(item.SubjectCategory.DescAr));
                            }
                            else
                            {
                                frmBookSubjectCategoryDesc.Children.Add(getItemLabel(item.SubjectCategory.DescEn));
                            }
                            var frmBookSubjectCategoryDescFrame = getContentFrame();
                            frmBookSubjectCategoryDescFrame.BorderColor = Color.White;
                            frmBookSubjectCategoryDescFrame.Content = frmBookSubjectCategoryDesc;
                            frmAll.Children.Add(frmBookSubjectCategoryDescFrame);
                        }
                        #endregion

                        #region frmAll
                        // Outer frame for each book, with the same value for background and border
                        // as the activity frames.
                        var frmAllFrame = getContentFrame();
                        frmAllFrame.BackgroundColor = Color.FromHex("#b4c6d2");
                        frmAllFrame.BorderColor = Color.FromHex("#b4c6d2");
                        frmAllFrame.Content = frmAll;
                        Children.Add(frmAllFrame);
                        #endregion

                        // A separator recolored with SubTitleColor and pushed down by 10 units
                        // closes each book, including the last one.
                        var frmSeprator = getSeprator();
                        frmSeprator.Color = (Color)Xamarin.Forms.Application.Current.Resources["SubTitleColor"];
                        frmSeprator.Margin = new Thickness(0, 10, 0, 0);
                        Children.Add(frmSeprator);
                    }

                }
                #endregion

            }


        }


        /// <summary>
        /// Card header factory: bold 14-point text in SubTitleColor, centred in both directions.
        /// Callers that need a different look, such as the service title and the book headings,
        /// change properties on the returned label. The resource key must exist and hold a Color,
        /// or the lookup or cast throws and the render stops.
        /// </summary>
        private Label getHeaderLabel(string textName)
        {
            var lblHeader = new Label { Text = textName };
            lblHeader.Margin = new Thickness(5);
            lblHeader.FontSize = 14;
            lblHeader.FontAttributes = FontAttributes.Bold;
            lblHeader.FontFamily = FontFamilyType.FontName_Bold;
            lblHeader.VerticalOptions = LayoutOptions.CenterAndExpand;
            lblHeader.HorizontalOptions = LayoutOptions.CenterAndExpand;
            // Application.Current.Resources is read on every call. A changed SubTitleColor entry
            // therefore shows on the next render, not on labels already created.
            lblHeader.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["SubTitleColor"];
            lblHeader.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;
            lblHeader.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center;

            return lblHeader;
        }

        /// <summary>
        /// Card value factory: regular font in ParagraphColor, filling the width, with centred
        /// text. A null textName leaves the label empty, which is how missing values appear in
        /// unconditional cards.
        /// </summary>
        private Label getItemLabel(string textName)
        {
            var lblItem = new Label { Text = textName };
            lblItem.Margin = new Thickness(5);
            lblItem.HorizontalOptions = LayoutOptions.FillAndExpand;
            lblItem.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center;
            // ParagraphColor is resolved and cast the same way as the header color, with the same
            // requirement that the key exists and holds a Color.
            lblItem.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["ParagraphColor"];
            lblItem.FontFamily = FontFamilyType.FontName_Regular;
            return lblItem;
        }

        /// <summary>
        /// Section band: a full-width stack with the LogoViolet background and one white, bold,
        /// 16-point title aligned to the start. It returns a stack rather than a frame, so it spans
        /// the control while cards are inset by their frame margins. Callers may change its
        /// background and margin, as the book category band does.
        /// </summary>
        private StackLayout getContentGroupLayout(string groupName)
        {

            var frmGroup = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["LogoViolet"],
                Padding = new Thickness(5),
                Margin = new Thickness(0, 10, 0, 0)
            };

            // The title is the band's only child, and callers add no more children to it.
            frmGroup.Children.Add(new Label
            {
                Text = groupName,
                Margin = new Thickness(5),
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                FontFamily = FontFamilyType.FontName_Bold,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
            });
            return frmGroup;
        }

        /// <summary>
        /// Holds the header, separator and value of one card. Vertical orientation is set
        /// explicitly, so the three always stack top to bottom.
        /// </summary>
        private StackLayout getContentLayout()
        {
            return new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
            };
        }

        /// <summary>
        /// Card frame: corner radius 15, no shadow, bordered with the LineSeprator resource color.
        /// The 10-unit side and top margins inset each card and space consecutive cards. With no
        /// bottom margin, the gap comes from the next card's top margin. Callers replace
        /// BorderColor or BackgroundColor for nested frames.
        /// </summary>
        private Frame getContentFrame()
        {
            return new Frame
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 15,
                HasShadow = false,
                Margin = new Thickness(10, 10, 10, 0),
                BorderColor = (Color)Xamarin.Forms.Application.Current.Resources["LineSeprator"]
            };
        }

        /// <summary>
        /// A 1-unit-high, full-width line in the LineSeprator color. It separates a card's header
        /// from its value, and a recolored copy ends each book.
        /// </summary>
        private BoxView getSeprator()
        {
            return new BoxView
            {
                HeightRequest = 1,
                Color = (Color)Xamarin.Forms.Application.Current.Resources["LineSeprator"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
        }
    }
}
