/*
 * Paging request for a post's comments: direction, load-more flag, limit, counts of comments
 * already loaded and anchor ids tell the server which slice to return, serialized under the
 * camelCase keys named on each property.
 */
namespace DALVIREN.Core.Models.Inpute
{
    public class GetCommentRequestInput
    {
        [Newtonsoft.Json.JsonProperty("postId")]
        public string PostId { set; get; }
        [Newtonsoft.Json.JsonProperty("isUp")]
        public bool IsUp { set; get; }
        [Newtonsoft.Json.JsonProperty("isLoadMore")]
        public bool IsLoadMore { set; get; }
        [Newtonsoft.Json.JsonProperty("limit")]
        public string Limit { set; get; }
        /// <summary>
        /// Sent under the short key y; the value is a string, like limit.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("y")]
        public string NumberOfYConfiguration { set; get; }
        [Newtonsoft.Json.JsonProperty("totalLoadedComment")]
        public int TotalLoadedComment { set; get; }
        [Newtonsoft.Json.JsonProperty("isComeFromNoti")]
        public bool IsCameFromNotification { set; get; }
        
        [Newtonsoft.Json.JsonProperty("totalOldComment")]
        public int TotalOldComments { set; get; }

        [Newtonsoft.Json.JsonProperty("isGuard")]
        public bool IsGuard { set; get; }

        [Newtonsoft.Json.JsonProperty("postDeactive")]
        public bool PostDeactive { set; get; }
        
        [Newtonsoft.Json.JsonProperty("langCode")]
        public string LanguageCode { set; get; }

        /// <summary>
        /// These anchor ids can be assigned only within this assembly, though the JsonProperty
        /// attribute still lets Json.NET set them when deserializing.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("firstCommentId")]
        public string FirstCommentId { internal set; get; }

        [Newtonsoft.Json.JsonProperty("lastCommentId")]
        public string LastCommentId { internal set; get; }

        [Newtonsoft.Json.JsonProperty("commentIdToScroll")]
        public string CommenIdToScroll { internal set; get; }

    }
}
