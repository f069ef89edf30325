/*
 * Holds the localized texts for the events list (title, empty state, about, register and free
 * labels), each filled from the key that matches its property name.
 */
using DALVIREN.Core.Models.CopyWriteModels;

namespace DALVIREN.Core.Models.CopyWrite
{
    public class LangEvents : LangModel
    {
        public string Events_title { get; set; }
        public string Events_no_events_tittle { get; set; }
        public string Events_no_events_message { get; set; }
        public string Events_about { get; set; }
        public string Events_register { get; set; }
        public string Events_free { get; set; }
    }
}
