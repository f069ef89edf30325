/*
 * Holds preference updates: language, currency, interest and offer lists, room preferences, bed
 * type and two notification flags.
 */
using System.Collections.Generic;

namespace DALVIREN.Core.Models
{
    public class UpdateAccountPreferenceInput
    {
        public string messageId { get; set; }
        public string memberId { get; set; }
        public string language { get; set; }
        public string currencyCode { get; set; }
        /// <summary>
        /// The first two lists are typed as IList, while roomPreferences is a concrete List. All
        /// three stay null unless assigned.
        /// </summary>
        public IList<string> eventsAndActivities { get; set; }
        public IList<string> offers { get; set; }
        public List<string> roomPreferences { get; set; }
        public string bedType { get; set; }
        /// <summary>
        /// Both flags default to false, so an unset value sends false, not an absent one.
        /// </summary>
        public bool unsubscribe { get; set; }
        public bool appNotification { get; set; }

    }
}
