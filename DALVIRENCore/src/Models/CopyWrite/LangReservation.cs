/*
 * Holds the localized text for reservation, check-in, checkout, payment, redemption, mobile-key
 * and booking-management screens as plain string properties, and builds finished sentences from
 * some of them. The auto-properties start as null and carry no logic, and nothing in this class
 * assigns them, so they must be filled through their public setters before screens read them. A
 * few members derive their text from other members. Two read-only properties compose a capitalized
 * points word and an edit-points button caption, and the methods in the Dynamic Text region put
 * caller values into templates marked with tokens. These derived members read their source labels
 * on every call, so they work only after those labels are assigned; a null template raises
 * NullReferenceException. The Go Green success message also reads the current language from
 * CopyWriteHelper to decide the order of its two sentences.
 */
using System;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWriteModels;


namespace DALVIREN.Core.Models.CopyWrite
{
    /// <summary>
    /// Adds only reservation-related labels and text helpers to what it inherits from LangModel.
    /// Apart from these strings it keeps no state, so a populated instance gives the same output
    /// for the same inputs and language no matter how often its helpers are called.
    /// </summary>
    public class LangReservation : LangModel
    {

        #region Labels

        /// <summary>
        /// Like every auto-property here, these hold whatever was last assigned and do no checking.
        /// A label that is never assigned reads as null, and any string method called on it throws
        /// NullReferenceException, as happens inside FormatterPoints and the Dynamic Text methods
        /// when their source label is missing.
        /// </summary>
        public string Guest_reservation_title { get; set; }
        public string Guest_reservation_detail { set; get; }
        public string Guest_reservation_join { set; get; }
        public string Guest_reservation_have_account { set; get; }
        public string Guest_reservation_sign_in { set; get; }

        /// <summary>
        /// Writing the accessors as { set; get; } or as { get; set; } makes no difference. Both
        /// forms compile to the same public read-write auto-property, so the mixed order across
        /// this class has no effect on behaviour.
        /// </summary>
        public string Checkout_upcoming { set; get; }
        public string Checkout_past { set; get; }
        public string Checkout_cancelled { set; get; }
        public string Checkout_current { set; get; }
        /// <summary>
        /// Checkout_proccess and Checkout_process_title below are two separate properties. A value
        /// assigned to one is never visible through the other, so each must be populated on its
        /// own.
        /// </summary>
        public string Checkout_proccess { get; set; }


        public string Checkout_process_title { get; set; }
        public string Account_activity_invoice_check_in { set; get; }
        public string Account_activity_invoice_check_out { get; set; }
        /// <summary>
        /// Declared as a public field rather than an auto-property, so reflection that lists only
        /// the properties of this class does not return it, although it is read and written the
        /// same way in code.
        /// </summary>
        public string Account_activity_invoice_room_number;

        //current
        public string Current_reservation_not_assigned_room { get; set; }


        //Upcomiong
        public string Upcoming_reservation__check_in_day_room_ready { get; set; }


        //upcoming an past
        public string Upcoming_and_past_reservation_empty_reservation_upcoming_dont_see_reservation_question { get; set; }
        public string Upcoming_and_past_reservation_empty_reservation_upcoming_search_reservation_manually { get; set; }
        public string Upcoming_and_past_reservation_empty_reservation_upcoming_retrieve_reservation { get; set; }

        //upcoming an past
        public string Upcoming_and_pats_reservation_empty_reservation_past_empty_no_past_reservation { get; set; }
        /// <summary>
        /// The spelling "pats" is part of these three member names, so any code that finds members
        /// by their exact name has to use it as written here, unlike the "past" spelling of the
        /// neighbouring groups.
        /// </summary>
        public string Upcoming_and_pats_reservation_empty_reservation_past_empty_book_stay_with_us { get; set; }
        public string Upcoming_and_pats_reservation_empty_reservation_past_empty_book_stay { get; set; }


        //upcoming an past
        public string Upcoming_and_past_reservation_empty_reservation_cancelled_empty_no_cancelled_reservation { get; set; }
        public string Upcoming_and_past_reservation_empty_reservation_cancelled_empty_book_your_stay_with_us { get; set; }
        public string Upcoming_and_past_reservation_empty_reservation_cancelled_empty_book_a_stay { get; set; }
        public string Upcoming_and_past_reservation_empty_reservation_cancelled_we_look_forward_to_see_again { get; set; }


        //retriver 2 rooms not ready
        public string Upcoming_multiple_reservation_2rooms_not_ready_refresh_app { get; set; }


        //upcoming 4
        public string Upcoming_reservation_ready_check_in_ready_to_check_in { get; set; }

        //upcoming & retrieve
        public string Book_title { get; set; }




        public string Upcoming_multiple_reservation_details_get_ready { get; set; }



        //Checkout
        public string Checkout_address { get; set; }
        public string Checkout_confirmation_number { get; set; }
        public string Checkout_room_type { get; set; }
        public string Checkout_mobile_key { get; set; }



