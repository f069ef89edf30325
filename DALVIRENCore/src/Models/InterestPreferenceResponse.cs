/*
 * Holds the member's interest list from a preferences reply. Each entry maps code and description
 * from JSON. IsSelected and PreSelected are JSON-ignored and hold only state set in code.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models
{
    public class InterestPreferenceResponse
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }
        [JsonProperty("memberId")]
        public string MemberId { get; set; }
        [JsonProperty("interestLists")]
        public List<InterestPreference> LstInterestPreferences { get; set; }
    }
    public class InterestPreference
    {
        /// <summary>
        /// The only constructor sets the title and selection; Code stays null until assigned.
        /// </summary>
        public InterestPreference(string title, bool selected)
        {
            IsSelected = selected;
            Title = title;
        }
        [JsonProperty("code")]
        public string Code { get; set; } 
        [JsonProperty("description")]
        public string Title { get; set; }
        [JsonIgnore]
        public bool IsSelected { get; set; }
        [JsonIgnore]
        public bool PreSelected { get; set; }  
    }
}
