/*
 * Holds the texts for the forced update screen and for the Model_jain_broken and
 * Model_rooted_device notices. ButtonText is the only renamed member; it binds to
 * Force_update_button_title through JsonProperty, and the rest bind by property name.
 */
using DALVIREN.Core.Models.CopyWriteModels;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.CopyWrite
{
    public class LangForceUpdate : LangModel
    {
        public string Force_update_desription { get; set; }
        public string Force_update_title { get; set; }

        [JsonProperty("Force_update_button_title")]
        public string ButtonText { get; set; }

        public string Model_jain_broken_title { get; set; }
        public string Model_jain_broken_Message { get; set; }

        public string Model_rooted_device_title { get; set; }
        public string Model_rooted_device_Message { get; set; }
    }
}
