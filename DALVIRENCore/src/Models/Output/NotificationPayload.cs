/*
 * Holds one notification as flat string fields that Newtonsoft.Json fills from short JSON keys.
 * Several C# names differ from their keys: Subject is read from "sub", RequestID from "reqId",
 * CommentId from "comId" and CsPmsResId from "sResId". When changing the wire format, edit the
 * attribute string and not the property name.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class NotificationPayload
    {
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("desc")]
        public string Desc { get; set; }
        [JsonProperty("resId")]
        public string ResId { get; set; }
        [JsonProperty("sub")]
        public string Subject { get; set; }
        [JsonProperty("date")]
        public string Date { get; set; }
        [JsonProperty("from")]
        public string From { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }
        [JsonProperty("reqId")]
        public string RequestID { get; set; }
        [JsonProperty("comId")]
        public string CommentId { get; set; }
        [JsonProperty("sResId")]
        public string CsPmsResId { get; set; }
    }
}
