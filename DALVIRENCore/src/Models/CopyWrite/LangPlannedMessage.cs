/*
 * Holds the text of a planned message or announcement as settable strings on LangModel, with no
 * logic. This includes its start and end date captions, description, warning, and the dismiss,
 * learn-more and OK actions.
 */
using DALVIREN.Core.Models.CopyWriteModels;

namespace DALVIREN.Core.Models.CopyWrite
{
    public class LangPlannedMessage
        : LangModel
    {
        public string Planned_message_dismiss { get; set; }
        public string Planned_message_learn_more { get; set; }
        public string Planned_message_announcement { get; set; }
        public string Planned_message_start_date { get; set; }
        public string Planned_message_end_date { get; set; }
        public string Planned_message_desc { get; set; }
        public string Planned_message_ok { get; set; }
        public string Planned_message_Warning_msg { get; set; }
    }
}
