/*
 * Holds the localized strings for the member dashboard and account area: profile picture actions,
 * tier progress, expiring points and tier pop-ups, payment methods, account, room, notification
 * and interest preferences, and camera and gallery permission prompts. Most properties bind to the
 * key of the same name. Some carry JsonProperty attributes that map a key onto a differently named
 * property, and one read-only property forwards an inherited value. A key missing from the source
 * leaves its property null.
 */
using DALVIREN.Core.Models.CopyWriteModels;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.CopyWrite
{
    /// <summary>
    /// Derives from LangModel, which supplies the Go_green_ok member read by OkButtonText below.
    /// </summary>
    public class LangDashboard : LangModel
    {
        /// <summary>
        /// Profile and account summary labels. The classic segment is part of each key and must be
        /// kept as written.
        /// </summary>
        public string Dashboard_member_profile_picture { get; set; }
        public string Dashboard_member_account_classic_account_activity { get; set; }
        public string Dashboard_member_account_classic_account_details { get; set; }
        public string Dashboard_member_account_classic_dalviren_points { get; set; }
        public string Dashboard_member_account_classic_benefits { get; set; }
        public string Dashboard_member_account_classic_contact_us { get; set; }
        public string Dashboard_member_account_classic_edit { get; set; }
        public string Dashboard_member_account_classic_faqs { get; set; }
        public string Dashboard_member_account_Legal_and_policies { get; set; }
        public string Dashboard_member_account_classic_general_feedback { get; set; }
        public string Dashboard_member_account_classic_member_since { get; set; }
        public string Dashboard_member_account_classic_membership_number { get; set; }
        public string Dashboard_member_account_classic_notification { get; set; }
        public string Dashboard_member_account_classic_payment_method { get; set; }
        public string Dashboard_member_account_classic_preferences { get; set; }
        public string Dashboard_member_account_classic_progress { get; set; }
        public string Dashboard_member_account_classic_total_spent { get; set; }
        public string Dashboard_member_account_classic_vouchers { get; set; }
        /// <summary>
        /// Actions for the profile picture upload sheet: cancel, choose from library,
        /// remote_current_photo and take photo. The confirmation text for remote_current_photo has
        /// its own key further down.
        /// </summary>
        public string Dashboard_member_active_sheet_upload_profile_picture_cancel { get; set; }
        public string Dashboard_member_active_sheet_upload_profile_picture_choose_from_library { get; set; }
        public string Dashboard_member_active_sheet_upload_profile_picture_remote_current_photo { get; set; }
        public string Dashboard_member_active_sheet_upload_profile_picture_take_photo { get; set; }
        public string Dashboard_member_after_scrolling_card { get; set; }
        public string Dashboard_member_expiring_points_dalviren_points { get; set; }
        public string Dashboard_member_expiring_points_expiry_date { get; set; }
        public string Dashboard_member_expiring_points_title { get; set; }
        /// <summary>
        /// Genric_Success_message_title and Report_defect_gallery_upload bind only by these exact
        /// spellings.
        /// </summary>
        public string Genric_Success_message_title { get; set; }
        public string Report_defect_gallery_upload { get; set; }
        public string Dashboard_member_active_sheet_upload_profile_picture_remote_current_photo_message { get; set; }
        public string Dashboard_member_active_sheet_move_and_cancel { get; set; }
        public string Comp_rep_account { get; set; }
        public string Dashboard_member_shop { get; set; }
        public string Dashboard_member_buy_points { get; set; }
        public string Dashboard_member_buy_vouchers { get; set; }
        /// <summary>
        /// Buy_vouchers is also declared on LangBuyVoucher; each model fills its own copy from the
        /// same key name.
        /// </summary>
        public string Buy_vouchers { get; set; }
        public string Dashboard_member_account_and_settings { get; set; }
        public string Dashboard_member_help_and_support { get; set; }
        public string Dashboard_member_Buy_points_not_available { get; set; }
        public string Dashboard_member_reached_max_points { get; set; }

        /// <summary>
        /// JsonIgnore keeps this computed alias out of serialized output. It has no setter, so its
        /// text comes only from the inherited Go_green_ok value and is null whenever that value is.
        /// </summary>
        [JsonIgnore]
        public string OkButtonText => Go_green_ok;

        #region TierScreen_Texts

        /// <summary>
        /// These tier texts bind by the key named in JsonProperty, not by the property name. A
        /// property can be renamed freely, but changing the attribute string detaches it from its
        /// key and leaves it null.
        /// </summary>
        [JsonProperty("Dashboard_next_tier")]
        public string NextTierText { get; set; }

        [JsonProperty("Dashboard_spend")]
        public string SpendText { get; set; }

        [JsonProperty("Dashboard_to_maintain")]
        public string ToMaintainText { get; set; }

        [JsonProperty("Dashboard_to_unlock")]
        public string ToUnlockText { get; set; }

        [JsonProperty("Dashboard_by")]
        public string ByText { get; set; }

        /// <summary>
        /// Each tier has two keys: the attributed Dashboard_*_tier key read into properties such as
        /// GoldTierText, and a plain key such as Dashboard_Gold declared below. The two sets are
        /// filled independently.
        /// </summary>
        [JsonProperty("Dashboard_Gold_tier")]
        public string GoldTierText { get; set; }

        [JsonProperty("Dashboard_Classic_tier")]
        public string ClassicTierText { get; set; }

        [JsonProperty("Dashboard_Platinum_tier")]
        public string PlatinumTierText { get; set; }

        [JsonProperty("Dashboard_Silver_tier")]
        public string SilverTierText { get; set; }

        public string Dashboard_Gold { get; set; }
        public string Dashboard_Classic { get; set; }
        public string Dashboard_Platinum { get; set; }
        public string Dashboard_Silver { get; set; }
        #endregion

        #region Expiring_Points_Pop_up
        /// <summary>
        /// The expiring points and expiring tier pop-ups each use two separate keys, bound by name.
        /// </summary>
        public string Dashboard_expiring_points_you_have { get; set; }
        public string Dashboard_expiring_on { get; set; }
        #endregion

        #region Expiring_Tier_Pop_up
        public string Dashboard_expiring_tier_your { get; set; }
        public string Dashboard_expiring_tier_you_can_purchase { get; set; }
        #endregion

        #region PopUp_message

        /// <summary>
        /// Pop-up texts for expiry notices and photo upload results. Dashboard_photo_upload_Ok is
        /// its own button label, distinct from OkButtonText.
        /// </summary>
        public string Dashboard_points_will_expire { get; set; }
        public string Dashboard_tier_expiring_on { get; set; }
        public string Dashboard_photo_upload_fail { get; set; }
        public string Dashboard_photo_upload_fail_message { get; set; }
        public string Dashboard_photo_upload_Ok { get; set; }
        public string Dashboard_photo_upload_success { get; set; }
        public string Dashboard_photo_upload_success_message { get; set; }

        #endregion
        /// <summary>
        /// Payment method texts from checkout, preferences and the remove confirmation modal.
        /// Removing a default method and removing any other method each have their own title and
        /// description keys.
        /// </summary>
        public string Checkout_outstanding_payment_payment_method { get; set; }
        public string Preferences_payment_methods_add_payment_method { get; set; }
        public string Preferences_payment_methods_set_as_defult { get; set; }
        public string Summary_payment_card_ending_with_text { get; set; }
        public string Summary_payment_card_expiry_text { get; set; }
        public string Payment_summary_make_payment { get; set; }
        public string Modal_remove_default_payment_method_title { get; set; }
        public string Modal_remove_payment_method_title { get; set; }
        public string Modal_remove_default_payment_method_description { get; set; }
        public string Modal_remove_payment_method_description { get; set; }
        public string Modal_remove_default_payment_method_no_thanks { get; set; }
        public string Modal_remove_default_payment_method_yes { get; set; }
        public string Preferences_payment_methods_default { get; set; }

        #region Account Preferences
        /// <summary>
        /// The account preference keys use the spelling prefrence. The property name is the key, so
        /// that spelling must stay.
        /// </summary>
        public string Account_prefrence_title { get; set; }
        public string Account_prefrence_personal_prefrence { get; set; }
        public string Account_prefrence_personal_prefrence_currency { get; set; }
        public string Account_prefrence_personal_prefrence_language { get; set; }
        public string Account_prefrence_email_subscription { get; set; }
        public string Account_prefrence_receive_member_offers { get; set; }
        public string Account_prefrence_receive_corporate_offers { get; set; }
        #endregion

        public string Payment_method_delete_button { get; set; }

        #region Room Preferences
        /// <summary>
        /// Room preference headings use JsonProperty to map a key onto a *Text property, while the
        /// option labels keep their raw key names. The smoking heading key is
        /// Preferences_smoking_preference, without the room segment that its option keys carry.
        /// </summary>
        [JsonProperty("Preferences_room_title")]
        public string RoomPreferenceTitleText { get; set; }
        [JsonProperty("Preferences_room_bed_type")]
        public string BedTypeText { get; set; }
        public string Preferences_room_bed_type_double { get; set; }
        public string Preferences_room_bed_type_king { get; set; }
        public string Preferences_room_bed_type_no { get; set; }
        [JsonProperty("Preferences_room_location")]
        public string RoomLocationText { get; set; }
        public string Preferences_room_floor_high { get; set; }
        public string Preferences_room_floor_low { get; set; }
        public string Preferences_room_floor_no { get; set; }
        [JsonProperty("Preferences_smoking_preference")]
        public string SmokingPreferenceText { get; set; }
        public string Preferences_room_smoking_preference_smok { get; set; }
        public string Preferences_room_smoking_preference_no_smok { get; set; }
        public string Preferences_room_smoking_preference_no { get; set; }
        #endregion

        #region Notification Preferences

        /// <summary>
        /// Both notification preference headings are mapped by JsonProperty.
        /// </summary>
        [JsonProperty("Preferences_notification_preferences")]
        public string NotificationPreferenceTitleText { get; set; }
        [JsonProperty("Preferences_enable_push_notification")]
        public string EnablePushNotificationText { get; set; }

        #endregion

        /// <summary>
        /// The interest heading is mapped from Preferences_interest_title; its description keys
        /// appear further down as plain properties.
        /// </summary>
        [JsonProperty("Preferences_interest_title")]
        public string InterestPreferencesText { get; set; }

        public string Account_preferemce_updated_successfully_message { get; set; }

        public string Account_details_contact_details_save { get; set; }

        public string Payment_method_failed_to_add_card { get; set; }

        /// <summary>
        /// The expiring points bubble and expiring tier pop-up texts from here are separate from
        /// the Dashboard_expiring keys above, and each needs its own entry in the source.
        /// </summary>
        public string AccountView_points_expirying_bubble_expiring_that_will_text { get; set; }

        public string Account_view_expiring_tier_popup_message_maintain_tier { get; set; }
        public string Account_view_expiring_tier_popup_title_purchase_points { get; set; }
        public string Account_details_unlink_social_login_no { get; set; }
        public string Account_view_expiring_tier_popup_message_yes_please { get; set; }
        public string Date_control_done { get; set; }

        public string Payment_method_not_avaiable_title { get; set; }
        public string Payment_method_not_avaiable_message { get; set; }
        public string Account_view_tier_expiry_bubble_text { get; set; }
        public string Account_view_tier_expiry_popup_yes_please { get; set; }
        public string Account_view_tier_expiry_popup_no { get; set; }

        public string Account_view_spend_currency_to_unlock_tier { get; set; }
        public string Account_view_spend_currency_to_maintain_platinum_tier { get; set; }
        /// <summary>
        /// Camera permission pop-up texts. A second set under Custom_Camera_Permission keys sits at
        /// the end of the class and is filled separately.
        /// </summary>
        public string Camera_permission_popup_title { get; set; }
        public string Camera_permission_popup_please_turn_on { get; set; }
        public string Camera_permission_goto_setting_button { get; set; }

        public string Preferences_interest_description { get; set; }
        public string Preferences_currency_save { get; set; }

        /// <summary>
        /// The interest description also comes as a regular part and a bold part, two keys
        /// alongside the single Preferences_interest_description key above.
        /// </summary>
        public string Preferences_interest_description_regular_text { get; set; }
        public string Preferences_interest_description_bold_text { get; set; }

        #region Maintain \ Upgrade
        /// <summary>
        /// Tier maintain and upgrade texts: unlock keys for the silver, gold and platinum tiers,
        /// two diamond tier texts, and three bubble messages.
        /// </summary>
        public string Account_points_expiring_bubble_full_message { get; set; }
        public string Account_Expiring_dalviren_points_text { get; set; }
        public string Account_spend_points_to_unlock_silver_tier { get; set; }
        public string Account_spend_points_to_unlock_gold_tier { get; set; }
        public string Account_spend_points_to_unlock_platinum_tier { get; set; }
        public string Account_view_diamond_tier { get; set; }
        public string Account_view_congrats_on_diamond_tier { get; set; }
        public string Maintain_Upgrade_Tier_Expiring_Bubble { get; set; }
        public string Maintain_Upgrade_Higher_Tier_Bubble { get; set; }
        public string Maintain_Upgrade_Membership_Tier_Reviewed_Bubble { get; set; }
        #endregion

        /// <summary>
        /// Custom permission pop-up texts for camera and gallery with their OK and don't allow
        /// labels. Custom_Popup_OK is yet another OK key, separate from the others.
        /// </summary>
        public string Custom_Camera_Permission_Popup_Title { get; set; }
        public string Custom_Camera_Permission_Popup_Description { get; set; }
        public string Custom_Gallery_Permission_Popup_Title { get; set; }
        public string Custom_Gallery_Permission_Popup_Description { get; set; }
        public string Custom_Popup_OK { get; set; }
        public string Custom_Popup_Dont_Allow { get; set; }
    }
}
