/*
 * One guest entry inside an EditGuestInput: the name, email, the action to apply, and a member id.
 */
using Newtonsoft.Json;
using System;

namespace DALVIREN.Core.Models.Inpute
{
    public class GuestInput
    {
        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }

        [JsonProperty("action")]
        public string Action { get; set; }

        /// <summary>
        /// The C# name RmsMemberId maps to the wire key pmsMemberId.
        /// </summary>
        [JsonProperty("pmsMemberId")]
        public string RmsMemberId { get; set; }
    }
}
