/*
 * Response holding a list of guest occupancy entries. Each entry is tagged with an age range code
 * and carries adult, child and infant counts, read from the matching JSON fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class RoomOccupancyGuestSummaryResponse
    {
        [JsonProperty("guestOccupancyList")]
        public List<GuestOccupancy> GuestOccupancyList { get; set; }
    }

    public class GuestOccupancy
    {
        [JsonProperty("ageRangeCode")]
        public string AgeRangeCode { get; set; }

        [JsonProperty("adult")]
        public int Adult { get; set; }

        [JsonProperty("child")]
        public int Child { get; set; }

        [JsonProperty("infant")]
        public int Infant { get; set; }
    }
}
