using SELRIREN.Interface;

namespace SELRIREN.Interfaces
{
    /// <summary>
    /// The root client that the view models receive; it hands out one service per feature.
    /// </summary>
    public interface IApiService
    {
        IServiceDetailsService ServiceDetails { get; }
        IMediaCenterService MediaCenter { get; }
        IHomeService Home { get; }
        IGalleryService Gallery { get; }
        IOpenDataService OpenData { get; }
        ILawsAndLegislationsService LawsAndLegislationsService { get; }
        IInquiryCheckService InquiryCheckService { get; }
        IEParticipation EParticipationService { get; }
        IContactUsService ContactUsService { get; }
        IHappinessSurveyService HappinessSurveyService { get; }
    }
}
