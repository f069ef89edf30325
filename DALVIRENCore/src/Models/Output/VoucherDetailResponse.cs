/*
 * Maps the voucher detail JSON into a nested tree: response, then content, then tabs,
 * participating properties and a details block with a thumbnail and gallery images.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// One voucher programme's detail: its tabs ("1" description, "2" how to redeem, "4" terms),
    /// participating properties and images. ErrorCode is null on success.
    /// </summary>
    public class VoucherDetailResponse
    {
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("content")]
        public VoucherDetailContent Content { get; set; }
    }

    public class VoucherDetailContent
    {
        [JsonProperty("voucherTabs")]
        public List<VoucherTab> LstVoucherTabs { get; set; }

        [JsonProperty("participatingProperties")]
        public List<ParticipatingProperty> LstParticipatingProperties { get; set; }

        [JsonProperty("voucherDetails")]
        public VoucherDetails VoucherDetails { get; set; }
    }

    public class VoucherTab
    {
        /// <summary>
        /// Tab ids are strings, so a tab is found by comparing text, not numbers.
        /// </summary>
        [JsonProperty("tabId")]
        public string TabID { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }

    public class VoucherDetails
    {
        /// <summary>
        /// The thumbnail is a single source string. Each gallery image is wrapped in a
        /// BuyVoucherImage object with its own source field, which matches an array of objects in
        /// the JSON.
        /// </summary>
        [JsonProperty("imageThumbnail")]
        public string ImageThumbnail { get; set; }

        [JsonProperty("galleryImages")]
        public List<BuyVoucherImage> LstGalleryImages { get; set; }
    }

    public class BuyVoucherImage
    {
        [JsonProperty("source")]
        public string Source { get; set; }
    }
}
