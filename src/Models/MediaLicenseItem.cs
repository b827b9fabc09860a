/*
 * Data shapes for a media license record: the holder as an individual or a company, the service
 * name in English and Arabic, a list of economic activities, and one detail block per permit or
 * printing service kind. Most text comes in En/Ar pairs, and dates and durations are kept as
 * strings. The classes only carry values and do no parsing or checks, so any property not filled
 * stays null, or 0 for VersionNumber.
 */
using System.Collections.Generic;

namespace SELRIREN.Models
{
    public class MediaLicenseItem
    {

        /// <summary>
        /// Individual and Company are separate references and either can be null, so readers should
        /// check each before use.
        /// </summary>
        public Individual Individual { get; set; }
        public Company Company { get; set; }
        public string ServiceNameEn { get; set; }
        public string ServiceNameAr { get; set; }
        /// <summary>
        /// Held as a list, so several activities can be attached, each with its own issue and
        /// expiry date strings.
        /// </summary>
        public List<MediaLicenseEconomicActivity> MediaLicenseEconomicActivities { get; set; }
        /// <summary>
        /// Each property from here down holds the details of one service kind; those the source
        /// does not fill remain null.
        /// </summary>
        public RegulateEntries RegulateEntries { get; set; }
        public PublishAndTextPrintingBook PublishAndTextPrintingBook { get; set; }
        public PublishAndTextPrintingMapOT PublishAndTextPrintingMapOT { get; set; }
        public PublishAndTextPrintingBookTrading PublishAndTextPrintingBookTrading { get; set; }
        public PublishAndTextPrintingMVSRAD PublishAndTextPrintingMVSRAD { get; set; }
        public PublishAndTextPrintingPrintBusinessDirectory PublishAndTextPrintingPrintBusinessDirectory { get; set; }
        public CirculationMediaMaterialPermit CirculationMediaMaterialPermit { get; set; }
        public CirculationNewspaperMagazinePermit CirculationNewspaperMagazinePermit { get; set; }
        public List<BookPermitItem> BooksPermit { get; set; }

    }

    /// <summary>
    /// License, trade license, reserved trade name and media file numbers are strings, so leading
    /// zeros or letters are kept exactly as given.
    /// </summary>
    public class Company
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public string EmirateNameEn { get; set; }
        public string EmirateNameAr { get; set; }
        public string MediaLicenseNumber { get; set; }
        public string TradeLicenseNumber { get; set; }
        public string ReservedTradeNameNumber { get; set; }
        public string MediaFileNumber { get; set; }
    }

    /// <summary>
    /// Only an owner name and a media file number, with no En/Ar split.
    /// </summary>
    public class Individual
    {
        public string LicenseOwner { get; set; }
        public string MediaFileNumber { get; set; }
    }

    /// <summary>
    /// Age classification is a single string rather than an En/Ar pair.
    /// </summary>
    public class PublishAndTextPrintingBook
    {
        public string PrintedTypeEn { get; set; }
        public string PrintedTypeAr { get; set; }
        public string BookName { get; set; }
        public string AuthorName { get; set; }
        public string LanguageEn { get; set; }
        public string LanguageAr { get; set; }
        public string AgeClassification { get; set; }
        public string ServiceEn { get; set; }
        public string ServiceAr { get; set; }
    }

    /// <summary>
    /// PublicationTitle and Languages are single strings here, while printed type and service come
    /// in En/Ar pairs.
    /// </summary>
    public class PublishAndTextPrintingMapOT
    {
        public string PrintedTypeEn { get; set; }
        public string PrintedTypeAr { get; set; }
        public string PublicationTitle { get; set; }
        public string Languages { get; set; }
        public string ServiceEn { get; set; }
        public string ServiceAr { get; set; }
    }

    /// <summary>
    /// Adds a subject pair and an ISBN held as a string, so hyphens and a trailing X check digit
    /// survive as given.
    /// </summary>
    public class PublishAndTextPrintingBookTrading
    {
        public string BookName { get; set; }
        public string AuthorName { get; set; }
        public string LanguageEn { get; set; }
        public string LanguageAr { get; set; }
        public string SubjectEn { get; set; }
        public string SubjectAr { get; set; }
        public string ISBN { get; set; }
        public string AgeClassification { get; set; }
        public string ServiceEn { get; set; }
        public string ServiceAr { get; set; }
    }

    /// <summary>
    /// Same six fields as PublishAndTextPrintingMapOT in a different order; the two stay distinct
    /// types, so values must be copied field by field between them.
    /// </summary>
    public class PublishAndTextPrintingMVSRAD
    {
        public string PrintedTypeEn { get; set; }
        public string PrintedTypeAr { get; set; }
        public string PublicationTitle { get; set; }
        public string ServiceEn { get; set; }
        public string ServiceAr { get; set; }
        public string Languages { get; set; }
    }

    /// <summary>
    /// The smallest printing block: no printed type, just title, languages and the service pair.
    /// </summary>
    public class PublishAndTextPrintingPrintBusinessDirectory
    {
        public string PublicationTitle { get; set; }
        public string Languages { get; set; }
        public string ServiceEn { get; set; }
        public string ServiceAr { get; set; }
    }

    /// <summary>
    /// IssueDate and ExpiryDate are plain strings, so comparing or sorting them needs parsing first
    /// in whatever format the source uses.
    /// </summary>
    public class MediaLicenseEconomicActivity
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public string IssueDate { get; set; }
        public string ExpiryDate { get; set; }
    }

    /// <summary>
    /// Arrival country, arrival port and approval status come as En/Ar pairs; the AWBDEC number and
    /// date are single strings.
    /// </summary>
    public class RegulateEntries
    {
        public string AWBDECNumber { get; set; }
        public string AWBDECDate { get; set; }
        public string ArrivalCountryNameEn { get; set; }
        public string ArrivalCountryNameAr { get; set; }
        public string ArrivalPortNameEn { get; set; }
        public string ArrivalPortNameAr { get; set; }
        public string ApprovalStatusEn { get; set; }
        public string ApprovalStatusAr { get; set; }
    }

    public class CirculationMediaMaterialPermit
    {
        public string Title { get; set; }
        public string ArtistWorkTypeEn { get; set; }
        public string ArtistWorkTypeAr { get; set; }
        public string ArtistWorkSubTypeEn { get; set; }
        public string ArtistWorkSubTypeAr { get; set; }
        public string LanguageEn { get; set; }
        public string LanguageAr { get; set; }
        public string SourceCountryEn { get; set; }
        public string SourceCountryAr { get; set; }
        public string DurationInMinutes { get; set; }
        public string CopyRightsTypeEn { get; set; }
        public string CopyRightsTypeAr { get; set; }
        public string CopyRightsStartingDate { get; set; }
        public string CopyRightsEndingDate { get; set; }
        public string AgeClassification { get; set; }
    }

    public class CirculationNewspaperMagazinePermit
    {
        public string PermitStartingDate { get; set; }
        public string PermitEndingDate { get; set; }
        public string Title { get; set; }
        public string PeriodicalTypeEn { get; set; }
        public string PeriodicalTypeAr { get; set; }
        public string VersionDate { get; set; }
        /// <summary>
        /// The only int field in this file; it reads 0 when the source gives no value.
        /// </summary>
        public int VersionNumber { get; set; }
        public string DistributionAreaEn { get; set; }
        public string DistributionAreaAr { get; set; }
        public string LanguageEn { get; set; }
        public string LanguageAr { get; set; }
        public string SourceCountryEn { get; set; }
        public string SourceCountryAr { get; set; }
    }
}
