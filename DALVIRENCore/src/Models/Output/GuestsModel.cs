/*
 * Reads a set of room and guest counts: rooms, adults, and children or seniors per age band. All
 * are ints that stay 0 when absent from the JSON.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class GuestsModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("rooms")]
        public int Rooms { get; set; }

        [JsonProperty("adult")]
        public int Adult { get; set; }

        [JsonProperty("belowTwelveYears")]
        public int BelowTwelveYears { get; set; }

        [JsonProperty("belowTwelveMonths")]
        public int BelowTwelveMonths { get; set; }

        [JsonProperty("thirteenToSeventeen")]
        public int ThirteenToSeventeen { get; set; }

        [JsonProperty("seniorCitizenAdult")]
        public int SeniorCitizenAdult { get; set; }
    }
}
