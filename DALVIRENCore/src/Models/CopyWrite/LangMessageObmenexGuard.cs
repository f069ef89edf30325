/*
 * Holds the text for a request thread screen as plain settable strings on top of LangModel. This
 * covers titles, input prompts, status captions and the join, leave and close messages. There is
 * no behaviour here, and an unset caption reads as null.
 */
using DALVIREN.Core.Models.CopyWriteModels;

namespace DALVIREN.Core.Models.CopyWrite
{
    public class LangMessageObmenexGuard : LangModel
    {
        public string Mlg_title { get; set; }
        public string Mlg_new_enquiry { get; set; }
        public string Mlg_description { get; set; }
        public string Mlg_no_request_available { get; set; }
        public string Mlg_submit { get; set; }
        public string Mlg_info { get; set; }
        public string Mlg_type_here { get; set; }
        public string Mlg_send { get; set; }
        public string Mlg_status { get; set; }
        public string Mlg_category { get; set; }
        public string Mlg_other { get; set; }
        public string Mlg_date_time { get; set; }
        public string Mlg_request_picked_by { get; set; }
        public string Mlg_please_enter_description { get; set; }
        public string Mlg_join_ticket_message { get; set; }
        public string Mlg_left_ticket_message { get; set; }
        public string Mlg_closed_ticket_message { get; set; }
        public string Mlg_request_id_caption { get; set; }
        public string Mlg_resolved_on { get; set; }
        public string Mlg_max_request_count_reached_message { get; set; }
        /// <summary>
        /// Three status captions: new, in progress and closed. The class maps no status value to
        /// any of them, so choosing which one to show rests with whoever reads them.
        /// </summary>
        public string Mlg_status_new { get; set; }
        public string Mlg_status_inprogress { get; set; }
        public string Mlg_status_closed { get; set; }
    }
}
