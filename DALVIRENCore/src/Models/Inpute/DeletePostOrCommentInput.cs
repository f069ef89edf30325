/*
 * Request body carrying a reason id and text for removing a post or comment; only the reason,
 * postDeactive and langCode go into JSON, while the report type and both ids stay in memory.
 */
namespace DALVIREN.Core.Models.Inpute
{
    public class DeletePostOrCommentInput
    {
        [Newtonsoft.Json.JsonProperty("reasonId")]
        public int ReasonId { set; get; }
        [Newtonsoft.Json.JsonProperty("reasonContent")]
        public string ReasonContent { set; get; }

        [Newtonsoft.Json.JsonProperty("postDeactive")]
        public string PostDeactive { set; get; }

        [Newtonsoft.Json.JsonIgnore]
        public MessageObmenex.ReportType ReportItem { set; get; }
        [Newtonsoft.Json.JsonProperty("langCode")]
        public string LanguageCode { set; get; }

        [Newtonsoft.Json.JsonIgnore]
        public string CommentId { set; get; }
        [Newtonsoft.Json.JsonIgnore]
        public string PostId { set; get; }
    }
}
