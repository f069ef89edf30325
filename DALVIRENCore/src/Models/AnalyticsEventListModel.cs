/*
 * Loads one shared object whose string properties are filled from a JSON file embedded in the
 * assembly as a manifest resource. On first use, Instance() creates an object through the private
 * constructor. LoadJson then reads the resource and replaces the stored object with a freshly
 * deserialized one, so a successful first call returns the copy built from JSON, not the empty one
 * constructed first. Later calls return the stored object without reading the resource again. Each
 * string property takes its value from the JSON key of the same name. AnalyticsScreen is a
 * separate plain data shape declared alongside.
 */
using Newtonsoft.Json;
using System.IO;
using System.Reflection;

namespace DALVIREN.Core.Models
{
    /// <summary>
    /// Holds one string per named JSON key. Callers reach it only through Instance(), because the
    /// constructor is private and code outside the class cannot create another.
    /// </summary>
    public class AnalyticsEventListModel
    {
        /// <summary>
        /// Shared by every caller. It is null until the first Instance() call, and afterwards holds
        /// whatever LoadJson stored, which is the deserialized object rather than the one built in
        /// Instance().
        /// </summary>
        private static AnalyticsEventListModel _instance;

        /// <summary>
        /// Returns the cached object when there is one. Otherwise it builds the object and loads
        /// the JSON before returning, so the resource is read once per successful load.
        /// </summary>
        public static AnalyticsEventListModel Instance()
        {
            if (_instance == null)
            {
                // Stored before loading so that LoadJson can overwrite the field. If LoadJson
                // throws, this empty object stays cached, and later calls return it with every
                // property null.
                _instance = new AnalyticsEventListModel();
                // Runs only when the field was null. This is the step that throws when the
                // resource is missing or its JSON cannot be parsed, and the exception propagates
                // out of Instance().
                _instance.LoadJson();
            }
            // Reads the field again after LoadJson has replaced it, so the deserialized object is
            // returned. If the resource holds the JSON literal null, this returns null and the
            // next call repeats the whole load.
            return _instance;
        }

        /// <summary>
        /// Private so that Instance() is the only way to obtain the object.
        /// </summary>
        private AnalyticsEventListModel() { }

        /// <summary>
        /// Reads the embedded JSON and assigns the result directly to the static field instead of
        /// filling this instance's properties. That is why Instance() must read _instance after
        /// calling it.
        /// </summary>
        private void LoadJson()
        {
            // The resource is looked up in the assembly that declares this class, so the JSON file
            // must be embedded in that same project.
            var assembly = typeof(AnalyticsEventListModel).GetTypeInfo().Assembly;
            var resources = assembly.GetManifestResourceNames();
            // The name must match the resource's full manifest name, which is built from the
            // project's default namespace and folder path. When no resource has this name, the
            // call returns null and the StreamReader constructor throws ArgumentNullException.
            var stream = assembly.GetManifestResourceStream("DALVIREN.Core.Resources.adobe_events.json");
            string text = null;
            // The using block disposes the reader, and with it the resource stream, once the text
            // has been read.
            using (var reader = new StreamReader(stream))
            {
                // ReadToEnd returns the whole resource as one string; an empty resource gives an
                // empty string.
                text = (reader.ReadToEnd() ?? string.Empty);
            }
            // Newtonsoft matches JSON keys to property names without regard to case, so a key such
            // as screen_events fills Screen_events. Keys with no matching property are ignored,
            // and properties with no key stay null.
            _instance = JsonConvert.DeserializeObject<AnalyticsEventListModel>(text);
        }