        //current
        public string Current_reservation_with_mobile_key_go_green { get; set; }
        /// <summary>
        /// Template read by GetGoGreenMessageText, which replaces the ##POINTS## and ##Days##
        /// tokens. Matching is ordinal and case-sensitive, so a translation that writes ##days## or
        /// ##Points## keeps that token unreplaced in the output.
        /// </summary>
        public string Current_reservation_with_mobile_key_skip_housekeeping { get; set; }
        public string Current_reservation_with_mobile_key_sure { get; set; }
        public string Current_reservation_with_mobile_key_no_thanks { get; set; }
        public string Go_Green_Confirmation_Dialog_Title { get; set; }
        public string Go_Green_Confirmation_Dialog_Message { get; set; }


        //Checkout
        public string Checkout_check_out { set; get; }
        public string Checkout_feedback { set; get; }
        public string Checkout_HealthForm { set; get; }

        //current, Go Green
        public string Go_green_thank_you { set; get; }
        /// <summary>
        /// Template for the success message. Its ##NoOfDays## token is replaced with the number of
        /// skipped nights passed to GetGoGreenSuccessMessage, or with "0" when that argument is
        /// null.
        /// </summary>
        public string Go_green_skipping_housekeeping { set; get; }
        public string Go_Green_you_would_like_to_opt_out { set; get; }
        public string Notification_all_social_wall { set; get; }
        public string Report_defect_status_report_defect { set; get; }
        public string Request_service_title { set; get; }
        public string Edit_special_request_special_request { set; get; }
        public string Upcoming_reservation_details_edit_guest_details { set; get; }
        public string Upcoming_reservation__check_in_day_check_in { set; get; }
        public string Upcoming_reservation_multiple_apartments_past { set; get; }
        public string Current_reservation_with_mobile_key_view_bill { set; get; }
        public string Current_reservation_3apartment_help_you { set; get; }
        public string Review_Registration_Form { set; get; }





        //Checkout

        public string Checkout_if_would_like_to_checkout_late { set; get; }
        public string Checkout_popup_title { set; get; }
        public string Checkout_popup_message { set; get; }
        public string Checkout_popup_yes { set; get; }
        public string Checkout_popup_no { set; get; }
        public string Checkout_no_redot_title { set; get; }
        public string Checkout_no_redot_message { set; get; }
        public string Checkout_api_error_message { set; get; }
        public string Checkout_view_reservation_details { set; get; }

        //upcoming and select rooms
        public string Upcoming_multiple_reservation_multiple_apartment_register_form_selected_select_rooms { set; get; }
        public string Reservation_details_total_guests { set; get; }
        public string Reservation_details_guest_name { set; get; }
        public string Reservation_details_summary_of_charges { set; get; }
        public string Account_activity_invoice_charges { set; get; }

        public string Request_service_others { set; get; }

        public string Reservation_details_tax { set; get; }
        public string Reservation_details_total_charges { set; get; }
        public string Reservation_details_without_payment_info_amount_paid { set; get; }
        public string Upcoming_and_past_reservation_empty_past_reservation_detailed_view_room_number { set; get; }
        public string Upcoming_and_past_reservation_empty_past_reservation_detailed_view_guests { set; get; }
        public string Upcoming_and_past_reservation_empty_past_reservation_detailed_view_first_name { set; get; }
        public string Upcoming_and_past_reservation_empty_past_reservation_detailed_view_last_name { set; get; }
        public string Upcoming_and_past_reservation_empty_past_reservation_detailed_view_charges { set; get; }
        public string Upcoming_and_past_reservation_empty_past_reservation_detailed_view_other_charges { set; get; }
        public string Reservation_details_points_redeemed { set; get; }
        public string Summary_payment_amount_due { set; get; }
        public string Reservation_details_modify_booking { set; get; }
        public string Reservation_details_modify_booking_message { set; get; }
        public string Local_address_portrait_hotel { set; get; }
        public string Add_guest_details2_g1_first_name { set; get; }
        public string Add_guest_details2_g1_last_name { set; get; }
        public string Account_activity_invoice_reservation_details { set; get; }

        //Checkout
        public string Checkout_outstanding_payment_other_charges { set; get; }

