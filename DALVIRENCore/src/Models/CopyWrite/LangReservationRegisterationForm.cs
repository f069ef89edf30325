/*
 * Holds the text for the reservation registration form and the screens around it, as plain get/set
 * string properties that inherit from LangModel. The class has no logic. Each property starts as
 * null and stays null unless something assigns it. There are no JsonProperty attributes, so
 * name-based binding matches each property to a key spelled exactly like it, and renaming a
 * property changes the key it reads.
 */
namespace DALVIREN.Core.Models.CopyWrite
{
    public class LangReservationRegisterationForm : CopyWriteModels.LangModel
    {
        /// <summary>
        /// The Registration_form_, Registeration_form_ and Reg_form_ prefixes are distinct names,
        /// and each property must keep its exact spelling to stay matched to its key.
        /// </summary>
        public string Registration_form_personal_details { get; set; }
        public string Reg_form_frist_name { get; set; }
        public string Reg_form_last_name { get; set; }
        public string Reg_form_birthday { get; set; }
        public string Reg_form_country { get; set; }
        public string Registeration_form_contact_info { get; set; }
        public string Reg_form_email { get; set; }
        public string Reg_form_phone { get; set; }
        public string Registeration_form_passport_info { get; set; }
        public string Reg_form_passport { get; set; }
        public string Reg_form_nationality { get; set; }
        public string Reg_form_travel_document { get; set; }
        public string Reg_form_visa_expiry { get; set; }
        public string Reg_form_visa_number { get; set; }
        /// <summary>
        /// Checkout_address and Account_details_settings_country carry other screens' prefixes, so
        /// under name binding this form draws those strings from keys it shares with those screens.
        /// </summary>
        public string Checkout_address { get; set; }
        public string Reg_form_street { get; set; }
        public string Reg_form_apartment { get; set; }
        public string Reg_form_city { get; set; }
        public string Reg_form_postal { get; set; }
        public string Account_details_settings_country { get; set; }
        public string Upcoming_reservation_list_collect_your_keys { get; set; }
        public string Registeration_form_emergency_contact { get; set; }
        public string Reg_form_relationship { get; set; }
        public string Registeration_form_tnc { get; set; }
        public string Create_account_view_terms_n_conditions { get; set; }

        public string Create_account_consent { get; set; }

        public string Current_reservation_not_assigned_room { get; set; }

        public string General_feedback_required_fields { get; set; }

        public string Registration_form_step_closure_title { get; set; }

        public string Upcoming_multiple_reservation_registration_form_make_sure_details_correct { get; set; }

        public string Create_account_name_assist { get; set; }

        public string Registration_submitted_info_received { get; set; }

        public string Registration_submitted_thank_you { get; set; }
        public string Upcoming_multiple_reservation_registration_form_title { get; set; }

        public string Modals_successfully_checked_in_payment_successful_scan_qr_thank_you { get; set; }

        public string Modals_successfully_checked_in_payment_successful_scan_qr_payment_successful { get; set; }

        public string Modals_successfully_checked_in_payment_successful_front_desk_verification_checked_in { get; set; }

        public string Reservation_details_Regiteration_form_agree_n_continue { get; set; }

        public string Modals_successfully_checked_in_payment_successful_access_mobile_able_to_access { get; set; }

        public string Reservation_details_remember_to_add_guest_checkin_exprience_hint { get; set; }

        public string Registration_form_agree_t_and_c { get; set; }

        /// <summary>
        /// Tnc_galrerel_tnc_title is also declared on LangTermsNCondition, so both classes read the
        /// same key when they are filled by property name.
        /// </summary>
        public string Tnc_galrerel_tnc_title { get; set; }

        public string Reg_form_error_title { get; set; }

        public string Reg_form_error_message { get; set; }

        /// <summary>
        /// The two key-collection strings come from the Modals_ and Current_reservation_ groups.
        /// Either may be null if its key is absent, so callers should not assume text is present.
        /// </summary>
        public string Modals_successfully_checked_in_payment_successful_front_desk_key_collect_key { get; set; }
        public string Current_reservation_not_assigned_collect_key { get; set; }
    }
}