        #region
        /// <summary>
        /// Every property here is a plain string with no JsonProperty attribute, so its C# name is
        /// the JSON key it binds to. Renaming a property, or correcting its spelling, silently
        /// stops it from receiving a value unless the JSON key changes the same way.
        /// </summary>
        public string Preferences_enable_push_notification_clicked { set; get; }
        /// <summary>
        /// Names beginning with Screen_ share one flat list with names ending in _clicked, _success
        /// or _error. The loader gives them no grouping; each binds on its own by exact key text.
        /// </summary>
        public string Screen_summary_and_payment { set; get; }
        public string Social_profile_edit_image_clicked { set; get; }
        public string Report_defect_back_clicked { set; get; }
        public string Screen_events { set; get; }
        public string Bathroom_amenities_next_clicked { set; get; }
        public string Screen_expiry_points { set; get; }
        public string Screen_room_timer { set; get; }
        public string Screen_message_obmenex_guard { set; get; }
        public string Social_home_my_activities_search_add_clicked { set; get; }
        public string Change_password_back_clicked { set; get; }
        public string Past_reservation_download_clicked { set; get; }
        public string Screen_enquiry_chat { set; get; }
        public string Current_reservation_checkout_clicked { set; get; }
        public string Contact_us_back_clicked { set; get; }
        public string Screen_change_password { set; get; }
        public string Account_activity_invoice_download_clicked { set; get; }
        public string Screen_report_defect { set; get; }
        public string Air_conditioning_submit_clicked { set; get; }
        public string Screen_other_requests { set; get; }
        public string Screen_add_guest_details_back_clicked { set; get; }
        public string Enquiry_chat_back_clicked { set; get; }
        public string Light_cleaning_next_clicked { set; get; }
        public string Config_resource_update { set; get; }
        public string Review_details_registration_form_success { set; get; }
        public string Screen_faqs { set; get; }
        public string Social_profile_error { set; get; }
        public string Baby_items_next_clicked { set; get; }
        public string Screen_who_is_joining { set; get; }
        public string Social_wall_create_nick_name_clicked { set; get; }
        public string Room_timer_retry_clicked { set; get; }
        public string Reservation_tab_clicked { set; get; }
        public string Company_details_save_clicked { set; get; }
        public string Account_activity_details_back_clicked { set; get; }
        public string Upcoming_reservation_details_back_clicked { set; get; }
        public string Config_app_update { set; get; }
        public string Extra_bed_next_clicked { set; get; }
        public string Account_details_logout_clicked { set; get; }
        public string Create_account_clicked { set; get; }
        public string View_bill_back_clicked { set; get; }
        public string Screen_upcoming_reservation_details_view2_close_clicked { set; get; }
        /// <summary>
        /// The spelling retrive is part of the binding key. The JSON must spell it the same way,
        /// differing at most in letter case, or this stays null.
        /// </summary>
        public string Reservation_upcoming_retrive_reservation_clicked { set; get; }
        public string Screen_aditional_cleaning_service { set; get; }
        public string Screen_event_detail { set; get; }
        public string Screen_add_guest_details { set; get; }
        public string Screen_social_wall { set; get; }
        public string Screen_app_launch_tc { set; get; }
        public string Social_wall_create_nick_name_success { set; get; }
        public string Screen_contact_us { set; get; }
        public string Language_success { set; get; }
        public string Screen_personal_information { set; get; }
        public string Review_details_registration_form_error { set; get; }
        public string Bedroom_items_next_clicked { set; get; }
        public string Screen_request_service { set; get; }
        public string Screen_bathroom_amenities { set; get; }
        public string Faqs_clicked { set; get; }
        public string Create_account_error { set; get; }
        public string Sign_in_forgot_password_clicked { set; get; }
        public string Account_edit_photo_clicked { set; get; }
        public string Event_detail_register_clicked { set; get; }
        public string Current_reservation_events_clicked { set; get; }
        /// <summary>
        /// Unlike most of its neighbours, this name has no action suffix. Loading does not depend
        /// on suffixes, only on the full key text.
        /// </summary>
        public string Existing_post { set; get; }
        public string Social_wall_create_nick_name_error { set; get; }
        public string Full_cleaning_next_clicked { set; get; }
        public string Social_wall_tc_clicked { set; get; }
        public string Screen_new_enquiry { set; get; }
        public string Electrical_beverage_item_next_clicked { set; get; }
        public string Create_account_success { set; get; }
        public string Account_benefits_clicked { set; get; }
        public string Config_login_update { set; get; }
        public string Interest_preferences_save_clicked { set; get; }
        /// <summary>
        /// Keeps the spelling upcomin, so a JSON key spelled upcoming would not fill this property.
        /// </summary>
        public string Reservation_upcomin_reservation_clicked { set; get; }
        public string Current_reservation_view_bills_clicked { set; get; }
        public string Baby_items_back_clicked { set; get; }
        public string Config_app_launch_tc { set; get; }
        public string General_feedback_back_clicked { set; get; }
        public string Social_home_all_posts_activity_options_clicked { set; get; }
        public string Aditional_cleaning_service_clicked { set; get; }
        public string Account_details_back_clicked { set; get; }
        public string Connect_social_error { set; get; }
        public string Bedroom_items_back_clicked { set; get; }
        public string Key_count_remove_clicked { set; get; }
        public string Extra_bed_back_clicked { set; get; }
        public string App_launch_tc_accept_clicked { set; get; }
        public string Screen_sign_in { set; get; }
        public string Interest_preferences_success { set; get; }
        public string Social_home_all_posts_search_add_clicked { set; get; }
        public string Events_click_event { set; get; }
        public string Social_wall_back_clicked { set; get; }
        public string Summary_and_payment_make_payment_error { set; get; }
        public string Preferences_back_clicked { set; get; }
        public string Book_join_now_clicked { set; get; }
        public string Electrical_appliances_next_clicked { set; get; }
        public string Preferences_room_preferences_clicked { set; get; }
        public string Room_timer_settings_clicked { set; get; }
        public string Company_details_error { set; get; }
        public string Mobile_key_settings_back_clicked { set; get; }
        public string Reservation_upcoming_retrive_details_clicked { set; get; }
        public string Screen_connect_social { set; get; }
        public string Social_home_back_clicked { set; get; }
        public string Screen_special_request { set; get; }
        public string Social_home_my_activities_activity_clicked { set; get; }
        public string Screen_book { set; get; }
        public string Sign_in_back_clicked { set; get; }
        public string General_feedback_save_clicked { set; get; }
        public string Change_password_error { set; get; }
        public string Contact_details_back_clicked { set; get; }
        public string Screen_reservation_join_now { set; get; }
        public string Preferences_currency_clicked { set; get; }
        public string Account_details_company_details_clicked { set; get; }
        public string Light_cleaning_back_clicked { set; get; }
        public string Upcoming_reservation_details_special_request_clicked { set; get; }
        public string Account_activity_back_clicked { set; get; }
        public string Current_reservation_report_defect_clicked { set; get; }
        public string Currency_back_clicked { set; get; }
        public string Screen_light_cleaning { set; get; }
        public string Past_reservation_back_clicked { set; get; }
        public string Currency_save_clicked { set; get; }
        public string Social_home_all_posts_activity_clicked { set; get; }
        public string Screen_enquiry_info { set; get; }
        public string Screen_room_preferences { set; get; }
        public string Special_request_success { set; get; }
        public string Book_where_are_you_going_clicked { set; get; }
        public string Payment_back_clicked { set; get; }
        public string Preferences_receive_corporate_offers_clicked { set; get; }
        public string Room_timer_back_clicked { set; get; }
        public string Full_cleaning_back_clicked { set; get; }
        public string Company_details_back_clicked { set; get; }
        public string Notification_back_clicked { set; get; }
        public string Account_details_contact_details_clicked { set; get; }
        public string Screen_create_account { set; get; }
        public string Screen_account_activity { set; get; }
        public string Personal_information_back_clicked { set; get; }
        public string Who_is_joining_back_clicked { set; get; }
        public string Change_password_save_clicked { set; get; }
        public string Screen_social_profile { set; get; }
        public string New_post_back_clicked { set; get; }
        public string Special_request_back_clicked { set; get; }
        public string Electrical_other_requests_next_clicked { set; get; }
        public string Social_wall_lets_get_social_clicked { set; get; }
        public string Screen_account_activity_details { set; get; }
        public string Screen_baby_items { set; get; }
        public string Account_activity_details_total_charges_clicked { set; get; }
        public string New_post_success { set; get; }
        public string Sign_in_error { set; get; }
        public string Screen_mobile_key_settings { set; get; }
        public string Contact_details_success { set; get; }
        public string Screen_special_request_save_clicked { set; get; }
        public string Screen_notification { set; get; }
        public string Connect_social_save_clicked { set; get; }
        public string Screen_company_details { set; get; }
        public string Screen_general_feedback { set; get; }
        public string Vouchers_clicked { set; get; }
        public string Notification_type_clicked { set; get; }
        public string Screen_electrical_appliances { set; get; }
        public string Sign_in_clicked { set; get; }
        public string Vouchers_tab_clicked { set; get; }
        public string Report_defect_category_clicked { set; get; }
        public string Payment_add_clicked { set; get; }
        public string Electrical_beverage_item_back_clicked { set; get; }
        public string Screen_upcoming_reservation_details { set; get; }
        /// <summary>
        /// Spelled Additional, while Screen_aditional_cleaning_service and
        /// Aditional_cleaning_service_clicked use Aditional. Each property needs a JSON key with
        /// its own spelling.
        /// </summary>
        public string Additional_cleaning_service_back_clicked { set; get; }
        public string Enquiry_info_back_clicked { set; get; }
        public string Account_activity_option_clicked { set; get; }
        public string General_feedback_error { set; get; }
        public string New_enquiry_submit_clicked { set; get; }
        public string Social_wall_social_account_clicked { set; get; }
        public string Screen_social_home { set; get; }
        public string Room_preferences_back_clicked { set; get; }
        public string Payment_error { set; get; }
        public string Laundry_service_back_clicked { set; get; }
        public string Summary_and_payment_make_payment_success { set; get; }
        public string Account_sign_in { set; get; }
        public string Sign_in_success { set; get; }
        public string Special_request_error { set; get; }
        public string Screen_interest_preferences { set; get; }
        public string Current_reservation_view_reservation_details_clicked { set; get; }
        public string Contact_details_save_clicked { set; get; }
        public string Screen_visit_social_profile { set; get; }
        public string Personal_information_deactivate_account_clicked { set; get; }
        public string Account_activity_invoice_back_clicked { set; get; }
        public string Screen_app_launch { set; get; }
        public string New_post_error { set; get; }
        public string Screen_currency { set; get; }
        public string Screen_preferences { set; get; }
        public string Connect_social_success { set; get; }
        public string Upcoming_reservation_details_review_clicked { set; get; }
        public string Currency_success { set; get; }
        public string Dalviren_sign_in_options_clicked { set; get; }
        public string Reservation_join_now_clicked { set; get; }
        public string Reservation_sign_in { set; get; }
        public string Current_reservation_emergency_help_clicked { set; get; }
        /// <summary>
        /// Ends in _back rather than _back_clicked, as do Towels_next and Events_back. The JSON
        /// keys for these must drop the suffix too.
        /// </summary>
        public string Towels_back { set; get; }
        public string Screen_account_details { set; get; }
        public string Message_obmenex_guard_new_enquiry_clicked { set; get; }
        public string Screen_add_guest_details_save_clicked { set; get; }
        public string Screen_key_count { set; get; }
        public string Faqs_search { set; get; }
        public string Screen_add_guest_details_success { set; get; }
        public string Current_reservation_message_lyfeguard_clicked { set; get; }
        public string Social_profile_save_clicked { set; get; }
        public string Preferences_interest_preferences_clicked { set; get; }
        public string Create_account_back_clicked { set; get; }
        public string Vouchers_back_clicked { set; get; }
        public string Upcoming_reservation_details_view_details_clicked { set; get; }
        public string Social_home_all_posts_search_clicked { set; get; }
        public string Contact_details_error { set; get; }
        public string Mobile_key_settings_key_count_clicked { set; get; }
        public string Report_defect_tab_clicked { set; get; }
        public string Screen_air_conditioning { set; get; }
        public string Enquiry_chat_info_clicked { set; get; }
        public string Social_wall_change_profile_clicked { set; get; }
        public string Screen_view_bill { set; get; }
        public string Key_count_back_clicked { set; get; }
        public string Existing_post_back_clicked { set; get; }
        public string Existing_post_info_clicked { set; get; }
        public string Screen_dalviren_sign_in_options { set; get; }
        public string Room_preferences_success { set; get; }
        public string Account_option_clicked { set; get; }
        public string Screen_account { set; get; }
        public string Message_obmenex_guard_back_clicked { set; get; }
        public string Social_home_my_activities_activity_options_clicked { set; get; }
        public string Towels_next { set; get; }
        public string Event_detail_register_error { set; get; }
        public string Payment_success { set; get; }
        public string Screen_upcoming_reservation_details_view2 { set; get; }
        public string Screen_new_post { set; get; }
        public string Request_service_tab_clicked { set; get; }
        public string Language_error { set; get; }
        public string Current_reservation_mobile_key_clicked { set; get; }
        public string Request_service_back_clicked { set; get; }
        public string Currency_error { set; get; }
        public string Current_reservation_request_service_clicked { set; get; }
        public string Reservation_cancelled_book_a_stay_clicked { set; get; }
        public string Summary_and_payment_redeem_point { set; get; }
        public string Events_back { set; get; }
        public string Expiry_points_back_clicked { set; get; }
        public string Screen_review_details_registration_form { set; get; }
        public string Screen_past_reservation { set; get; }
        public string Screen_towels { set; get; }
        public string Screen_language { set; get; }
        public string Room_preferences_error { set; get; }
        public string Current_reservation_feedback_clicked { set; get; }
        public string Connect_social_back_clicked { set; get; }
        public string Review_details_registration_form_back_clicked { set; get; }
        public string Social_profile_success { set; get; }
        public string Screen_account_join_now { set; get; }
        public string Notification_clear_all_clicked { set; get; }
        public string Account_details_link_social_account_clicked { set; get; }
        public string Summary_and_payment_make_payment_clicked { set; get; }
        public string Screen_add_guest_details_error { set; get; }
        public string Current_reservation_go_green_with_galrerel_clicked { set; get; }
        public string Account_details_change_password_clicked { set; get; }
        public string Book_learn_more { set; get; }
        public string Book_book_now { set; get; }
        public string Screen_current_reservation { set; get; }
        public string Interest_preferences_error { set; get; }
        public string Personal_information_error { set; get; }
        public string Current_reservation_social_wall_clicked { set; get; }
        public string Screen_extra_bed { set; get; }
        public string New_post_post_clicked { set; get; }
        public string Screen_full_cleaning { set; get; }
        public string Air_conditioning_back_clicked { set; get; }
        public string Change_password_success { set; get; }
        public string Screen_account_activity_invoice { set; get; }
        public string Event_detail_register_success { set; get; }
        public string Screen_beverage_items { set; get; }
        public string Screen_bedroom_items { set; get; }
        public string Account_details_personal_info_clicked { set; get; }
        public string Screen_contact_details { set; get; }
        public string Request_service_option_clicked { set; get; }
        public string Preferences_receive_member_offers_clicked { set; get; }
        public string Upcoming_reservation_details_edit_guest_clicked { set; get; }
        public string Social_home_tab_clicked { set; get; }
        public string Screen_vouchers { set; get; }
        public string Contact_us_clicked_region { set; get; }
        public string Existing_post_message_info_clicked { set; get; }
        public string Personal_information_success { set; get; }
        public string Electrical_appliances_back_clicked { set; get; }
        public string Account_expiring_points_clicked { set; get; }
        public string New_enquiry_back_clicked { set; get; }
        public string Language_save_clicked { set; get; }
        public string Language_back_clicked { set; get; }
        public string Screen_laundry_service { set; get; }
        public string Current_reservation_edit_guest_details_clicked { set; get; }
        public string Interest_preferences_back_clicked { set; get; }
        public string Who_is_joining_close_clicked { set; get; }
        public string General_feedback_success { set; get; }
        public string Visit_social_profile_close_clicked { set; get; }
        public string Account_join_now_clicked { set; get; }
        public string Electrical_other_requests_back_clicked { set; get; }
        public string Event_detail_back_clicked { set; get; }
        public string Faqs_back_clicked { set; get; }
        public string Room_preferences_save_clicked { set; get; }
        public string Social_home_my_activities_search_clicked { set; get; }
        public string Review_details_registration_form_submit_clicked { set; get; }
        public string Preferences_language_clicked { set; get; }
        public string Screen_payment { set; get; }
        public string Social_profile_back_clicked { set; get; }
        public string Company_details_success { set; get; }
        public string Personal_information_save_clicked { set; get; }
        #endregion

        /// <summary>
        /// Declared after the region but bound exactly like the properties inside it. The region
        /// marker affects only editor folding, not serialization.
        /// </summary>
        public string Laundry_service_next_clicked { set; get; }
    }

    /// <summary>
    /// Plain data shape with three auto-properties and no loading logic. Nothing in the singleton
    /// fills it, so its values come from whatever code creates or deserializes it.
    /// </summary>
    public class AnalyticsScreen
    {
        /// <summary>
        /// An int, so a JSON value that cannot be converted to a whole number makes Newtonsoft
        /// throw during deserialization.
        /// </summary>
        public int No { get; set; }
        /// <summary>
        /// No JsonProperty attributes here, so the keys Screen_Name and AD_Recommendation bind by
        /// their exact names, matched without regard to case.
        /// </summary>
        public string Screen_Name { get; set; }
        public string AD_Recommendation { get; set; }
    }

}
