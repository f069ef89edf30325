/*
 * Comment payload tied to a post and its owner. It carries flags for attached assets, a
 * deactivated post and a republish, plus a language code and an optional property id.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class CommentsInput
    {
        [JsonProperty("postId")]
        public string PostId { get; set; }

        /// <summary>
        /// HasAssets, PostDeactive and IsRepublish are non-nullable bools, so an absent JSON value
        /// reads as false.
        /// </summary>
        [JsonProperty("hasAssets")]
        public bool HasAssets { get; set; }

        [JsonProperty("content")]
        public string Content { get; set; }

        [JsonProperty("ownerId")]
        public string OwnerId { get; set; }

        [JsonProperty("langCode")]
        public string LangCode { get; set; }

        [JsonProperty("postDeactive")]
        public bool PostDeactive { get; set; }

        [JsonProperty("isRepublish")]
        public bool IsRepublish { get; set; }

        [JsonProperty("propertyId")]
        public string PropertyId { get; set; }
    }
}