        //right_view
        public string Account_activity_view_total_charges { set; get; }
        public string Retrive_reservation_modal_successful_added_successfully { set; get; }
        public string Retrive_reservation_modal_successful_manage_reservation { set; get; }
        public string Retrive_reservation_modal_successful_ok { set; get; }
        public string Retrive_multiple_reservation_charges { set; get; }
        public string Retrive_multiple_reservation_check_in { set; get; }
        public string Retrive_multiple_reservation_check_out { set; get; }
        public string Retrive_multiple_reservation_confirm { set; get; }
        public string Retrive_multiple_reservation_confirmation_no { set; get; }
        public string Retrive_multiple_reservation_details { set; get; }
        public string Retrive_multiple_reservation_please_check_details { set; get; }
        public string Retrive_multiple_reservation_tax { set; get; }
        public string Retrive_multiple_reservation_title { set; get; }
        public string Retrive_multiple_reservation_total { set; get; }
        public string Retrive_multiple_reservation_total_rooms { set; get; }
        public string Retrive_reservation_modal_unsuccessful_ok { set; get; }
        public string Retrive_reservation_modal_unsuccessful_try_again { set; get; }
        public string Retrive_reservation_modal_unsuccessful_unable_to_retrive { set; get; }
        public string Retrive_reservation_name_add_reservation_to_app { set; get; }
        public string Retrive_reservation_name_date { set; get; }
        public string Retrive_reservation_name_find_reservation { set; get; }
        public string Retrive_reservation_name_first_name { set; get; }
        public string Retrive_reservation_name_last_name { set; get; }
        public string Retrive_reservation_name_property_name { set; get; }
        public string Retrive_reservation_name_required_fields { set; get; }
        public string Retrive_reservation_name_reservation_info { set; get; }
        public string Retrive_reservation_name_search_by_name { set; get; }
        public string Retrive_reservation_name_search_by_reservation { set; get; }
        public string Retrive_reservation_name_still_unable_to_find_reservation { set; get; }
        public string Retrive_reservation_name_title { set; get; }
        public string Retrive_reservation_reservation_add_reservation_to_app { set; get; }
        public string Retrive_reservation_reservation_confirmation_number { set; get; }
        public string Retrive_reservation_reservation_dates { set; get; }
        public string Retrive_reservation_reservation_ddmmyy { set; get; }
        public string Retrive_reservation_reservation_enter_confirmation_number { set; get; }
        public string Retrive_reservation_reservation_find_reservation { set; get; }
        public string Retrive_reservation_reservation_info { set; get; }
        public string Retrive_reservation_reservation_required_fields { set; get; }
        public string Retrive_reservation_reservation_title { set; get; }
        public string Retrive_reservation_reservation_unable_to_find_reservation { set; get; }
        public string Retrive_single_reservation_charges { set; get; }
        public string Retrive_single_reservation_check_in { set; get; }
        public string Retrive_single_reservation_check_out { set; get; }
        public string Retrive_single_reservation_confirm { set; get; }
        public string Retrive_single_reservation_confirmation_no { set; get; }
        public string Retrive_single_reservation_details { set; get; }
        public string Retrive_single_reservation_please_check_details { set; get; }
        public string Retrive_single_reservation_tax { set; get; }
        public string Retrive_single_reservation_title { set; get; }
        public string Retrive_single_reservation_total { set; get; }
        public string Retrive_single_reservation_total_rooms { set; get; }
        public string Reservation_details_without_payment_info_earned_points { set; get; }

