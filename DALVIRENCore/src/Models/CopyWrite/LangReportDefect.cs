/*
 * Holds the text for reporting a defect as settable string properties on LangModel. It covers
 * service categories, the detail form with its description and photo attachments, the gallery
 * picker, status tracking and camera permission prompts. The class has no methods and no
 * validation; it only supplies captions. Some members share names with properties on other text
 * classes, such as Date_control_done on LangHealthForm, yet they are separate storage assigned
 * independently.
 */
using DALVIREN.Core.Models.CopyWriteModels;

namespace DALVIREN.Core.Models.CopyWrite
{
    public class LangReportDefect : LangModel
    {
        public string Report_defect_category_detailed_view_air_conditioning { get; set; }
        public string Report_defect_category_detailed_view_attachment_added_air_conditioner_not_working_properly { get; set; }
        public string Report_defect_category_detailed_view_attachment_added_attachment_optional { get; set; }
        public string Report_defect_category_detailed_view_attachment_added_description { get; set; }
        /// <summary>
        /// Attachment limits exist here only as text: max 3 images, and further down max 1. Nothing
        /// in this class enforces any count, so these captions and whatever limit the form applies
        /// have to be kept in step by hand.
        /// </summary>
        public string Report_defect_category_detailed_view_attachment_added_max_3_images { get; set; }
        public string Report_defect_category_detailed_view_attachment_added_submit { get; set; }
        public string Report_defect_category_detailed_view_attachment_added_take_phote { get; set; }
        public string Report_defect_category_detailed_view_attachment_optional { get; set; }
        public string Report_defect_category_detailed_view_description { get; set; }
        public string Report_defect_category_detailed_view_enter_description_here { get; set; }
        public string Report_defect_category_detailed_view_max_3_images { get; set; }
        public string Report_defect_category_detailed_view_submit { get; set; }
        public string Report_defect_category_detailed_view_take_photo { get; set; }
        public string Report_defect_gallery_albums { get; set; }
        public string Report_defect_gallery_recents { get; set; }
        public string Report_defect_gallery_upload { get; set; }
        /// <summary>
        /// Category names for the services list, one caption each. The set of categories is fixed
        /// by these properties, so a new category needs a new property.
        /// </summary>
        public string Report_defect_services_air_conditioning { get; set; }
        public string Report_defect_services_bathroom { get; set; }
        public string Report_defect_services_category { get; set; }
        public string Report_defect_services_furniture { get; set; }
        public string Report_defect_services_hair_dryer { get; set; }
        public string Report_defect_services_internet { get; set; }
        public string Report_defect_services_lights { get; set; }
        public string Report_defect_services_microwave { get; set; }
        public string Report_defect_services_other { get; set; }
        public string Report_defect_services_safe_box { get; set; }
        public string Report_defect_services_status { get; set; }
        public string Report_defect_services_television { get; set; }
        public string Report_defect_services_title { get; set; }
        public string Report_defect_services_washing_machine { get; set; }
        public string Report_defect_status_air_conditioning { get; set; }
        /// <summary>
        /// Status captions: in progress, completed, submitted, resolved and, further down,
        /// cancelled. The class holds no mapping from a request's state to any of them.
        /// </summary>
        public string Report_defect_status_in_progress { get; set; }
        public string Report_defect_status_completed { get; set; }
        public string Report_defect_status_submitted { get; set; }
        public string Report_defect_status_internet { get; set; }
        public string Report_defect_status_report_defect { get; set; }
        public string Report_defect_status_resolved { get; set; }
        public string Report_defect_status_services { get; set; }
        public string Report_defect_status_status { get; set; }
        public string Report_defect_thumbnail_selected_albums { get; set; }
        public string Report_defect_thumbnail_selected_cancel { get; set; }
        public string Report_defect_thumbnail_selected_recents { get; set; }
        public string Report_defect_thumbnail_selected_upload { get; set; }
        /// <summary>
        /// These two carry dashboard profile picture names but are ordinary members of this type.
        /// They are stored and assigned independently of any other class's text.
        /// </summary>
        public string Dashboard_member_active_sheet_upload_profile_picture_choose_from_library { get; set; }
        public string Dashboard_member_active_sheet_upload_profile_picture_take_photo { get; set; }
        public string Report_defect_status_list_attachment { get; set; }
        public string Camera_permission_popup_title { get; set; }
        public string Camera_permission_popup_please_turn_on { get; set; }
        public string Camera_permission_goto_setting_button { get; set; }
        public string Current_reservation_duplucate_service_request { get; set; }
        public string Report_defect_status_empty_no_request_available { get; set; }
        public string Report_defect_received { get; set; }
        public string Report_defect_can_view_in_status_tab { get; set; }
        public string Report_defect_request_created { get; set; }
        public string Report_defect_notes { get; set; }
        public string Report_defect_image { get; set; }
        public string Report_defect_category_detailed_view_attachment_added_max_1_images { get; set; }
        public string Report_defect_category_detailed_view_attachment { get; set; }
        public string Report_defect_category_detailed_view_optional_braces { get; set; }
        public string Report_defect_gallery { get; set; }
        public string Report_defect_status_cancelled { get; set; }
        public string Report_defect_view_attachment { get; set; }
        /// <summary>
        /// Same name as the property on LangHealthForm but a separate member. A value set on one
        /// type never appears on the other.
        /// </summary>
        public string Date_control_done { get; set; }
        public string Dashboard_member_active_sheet_move_and_cancel { get; set; }
    }
}
