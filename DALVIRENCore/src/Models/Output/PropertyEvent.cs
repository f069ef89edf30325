/*
 * Event listing for a property as read from JSON, with the image and event links turned into Uri
 * objects.
 */
using System;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// An event held at a property; the description is HTML.
    /// </summary>
    public class PropertyEvent
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("propertyName")]
        public string PropertyName { get; set; }

        /// <summary>
        /// Typed as Uri, so Newtonsoft builds a Uri from the JSON string and callers receive a Uri
        /// rather than text.
        /// </summary>
        [JsonProperty("imageUrl")]
        public Uri ImageUrl { get; set; }

        /// <summary>
        /// Start and end dates arrive as one combined string, as do the times; nothing here splits
        /// them.
        /// </summary>
        [JsonProperty("eventStartEndDate")]
        public string EventStartEndDate { get; set; }

        [JsonProperty("eventStartEndTime")]
        public string EventStartEndTime { get; set; }

        [JsonProperty("eventLocation")]
        public string EventLocation { get; set; }

        [JsonProperty("eventPrice")]
        public string EventPrice { get; set; }

        [JsonProperty("eventDescription")]
        public string EventDescription { get; set; }

        [JsonProperty("eventUrl")]
        public Uri EventUrl { get; set; }
    }
}