        //right view
        public string Reservation_details_without_payment_info_points { set; get; }
        public string Retrive_reservation_name_still_unable_to_find_reservation_title { set; get; }
        public string Retrive_reservation_reservation_unable_to_find_reservation_description { set; get; }
        public string Create_account_name_assist { get; set; }
        public string Create_account_email_format_error { get; set; }
        public string Add_guest_details2_add_details { set; get; }
        public string Add_guest_details_add_guest_to_send_email { set; get; }
        public string Add_guest_details_save { set; get; }
        public string Add_guest_page_guest_title { set; get; }
        public string Add_guest_details2_g1_email { set; get; }
        public string Add_guest_details2_g1_your_guest_reservation_will_sent { set; get; }
        public string Account_details_deactivate_account_are_you_sure_message { set; get; }
        public string Account_details_deactivate_account_deactivate_account_message { set; get; }
        public string Account_details_deactivate_account_no_thanks_message { set; get; }
        public string Account_details_deactivate_account_yes_deactivate_account_message { set; get; }
        public string Add_guest_details_your_guest_reservation_will_sent { set; get; }
        public string Checkout_outstanding_payment_summary_and_payment { set; get; }
        public string Checkout_outstanding_payment_payment_before_check_out { get; set; }
        public string Upcoming_multiple_reservation_summary_payment_alternative_currency { set; get; }
        public string Upcoming_multiple_reservation_summary_payment_payment_method { set; get; }
        public string Upcoming_multiple_reservation_summary_payment_redeem_points { set; get; }
        public string Upcoming_multiple_reservation_summary_payment_make_payment { set; get; }
        public string Upcoming_multiple_reservation_summary_payment_charges { set; get; }
        public string Summary_payment_condition { set; get; }
        public string Summary_payment_nights_text { set; get; }
        public string Summary_payment_card_ending_with_text { set; get; }
        public string Summary_payment_card_expiry_text { set; get; }
        public string Upcoming_multiple_reservation_multiple_apartment_check_in_disable_select_rooms { set; get; }
        public string Upcoming_multiple_reservation_multiple_apartment_check_in_selected_proceed { set; get; }
        public string Modals_successfully_checked_in_payment_successful_front_desk_key_collect_key { get; set; }
        /// <summary>
        /// Singular and plural forms are kept as separate labels, here and in the adult, child and
        /// infant pairs below. This class never chooses between them, so the caller must pick one
        /// by count, for example the singular for 1 night and the plural for 3.
        /// </summary>
        public string NB_Manage_no_of_night { set; get; }
        public string NB_Manage_no_of_nights { set; get; }
        public string NB_Manage_no_of_Adults { set; get; }
        public string NB_Manage_no_of_Children { set; get; }
        public string NB_Manage_Quantity { set; get; }
        public string Redeem_voucher_select_or_enter_code { set; get; }
        public string Redeem_voucher_voucher { set; get; }
        public string Redeem_vouchers_remove_voucher { set; get; }
        public string Buy_vouchers_you_want_to_remove_this_voucher { get; set; }
        public string Redeem_voucher_voucher_discount { set; get; }
        public string Account_activity_ui_controls_text_picker_redeemed { set; get; }
        public string Vouchers_redeem { set; get; }
        /// <summary>
        /// Source for FormatterPoints, which reads it on every access. Once assigned it must hold
        /// at least one character, because FormatterPoints indexes its first character.
        /// </summary>
        public string Redeemed_point_page_points_text { set; get; }
        public string Upcoming_multiple_reservation_summary_payment_total_charges { set; get; }
        public string Redeem_points_view_amount_due { set; get; }
        /// <summary>
        /// Also used as the first word of Payment_summary_edit_points_button_text, so changing this
        /// label changes that caption as well.
        /// </summary>
        public string Dashboard_member_account_classic_edit { set; get; }
        public string Payment_summary_credit_card_not_accepted_by_property { set; get; }
        public string Payment_summary_saved_cards { set; get; }
        public string Reservation_detail_preferred_currency { set; get; }
        public string Payment_summary_make_more_payment { set; get; }
        public string Payment_summary_after_selecting_payment_redirect_to_reddot { set; get; }
        public string Redeem_points_drag_slider_hint { set; get; }
        public string Redeem_points_you_have { set; get; }
        public string Redeem_points_min { set; get; }
        public string Redeem_points_max { set; get; }
        public string Redeem_points_to_redeem { set; get; }
        public string Payment_summary_make_payment { set; get; }
        /// <summary>
        /// Template for GetReservation_details_you_will_earn_points. Its ##POINTS## token is
        /// replaced by the caller's value each time the method is called; this stored string itself
        /// is never changed.
        /// </summary>
        public string Reservation_details_you_will_earn_points { set; get; }
        /// <summary>
        /// Builds the caption from the edit label, one space and FormatterPoints, both read at call
        /// time. For example, with the edit label "Edit" and the points text "points", the result
        /// is "Edit Points". A null edit label adds nothing, because string concatenation treats
        /// null as empty. A null or empty points text makes FormatterPoints throw first, so the
        /// whole caption fails.
        /// </summary>
        public string Payment_summary_edit_points_button_text { get { return Dashboard_member_account_classic_edit + " " + FormatterPoints; } }

        /// <summary>
        /// Upper-cases only the first character, using the current culture, and appends the rest
        /// unchanged via Remove(0, 1). For example, "points" becomes "Points", "POINTS" stays
        /// "POINTS", and a single "p" becomes "P" because removing one character leaves an empty
        /// tail. An empty string throws IndexOutOfRangeException at [0], and null throws
        /// NullReferenceException.
        /// </summary>
        public string FormatterPoints { get { return Redeemed_point_page_points_text[0].ToString().ToUpper() + Redeemed_point_page_points_text.Remove(0, 1); } }

