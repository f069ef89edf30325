/*
 * Holds the localized display strings for the voucher shop flow: browsing and sorting, voucher
 * details, buying for oneself or as a gift, cart, charges, billing, payment, confirmation, and the
 * add and redeem voucher screens. No member here carries a JsonProperty attribute, so each
 * property name is also its key. When Newtonsoft.Json deserializes the copy data, each property is
 * filled from the key of the same name. The class adds only properties to LangBaseBuyModule and
 * has no logic. A key absent from the source leaves its property null.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.CopyWrite
{
    /// <summary>
    /// Adds voucher-screen keys on top of LangBaseBuyModule. Because binding is by name, a new key
    /// needs a property spelled exactly as the key, and no attribute is needed.
    /// </summary>
    public class LangBuyVoucher : LangBaseBuyModule
    {
        /// <summary>
        /// The Buy_vouchers prefix is part of each key, so renaming a property to drop or change it
        /// breaks the lookup and leaves that text null.
        /// </summary>
        public string Buy_vouchers { get; set; }
        public string Buy_vouchers_browse_vouchers { get; set; }
        public string Buy_vouchers_input_keyword { get; set; }
        public string Buy_vouchers_latest { get; set; }
        public string Buy_vouchers_featured { get; set; }
        public string Buy_vouchers_expiring_soon { get; set; }
        /// <summary>
        /// From here to Buy_vouchers_name_z_to_a each ordering label is its own key, listed after
        /// the latest, featured and expiring soon labels above.
        /// </summary>
        public string Buy_vouchers_price_low_to_high { get; set; }
        public string Buy_vouchers_price_high_to_low { get; set; }
        public string Buy_vouchers_name_a_to_z { get; set; }
        public string Buy_vouchers_name_z_to_a { get; set; }
        /// <summary>
        /// Buy_vouchers_out_of_stock here, and Buy_vouchers_sold_out and
        /// Buy_vouchers_item_out_of_stock further down, are three distinct keys, so each must be
        /// present in the source to be filled.
        /// </summary>
        public string Buy_vouchers_out_of_stock { get; set; }
        public string Buy_vouchers_only_left { get; set; }
        public string Buy_vouchers_offer_ends_on { get; set; }
        public string Buy_vouchers_all_dalviren_properties { get; set; }
        public string Buy_vouchers_only_applicable_for_properties { get; set; }
        public string Buy_vouchers_selected_properties_only { get; set; }
        public string Buy_vouchers_description { get; set; }
        public string Buy_vouchers_how_to_redeem { get; set; }
        public string Buy_vouchers_participating_properties { get; set; }
        public string Buy_vouchers_TnC { get; set; }
        public string Buy_vouchers_select_voucher { get; set; }
        public string Buy_vouchers_sold_out { get; set; }
        /// <summary>
        /// The purchase choice texts are split across Buy_vouchers_i_would_like_to_purchase,
        /// Buy_vouchers_myself and Buy_vouchers_i_would_like_to_purchase_gift here, plus a separate
        /// Buy_vouchers_i_would_like_to_purchase_myself key lower down; each binds on its own.
        /// </summary>
        public string Buy_vouchers_i_would_like_to_purchase { get; set; }
        public string Buy_vouchers_myself { get; set; }
        public string Buy_vouchers_i_would_like_to_purchase_gift { get; set; }
        public string Buy_vouchers_search_country { get; set; }
        public string Buy_vouchers_no_vouchers_match_your_search { get; set; }
        public string Buy_vouchers_search_again_using_other_keyword { get; set; }
        /// <summary>
        /// Recipient labels for a gifted voucher. Buy_vouchers_recipient_name further down is a
        /// different key from these first and last name labels.
        /// </summary>
        public string Buy_vouchers_recipient_first_name { get; set; }
        public string Buy_vouchers_recipient_last_name { get; set; }
        public string Buy_vouchers_recipient_email { get; set; }
        public string Buy_vouchers_recipient_personal_msg { get; set; }
        public string Buy_vouchers_quantity { get; set; }
        public string Buy_vouchers_total { get; set; }
        public string Buy_vouchers_add_to_cart { get; set; }
        public string Buy_vouchers_cart { get; set; }
        /// <summary>
        /// Cart messages. Buy_vouchers_no_longer_available and
        /// Buy_vouchers_item_is_no_longer_available later on are separate keys with similar names,
        /// not aliases of Buy_vouchers_vouchers_no_longer_available.
        /// </summary>
        public string Buy_vouchers_your_cart_is_empty { get; set; }
        public string Buy_vouchers_vouchers_no_longer_available { get; set; }
        public string Buy_vouchers_invalid_voucher { get; set; }
        public string Buy_vouchers_purchased_for_myself { get; set; }
        public string Buy_vouchers_purchased_as_gift { get; set; }
        public string Buy_vouchers_edit { get; set; }
        public string Buy_vouchers_remove { get; set; }
        public string Buy_vouchers_cancel { get; set; }
        public string Buy_vouchers_edit_information { get; set; }
        public string Buy_vouchers_update { get; set; }
        /// <summary>
        /// Texts for the remove-from-cart dialog: the title and prompt, then the decline and
        /// confirm labels.
        /// </summary>
        public string Buy_vouchers_remove_voucher_from_cart { get; set; }
        public string Buy_vouchers_you_want_to_remove_this_voucher { get; set; }
        public string Buy_vouchers_no_thanks { get; set; }
        public string Buy_vouchers_yes_remove_voucher { get; set; }
        public string Buy_vouchers_charges { get; set; }
        public string Buy_vouchers_view_details { get; set; }
        public string Buy_vouchers_hide_details { get; set; }
        /// <summary>
        /// Charge breakdown labels. Buy_vouchers_local_currency and
        /// Buy_vouchers_payment_actual_amount_charged are strings kept apart from the amount due
        /// label.
        /// </summary>
        public string Buy_vouchers_summary_of_charges { get; set; }
        public string Buy_vouchers_tax_and_fees { get; set; }
        public string Buy_vouchers_service_charge { get; set; }
        public string Buy_vouchers_amount_due { get; set; }
        public string Buy_vouchers_local_currency { get; set; }
        public string Buy_vouchers_payment_actual_amount_charged { get; set; }
        /// <summary>
        /// Billing form labels, which include account fields such as password and confirm password
        /// and the yes or no labels for the EU resident question.
        /// </summary>
        public string Buy_vouchers_billing_information { get; set; }
        public string Buy_vouchers_first_name { get; set; }
        public string Buy_vouchers_last_name { get; set; }
        public string Buy_vouchers_member_email { get; set; }
        public string Buy_vouchers_member_email_desc { get; set; }
        /// <summary>
        /// Bound only by this exact spelling; the property name must match the key character for
        /// character.
        /// </summary>
        public string Buy_vouchers_join_galrerel_rewards { get; set; }
        public string Buy_vouchers_salutation { get; set; }
        public string Buy_vouchers_country_Region_of_Residence { get; set; }
        public string Buy_vouchers_EU_Resident { get; set; }
        public string Buy_vouchers_yes { get; set; }
        public string Buy_vouchers_no { get; set; }
        public string Buy_vouchers_contact_number { get; set; }
        public string Buy_vouchers_password { get; set; }
        public string Buy_vouchers_confirm_password { get; set; }
        public string Buy_vouchers_name_assist { get; set; }
        public string Buy_vouchers_email_exist { get; set; }
        public string Buy_vouchers_send_receipt { get; set; }
        /// <summary>
        /// Buy_vouchers_email_address here, and Buy_vouchers_email and Buy_points_email_address
        /// further down, are three separate keys.
        /// </summary>
        public string Buy_vouchers_email_address { get; set; }
        public string Buy_vouchers_invalid_email_format { get; set; }
        /// <summary>
        /// Payment step labels. Buy_vouchers_payment_method_desc_loggedin is a single fixed key;
        /// nothing here chooses between wordings.
        /// </summary>
        public string Buy_vouchers_payment_method { get; set; }
        public string Buy_vouchers_payment_method_desc_loggedin { get; set; }
        public string Buy_vouchers_add_credit_card_or_preferred_payment { get; set; }
        public string Buy_vouchers_saved_cards { get; set; }
        public string Buy_vouchers_summary_other { get; set; }
        public string Buy_vouchers_card_ending_with { get; set; }
        public string Buy_vouchers_expiry { get; set; }
        public string Buy_vouchers_more_payment_options { get; set; }
        /// <summary>
        /// Terms and conditions consent texts, followed by the label for moving on to payment.
        /// </summary>
        public string Buy_vouchers_TnC_consent { get; set; }
        public string Buy_vouchers_agree_TnC { get; set; }
        public string Buy_vouchers_view_TnC { get; set; }
        public string Buy_vouchers_Proceed_to_payment { get; set; }
        public string Buy_vouchers_confirmation { get; set; }
        public string Buy_vouchers_order_is_confirmed { get; set; }
        public string Buy_vouchers_confirmation_email_sent { get; set; }
        /// <summary>
        /// Keeps the Buy_points prefix although it sits among voucher texts. The key name, not its
        /// position in the class, decides what binds.
        /// </summary>
        public string Buy_points_transaction_no { get; set; }
        public string Buy_vouchers_amount_paid { get; set; }
        public string Buy_vouchers_ok { get; set; }
        public string Buy_vouchers_all_vouchers { get; set; }
        public string Buy_vouchers_you_have_earned_points { get; set; }
        public string Buy_vouchers_referral_code { get; set; }
        public string Buy_vouchers_successfully_added_your_voucher { get; set; }
        public string Buy_vouchers_i_would_like_to_purchase_myself { get; set; }
        /// <summary>
        /// Purchase validation messages covering quantity over inventory, out of stock, expired
        /// voucher or promotion, and package limits. Each is a plain string; no count is embedded
        /// by this class.
        /// </summary>
        public string Buy_vouchers_quantity_is_more_than_the_inventory { get; set; }
        public string Buy_vouchers_item_out_of_stock { get; set; }
        public string Buy_vouchers_voucher_expired { get; set; }
        public string Buy_vouchers_voucher_promo_expired { get; set; }
        public string Buy_vouchers_maximum_no_of_packages { get; set; }
        public string Buy_vouchers_item_is_no_longer_available { get; set; }
        public string Buy_vouchers_similar_items { get; set; }
        public string Buy_vouchers_refresh { get; set; }
        public string Buy_vouchers_rate_discount_voucher { get; set; }
        public string Buy_vouchers_complimentary_vouchers { get; set; }
        public string Buy_vouchers_country_city_property { get; set; }
        public string Buy_vouchers_max_number_of_vouchers_available_for_purchase { get; set; }
        /// <summary>
        /// Texts for a purchased voucher's details, covering the buyer, the gift recipient and the
        /// message.
        /// </summary>
        public string Buy_vouchers_purchased_by { get; set; }
        public string Buy_vouchers_email { get; set; }
        public string Buy_vouchers_recipient_name { get; set; }
        public string Buy_vouchers_message { get; set; }
        public string Buy_vouchers_voucher_purchased { get; set; }
        public string Buy_vouchers_voucher_received_as_gift { get; set; }
        public string Buy_vouchers_gift_from { get; set; }
        public string Buy_vouchers_exceeded_the_maximum_number { get; set; }
        public string Buy_vouchers_no_longer_available { get; set; }
        public string Buy_vouchers_voucher_purchase { get; set; }
        public string Buy_vouchers_qty { get; set; }
        public string Buy_vouchers_qty_gift { get; set; }
        public string Buy_vouchers_voucher_purchased_as_gift { get; set; }
        public string Buy_vouchers_referral_code_is_not_valid { get; set; }
        /// <summary>
        /// Add_voucher keys cover the voucher category labels and the add-by-code form.
        /// Add_voucher_you_have_successfully_added_your and Add_voucher_voucher_with_dot are
        /// separate keys.
        /// </summary>
        public string Add_voucher_discount_vouchers { get; set; }
        public string Add_voucher_birthday_vouchers { get; set; }
        public string Add_voucher_generic_vouchers { get; set; }
        public string Add_voucher_property_specific_vouchers { get; set; }
        public string Add_voucher_package_vouchers { get; set; }
        public string Add_voucher_cash_vouchers { get; set; }
        public string Add_voucher_complimentary_vouchers { get; set; }
        public string Add_voucher_add_voucher { get; set; }
        public string Add_voucher_voucher_code { get; set; }
        public string Add_voucher_enter_code { get; set; }
        public string Add_voucher_this_voucher_is_not_valid { get; set; }
        public string Add_voucher_add { get; set; }
        public string Add_voucher_voucher_added { get; set; }
        public string Add_voucher_you_have_successfully_added_your { get; set; }
        public string Add_voucher_voucher_with_dot { get; set; }
        /// <summary>
        /// Redeem_voucher keys for picking or entering a voucher at redemption.
        /// Redeem_voucher_min_spend and Redeem_voucher_off_min_spend are separate strings.
        /// </summary>
        public string Redeem_voucher_voucher { get; set; }
        public string Redeem_voucher_select_or_enter_code { get; set; }
        public string Redeem_voucher_select_voucher { get; set; }
        public string Redeem_voucher_search_voucher { get; set; }
        public string Redeem_voucher_confirm { get; set; }
        public string Redeem_voucher_min_spend { get; set; }
        public string Redeem_voucher_off_min_spend { get; set; }
        /// <summary>
        /// Location filter labels, then the clear filter action and its description.
        /// </summary>
        public string Buy_vouchers_country { get; set; }
        public string Buy_vouchers_city { get; set; }
        public string Buy_vouchers_property { get; set; }
        public string Buy_vouchers_clear_filter { get; set; }
        public string Buy_vouchers_clear_filter_desc { get; set; }
        /// <summary>
        /// Keys with other prefixes (Buy_points, Buy_voucher without an s, and Learn_more) are
        /// mixed in from here; each still binds only by its own exact name.
        /// </summary>
        public string Buy_voucher_free_stay_voucher { get; set; }
        public string Buy_points_recipient_payment_billing_info_desc { get; set; }
        public string Buy_points_payment_unsuccessful_msg { get; set; }
        public string Buy_voucher_see_results_for { get; set; }
        /// <summary>
        /// Must keep this exact spelling and casing to match its key.
        /// </summary>
        public string Buy_points_confirmation_Registeration_Success_Message { get; set; }
        public string Buy_voucher_reselect_voucher_not_exceeding { get; set; }
        public string Buy_voucher_max_voucher_purchased_remove { get; set; }
        public string Buy_voucher_country_specific_only { get; set; }
        public string Buy_points_email_address { get; set; }
        public string Buy_voucher_one_or_more_vouchers_no_longer_available { get; set; }
        public string Learn_more_participating_properties { get; set; }
        public string Buy_vouchers_share_discover_dalviren_voucher { get; set; }
        /// <summary>
        /// Member order has no effect on name-based binding, so new keys can be added anywhere in
        /// the class.
        /// </summary>
        public string Buy_vouchers_confirmation_recipient_email { get; set; }

    }
}
