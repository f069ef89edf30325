/*
 * Request for editing the guests on a stay. It pairs member and PMS identifiers with a list of
 * guest entries, each carrying its own action.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DALVIREN.Core.Models.Inpute
{
    public class EditGuestInput
    {
        /// <summary>
        /// The constructor sets Guests to an empty list, so callers can add entries without a null
        /// check.
        /// </summary>
        public EditGuestInput()
        {
            Guests = new List<GuestInput>();
        }

        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("pmsMemberId")]
        public string PmsMemberId { get; set; }

        [JsonProperty("pmsId")]
        public string PmsId { get; set; }

        /// <summary>
        /// The wire name here is Guests with a capital G, unlike the camelCase names beside it.
        /// </summary>
        [JsonProperty("Guests")]
        public List<GuestInput> Guests { get; set; }

        /// <summary>
        /// The setter is internal, so code outside this assembly can read PropertyCode but not
        /// assign it.
        /// </summary>
        [JsonProperty("propertyCode")]
        public string PropertyCode { get; internal set; }
    }
}
