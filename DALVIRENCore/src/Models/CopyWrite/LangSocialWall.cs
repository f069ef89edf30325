/*
 * Holds the strings for the social wall screens and the image-upload and permission prompts they
 * open, as plain get/set string properties that inherit from LangModel. Nothing here computes or
 * validates anything, and each property is null until it is assigned. The properties carry no
 * attributes, so name-based binding matches each one to a key spelled exactly like it. Renaming a
 * property therefore detaches it from its text without any error.
 */
namespace DALVIREN.Core.Models.CopyWrite
{
    public class LangSocialWall : CopyWriteModels.LangModel
    {
        /// <summary>
        /// The onboarding strings come first: title, welcome, nickname creation with available and
        /// taken states, an optional profile image, and the terms agreement.
        /// </summary>
        public string Social_wall_title { get; set; }
        public string Social_wall_welcome_title { get; set; }
        public string Social_wall_communiate_plan_with_neighbours { get; set; }
        public string Social_wall_create_nickname { get; set; }
        public string Social_wall_nickname_available { get; set; }
        public string Social_wall_nickname_taken { get; set; }
        public string Social_wall_optional { get; set; }
        public string Social_wall_change_profile { get; set; }
        public string Social_wall_upload_profile_img { get; set; }
        public string Social_wall_read_and_agree_tnc { get; set; }
        public string Social_wall_terms_conditions { get; set; }
        public string Social_wall_lets_get_social { get; set; }
        /// <summary>
        /// Six relative-time strings run from just now to years. Choosing among them by elapsed
        /// time happens outside this class, which only stores the text.
        /// </summary>
        public string Social_wall_just_now { get; set; }
        public string Social_wall_mins_ago { get; set; }
        public string Social_wall_hour_ago { get; set; }
        public string Social_wall_days_ago { get; set; }
        public string Social_wall_weeks_ago { get; set; }
        public string Social_wall_years_ago { get; set; }
        public string Social_wall_all_posts { get; set; }
        public string Social_wall_my_activity { get; set; }
        public string Social_wall_home_title { get; set; }
        public string Social_wall_no_posts_yet { get; set; }
        public string Social_wall_whos_joining { get; set; }
        /// <summary>
        /// Post actions follow: comment, join and joined, mute and unmute, report, and delete.
        /// Paired states such as Social_wall_join_button and Social_wall_joined_button are separate
        /// properties, so each needs its own text.
        /// </summary>
        public string Social_wall_add_a_comment { get; set; }
        public string Social_wall_joined_button { get; set; }
        public string Social_wall_join_button { get; set; }
        public string Social_wall_mute_post_notification { get; set; }
        public string Social_wall_report_title { get; set; }
        public string Social_wall_delete { get; set; }
        public string Social_wall_unmute_post_notification { get; set; }
        public string Social_wall_reported { get; set; }
        public string Social_wall_event { get; set; }
        public string Social_wall_profile_title { get; set; }
        public string Social_wall_edit_button { get; set; }
        public string Social_wall_nickname { get; set; }
        public string Social_wall_change_nickname { get; set; }
        public string Social_wall_save_button { get; set; }
        public string Social_wall_new_post_title { get; set; }
        public string Social_wall_post_button { get; set; }
        public string Social_wall_what_like_to_share { get; set; }
        public string Social_wall_are_u_organising { get; set; }
        public string Social_wall_ticking_will_allow_guest_join { get; set; }
        public string Social_wall_add_to_ur_post { get; set; }
        public string Social_wall_whats_wrong_with_comment { get; set; }
        public string Social_wall_submit_button { get; set; }
        public string Social_wall_report_received { get; set; }
        public string Social_wall_we_will_look_into_matter { get; set; }
        /// <summary>
        /// The upload prompts use Dashboard_member_active_sheet_ keys alongside the Upload_image_
        /// group, so this class reads the same text as any other class keyed with those names.
        /// </summary>
        public string Dashboard_member_active_sheet_upload_profile_picture_remote_current_photo_message { get; set; }
        public string Upload_image_choose_from_library { get; set; }
        public string Upload_image_take_photo { get; set; }
        public string Upload_image_remove_current_photo { get; set; }
        public string Upload_image_albums_button { get; set; }
        public string Upload_image_recent_title { get; set; }
        public string Upload_image_upload_count { get; set; }
        public string Dashboard_member_active_sheet_move_and_cancel { get; set; }
        public string Upload_image_upload_button { get; set; }

        /// <summary>
        /// Date_control_done and the Dashboard_photo_upload_ results sit outside the Social_wall_
        /// prefix but still belong to this class, and they bind by their own names.
        /// </summary>
        public string Date_control_done { get; set; }

        public string Dashboard_photo_upload_fail_message { get; set; }

        public string Dashboard_photo_upload_fail { get; set; }

        public string Dashboard_photo_upload_success_message { get; set; }

        /// <summary>
        /// The camera and gallery permission prompts each have a title and a description, and they
        /// share one OK string and one Dont_Allow string.
        /// </summary>
        public string Custom_Camera_Permission_Popup_Title { get; set; }

        public string Custom_Camera_Permission_Popup_Description { get; set; }

        public string Custom_Gallery_Permission_Popup_Title { get; set; }

        public string Custom_Gallery_Permission_Popup_Description { get; set; }

        public string Custom_Popup_OK { get; set; }

        public string Custom_Popup_Dont_Allow { get; set; }
    }
}