        public string Modal_remove_default_payment_method_description { set; get; }
        public string Modal_remove_default_payment_method_no_thanks { set; get; }
        public string Modal_remove_default_payment_method_title { set; get; }
        public string Modal_remove_default_payment_method_yes { set; get; }
        public string Modal_remove_payment_method_description { set; get; }
        public string Modal_remove_payment_method_title { set; get; }
        public string Preferences_payment_methods_add_payment_method { set; get; }
        public string Preferences_payment_methods_default { set; get; }
        public string Preferences_payment_methods_set_as_defult { set; get; }
        public string Modal_payment_unsuccessful_title { set; get; }
        public string Modal_payment_unsuccessful_try_again { set; get; }
        public string Modals_successfully_checked_in_payment_successful_scan_qr_thank_you { get; set; }
        public string Modals_successfully_checked_in_payment_successful_scan_qr_payment_successful { get; set; }
        public string Modals_successfully_checked_in_payment_successful_front_desk_verification_checked_in { get; set; }
        public string Add_guest_validation_bubble_message { get; set; }
        public string Date_control_done { set; get; }
        public string AddGuest_Remove_button { set; get; }
        public string AddGuest_please_ensure_email { set; get; }
        public string AddGuest_add_guest_title { set; get; }
        public string You_have_an_upcoming_reservation { set; get; }
        public string Login_email_error_message { set; get; }
        public string Upcoming_reservation_list_collect_your_keys { set; get; }
        public string Upcoming_reservation_rooms_ready_for_check_in { set; get; }
        public string Reservation_details_night { set; get; }
        public string Reservation_details_price_breakdown { set; get; }
        public string Reservation_details_tax_and_fees { set; get; }
        public string Reservation_details_paid { set; get; }
        public string Reservation_details_regiteration_form_title { set; get; }
        public string Reservation_details_edit_points { set; get; }
        public string Reservation_details_payment_details { set; get; }
        public string Reservation_price_breakdown_room_charges { set; get; }
        public string Reservation_details_local_address { set; get; }
        public string Reservation_details_earned_points { set; get; }
        public string Retrieve_reservation_send_request_via_email { set; get; }
        public string Retrieve_reservation_send_email_to_person_description { set; get; }
        /// <summary>
        /// Template for GetRetrieveReservationEmailBody. It must contain the three angle-bracket
        /// tokens that method looks for, spelled exactly as there, including case and spacing, or
        /// those values are left out of the email.
        /// </summary>
        public string Retrieve_Reservation_send_email_body { set; get; }
        public string Retrieve_Reservation_send_email_subject { set; get; }
        public string Retrieve_reservation_mail_app_not_found_error { set; get; }
        public string Reservation_popup_processing_reservation { set; get; }
        public string Reservation_popup_processing_reservation_title { set; get; }
        public string Reservation_popup_processing_reservation_message { set; get; }
        public string Add_guest_details_discard_popup_yes_go_back_button { set; get; }
        public string Add_guest_details_discard_popup_message { set; get; }
        public string Add_guest_details_remove_guest_popup_message { set; get; }
        public string Modals_successfully_checked_in_payment_successful_access_mobile_able_to_access { set; get; }
        public string Reservation_details_remember_to_add_guest_checkin_exprience_hint { set; get; }
        public string Reservation_detail_guest_failed_check_in { set; get; }
        public string Check_out_completed_popup { set; get; }
        public string Checkout_successful_checkout_with_payment_look_forward_seeing_you { set; get; }
        public string Add_guest_confirm_go_back_popup_no { set; get; }
        public string Add_guest_confirm_go_back_popup_yes { set; get; }
        public string AddGuest_yes_please_proceed { set; get; }
        public string AddGuest_no_do_not_please_proceed { set; get; }
        public string Checkout_payment_unsuccessful_sorry_message { set; get; }
        public string View_bill_no_outstanding_payment_amount_paid { set; get; }
        public string View_bill_total_cahrges_to_date { set; get; }
        public string View_bill_invoice_email_title { set; get; }
        public string View_bill_invoice_email_sub_title { set; get; }
        public string View_bill_invoice_email_confirm_title { set; get; }
        public string View_bill_invoice_email_yes { set; get; }
        public string View_bill_invoice_email_no { set; get; }
        public string View_bill_invoice_email_sent { set; get; }
        public string View_bill_invoice_email_sent_message { set; get; }
        public string Email_popup_email_invoice { set; get; }
        /// <summary>
        /// Template for GetEmailInvoiceLangaugeText, which fills its ##Email## token with the
        /// address the caller passes in.
        /// </summary>
        public string Email_popup_invoice_want_to_continue { set; get; }
        public string Email_popup_yes { set; get; }
        public string Email_popup_cancel { set; get; }
        public string Email_popup_you_will_receive_shortly { set; get; }
        public string Email_popup_invoice_sent { set; get; }
        /// <summary>
        /// The carousel messages are three numbered title, sub-title and body triples rather than a
        /// collection. Each message is read by its own property name, so adding a fourth means
        /// adding three more properties and reading them explicitly.
        /// </summary>
        public string Upcoming_detail_carousal_msg_1_title { set; get; }
        public string Upcoming_detail_carousal_msg_1_sub_title { set; get; }
        public string Upcoming_detail_carousal_msg_1_body { set; get; }
        public string Upcoming_detail_carousal_msg_2_title { set; get; }
        public string Upcoming_detail_carousal_msg_2_sub_title { set; get; }
        public string Upcoming_detail_carousal_msg_2_body { set; get; }
        public string Upcoming_detail_carousal_msg_3_title { set; get; }
        public string Upcoming_detail_carousal_msg_3_sub_title { set; get; }
        public string Upcoming_detail_carousal_msg_3_body { set; get; }
        public string Reservation_detail_adult { set; get; }
        public string Reservation_detail_adults { set; get; }
        public string Reservation_detail_children { set; get; }
        public string Reservation_detail_child { set; get; }
        public string Reservation_detail_infant { set; get; }
        public string Reservation_detail_infants { set; get; }
        public string Reservation_detail_company_guarantee { set; get; }
        public string Current_reservation_with_mobile_key_emergency_help { set; get; }
        public string Current_reservation_emergency_help_alert_text { set; get; }
        public string Current_reservation_picker_select_room_title { set; get; }
        public string Events_title { set; get; }
        public string Guest_added_successfully { set; get; }
        public string Notification_Heading_2_Check_Out { set; get; }
        public string Notification_Description_2_Check_Out { set; get; }
        public string Notification_Heading_Check_out { set; get; }
        public string Notification_Description_Check_Out { set; get; }
        public string Notification_Heading_Checkin { set; get; }
        public string Notification_Description_Checkin { set; get; }

