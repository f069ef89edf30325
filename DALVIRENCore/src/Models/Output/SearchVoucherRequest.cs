/*
 * JSON body for a voucher search. It carries the member, language and currency, then a voucher
 * name, a country and city, and lists of property, category and programme codes. It also has a
 * private flag, a sort key and a result window from StartNumber to EndNumber. The list filters
 * serialize as JSON arrays. Token is marked JsonIgnore, so it stays on the object and out of the
 * serialized body.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class SearchVoucherRequest
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("voucherName")]
        public string VoucherName { get; set; }

        [JsonProperty("countryCode")]
        public string CountryCode { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("propertyCode")]
        public List<string> PropertyCode { get; set; }

        [JsonProperty("voucherCategory")]
        public List<string> VoucherCategory { get; set; }

        [JsonProperty("voucherProgrammeCode")]
        public List<string> VoucherProgrammeCode { get; set; }

        [JsonProperty("isPrivate")]
        public bool IsPrivate { get; set; }

        [JsonProperty("sortBy")]
        public string SortBy { get; set; }

        [JsonProperty("startNumber")]
        public int StartNumber { get; set; }

        [JsonProperty("endNumber")]
        public int EndNumber { get; set; }

        [JsonIgnore]
        public string Token { get; set; }
    }
}
