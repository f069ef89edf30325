/*
 * Reads named and titled facility groups, each a list of facilities with a name and an image path;
 * DisplayFacilities is a second list for what is shown.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class FacilityGroup
    {
        [JsonProperty("entityName")]
        public string EntityName { get; set; }

        [JsonProperty("entityTitle")]
        public string EntityTitle { get; set; }

        [JsonProperty("facilities")]
        public List<FacilityGroupFacilities> Facilities { get; set; }

        /// <summary>
        /// This member has neither JsonProperty nor JsonIgnore, so Newtonsoft.Json still reads and
        /// writes it under its own property name.
        /// </summary>
        public List<FacilityGroupFacilities> DisplayFacilities { get; set; }
    }

    public class FacilityGroupFacilities
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("imagePath")]
        public string ImagePath { get; set; }
    }
}
