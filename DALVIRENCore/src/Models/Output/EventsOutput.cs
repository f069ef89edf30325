/*
 * Reads the "propertyEvents" list into ProperyEvents.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class EventsOutput
    {
        [JsonProperty("propertyEvents")]
        public List<PropertyEvent> ProperyEvents { get; set; }
    }
}
