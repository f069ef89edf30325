using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// Voucher CMS content wrapper.
    /// </summary>
    public class VoucherInfoModel
    {
        [JsonProperty("content")]
        public Content Content { get; set; }
    }

    /// <summary>
    /// Each item has a "dft_" key and a "dalviren_" V1 key. Both are optional, so read whichever is
    /// present. Another class named Content exists in MessageObmenex, so qualify the name if both
    /// namespaces are imported.
    /// </summary>
    public class Content
    {
        [JsonProperty("dft_common_text_bann")]
        public DftCommonTextBann ImageInfo { get; set; }
        [JsonProperty("dalviren_common_text_bann")]
        public DftCommonTextBann ImageInfoV1 { get; set; }
        [JsonProperty("dft_common_rich_text_voucher_desc")]
        public DftCommon DescriptionInfo { get; set; }
        [JsonProperty("dalviren_common_rich_text_voucher_desc")]
        public DftCommon DescriptionInfoV1 { get; set; }
        [JsonProperty("dft_common_rich_text_voucher_terms")]
        public DftCommon TermsAndConditionsInfo { get; set; }
        [JsonProperty("dalviren_common_rich_text_voucher_terms")]
        public DftCommon TermsAndConditionsInfoV1 { get; set; }
    }

    public class DftCommon
    {
        /// <summary>
        /// Ignoring nulls leaves ContentText unchanged when the payload sends null.
        /// </summary>
        [JsonProperty("descriptions", NullValueHandling = NullValueHandling.Ignore)]
        public string ContentText { get; set; }
    }
    /// <summary>
    /// Holds mobile and tablet banner image URLs.
    /// </summary>
    public class DftCommonTextBann
    {
        [JsonProperty("textBannerImageMobile")]
        public string ImageUrl { get; set; }
        [JsonProperty("textBannerImageTablet")]
        public string TextBannerImageTablet { get; set; }
        
    }
}
