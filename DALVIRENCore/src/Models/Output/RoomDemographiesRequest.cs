/*
 * JSON body giving one room's guest mix by room id. It holds counts of adults, older and younger
 * children and infants, plus separate counts of adults and children with a disability. Every count
 * is an int that defaults to zero when not set.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class RoomDemographiesRequest
    {
        [JsonProperty("roomId")]
        public int RoomId { get; set; }

        [JsonProperty("adult")]
        public int Adult { get; set; }

        [JsonProperty("adultDisablityCount")]
        public int AdultDisablityCount { get; set; }

        [JsonProperty("oldChild")]
        public int OldChild { get; set; }

        [JsonProperty("youngChild")]
        public int YoungChild { get; set; }

        [JsonProperty("childDisablityCount")]
        public int ChildDisablityCount { get; set; }

        [JsonProperty("infant")]
        public int Infant { get; set; }
    }
}
