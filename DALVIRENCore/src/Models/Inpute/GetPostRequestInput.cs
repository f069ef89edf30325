/*
 * Paging request for posts of one property or user, where isUp, tab and lastPostId pick the
 * direction, list and anchor; limit is sent as a JSON string.
 */
namespace DALVIREN.Core.Models.Inpute
{
    public class GetPostRequestInput
    {
        [Newtonsoft.Json.JsonProperty("propertyId")]
        public string PropertyId { set; get; }
        [Newtonsoft.Json.JsonProperty("userId")]
        public string UserId { set; get; }
        [Newtonsoft.Json.JsonProperty("limit")]
        public string Limit { set; get; }

        [Newtonsoft.Json.JsonProperty("isUp")]
        public bool IsUp { set; get; }
        [Newtonsoft.Json.JsonProperty("tab")]
        public string Tab { set; get; }
        [Newtonsoft.Json.JsonProperty("lastPostId")]
        public string LastPostId { set; get; }
    }
}
