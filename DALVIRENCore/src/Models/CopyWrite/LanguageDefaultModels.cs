/*
 * Holds the translated text for the settings, app-entry, booking and point-purchase screens, one
 * class per screen group, each deriving from LangModel directly or, for point purchase, through
 * LangBaseBuyModule. When Newtonsoft.Json deserializes into these classes, a member with a
 * JsonProperty attribute binds to the key named in that attribute, and every other member binds to
 * the key matching its own name. Two classes also turn their five salutation labels into option
 * lists that pair each translated label with a fixed English key, so a choice can be stored
 * without depending on the current language. Those lists are rebuilt on every call from the
 * current member values, so they always reflect the text last loaded.
 */
using DALVIREN.Core.Models.CopyWriteModels;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DALVIREN.Core.Models.CopyWrite
{
    #region ----------- Settings Module -----------
    /// <summary>
    /// Strings for account settings, change-password, company and contact details, deactivate and
    /// delete flows, social unlinking and account-creation salutations. None of these properties
    /// carries an attribute, so each reads the JSON key spelled like its own name. Renaming a
    /// property therefore changes which key it reads, and it stays null if the JSON has no such
    /// key.
    /// </summary>
    public class LangAccountDetails : LangModel
    {
        public string Account_details_change_password_confirm_new_password { get; set; }
        public string Account_details_change_password_current_password { get; set; }
        public string Account_details_change_password_enter_confirm_password { get; set; }
        public string Account_details_change_password_enter_currenct_password { get; set; }
        public string Account_details_change_password_enter_new_password { get; set; }
        public string Account_details_change_password_enter_password_message { get; set; }
        public string Account_details_change_password_min_8_character_required_message { get; set; }
        public string Account_details_change_password_new_password { get; set; }
        public string Account_details_change_password_title { get; set; }
        public string Account_details_change_password_update { get; set; }
        public string Account_details_company_details_add_name_and_email_message { get; set; }
        public string Account_details_company_details_company_email { get; set; }
        public string Account_details_company_details_company_name { get; set; }
        public string Account_details_company_details_enter_company_email { get; set; }
        public string Account_details_company_details_enter_company_name { get; set; }
        public string Account_details_company_details_not_editable_add_name_and_email_message { get; set; }
        public string Account_details_company_details_not_editable_company_email { get; set; }
        public string Account_details_company_details_not_editable_company_name { get; set; }
        public string Account_details_contact_details_contact_number { get; set; }
        public string Account_details_contact_details_country_or_region_of_residence { get; set; }
        public string Account_details_contact_details_email { get; set; }
        public string Account_details_contact_details_save { get; set; }
        public string Account_details_contact_details_title { get; set; }
        public string Account_details_deactivate_account_are_you_sure_message { get; set; }
        public string Account_details_deactivate_account_deactivate_account_message { get; set; }
        public string Account_details_deactivate_account_no_thanks_message { get; set; }
        public string Account_details_deactivate_account_yes_deactivate_account_message { get; set; }

        /// <summary>
        /// The personal-information strings read keys separate from the settings-screen strings
        /// further down (for example first name appears in both groups), so the same label can be
        /// worded differently on each screen.
        /// </summary>
        public string Account_details_personal_information_date_of_birth { get; set; }
        public string Account_details_personal_information_deactiate_account { get; set; }
        public string Account_details_deactivate_account_notice { get; set; }
        public string Account_details_personal_information_deactivate_message { get; set; }
        public string Account_details_personal_information_first_name { get; set; }
        public string Account_details_personal_information_last_name { get; set; }
        public string Account_details_personal_information_nationality { get; set; }
        public string Account_details_personal_information_salutation { get; set; }
        public string Account_details_personal_information_save { get; set; }

        public string Account_details_settings_account_details { get; set; }
        public string Account_details_settings_change_password { get; set; }
        public string Account_details_settings_company_details { get; set; }
        public string Account_details_settings_company_email { get; set; }
        public string Account_details_settings_company_name { get; set; }
        public string Account_details_settings_contact_details { get; set; }
        public string Account_details_settings_contact_number { get; set; }
        public string Account_details_settings_country { get; set; }
        public string Account_details_settings_date_of_birth { get; set; }
        public string Account_details_settings_email { get; set; }
        public string Account_details_settings_first_name { get; set; }
        public string Account_details_settings_last_name { get; set; }
        public string Account_details_settings_link_social_account { get; set; }
        public string Account_details_settings_personal_information { get; set; }
        public string Account_details_settings_salutation { get; set; }


        public string Account_details_unable_to_deactivate_account_existing_booking_message { get; set; }
        public string Account_details_unable_to_deactivate_account_ok { get; set; }
        public string Account_details_unable_to_deactivate_account_title { get; set; }

        public string Account_details_unlink_social_login_no { get; set; }
        public string Account_details_unlink_social_login_unlink_facebook { get; set; }
        public string Account_details_unlink_social_login_unlink_sure_message { get; set; }
        public string Account_details_unlink_social_login_yes { get; set; }
        public string Account_details_logout { get; set; }
        public string Account_details_invalid_email_format { get; set; }
        public string Login_email_error_message { get; set; }
        public string Account_details_password_not_matching { get; set; }
        public string Create_account_email_format_error { get; set; }
        public string Create_account_email_exist { get; set; }
        public string Create_account_mobile_exist { get; set; }

        public string Personal_info_deactivate_my_account { get; set; }
        public string Create_account_are_you_eu_resident { get; set; }

        //Account Preference
        public string Account_preferemce_updated_successfully_message { get; set; }
        public string Create_account_eu_resident_no { get; set; }

        /// <summary>
        /// These five labels feed UserSalutations, NativeBookingGuestSalutations and LstSaulation.
        /// A label left unset arrives there as a null Value or a null list entry rather than being
        /// skipped, so the lists always keep their length.
        /// </summary>
        public string Create_account_Dr { get; set; }
        public string Create_account_Mr { get; set; }
        public string Create_account_Mrs { get; set; }
        public string Create_account_Ms { get; set; }
        public string Create_account_Mx { get; set; }


        public string Contact_details_provide_gdpr_declaration_popup { get; set; }
        public string Jp_point_detail_title { get; set; }
        public string Jp_point_detail_total_balance_points { get; set; }

        /// <summary>
        /// Delete-account strings run parallel to the deactivate-account strings above but read
        /// their own keys, so the text of each flow is set independently.
        /// </summary>
        public string Account_details_unable_to_delete_account_title { get; set; }
        public string Account_details_personal_information_delete_account { get; set; }
        public string Personal_info_delete_my_account { get; set; }
        public string Account_details_delete_account_notice { get; set; }
        public string Account_details_delete_account_delete_account_message { get; set; }
        public string Account_details_unable_to_delete_account_existing_booking_message { get; set; }

        public string Account_details_delete_account_yes_delete_account_message { get; set; }
        public string Account_details_delete_account_error_message { get; set; }

        public string Account_details_delete_account_are_you_sure_message { get; set; }

        public string Account_details_delete_account_no_thanks_message { get; set; }




        /// <summary>
        /// Builds the account-form salutation options: five entries in the order Dr, Mr, Mrs, Ms,
        /// Mx, each with a fixed English key and the matching translated label as Value. A new list
        /// is returned on each call, so a caller may reorder or extend it without affecting other
        /// callers. Example: if Create_account_Mr holds "Monsieur", the second entry is Key "Mr",
        /// Value "Monsieur".
        /// </summary>
        public List<SalutationModel> UserSalutations()
        {
            // The key is a literal, not a translated string, so it is the same in every language
            // and can be compared or saved. Only Value follows the loaded language.
            var drDetails = new SalutationModel
            {
                Key = "Dr",
                Value = Create_account_Dr
            };
            var mrDetails = new SalutationModel
            {
                Key = "Mr",
                Value = Create_account_Mr
            };
            var mrsDetails = new SalutationModel
            {
                Key = "Mrs",
                Value = Create_account_Mrs
            };
            var msDetails = new SalutationModel
            {
                Key = "Ms",
                Value = Create_account_Ms
            };
            var mxDetails = new SalutationModel
            {
                Key = "Mx",
                Value = Create_account_Mx
            };
            // The order here matches LstSaulation, so index i in either collection refers to the
            // same salutation.
            return new List<SalutationModel> { drDetails, mrDetails, mrsDetails, msDetails, mxDetails };
        }
        /// <summary>
        /// Returns the same five entries as UserSalutations in the same order, followed by one
        /// extra entry for the booking-guest form. Because the extra entry comes last, positions 0
        /// to 4 line up between the two methods.
        /// </summary>
        public List<SalutationModel> NativeBookingGuestSalutations()
        {
            var drDetails = new SalutationModel
            {
                Key = "Dr",
                Value = Create_account_Dr
            };
            var mrDetails = new SalutationModel
            {
                Key = "Mr",
                Value = Create_account_Mr
            };
            var mrsDetails = new SalutationModel
            {
                Key = "Mrs",
                Value = Create_account_Mrs
            };
            var msDetails = new SalutationModel
            {
                Key = "Ms",
                Value = Create_account_Ms
            };
            var mxDetails = new SalutationModel
            {
                Key = "Mx",
                Value = Create_account_Mx
            };
            // Both key and label are the literal "Select", so this entry shows that wording
            // whatever language is loaded. Code looking for it can compare Key with "Select".
            var sel = new SalutationModel
            {
                Key = "Select",
                Value = "Select"
            };
            // The list has six items. Callers that expect the five-item UserSalutations shape must
            // allow for the trailing "Select" entry.
            return new List<SalutationModel> { drDetails, mrDetails, mrsDetails, msDetails, mxDetails, sel };
        }
        /// <summary>
        /// Returns only the translated labels, without keys, in the same Dr, Mr, Mrs, Ms, Mx order.
        /// A new list is built on each read, so changes a caller makes to it are not kept, and
        /// changes to the label properties show up on the next read.
        /// </summary>
        public List<string> LstSaulation
        {
            get
            {
                return new List<string>
                {
                    Create_account_Dr,
                    Create_account_Mr,
                    Create_account_Mrs,
                    Create_account_Ms,
                    Create_account_Mx
                };
            }
        }
    }

    /// <summary>
    /// Account-preference strings declared as public fields rather than properties. Newtonsoft.Json
    /// binds public fields by name just as it does properties, so each field reads the JSON key
    /// spelled like it.
    /// </summary>
    public class LangAccountPreferenceModel : LangModel
    {
        public string Account_prefrence_title;
        public string Account_prefrence_personal_prefrence;
        public string Account_prefrence_personal_prefrence_currency;
        public string Account_prefrence_personal_prefrence_language;
        public string Account_prefrence_email_subscription;
        public string Account_prefrence_receive_member_offers;
        public string Account_prefrence_receive_corporate_offers;
        /// <summary>
        /// The same name also appears on LangAccountDetails, so when both classes are filled from
        /// one JSON object they receive the same text.
        /// </summary>
        public string Account_details_contact_details_save;
    }
    #endregion


    #region -------------- App Entry Screen ------------------

    /// <summary>
    /// Landing-screen button text. Each property reads the key given in its JsonProperty attribute
    /// rather than its own name. The C# name can change freely, but the attribute string must keep
    /// matching the JSON.
    /// </summary>
    public class LangAppEntryScreen : LangModel
    {        
        /// <summary>
        /// The key must be written exactly as it appears in the JSON. Changing this string alone
        /// leaves SignInText null.
        /// </summary>
        [JsonProperty("Land_singh_in")]
        public string SignInText { get; set; }
        [JsonProperty("Land_creat_account")]
        public string CreateAccountText { get; set; }

     

        [JsonProperty("Land_continue_as_guest")]
        public string ContinueAsGuestText { get; set; }
    }
    

    #endregion

    #region ------------Book Module ------------

    /// <summary>
    /// Booking home-screen strings, mixing attribute-mapped properties, name-mapped properties and
    /// one public field, Book_points, which Newtonsoft.Json also binds by its name.
    /// </summary>
    public class LangBookView : LangModel
    {
        
        /// <summary>
        /// HelloText is filled from the key "Book_title", so code reading HelloText gets whatever
        /// text that key holds.
        /// </summary>
        [JsonProperty("Book_title")]
        public string HelloText { get; set; }

        /// <summary>
        /// Without an attribute this binds to the key Guest_home_book_title itself. It is
        /// independent of HelloText, which reads Book_title.
        /// </summary>
        public string Guest_home_book_title { get; set; }

        [JsonProperty("Guest_home_book_place_placeholder")]
        public string PlaceholderText { get; set; }

       
        /// <summary>
        /// JoinNowText reads Guest_reservation_join, while Book_view_join_now below reads its own
        /// key, so the two can hold different text.
        /// </summary>
        [JsonProperty("Guest_reservation_join")]
        public string JoinNowText { get; set; }

        public string Dashboard_member_account_classic_dalviren_points { get; set; }

        public string Learn_more_title { get; set; }
        public string Learn_more_book { get; set; }
        public string Learn_more_offer_ends { get; set; }
        public string Learn_more_participating_properties { get; set; }
        public string Learn_more_stay_from_to { get; set; }
        public string Learn_more_t_and_c { get; set; }
        public string Learn_more_view_participating_properties { get; set; }
        public string Select_destination_select_property { get; set; }

        
        /// <summary>
        /// Four tier labels, each bound by its own property name. A missing key leaves only that
        /// tier's label null.
        /// </summary>
        public string Dashboard_Gold { get; set; }
        public string Dashboard_Classic { get; set; }
        public string Dashboard_Platinum { get; set; }
        public string Dashboard_Silver { get; set; }


        public string Book_view_join_now { get; set; }
        public string Continue_as_guest_first_offer_title { get; set; }
        public string Continue_as_guest_first_offer_subtitle { get; set; }

        //Redemption

        public string Book_points;

        // Check Availability
        public string NB_Company_Representative_Booking_Restriction_popup_title { get; set; }
        /// <summary>
        /// Together with the title above and the OK label below, this makes up one restriction
        /// popup. All three must be present in the JSON for the popup to show full text.
        /// </summary>
        public string NB_Company_Representative_Booking_Restriction_popup_desc { get; set; }
        public string NB_Company_Representative_Booking_Restriction_popup_Ok { get; set; }

    }

    #endregion

    #region -------------- Buy Point  ------------------

    /// <summary>
    /// Point- and voucher-purchase strings. It inherits the validation, currency, card and
    /// salutation strings and helpers from LangBaseBuyModule, so one instance filled from JSON
    /// supplies both sets. Calling UserSalutations on it uses the Buy_points_ labels, not the
    /// Create_account_ ones.
    /// </summary>
    public class LangBuyPoint : LangBaseBuyModule
    {
        #region LandingScreen

        /// <summary>
        /// Voucher and point titles share this class, so the buy landing screen can draw both tabs
        /// from one loaded object.
        /// </summary>
        public string Buy_vouchers_title { get; set; }
        public string Buy_vouchers_Coming_Soon { get; set; }
        public string Buy_points_title { get; set; }
        #endregion

        public string Buy_points_shop { get; set; }
        public string Buy_points_how_many_points { get; set; }
        public string Buy_points_indicates_required_fields { get; set; }

        //PointSelection       
        public string Buy_points_would_like_to_purchase { get; set; }
        public string Buy_points_point_selection { get; set; }
        public string Buy_points_points { get; set; }
        public string Buy_points_selected_points_with_bonus { get; set; }
        public string Buy_points_selected_points { get; set; }
        public string Buy_points_to_someone { get; set; }

        public string Buy_points_recipient_first_name { get; set; }
        public string Buy_points_recipient_last_name { get; set; }
        public string Buy_points_recipient_email { get; set; }
        public string Buy_points_recipient_personal_msg { get; set; }
        public string Buy_points_recipient_payment_billing_info { get; set; }
        public string Buy_points_recipient_payment_billing_info_desc { get; set; }

        public string Buy_points_first_name { get; set; }
        public string Buy_points_last_name { get; set; }
        public string Buy_points_member_email { get; set; }
        public string Buy_points_member_email_desc { get; set; }
        public string Buy_points_join_galrerel_rewards { get; set; }
        public string Buy_points_salutation { get; set; }
        public string Buy_points_country_Region_of_Residence { get; set; }
        public string Buy_points_EU_Resident { get; set; }
        public string Buy_points_yes { get; set; }
        public string Buy_points_no { get; set; }
        public string Buy_points_contact_number { get; set; }

        public string Buy_points_password { get; set; }
        public string Buy_points_confirm_password { get; set; }
        public string Buy_points_reenter_password { get; set; }


        public string Buy_points_frequently_asked_questions { get; set; }
        public string Buy_points_FAQ { get; set; }
        public string Buy_points_TnC { get; set; }
        public string Buy_points_TnC_consent { get; set; }
        public string Buy_points_agree_TnC { get; set; }
        public string Buy_points_view_TnC { get; set; }


        public string Buy_points_make_payment { get; set; }
        public string Buy_points_send_receipt { get; set; }
        public string Buy_points_confirm { get; set; }
        public string Buy_points_name_assist { get; set; }



        //Buy Point Summary PAge
        public string Buy_points_summary_payment { get; set; }
        public string Buy_points_payment_unsuccessful_msg { get; set; }
        public string Buy_points_purchase_summary { get; set; }
        public string Buy_points_summary_purchased_by { get; set; }
        public string Buy_points_summary_email { get; set; }
        public string Buy_points_summary_recipient_name { get; set; }
        public string Buy_points_summary_no_of_points { get; set; }
        public string Buy_points_summary_bonus_points { get; set; }
        public string Buy_points_summary_charges { get; set; }
        public string Buy_points_summary_amount_due { get; set; }
        public string Buy_points_summary_local_currency { get; set; }
        public string Buy_points_summary_payment_method { get; set; }
        public string Buy_points_summary_payment_method_desc_loggedin { get; set; }
        public string Buy_points_summary_payment_method_desc_nonlogged { get; set; }
        public string Buy_points_summary_saved_cards { get; set; }
        public string Buy_points_summary_other { get; set; }
        public string Buy_points_summary_card_ending_with { get; set; }
        public string Buy_points_summary_expiry { get; set; }
        public string Buy_points_summary_more_payment_options { get; set; }
        public string Buy_points_summary_Proceed_to_payment { get; set; }

        public string Buy_points_confirmation_order_confirmation { get; set; }
        public string Buy_points_confirmation_msg { get; set; }
        public string Buy_points_confirmation_order_id { get; set; }
        public string Buy_points_confirmation_ok { get; set; }

        /// <summary>
        /// These are two separate messages read from two keys. This class holds both but does not
        /// decide which one is shown.
        /// </summary>
        public string Buy_points_exceeded_max_points { get; set; }
        public string Buy_points_reached_max_points { get; set; }

        public string Buy_points_email_address { get; set; }
       
        public string Buy_points_payment_actual_amount_charged { get; set; }
        public string Buy_points_payment_details { get; set; }
        public string Buy_points_order_details { get; set; }
        public string Buy_points_confirmation_title { get; set; }
        public string Buy_points_view_FAQ { get; set; }
        public string Buy_points_confirmation_Registeration_Success_Message { get; set; }
        public string Buy_points_feature_unavailable { get; set; }
        public string Buy_points_amount_paid { get; set; }
        public string Account_Created { get; set; }

        /// <summary>
        /// Reads Create_account_successfully rather than a Buy_points_ key, so this popup shares
        /// its text with anything else bound to that key.
        /// </summary>
        [JsonProperty("Create_account_successfully")]
        public string PopupSuccessMessageText { get; set; }
    }

    /// <summary>
    /// Base for the buy module: strings for validation errors, currency choice, registration
    /// failure and card rejection, plus salutation helpers built from the five Buy_points_ labels.
    /// Because it derives from LangModel, a LangBuyPoint instance is also a LangModel.
    /// </summary>
    public class LangBaseBuyModule : LangModel
    {
        public string Buy_points_invalid_email_format { get; set; }
        public string Buy_points_contact_exists { get; set; }
        public string Buy_points_email_exist { get; set; }      
        public string Buy_points_confirmation_email_sent { get; set; }         

        public string Buy_points_summary_payment_alternative_currency { get; set; }
        public string Buy_points_preferred_currency { get; set; }


        public string Buy_points_password_min_8_character_required_message { get; set; }
        public string Buy_points_password_not_match { get; set; }


        public string Buy_points_credit_card_not_accepted_by_property { get; set; }
        public string Buy_points_registration_failed_title { get; set; }

        /// <summary>
        /// These labels, not the Create_account_ ones, feed the helpers below, so the buy flow can
        /// word salutations differently from account settings while keeping the same keys.
        /// </summary>
        public string Buy_points_Dr { get; set; }
        public string Buy_points_Mr { get; set; }
        public string Buy_points_Mrs { get; set; }
        public string Buy_points_Ms { get; set; }
        public string Buy_points_Mx { get; set; }

        //Helper Method        
        public List<SalutationModel> UserSalutations()
        {

            // The keys are the same five literals used in LangAccountDetails, so a key saved from
            // either form names the same salutation and only the displayed Value differs. The
            // result has five entries in the order Dr, Mr, Mrs, Ms, Mx and is built fresh on each
            // call.
            var drDetails = new SalutationModel
            {
                Key = "Dr",
                Value = Buy_points_Dr
            };

            var mrDetails = new SalutationModel
            {
                Key = "Mr",
                Value = Buy_points_Mr
            };

            var mrsDetails = new SalutationModel
            {
                Key = "Mrs",
                Value = Buy_points_Mrs
            };

            var msDetails = new SalutationModel
            {
                Key = "Ms",
                Value = Buy_points_Ms
            };

            var mxDetails = new SalutationModel
            {
                Key = "Mx",
                Value = Buy_points_Mx
            };
            return new List<SalutationModel> { drDetails, mrDetails, mrsDetails, msDetails, mxDetails };
        }
        /// <summary>
        /// A labels-only version in the same order as UserSalutations above. A new list is built
        /// per read and contains null for any label left unset.
        /// </summary>
        public List<string> LstSaulation
        {
            get
            {
                // The list holds exactly five entries with no "Select" option, unlike
                // NativeBookingGuestSalutations in LangAccountDetails.
                return new List<string>
                {
                    Buy_points_Dr,Buy_points_Mr,Buy_points_Mrs,Buy_points_Ms,Buy_points_Mx
                };
            }
        }

        /// <summary>
        /// Card-rejection messages for voucher and point purchase. Being declared on the base
        /// class, they are present on every LangBuyPoint as well.
        /// </summary>
        public string Buy_vouchers_this_card_is_not_supported_for_voucher_purchase { get; set; }
        public string Buy_vouchers_this_card_is_not_supported_for_points_purchase { get; set; }
    }

    #endregion
}
