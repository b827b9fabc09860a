/*
 * Data shape for one service's full details: code and ids, En/Ar names, descriptions, channels and
 * times, a URL, user manual links and an applications count. Bilingual TextItem lists cover
 * audience, conditions, documents and procedures, and ServiceFee groups FeeItem entries under a
 * bilingual name.
 */
using System.Collections.Generic;

namespace SELRIREN.Models
{
    public class ServiceCard
    {
        public string Code { get; set; }
        public string NameEn { get; set; }
        public string NameAr { get; set; }
        public string DescriptionEn { get; set; }
        public string DescriptionAr { get; set; }
        public string ServiceChannelsEn { get; set; }
        public string ServiceChannelsAr { get; set; }
        public string ServiceTimeEn { get; set; }
        public string ServiceTimeAr { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// Id and ServiceID are separate ints; nothing here ties one to the other.
        /// </summary>
        public int Id { get; set; }
        public int ServiceID { get; set; }
        /// <summary>
        /// Typed as object, so its runtime type is not fixed here; check the type before casting or
        /// comparing it.
        /// </summary>
        public object IsRenew { get; set; }
        public string UserManualEn { get; set; }
        public string UserManualAr { get; set; }
        public int ApplicationsCount { get; set; }
        public List<TextItem> TargetAudience { get; set; }
        public List<TextItem> GeneralConditions { get; set; }
        public List<TextItem> RequiredDocuments { get; set; }
        public List<TextItem> ChiefEditorConditions { get; set; }
        public List<TextItem> Procedures { get; set; }
        public List<ServiceFee> ServiceFees { get; set; }


    }
    public class ServiceFee
    {
        public string NameEn { get; set; }
        public string NameAr { get; set; }
        public List<FeeItem> Items { get; set; }
    }
    public class FeeItem
    {
        /// <summary>
        /// Fee is a double, so summing fees can show binary rounding, for example 0.1 + 0.2 gives
        /// 0.30000000000000004.
        /// </summary>
        public double Fee { get; set; }
        public string NameEn { get; set; }
        public string NameAr { get; set; }
        public string DescEn { get; set; }
        public string DescAr { get; set; }

    }
    public class TextItem
    {
        public string NameEn { get; set; }
        public string NameAr { get; set; }
    }
}
