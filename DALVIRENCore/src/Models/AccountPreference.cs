namespace DALVIREN.Core.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Account preference.
    /// </summary>
    public class AccountPreference
    {
        /// <summary>
        /// Gets or sets the message identifier.
        /// </summary>
        /// <value>The message identifier.</value>
        public string messageId { get; set; }

        /// <summary>
        /// Gets or sets the member identifier.
        /// </summary>
        /// <value>The member identifier.</value>
        public string memberId { get; set; }

        /// <summary>
        /// Gets or sets the preference.
        /// </summary>
        /// <value>The preference.</value>
        public List<Preference> preference { get; set; }
    }
    /// <summary>
    /// Preference.
    /// </summary>
    public class Preference
    {
        /// <summary>
        /// Backing fields, so that the currency and language getters can substitute defaults
        /// without changing the stored value.
        /// </summary>
        private string _currency, _language;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public Preference()
        { }

        /// <param name="accountActivityInput">UpdateAccountPreferenceInput model</param>
        public Preference(UpdateAccountPreferenceInput accountActivityInput)
        {
            // A null input leaves every property at its default, so currency reads "CNY" and
            // language reads "ZH".
            if (accountActivityInput != null)
            {
                language = accountActivityInput.language;
                currency = accountActivityInput.currencyCode;
                // ToList copies the incoming sequences, and a null sequence stays null rather than
                // becoming an empty list.
                eventsAndActivities = accountActivityInput.eventsAndActivities?.ToList();
                offers = accountActivityInput.offers?.ToList();
                // The room preference list reference is assigned directly without copying, so
                // later edits to the input's list show up here.
                RoomPrefernces = accountActivityInput.roomPreferences;
                unsubscribe = accountActivityInput.unsubscribe;
                AppNotification = accountActivityInput.appNotification;// Notification 
            }
        }

        /// <summary>
        /// Gets or sets the currency.
        /// </summary>
        /// <value>The currency.</value>
        public string currency { get { return string.IsNullOrEmpty(_currency) ? "CNY" : _currency; } set { _currency = value; } }

        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        /// <value>The language.</value>
        public string language
        {
            get
            {
                // Any value outside ko, zh, en, ja, fr and id, including null or empty, reads as
                // "ZH". A supported value is returned in its original case, e.g. "EN" stays "EN"
                // and "de" becomes "ZH".
                return (_language?.ToLower() != "ko" && _language?.ToLower() != "zh" && _language?.ToLower() != "en"
                       && _language?.ToLower() != "ja" && _language?.ToLower() != "fr" && _language?.ToLower() != "id") ? "ZH" : _language;
            }
            set { _language = value; }
        }

        /// <summary>
        /// Gets or sets the events and activities.
        /// </summary>
        /// <value>The events and activities.</value>
        public List<string> eventsAndActivities { get; set; } = null;

        /// <summary>
        /// Gets or sets the offers.
        /// </summary>
        /// <value>The offers.</value>
        public List<string> offers { get; set; } = null;

        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="T:DALVIREN.Core.Models.Preference"/> unsubscribe.
        /// </summary>
        /// <value><c>true</c> if unsubscribe; otherwise, <c>false</c>.</value>
        public bool unsubscribe { get; set; } = false;

        /// <summary>
        /// Gets or sets the Room Preference (Floor).
        /// </summary>
        /// <value>floor LOF,HIF</value>
        [Newtonsoft.Json.JsonProperty("roomPreferences")] public List<string> RoomPrefernces { get; set; } = null;

        /// <summary>
        /// Gets or sets the type of the Bed.
        /// </summary>
        /// <value>The type of the bed.</value>
        [Newtonsoft.Json.JsonProperty("bedType")] public string BedType { get; set; } = null;

        /// <summary>
        /// Derived from RoomPrefernces and excluded from JSON, so it is never sent or read by the
        /// serializer.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string SelectedRoomLocation
        {
            get
            {
                // A null list and a list with neither code both yield an empty string.
                if (RoomPrefernces == null)
                {
                    return string.Empty;
                }
                else if (RoomPrefernces.Contains("HIFPRE"))
                {
                    return "HIFPRE";
                }
                else if (RoomPrefernces.Contains("LOFPRE"))
                {
                    return "LOFPRE";
                }
                return string.Empty;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public string SelectedSmokingPreference
        {
            get
            {
                if (RoomPrefernces == null)
                {
                    return string.Empty;
                }
                else if (RoomPrefernces.Contains("SSMPRE"))
                {
                    return "SSMPRE";
                }
                else if (RoomPrefernces.Contains("NSMPRE"))
                {
                    return "NSMPRE";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the Notification.
        /// </summary>
        /// <value><c>true</c> if Notificatione is enabled; otherwise, <c>false</c>.</value>
        [Newtonsoft.Json.JsonProperty("appNotification")] public bool AppNotification { get; set; } = false;
    }
}