        public string QR_Code_title_message { set; get; }
        public string QR_Code_subtitle_message { set; get; }

        public string Modals_successfully_checked_in_payment_successful_scan_qr_approach_staff { set; get; }
        public string Modals_successfully_checked_in_payment_successful_scan_qr_last_step { set; get; }
        public string Mobile_key_bluetooth_permission_title { get; set; }
        public string Mobile_key_bluetooth_permission_description { get; set; }
        public string Mobile_key_bluetooth_permission_go_to_setting_button { get; set; }
        public string Mobile_key_bluetooth_turned_off_validation_message { get; set; }
        public string Mobile_key_location_permission_title { get; set; }
        public string Mobile_key_location_permission_description { get; set; }
        public string Mobile_key_location_turned_off_validation_message { get; set; }
        public string Current_reservation_not_assigned_collect_key { get; set; }
        public string Mlg_title { get; set; }
        public string Upcoming_and_past_reservation_empty_reservation_cancelled_cancellation_number { get; set; }
        public string Reservation_buy_points_shop { set; get; }

        public string Payment_summary_skip_redemption { set; get; }
        public string Payment_summary_redemption_unsuccessful { set; get; }
        public string Redeem_points_minimum_of_100_points { set; get; }
        public string Redeem_successful_checkout_successful_desc { set; get; }
        public string Redeem_successful_checkout_unsuccessful_desc { set; get; }
        public string Redeem_successful_checkout_with_outstanding { set; get; }
        public string Redeem_successful_checkout_with_outstanding_desc { set; get; }
        public string Payment_summary_before_checkin_redeem_Points_or_Voucher { set; get; }
        public string Payment_summary_before_checkout_redeem_Points_or_Voucher { set; get; }
        public string Redeem_successful_your_redemption_successful { set; get; }
        public string Redeem_confirm_button { set; get; }
        public string Payment_summary_checkout_payment_Outstanding { set; get; }

        #endregion


        #region Dynamic Text

        /// <summary>
        /// Replaces every occurrence of ##POINTS## in the template with points, using ordinal,
        /// case-sensitive matching. For example, "You will earn ##POINTS## points" with "250"
        /// becomes "You will earn 250 points". A null points argument removes the token, because
        /// String.Replace treats a null replacement as empty. A null template throws
        /// NullReferenceException.
        /// </summary>
        public string GetReservation_details_you_will_earn_points(string points)
        {
            return Reservation_details_you_will_earn_points.Replace("##POINTS##", points);
        }

        /// <summary>
        /// Fills three tokens in a fixed order, and each Replace works on the result of the one
        /// before. So if the check-in value itself contained the check-out token, the second step
        /// would replace that text too. For example, check-in "01/02", check-out "03/02" and a
        /// property name turn "Stay &lt;check-in date&gt; to &lt;check-out date&gt;" into "Stay
        /// 01/02 to 03/02".
        /// </summary>
        public string GetRetrieveReservationEmailBody(string checkInDate, string checkOutDate, string dalvirenProperty)
        {
            // The tokens are literal text inside the template, not markup, and they are matched
            // exactly. A template that lacks one of them gives no error; the matching argument is
            // just not used.
            return Retrieve_Reservation_send_email_body.Replace("<check-in date>", checkInDate)
                .Replace("<check-out date>", checkOutDate)
                .Replace("<Galrerel Property>", dalvirenProperty);
        }

        /// <summary>
        /// Performs one case-sensitive replacement of ##Email## with the given address. A template
        /// without the token comes back unchanged, and a null email removes the token instead of
        /// failing.
        /// </summary>
        public string GetEmailInvoiceLangaugeText(string email)
        {
            return Email_popup_invoice_want_to_continue.Replace("##Email##", email);

        }
        /// <summary>
        /// The parameters come in the order days, then points, but the replacements run points
        /// first and days second. For example, "Skip ##Days## days to earn ##POINTS## points" with
        /// days "2" and points "300" becomes "Skip 2 days to earn 300 points". Because the second
        /// replacement runs on the first result, a points value that itself contained ##Days##
        /// would also be replaced.
        /// </summary>
        public string GetGoGreenMessageText(string days, string GoGreenPoints)
        {
            return Current_reservation_with_mobile_key_skip_housekeeping.Replace("##POINTS##", GoGreenPoints).Replace("##Days##", days);
        }
        /// <summary>
        /// Builds the two-sentence Go Green confirmation. It first fills the nights count into the
        /// housekeeping template, then joins that text with the thank-you text in an order chosen
        /// by the current language.
        /// </summary>
        public string GetGoGreenSuccessMessage(string totalNightSkipped)
        {
            // Only null falls back to "0". An empty string is used as given, so the token
            // disappears and leaves the sentence without a number. For example, with "2" the
            // template "You skipped ##NoOfDays## nights" becomes "You skipped 2 nights".
            string DynamicText = Go_green_skipping_housekeeping.Replace("##NoOfDays##", totalNightSkipped ?? "0");
            // A switch on a string compares exact, case-sensitive values. So "zh" or "ZH-CN" does
            // not match the first case and goes to the default order, and a null current language
            // also goes to default.
            switch (CopyWriteHelper.Instance().CurrentLanguage)
            {
                // For this language the filled housekeeping text comes first and the thank-you
                // text follows, joined by one space.
                case "ZH":
                    return DynamicText + " " + (Go_green_thank_you);
                // The JA label is stacked on default and has no body of its own, so Japanese
                // produces the same thank-you-first order as every language other than ZH. For
                // example, "Thank you!" and "You skipped 2 nights" give "Thank you! You skipped 2
                // nights".
                case "JA":
                default:
                    return Go_green_thank_you + " " + DynamicText;   // English & other
            }
        }

