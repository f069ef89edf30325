/*
 * Stores the mobile key screens' text as settable string properties on LangModel, grouped by the
 * request, retry, settings, timer and unlock prefixes in their names. The single piece of logic,
 * GetRoomTitle, fills a room number into the room caption template by token replacement. Every
 * other member simply returns what was last assigned, null if nothing was.
 */
using DALVIREN.Core.Models.CopyWriteModels;
using System;

namespace DALVIREN.Core.Models.CopyWrite
{
    public class LangMobileKey : LangModel
    {
        public string Learn_more_title { get; set; }
        public string Mobile_key_request_easy_access { get; set; }
        public string Mobile_key_request_error_request { get; set; }
        public string Mobile_key_request_error_room { get; set; }
        public string Mobile_key_request_error_settings { get; set; }
        public string Mobile_key_request_error_try_again { get; set; }
        public string Mobile_key_request_error_unable_to_assign_key { get; set; }
        public string Mobile_key_request_loading_requesting { get; set; }
        public string Mobile_key_request_loading_room { get; set; }
        public string Mobile_key_request_loading_settings { get; set; }
        public string Mobile_key_request_loading_will_take_a_moment { get; set; }
        public string Mobile_key_request_request { get; set; }
        public string Mobile_key_request_request_mobile_key { get; set; }
        public string Mobile_key_request_room { get; set; }
        public string Mobile_key_request_settings { get; set; }

        public string Mobile_key_retry_error_retry { get; set; }
        public string Mobile_key_retry_error_room { get; set; }
        public string Mobile_key_retry_error_settings { get; set; }
        public string Mobile_key_retry_error_try_again { get; set; }
        public string Mobile_key_retry_error_unable_to_unlock_door { get; set; }
        public string Mobile_key_retry_timed_out_retry { get; set; }
        public string Mobile_key_retry_timed_out_room { get; set; }
        public string Mobile_key_retry_timed_out_settings { get; set; }
        public string Mobile_key_retry_timed_out_timed_out { get; set; }
        public string Mobile_key_retry_timed_out_try_again { get; set; }

        /// <summary>
        /// Key count and remove-key captions come in single and multiple variants. Nothing here
        /// looks at a count, so picking the variant is left to the caller.
        /// </summary>
        public string Mobile_key_settings_active_key_connection { get; set; }
        public string Mobile_key_settings_count_multiple_key_count { get; set; }
        public string Mobile_key_settings_count_multiple_remove_key { get; set; }
        public string Mobile_key_settings_count_single_key_count { get; set; }
        public string Mobile_key_settings_count_single_remove_key { get; set; }
        public string Mobile_key_settings_courtney_iphone { get; set; }
        public string Mobile_key_settings_device_name { get; set; }
        public string Mobile_key_settings_endpoint { get; set; }
        public string Mobile_key_settings_key_count { get; set; }
        public string Mobile_key_settings_title { get; set; }


        /// <summary>
        /// Timer captions only; this class runs no timer and just supplies the text.
        /// </summary>
        public string Mobile_key_timer_hold_phone_near_the_door { get; set; }
        public string Mobile_key_timer_room { get; set; }
        public string Mobile_key_timer_settings { get; set; }
        public string Mobile_key_timer_unlocking { get; set; }

        public string Mobile_key_unlock_successful_door_unlocked { get; set; }
        public string Mobile_key_unlock_successful_easy_access { get; set; }
        public string Mobile_key_unlock_successful_have_a_pleasant_stay { get; set; }
        public string Mobile_key_unlock_successful_mobile_key_assigned { get; set; }
        public string Mobile_key_unlock_successful_room { get; set; }
        public string Mobile_key_unlock_successful_settings { get; set; }

        public string Mobile_key_count_no_keys_available_title { get; set; }
        public string Mobile_key_count_no_keys_available_description { get; set; }
        public string Current_reservation_not_assigned_room { get; set; }
        /// <summary>
        /// These yes and no labels are separate members from the health form's answer options, so
        /// each set has to be assigned on its own.
        /// </summary>
        public string Mobile_key_yes_option { get; set; }
        public string Mobile_key_no_option { get; set; }
        public string Mobile_key_request_assistance { get; set; }
        public string Mobile_key_unable_request_key { get; set; }
        public string Mobile_key_max_keys_assigned { get; set; }
        public string Mobile_key_invalid_email { get; set; }
        public string Mobile_key_remove_confirmation_popup_title { get; set; }
        public string Mobile_key_remove_confirmation_popup_mesage { get; set; }
        public string Mobile_key_remove_confirmation_popup_ok { get; set; }
        public string Mobile_key_remove_confirmation_popup_cancel { get; set; }
        public string Checkout_mobile_key { get; set; }
        public string Mobile_key_remove_success_mesage { get; set; }
        public string Mobile_key_tap_to_unlock_door { get; set; }
        public string Mobile_key_15_sec_timer_start { get; set; }
        public string Mobile_key_Room_number_title { get; set; }
        public string Mobile_key_bluetooth_permission_title { get; set; }
        public string Mobile_key_bluetooth_permission_description { get; set; }
        public string Mobile_key_bluetooth_permission_go_to_setting_button { get; set; }
        public string Mobile_key_bluetooth_turned_off_validation_message { get; set; }

        /// <summary>
        /// Substitutes roomNumber for every occurrence of the literal token ##NROOM## in
        /// Mobile_key_Room_number_title. For example, a template of Room ##NROOM## with roomNumber
        /// 305 returns Room 305. If the token is absent, the template comes back unchanged. A null
        /// roomNumber removes the token, since string.Replace treats a null replacement as empty.
        /// The template itself must be set: calling this while it is null throws
        /// NullReferenceException.
        /// </summary>
        public string GetRoomTitle(string roomNumber)
        {
            return Mobile_key_Room_number_title.Replace("##NROOM##", roomNumber);
        }
    }
}
