/*
 * Maps a JSON object whose "ServiceRequests" array lists service categories, each with an id,
 * type, remarks and an amount.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DALVIREN.Core.Models.Output
{
    public class ReportDefectOutput
    {
        [JsonProperty("ServiceRequests")]
        public List<ReportDefectService> ReportDefectServices { get; set; }
    }

    public class ReportDefectService
    {
        [JsonProperty("categoryName")]
        public string CategoryName { get; set; }

        [JsonProperty("categoryType")]
        public string CategoryType { get; set; }

        [JsonProperty("categoryId")]
        public string CategoryId { get; set; }

        /// <summary>
        /// Kept as a string, so no numeric parsing or format checks happen while deserializing.
        /// </summary>
        [JsonProperty("amount")]
        public string Amount { get; set; }

        [JsonProperty("categoryRemarks")]
        public string CategoryRemarks { get; set; }
    }
}