        #region Saflock Labels
        /// <summary>
        /// This region, like the later ones, sits inside the Dynamic Text region. Region markers
        /// only fold code in the editor and have no effect on the compiled class, so these are
        /// ordinary labels like those above.
        /// </summary>
        public string Mobile_key_max_keys_assigned { set; get; }
        public string Mobile_key_unable_request_key { set; get; }
        public string Saflock_Mobile_Key { set; get; }
        public string Saflock_Mobile_Key_Processing { set; get; }
        public string Saflock_Mobile_Key_Processing_ok { set; get; }
        public string Saflock_Registration_Failed { set; get; }
        public string Saflock_Mobile_Key_Processing_Failed_msg { set; get; }
        public string Saflock_Retry { set; get; }
        public string Saflock_Key_Status_Update { set; get; }
        /// <summary>
        /// Single-room and multi-room variants are separate labels. As with the other pairs, this
        /// class does not choose between them; the caller picks one by the number of rooms
        /// involved.
        /// </summary>
        public string Saflock_Issue_Key_Failure_single_room { set; get; }
        public string Saflock_Issue_Key_Failure_multi_rooms { set; get; }
        public string Saflock_Keys_Available_for_single_room { set; get; }
        public string Saflock_Keys_Not_available_for_single_room { set; get; }
        public string Saflock_Keys_Available_for_multi_rooms { set; get; }
        public string Saflock_Keys_Not_available_for_multi_rooms { set; get; }
        public string Saflock_Retry_or_Contact_Front_Desk { set; get; }
        public string Saflock_Switch_to_Preferred_Room { set; get; }
        public string Saflock_Mobile_Key_Alert_Title { set; get; }
        public string Saflock_Mobile_Key_Contact_Front_Desk { set; get; }
        public string Saflock_Mobile_Key_Alert_OK_Message { set; get; }
        #endregion

        #region Redeem Voucher
        /// <summary>
        /// The voucher and points limit popups each have their own title, message and button
        /// labels. Changing one set does not affect the other, even where the translated text
        /// matches.
        /// </summary>
        public string Redeem_voucher_value_exceeded_popup_title { get; set; }
        public string Redeem_voucher_value_exceeded_popup_message { get; set; }
        public string Redeem_voucher_value_exceeded_popup_button { get; set; }
        #endregion

        #region Redeem Points
        public string Redeem_points_value_exceeded_popup_title { get; set; }
        public string Redeem_points_value_exceeded_popup_message { get; set; }
        public string Redeem_points_value_exceeded_popup_button { get; set; }
        #endregion

        #region New Booking Confirmation

        
        /// <summary>
        /// Most members of this group spell "Reservtaion". The three cancel-all members near the
        /// end of the region spell "Reservation", so names in this region cannot all be built from
        /// one shared prefix.
        /// </summary>
        public string NB_Manage_Reservtaion_manage_booking_button_text { set; get; }
        public string NB_Manage_Reservtaion_manage_booking_not_allowed { set; get; }
        public string NB_Manage_Reservtaion_manage_booking_restriction_popup_title { set; get; }
        public string NB_Manage_Reservtaion_manage_booking_restriction_popup_description { set; get; }
        public string NB_Manage_Reservtaion_manage_booking_restriction_popup_ok { set; get; }
        public string NB_Manage_Reservtaion_title { set; get; }
        public string NB_Manage_Reservtaion_confirmation_no { set; get; }
        public string NB_Manage_Reservtaion_check_in { set; get; }
        public string NB_Manage_Reservtaion_check_out { set; get; }
        public string NB_Manage_Reservtaion_room_no { set; get; }
        public string NB_Manage_Reservtaion_guest_name { set; get; }
        public string NB_Manage_Reservtaion_total_guests { set; get; }
        public string NB_Manage_Reservtaion_add_ons_section_title { set; get; }
        public string NB_Manage_Reservtaion_enter_flight_no_and_arrival_time { set; get; }
        public string NB_Manage_Reservtaion_cancellation_policy { set; get; }
        public string NB_Manage_Reservtaion_cancel_reservation { set; get; }
        public string NB_Manage_Reservtaion_modify_reservation { set; get; }
        public string NB_Manage_Reservtaion_edit_details { set; get; }
        public string NB_Manage_Reservtaion_apartment_x_nights { set; get; }
        public string NB_Manage_Reservtaion_add_ons_amount_title { set; get; }
        public string NB_Manage_Reservtaion_voucher_redeemed { set; get; }
        public string NB_Manage_Reservtaion_points_redeemed { set; get; }
        public string NB_Manage_Reservtaion_fees_and_taxes { set; get; }
        public string NB_Manage_Reservtaion_amount_paid_incl_tax { set; get; }
        public string NB_Manage_Reservtaion_outstanding_amount_due_incl_tax { set; get; }
        public string NB_Manage_Reservtaion_preferred_currency { set; get; }
        public string NB_Manage_Reservtaion_alternative_currency_message { set; get; }
        public string NB_Manage_Reservtaion_you_will_be_earning_points_text { set; get; }
        public string NB_Manage_Reservtaion_special_request { set; get; }
        public string NB_Manage_Reservtaion_no_special_request { set; get; }
        public string NB_Manage_Reservtaion_payment_information { set; get; }
        public string NB_Manage_Reservtaion_card_ending_with { set; get; }


