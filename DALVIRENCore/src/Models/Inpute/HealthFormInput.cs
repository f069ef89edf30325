/*
 * Health declaration request. It holds answers to ten yes/no acknowledgements, the addresses
 * travelled to with their dates, the reason for travel and the guests for each reservation. Two
 * JsonIgnore fields keep UI-only state that never goes on the wire: a free-text travel reason and
 * whether the statements were accepted.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DALVIREN.Core.Models.Inpute
{
    public class HealthFormInput
    {
        /// <summary>
        /// Only LocationsVisited starts as an empty list; HealthFormReservations stays null until
        /// it is assigned.
        /// </summary>
        public HealthFormInput()
        {
            LocationsVisited = new List<LocationVisited>();
        }

        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        /// <summary>
        /// The answers are bool?, so null keeps a question that was never set apart from an
        /// explicit false; the C# names AcknowledgementQuestionN map to the keys answerN.
        /// </summary>
        [JsonProperty("answer1")]
        public bool? AcknowledgementQuestion1 { get; set; }

        [JsonProperty("answer2")]
        public bool? AcknowledgementQuestion2 { get; set; }

        [JsonProperty("answer3")]
        public bool? AcknowledgementQuestion3 { get; set; }

        [JsonProperty("answer4")]
        public bool? AcknowledgementQuestion4 { get; set; }

        [JsonProperty("answer5")]
        public bool? AcknowledgementQuestion5 { get; set; }

        [JsonProperty("answer6")]
        public bool? AcknowledgementQuestion6 { get; set; }

        [JsonProperty("answer7")]
        public bool? AcknowledgementQuestion7 { get; set; }

        [JsonProperty("answer8")]
        public bool? AcknowledgementQuestion8 { get; set; }

        [JsonProperty("answer9")]
        public bool? AcknowledgementQuestion9 { get; set; }

        [JsonProperty("answer10")]
        public bool? AcknowledgementQuestion10 { get; set; }

        [JsonProperty("pmsMemberId")]
        public string PmsMemberId { get; set; }

        /// <summary>
        /// Serialized under the key travelAddresses; each entry is a LocationVisited.
        /// </summary>
        [JsonProperty("travelAddresses")]
        public List<LocationVisited> LocationsVisited { get; set; }

        [JsonProperty("reasonForTravel")]
        public string ReasonForTravel { get; set; }

        /// <summary>
        /// Serialized as reservations, and null unless a caller fills it, since the constructor
        /// does not create it.
        /// </summary>
        [JsonProperty("reservations")]
        public List<HealthFormReservation> HealthFormReservations { get; set; }

        /// <summary>
        /// Not serialized; only ReasonForTravel is sent.
        /// </summary>
        [JsonIgnore]
        public string ReasonForTravelOther { get; set; }

        /// <summary>
        /// Not serialized, so acceptance is tracked only in memory.
        /// </summary>
        [JsonIgnore]
        public bool StatmentsAccepted { get; set; }
    }
}