        public string NB_Property_Details_less_details { set; get; }
        public string NB_Property_Details_more_details { set; get; }

        public string NB_Summary_Payment_cc_guarantee_payment_description { set; get; }
        public string NB_Summary_Payment_pre_paid_plus_cc_guarantee_payment_description { set; get; }

        public string NB_Edit_Airport_Transfer_title { set; get; }
        public string NB_Edit_Airport_Transfer_enter_flight_no_arrival_time { set; get; }
        public string NB_Edit_Airport_Transfer_flight_no { set; get; }
        public string NB_Edit_Airport_Transfer_enter_flight_no { set; get; }
        public string NB_Edit_Airport_Transfer_arrival_time { set; get; }
        public string NB_Edit_Airport_Transfer_enter_arrival_time { set; get; }

        public string NB_Booking_Cannot_Be_modified_popup_title { set; get; }
        public string NB_Booking_Cannot_Be_modified_popup_description { set; get; }
        public string NB_Booking_Cannot_Be_modified_popup_ok { set; get; }


        public string NB_Voucher_Applied_To_New_Booking_popup_title { set; get; }
        public string NB_Voucher_Applied_To_New_Booking_popup_description { set; get; }
        public string NB_Voucher_Applied_To_New_Booking_popup_ok { set; get; }
        public string NB_Voucher_Applied_To_New_Booking_popup_description_min_spend { set; get; }

        public string NB_Voucher_applied_popup_title { set; get; }

        public string NB_Cancel_Reservtaion_popup_title { set; get; }
        public string NB_Cancel_Reservtaion_popup_confirmation_no { set; get; }
        public string NB_Cancel_Reservtaion_popup_cancellation_policy { set; get; }
        public string NB_Cancel_Reservtaion_popup_cancel_this_reservation { set; get; }
        public string NB_Cancel_Reservtaion_popup_no { set; get; }
        public string NB_Cancellation_Confirmed_screen_title { set; get; }
        public string NB_Cancellation_Confirmed_title { set; get; }
        public string NB_Cancellation_Confirmed_description { set; get; }
        public string NB_Cancellation_Confirmed_your_description_no_is { set; get; }
        public string NB_Cancellation_Confirmed_back_to_my_reservation { set; get; }
        public string NB_Cancel_Reservtaion_voucher_expired_popup_title { set; get; }
        public string NB_Cancel_Reservtaion_voucher_expired_popup_description { set; get; }
        public string NB_Cancel_Reservtaion_voucher_expired_popup_yes { set; get; }
        public string NB_Cancel_Reservtaion_voucher_expired_popup_no { set; get; }
        public string NB_Cancellation_Failed_popup_title { set; get; }
        public string NB_Cancellation_Failed_popup_description { set; get; }
        public string NB_Cancellation_Failed_popup_ok { set; get; }
        public string NB_Edit_Airport_Transfer_update { set; get; }
        /// <summary>
        /// These three use the "Reservation" spelling, unlike most of the NB_Manage group above,
        /// and must be referred to exactly as written.
        /// </summary>
        public string NB_Manage_Reservation_cancel_all_reservations_tagged_with_voucher_popup_title { set; get; }
        public string NB_Manage_Reservation_cancel_all_reservations_tagged_with_voucher_popup_description { set; get; }
        public string NB_Manage_Reservation_cancel_all_reservations_tagged_with_voucher_do_you_want_to_continue { set; get; }

        #endregion


        /// <summary>
        /// Declared after the New Booking Confirmation region closes but before the Dynamic Text
        /// region ends. Its placement affects only folding in the editor, not the class.
        /// </summary>
        public string NB_Bonus_Points_title { set; get; }
        #endregion
    }
}
