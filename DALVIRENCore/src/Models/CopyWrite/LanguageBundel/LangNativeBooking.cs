/*
 * Stores a large set of text values as public string properties of a LangModel subclass. Each
 * property is null until code assigns it. Apart from the properties, two members read the five
 * Create_account_ salutation texts. UserSalutations pairs each of them with a fixed key code, and
 * LstSaulation returns the same five texts alone, in the same order. That shared order lets an
 * index in one list find its match in the other. No member formats, validates or chooses between
 * texts, so callers read the property they need and must cope with null; no call order is
 * required.
 */
using System.Collections.Generic;
using DALVIREN.Core.Models.CopyWriteModels;
using Newtonsoft.Json;
namespace DALVIREN.Core.Models.CopyWrite.LanguageBundel
{
    /// <summary>
    /// Screen texts for the in-app booking flow, filled from a language bundle. With default
    /// Newtonsoft.Json settings, each property is matched to a bundle key by its name, ignoring
    /// case. Renaming a property, even to fix its spelling, changes which key it reads, and the
    /// text then stays null. Keep names as they stand unless the bundle keys change with them.
    /// </summary>
    public class LangNativeBooking : LangModel
    {
        /// <summary>
        /// Every text here is a plain auto-property with no default, so it is null until the bundle
        /// supplies it. Callers that display these values must cope with null for keys the bundle
        /// omits.
        /// </summary>
        public string NB_Search_Destination_Placeholder_text { get; set; }
        /// <summary>
        /// Every text is stored on its own. Setting this Cancel text leaves other cancel texts,
        /// such as NB_Room_Selection_cancel or NB_Edit_booking_cancel, unchanged, so each screen
        /// needs its own value filled.
        /// </summary>
        public string NB_Search_Destination_Cancel { get; set; }
        /// <summary>
        /// This text and the next one are separate from the redeem_voucher_marketing_link variants
        /// below. Reading either of them never falls back to a variant, nor a variant to them, when
        /// one is null.
        /// </summary>
        public string NB_Search_Destination_No_matching_destination_found { get; set; }
        public string NB_Search_Destination_Please_check_your_keyword_text { get; set; }
        /// <summary>
        /// The names from here to the remove_applied_promo_code_cancel text share one long prefix,
        /// but the prefix creates no grouping in code. If only some of them are supplied, the rest
        /// stay null.
        /// </summary>
        public string NB_Search_Destination_redeem_voucher_marketing_link_promotion_properties { get; set; }
        public string NB_Search_Destination_redeem_voucher_marketing_link_no_matching_destination_found { get; set; }
        public string NB_Search_Destination_redeem_voucher_marketing_link_please_check_your_keyword_text { get; set; }
        public string NB_Search_Destination_redeem_voucher_marketing_link_search_all_destinations { get; set; }
        public string NB_Search_Destination_redeem_voucher_marketing_link_do_you_wish_to_search_all_destinations { get; set; }
        /// <summary>
        /// This message and the continue and cancel texts under it are three independent values. A
        /// dialog built from them can show a message with a null button label if only some of the
        /// three are set.
        /// </summary>
        public string NB_Search_Destination_redeem_voucher_marketing_link_applied_promo_code_will_be_removed_msg { get; set; }
        public string NB_Search_Destination_redeem_voucher_marketing_link_remove_applied_promo_code_continue { get; set; }
        public string NB_Search_Destination_redeem_voucher_marketing_link_remove_applied_promo_code_cancel { get; set; }
        /// <summary>
        /// None of the confirmation titles that follow is derived from another. A title stays null
        /// even when a similar one, such as NB_Confirmation_title, is set.
        /// </summary>
        public string NB_Search_Confirmation_title { get; set; }
        public string NB_Search_Confirmation_Destination_title { get; set; }
        public string NB_Search_Confirmation_Dates_title { get; set; }
        public string NB_Search_Confirmation_Rooms_Guests_title { get; set; }
        public string NB_Search_Confirmation_Rooms_title { get; set; }
        public string NB_Search_Confirmation_Adults_title { get; set; }
        /// <summary>
        /// This Criteria_Confirmation name is a different property from
        /// NB_Search_Confirmation_Children_Age further down, and each holds its own value.
        /// </summary>
        public string NB_Search_Criteria_Confirmation_children_age { get; set; }
        public string NB_Search_Confirmation_Children_title { get; set; }
        public string NB_Search_Confirmation_Children_Policies_title { get; set; }
        /// <summary>
        /// The policy text is held whole in one string. No member splits it into lines or points,
        /// so any structure it shows comes from the stored text itself.
        /// </summary>
        public string NB_Search_Confirmation_Children_Policy { get; set; }
        public string NB_Search_Confirmation_DoYouHaveACode_title { get; set; }
        /// <summary>
        /// No points balance is read anywhere in this class. The text comes back as stored whether
        /// or not a stay could be fully redeemed, so callers decide when to show it.
        /// </summary>
        public string NB_Search_Criteria_Confirmation_fully_redeem_with_DALVIREN_points { get; set; }
        public string NB_Search_Confirmation_Filter_title { get; set; }
        /// <summary>
        /// The getter returns the stored string unchanged. Any count of applied filters shown with
        /// it must be joined or inserted by the caller, since no member here formats text.
        /// </summary>
        public string NB_Search_Confirmation_Filter_applied_text { get; set; }
        public string NB_Search_Confirmation_Show_Results_Btn_text { get; set; }
        /// <summary>
        /// This text and the one on the next line are filled and read separately, and the class
        /// keeps no combined version of the two.
        /// </summary>
        public string NB_Property_Result_topbar_destination_dates { get; set; }
        public string NB_Property_Result_topbar_rooms_adults_children { get; set; }
        public string NB_Property_Result_full_points_redemption_rates { get; set; }
        public string NB_Property_Result_view_other_rates { get; set; }
        public string NB_Property_Result_properties_found_text { get; set; }
        public string NB_Property_Result_Featured_Property_title { get; set; }
        /// <summary>
        /// Only the wording around prices and points is stored. The amount itself is supplied at
        /// display time, and nothing here rounds or converts it.
        /// </summary>
        public string NB_Property_Result_from_night { get; set; }
        public string NB_Property_Result_from_points_stay { get; set; }
        public string NB_Property_Result_View_Rates { get; set; }
        /// <summary>
        /// A similarly named text, NB_Appartment_List_DALVIREN_Non_Participating_Msg_text, is
        /// declared further down. The two are filled independently and neither replaces the other
        /// when null.
        /// </summary>
        public string NB_Property_Result_DALVIREN_Non_Participating_Msg_text { get; set; }
        public string NB_Property_Result_No_Rooms_text { get; set; }
        /// <summary>
        /// Several minimum-stay texts exist, including the _Error_msg variants declared later. The
        /// class does not choose among them for a case such as a voucher stay or missing dates, so
        /// the caller does.
        /// </summary>
        public string NB_Property_Result_Minimum_stay_required_text { get; set; }
        public string NB_Property_Result_External_Site_text { get; set; }
        /// <summary>
        /// The spelling in this name is part of the key it is matched to. Leave it as is.
        /// </summary>
        public string NB_Property_Result_API_failure_property_details_are_unavailabel_at_the_moment { get; set; }
        /// <summary>
        /// This label is a separate value from the failure message above it. If the message is set
        /// and this label is not, any button that uses it has null text.
        /// </summary>
        public string NB_Property_Result_API_failure_refresh { get; set; }
        /// <summary>
        /// These two texts are separate from NB_Property_Result_Per_Stay_text and
        /// NB_Property_Result_Per_Night_text, which are declared later. A screen that reads the
        /// later pair shows null if only this pair is supplied.
        /// </summary>
        public string NB_Property_Result_Total_Stay { get; set; }
        public string NB_Property_Result_Per_Night { get; set; }
        public string NB_Property_Result_Price_Display_title { get; set; }
        /// <summary>
        /// This apply label and NB_Sort_By_apply further down hold separate values. Updating one
        /// does not change the other.
        /// </summary>
        public string NB_Property_Result_SortBy_ApplyBtn_text { get; set; }
        /// <summary>
        /// The filter texts below are labels only. Filter categories, their options and which of
        /// them are active are not held in this class.
        /// </summary>
        public string NB_Filter_title { get; set; }
        public string NB_Filter_Clear_All_text { get; set; }
        public string NB_Filter_FilterBy_text { get; set; }
        public string NB_Filter_brands { get; set; }
        public string NB_Filter_property_type { get; set; }
        public string NB_Filter_facilities { get; set; }
        public string NB_Filter_ApplyBtn_text { get; set; }
        public string NB_Filter_city { get; set; }
        public string NB_Filter_rate_type { get; set; }
        public string NB_Filter_room_type { get; set; }
        public string NB_Filter_room_size { get; set; }
        /// <summary>
        /// No count or condition is attached to this message. Nothing in this class decides when it
        /// shows, for example after filters leave no results.
        /// </summary>
        public string NB_Filter_no_results_found_change_filters_msg { get; set; }
        /// <summary>
        /// The three rate-type labels are plain strings with no link to any rate code. Declaration
        /// order has no effect on any list this class builds.
        /// </summary>
        public string NB_Filter_rate_type_DALVIREN_member_rate { get; set; }
        public string NB_Filter_rate_type_nonRefundable { get; set; }
        public string NB_Filter_rate_type_Free_Cancellation { get; set; }
        public string NB_Property_Result_Sort_By_title { get; set; }
        /// <summary>
        /// Unlike the salutations, the sort option labels are not collected into any list by this
        /// class. A caller that shows sort choices reads each property by name.
        /// </summary>
        public string NB_Property_Result_Sort_City_PropertyNameAZ { get; set; }
        public string NB_Property_Result_Sort_City_PropertyNameZA { get; set; }
        public string NB_Property_Result_Sort_City_Lowest_Rate { get; set; }
        public string NB_Property_Result_Sort_City_Highest_Rate { get; set; }
        public string NB_Sort_By_apply { get; set; }
        public string NB_Property_Result_Sort_Country_CityAZ { get; set; }
        public string NB_Property_Result_Sort_Country_CityZA { get; set; }
        /// <summary>
        /// The related valid-code texts, one for no inventory and one for a code not configured for
        /// the property, come later. Each of these is a separate value.
        /// </summary>
        public string NB_Property_List_Invalid_Promo_or_corporate_code { get; set; }
        public string NB_Property_Details_reviews { get; set; }
        public string NB_Property_Details_more_details { get; set; }
        public string NB_Property_Details_less_details { get; set; }
        public string NB_Property_Details_facilities_amenities { get; set; }
        public string NB_Property_Details_view_more_facilities { get; set; }
        public string NB_Property_Details_additional_information { get; set; }
        public string NB_Property_Details_good_to_know { get; set; }
        /// <summary>
        /// Any check-in or check-out time shown with this label and the next must be joined to it
        /// by the caller, because only the label is stored.
        /// </summary>
        public string NB_Property_Details_check_in_from { get; set; }
        public string NB_Property_Details_check_out_before { get; set; }
        public string NB_Property_Details_language_our_staff_speak { get; set; }
        public string NB_Property_Details_cards_accepted_at_property { get; set; }
        public string NB_Property_Details_cancellation_prepayment { get; set; }
        public string NB_Property_Details_facilities_amenities_title { get; set; }
        public string NB_Property_Details_other_facilities_amenities_title { get; set; }
        public string NB_Property_Details_additional_information_title { get; set; }
        public string NB_Property_Details_location_title { get; set; }
        public string NB_Property_Details_get_directions { get; set; }
        public string NB_Property_Details_guest_reviews_title { get; set; }
        public string NB_Property_Details_guest_reviews_more_details { get; set; }
        public string NB_Property_Details_guest_reviews_view_more { get; set; }
        public string NB_Property_Details_powered_by { get; set; }
        /// <summary>
        /// These singular Property_Detail names differ from the plural Property_Details group
        /// above. They are also separate from NB_Calendar_check_in and NB_Confirmation_check_in,
        /// and each gets its own value.
        /// </summary>
        public string NB_Property_Detail_check_in { get; set; }
        public string NB_Property_Detail_check_out { get; set; }
        /// <summary>
        /// The popup title and message are two properties. Setting one does not set the other, so a
        /// half-filled popup can have a null title or body.
        /// </summary>
        public string NB_New_search_popup_title { get; set; }
        public string NB_New_search_popup_message { get; set; }
        public string NB_Room_Details_more_details { get; set; }
        public string NB_Room_Details_show_less { get; set; }
        public string NB_Room_Details_charges_apply { get; set; }
        /// <summary>
        /// Each room-area label is independent, and the class holds no list of areas or map from an
        /// area code to a text. Adding an area means adding a property here and reading it where
        /// needed.
        /// </summary>
        public string NB_Room_Details_Living { get; set; }
        public string NB_Room_Details_Balcony { get; set; }
        public string NB_Room_Details_Bedroom { get; set; }
        public string NB_Room_Details_Bathroom { get; set; }
        public string NB_Room_Details_Kitchen { get; set; }
        public string NB_Room_Details_Other { get; set; }
        /// <summary>
        /// The "Appartment" spelling recurs across this group of names. It must match the bundle
        /// keys, so change it only together with them.
        /// </summary>
        public string NB_Appartment_List_Result_Rooms_found_text { get; set; }
        /// <summary>
        /// These Room_Rates texts are distinct from the similar Property_Result texts above. A
        /// value given to one set never appears in the other.
        /// </summary>
        public string NB_Room_Rates_total_stay { get; set; }
        public string NB_Room_Rates_per_night { get; set; }
        public string NB_Room_Rates_from_stay { get; set; }
        public string NB_Room_Rates_from_night { get; set; }
        public string NB_Appartment_List_DALVIREN_Non_Participating_Msg_text { get; set; }        
        /// <summary>
        /// Only the wording is stored, not the number of rooms left. For a count of 1, the class
        /// does not choose between this and NB_Appartment_List_Last_room_Available; the caller
        /// does.
        /// </summary>
        public string NB_Appartment_List_Last_rooms_count { get; set; }
        /// <summary>
        /// The rate tags are independent strings. Whether a rate gets one, several or none of them
        /// is not decided here.
        /// </summary>
        public string NB_Appartment_List_rate_tag_nonRefundable { get; set; }
        public string NB_Appartment_List_rate_tag_No_Point_Voucher_Redemption { get; set; }
        public string NB_Appartment_List_rate_tag_App_exclusive { get; set; }
        public string NB_Appartment_List_rate_tag_Mobile_exclusive { get; set; }
        public string NB_Appartment_List_No_point_earn { get; set; }
        /// <summary>
        /// No point amount is calculated in this class. The number of points a stay earns comes
        /// from elsewhere and is placed with this text by the caller.
        /// </summary>
        public string NB_Appartment_List_earn_upto_points { get; set; }
        public string NB_Room_Rates_more_details { get; set; }
        /// <summary>
        /// No percentage is computed here. For a rate saving 20 percent, the 20 must be worked out
        /// and placed with the text by the caller, because the getter returns the stored string as
        /// it is.
        /// </summary>
        public string NB_Appartment_List_Save_Percentage { get; set; }
        /// <summary>
        /// The not-inclusive and inclusive texts are two values. Which one applies to a shown price
        /// is not tracked in this class.
        /// </summary>
        public string NB_Appartment_List_Not_inclusive_of_taxes_and_fees { get; set; }
        public string NB_Appartment_List_inclusive_of_taxes_and_fees { get; set; }
        public string NB_Room_Rates_select { get; set; }
        public string NB_Room_Selection_cancel { get; set; }
        public string NB_Room_Selection_done { get; set; }
        public string NB_Appartment_List_Remove_Selected_Rooms { get; set; }
        /// <summary>
        /// For a count of 1 a caller would read the One_Room text, and for a count of 3 the N_Rooms
        /// text. The class provides both and picks neither.
        /// </summary>
        public string NB_Appartment_List_Select_One_Room { get; set; }
        public string NB_Appartment_List_Select_N_Rooms { get; set; }
        public string NB_Appartment_List_selected_rates_count { get; set; }
        public string NB_View_Room_Selection_view_selection { get; set; }
        public string NB_View_Room_Selection_book { get; set; }
        public string NB_View_Room_Selection_your_selection { get; set; }
        public string NB_View_Room_Selection_not_inclusive_of_taxes_and_fees { get; set; }
        /// <summary>
        /// The cart-level and item-level error texts are separate. An error shown on one cart entry
        /// needs the second, and it stays null if only the first is supplied.
        /// </summary>
        public string NB_Appartment_List_Cart_error_text { get; set; }
        public string NB_Appartment_List_Cart_Item_error_text { get; set; }
        /// <summary>
        /// The spelling in this name is part of its key. Correcting it would stop the text from
        /// loading.
        /// </summary>
        public string NB_Max_Room_Selection_selected_maxinum_number_of_rooms_msg { get; set; }
        public string NB_Max_Room_Selection_remove_other_selection_to_select_this_room_msg { get; set; }
        public string NB_Max_Room_Selection_ok { get; set; }
        /// <summary>
        /// These four texts make up one prompt: question, message, proceed and cancel. Each is
        /// filled on its own, so any of them can be null while the others are set.
        /// </summary>
        public string NB_Room_not_enough_to_accommodate_guest_are_you_sure { get; set; }
        public string NB_Room_not_enough_to_accommodate_guest_message { get; set; }
        public string NB_Room_not_enough_to_accommodate_guest_proceed { get; set; }
        public string NB_Room_not_enough_to_accommodate_guest_cancel { get; set; }
        public string NB_Exceeds_Rooms_Available_message { get; set; }
        /// <summary>
        /// The rooms-left number is not stored here. With 2 rooms remaining, the 2 must be put into
        /// the text by the caller.
        /// </summary>
        public string NB_Exceeds_Rooms_Available_we_have_n_rooms_left { get; set; }
        public string NB_Exceeds_Rooms_Available_ok { get; set; }
        /// <summary>
        /// The deletion prompt uses its own confirm and cancel labels. They are not shared with the
        /// Room_Selection or Booking_Cancellation texts.
        /// </summary>
        public string NB_Room_Deletion_are_you_sure { get; set; }
        public string NB_Room_Deletion_selected_rooms_will_be_removed { get; set; }
        public string NB_Room_Deletion_confirm { get; set; }
        public string NB_Room_Deletion_cancel { get; set; }
        public string NB_Room_Rates_booking_policies { get; set; }
        public string NB_Room_Announcement_dismiss_all { get; set; }
        /// <summary>
        /// The guest sign-in prompt texts below are independent. The order they appear in on screen
        /// is set by the caller, not by their declaration order.
        /// </summary>
        public string NB_Guest_Prompt_To_Login_not_a_member_msg { get; set; }
        public string NB_Guest_Prompt_To_Login_best_rate_guarantee { get; set; }
        public string NB_Guest_Prompt_To_Login_exclusive_member_rates { get; set; }
        public string NB_Guest_Prompt_To_Login_earn_DALVIREN_points_to_redeem_free_nights { get; set; }
        public string NB_Guest_Prompt_To_Login_sign_in { get; set; }
        public string NB_Guest_Prompt_To_Login_join_and_book { get; set; }
        public string NB_Guest_Prompt_To_Login_or { get; set; }
        public string NB_Guest_Prompt_To_Login_continue_as_guest { get; set; }
        public string NB_Guest_Prompt_To_Login_member_exclusive_rate_book_and_enjoy_these_perks { get; set; }
        public string NB_Guest_Prompt_To_Login_select_another_rate { get; set; }
        public string NB_Property_List_no_available_apartment_or_room_for_selected_property { get; set; }
        public string NB_Property_List_Other_available_properties_in_City { get; set; }
        /// <summary>
        /// The add-on texts hold labels only. Selected add-ons, quantities and their charges are
        /// not kept in this class.
        /// </summary>
        public string NB_Add_On_select_add_ons { get; set; }
        public string NB_Add_On_clear_all { get; set; }
        public string NB_Add_On_total_add_ons_incl_tax { get; set; }
        public string NB_AddOns_total_selected_addons_count { get; set; }
        public string NB_Add_On_room_number { get; set; }
        public string NB_Add_On_total_booking_incl_tax { get; set; }
        public string NB_Add_On_next { get; set; }
        /// <summary>
        /// No flight number or arrival time entered by a user is stored in this class. The
        /// properties from here only label those fields and give their hint texts.
        /// </summary>
        public string NB_Airport_Add_On_select_airport_transfer_options { get; set; }
        public string NB_Airport_Add_On_more_details { get; set; }
        public string NB_Airport_Transfer_title { get; set; }
        public string NB_Airport_Add_On_enter_flight_no_arrival_time { get; set; }
        public string NB_Airport_Add_On_update_later_in_upcoming_reservation_msg { get; set; }
        public string NB_Airport_Add_On_flight_no { get; set; }
        public string NB_Airport_Add_On_enter_flight_no { get; set; }
        public string NB_Airport_Add_On_arrival_time { get; set; }
        public string NB_Airport_Add_On_enter_arrival_time { get; set; }
        public string NB_Airport_Add_On_total_charges_incl_tax { get; set; }
        public string NB_Airport_Add_On_add_to_reservation { get; set; }
        public string NB_Airport_Add_On_clear { get; set; }
        /// <summary>
        /// The one-way and two-way titles and subtitles are four separate values. Which pair to
        /// show for a chosen transfer is decided by the caller.
        /// </summary>
        public string NB_Airport_Add_On_1_way_airport_transfer_title { get; set; }
        public string NB_Airport_Add_On_2_way_airport_transfer_title { get; set; }
        public string NB_Airport_Add_On_1_way_airport_transfer_subtitle { get; set; }
        public string NB_Airport_Add_On_2_way_airport_transfer_subtitle { get; set; }
        public string NB_Add_On_Non_Flat_select_the_number_of_pax_you_want_to_include { get; set; }
        /// <summary>
        /// These Non_Flat adults and children labels are separate from
        /// NB_AddOns_Selected_addons_no_of_Adults and NB_AddOns_Selected_addons_no_of_Children
        /// declared later.
        /// </summary>
        public string NB_Add_On_Non_Flat_adults { get; set; }
        public string NB_Add_On_Non_Flat_children { get; set; }
        public string NB_Add_On_Non_Flat_curreny_code_addon_charges_pax { get; set; }
        public string NB_Add_On_Non_Flat_total_charges_incl_tax { get; set; }
        public string NB_Add_On_Non_Flat_clear { get; set; }
        public string NB_Add_On_Non_Flat_add_to_reservation { get; set; }
        public string NB_Add_On_Flat_select_add_on_for_your_room { get; set; }
        public string NB_Add_On_Flat_total_charges_incl_tax { get; set; }
        public string NB_Add_On_Flat_add_to_reservation { get; set; }
        /// <summary>
        /// Though named differently from the Add_On texts around it, this is an ordinary property
        /// with its own value.
        /// </summary>
        public string NB_Addons_Select { get; set; }
        public string NB_Add_On_1_way_airport_transfer { get; set; }
        /// <summary>
        /// The adult, child and night counts these names mention are not stored here. For 2 adults,
        /// 1 child and 3 nights, all three numbers come from the caller.
        /// </summary>
        public string NB_Add_On_x_adults_x_children { get; set; }
        public string NB_Add_On_x_adults_x_children_x_nights { get; set; }
        public string NB_Add_On_quantity { get; set; }
        public string NB_Add_On_quantity_x_nights { get; set; }
        /// <summary>
        /// The payment summary texts below are labels. Totals, currencies and chosen payment
        /// methods are not held in this class.
        /// </summary>
        public string NB_Summary_Payment_title { get; set; }
        public string NB_Summary_Payment_date_nights_format { get; set; }
        public string NB_Payment_summary_page_dates_range_and_days_difference { get; set; }
        public string NB_Summary_Payment_room_x_room_type_name { get; set; }
        public string NB_Summary_Payment_non_refundable { get; set; }
        public string NB_Summary_Payment_charges_summary { get; set; }
        public string NB_Summary_Payment_add_ons { get; set; }
        public string NB_Summary_Payment_manage_add_ons { get; set; }
        public string NB_Summary_Payment_voucher { get; set; }
        public string NB_Summary_Payment_select_or_enter_code { get; set; }
        /// <summary>
        /// The points balance is not held here. This text and
        /// NB_Payment_summary_page_Redeemable_DALVIREN_Points further down are separate values.
        /// </summary>
        public string NB_Summary_Payment_you_have_DALVIREN_points { get; set; }
        public string NB_Upcoming_multiple_reservation_summary_payment_redeem_points { get; set; }
        public string NB_Summary_Payment_edit_points { get; set; }
        public string NB_Summary_Payment_total_charges_incl_tax { get; set; }
        public string NB_Summary_Payment_view_breakdown { get; set; }
        /// <summary>
        /// This text and the total charges text above are separate properties. The class keeps no
        /// link between them or between the amounts they label.
        /// </summary>
        public string NB_Summary_Payment_total_payable_now_incl_tax { get; set; }
        public string NB_Summary_Payment_preferred_currency { get; set; }
        public string NB_Summary_Payment_alternative_currency_message { get; set; }
        public string NB_Summary_Payment_guest_details { get; set; }
        public string NB_Summary_Payment_special_request { get; set; }
        public string NB_Summary_Payment_no_special_request { get; set; }
        public string NB_Summary_Payment_payment_method { get; set; }
        /// <summary>
        /// Card digits and expiry dates are not held in this class. Only the wording placed around
        /// them is.
        /// </summary>
        public string NB_Summary_Payment_card_ending_with { get; set; }
        public string NB_Summary_Payment_card_expiry { get; set; }
        public string NB_Summary_Payment_card_default { get; set; }
        public string NB_Summary_Payment_pre_paid_payment_description { get; set; }
        public string NB_Summary_Payment_required_field { get; set; }
        public string NB_Summary_Payment_agree_PDPA_consent { get; set; }
        public string NB_Summary_Payment_enter_your_payment_method { get; set; }
        /// <summary>
        /// There are three payment description texts, named for different payment setups. With no
        /// payment-type field to choose by, the caller picks the one that applies.
        /// </summary>
        public string NB_Summary_Payment_cc_guarantee_payment_description { get; set; }
        public string NB_Summary_Payment_confirm_booking { get; set; }
        public string NB_Summary_Payment_fully_redeemed_payment_description { get; set; }
        public string NB_Summary_Payment_pre_paid_plus_cc_guarantee_payment_description { get; set; }
        public string NB_Summary_Payment_enter_guest_details { get; set; }

        /// <summary>
        /// The voucher selection texts are plain strings. The list of vouchers and whether any are
        /// available are not tracked here.
        /// </summary>
        public string NB_select_voucher { get; set; }
        public string NB_no_voucher_available { get; set; }
        public string NB_enter_voucher_code { get; set; }

        /// <summary>
        /// The rounding this text mentions is not done in this class, which holds no amounts. The
        /// message and any rounded figure reach the screen separately.
        /// </summary>
        public string NB_Redeem_Points_displayed_amount_can_be_different_due_to_rounding { get; set; }
        public string NB_Redeem_Points_redeem_points_title { get; set; }
        public string NB_Redeem_Points_payment_details { get; set; }
        public string NB_Redeem_Points_redeemable_charges { get; set; }
        public string NB_Redeem_Points_voucher_discount { get; set; }
        public string NB_Redeem_Points_redeemed { get; set; }
        public string NB_Redeem_Points_net_charges_incl_tax { get; set; }
        public string NB_Redeem_Points_redeem_button_text { get; set; }

        /// <summary>
        /// The price breakdown labels below carry no values. Each charge line's amount is supplied
        /// by the caller next to its label.
        /// </summary>
        public string NB_Price_Breakdown_price_breakdown_title { get; set; }
        public string NB_Price_Breakdown_room_number_room_type { get; set; }
        public string NB_Price_Breakdown_charges { get; set; }
        /// <summary>
        /// For a 3-night stay, the 3 is not provided by this class; the n in the name is just part
        /// of the property name.
        /// </summary>
        public string NB_Price_Breakdown_n_nights { get; set; }
        public string NB_Price_Breakdown_fees_and_taxes { get; set; }
        public string NB_Price_Breakdown_service_charge { get; set; }
        public string NB_Price_Breakdown_GST { get; set; }
        public string NB_Price_Breakdown_Add_ons_incl_tax { get; set; }
        public string NB_Price_Breakdown_voucher_redeemed { get; set; }
        public string NB_Price_Breakdown_redeem_DALVIREN_points { get; set; }
        public string NB_Price_Breakdown_total { get; set; }
        public string NB_Price_Breakdown_total_charges_incl_tax { get; set; }
        public string NB_Price_Breakdown_charges_incl_tax { get; set; }

        /// <summary>
        /// The bottom sheet title and its ok label are two values. Setting one does not set the
        /// other.
        /// </summary>
        public string NB_Charges_Per_Night_bottomsheet_charges_per_night_title { get; set; }
        public string NB_Charges_Per_Night_bottomsheet_ok { get; set; }

        /// <summary>
        /// The redemption bottom sheet texts are separate from the Redeem_Points and Redeemed_point
        /// texts elsewhere. They share no storage.
        /// </summary>
        public string NB_Redeem_DALVIREN_Points_Bottomsheet_title { get; set; }
        public string NB_Redeem_DALVIREN_Points_Bottomsheet_points_redeemed { get; set; }
        public string NB_Redeem_DALVIREN_Points_Bottomsheet_total_redeemed { get; set; }
        public string NB_Redeem_DALVIREN_Points_Bottomsheet_points_redemption_amount_conversion_rounding_message { get; set; }
        public string NB_Redeem_DALVIREN_Points_Bottomsheet_ok { get; set; }

        /// <summary>
        /// The single-room and all-room removal prompts are two parallel sets of four texts each.
        /// Nothing is shared between them, so both sets must be filled for both prompts to be
        /// complete.
        /// </summary>
        public string NB_Booking_Cancellation_Policy_title { get; set; }
        public string NB_Booking_Cancellation_room_number_room_type_room_plan { get; set; }
        public string NB_Booking_Cancellation_total_charges_incl_tax { get; set; }
        public string NB_Booking_Cancellation_booking_policies { get; set; }
        public string NB_Booking_Cancellation_non_refundable { get; set; }
        public string NB_Booking_Cancellation_remove_single_room_are_you_sure { get; set; }
        public string NB_Booking_Cancellation_remove_single_room_message { get; set; }
        public string NB_Booking_Cancellation_remove_single_room_continue { get; set; }
        public string NB_Booking_Cancellation_remove_single_room_cancel { get; set; }
        public string NB_Booking_Cancellation_remove_all_room_are_you_sure { get; set; }
        public string NB_Booking_Cancellation_remove_all_room_message { get; set; }
        public string NB_Booking_Cancellation_remove_all_room_continue { get; set; }
        public string NB_Booking_Cancellation_remove_all_room_cancel { get; set; }

        /// <summary>
        /// Whether a rate changed or a room became unavailable is not tracked here. These texts
        /// only hold the wording for those cases.
        /// </summary>
        public string NB_Summary_Payment_room_rate_updated_tap_to_view_rate { get; set; }
        public string NB_Summary_Payment_room_rate_has_been_updated { get; set; }
        public string NB_Summary_Payment_room_no_longer_available_please_remove_select_another_room { get; set; }
        public string NB_Summary_Payment_bubble_error_message { get; set; }
        public string NB_Summary_Payment_booking_failed { get; set; }
        public string NB_Summary_Payment_booking_failed_unable_to_proceed_please_try_again_message { get; set; }
        public string NB_Summary_Payment_booking_failed_ok { get; set; }

        /// <summary>
        /// The payment method texts below are field labels, hints and messages. No card number,
        /// name or code entered by a user is stored in this class.
        /// </summary>
        public string NB_Payment_Method_payment_method_title { get; set; }
        public string NB_Payment_Method_saved_cards { get; set; }
        public string NB_Payment_Method_card_ending_with { get; set; }
        public string NB_Payment_Method_expiry_date { get; set; }
        public string NB_Payment_Method_default { get; set; }
        public string NB_Payment_Method_other { get; set; }
        public string NB_Payment_Method_confirm { get; set; }
        public string NB_Payment_Method_CC_title { get; set; }
        public string NB_Payment_Method_CC_guarantee_we_need_your_credit_card_details_message { get; set; }
        public string NB_Payment_Method_card_type { get; set; }
        public string NB_Payment_Method_select_a_card_type { get; set; }
        public string NB_Payment_Method_name_on_card { get; set; }
        public string NB_Payment_Method_name_on_card_hint_text { get; set; }
        public string NB_Payment_Method_name_assist { get; set; }
        public string NB_Payment_Method_card_number { get; set; }
        public string NB_Payment_Method_card_number_hint_text { get; set; }
        public string NB_Payment_Method_expiration_date { get; set; }
        public string NB_Payment_Method_MM_YY { get; set; }
        public string NB_Payment_Method_CCV { get; set; }
        public string NB_Payment_Method_CCV_hint_text { get; set; }
        /// <summary>
        /// This class does no length check. The 3 and 4 appear only in the property name, and the
        /// message text is whatever value is assigned.
        /// </summary>
        public string NB_Payment_Method_must_be_3_or_4_characters { get; set; }
        public string NB_Payment_Method_CCV_is_invalid { get; set; }
        public string NB_Payment_Method_invalid_expiration_date { get; set; }
        public string NB_Payment_Method_enter_a_valid_card_number { get; set; }
        /// <summary>
        /// The apply and done labels of the card type sheet are separate values. A screen that uses
        /// both needs both filled.
        /// </summary>
        public string NB_Payment_Method_select_card_type_bottomsheet_title { get; set; }
        public string NB_Payment_Method_select_card_type_bottomsheet_apply { get; set; }
        public string NB_Payment_Method_select_card_type_bottomsheet_done { get; set; }
        public string NB_Payment_Method_Required_field { get; set; }

        /// <summary>
        /// The guest details texts are labels and hints only. No guest name, email or phone number
        /// is held in this class.
        /// </summary>
        public string NB_Guest_Details_guest_details_title { get; set; }
        public string NB_Guest_Details_make_sure_your_details_are_correct_below { get; set; }
        public string NB_Guest_Details_indicates_required_fields { get; set; }
        public string NB_Guest_Details_reservation_details { get; set; }
        public string NB_Guest_Details_salutation { get; set; }
        public string NB_Guest_Details_firstname { get; set; }
        public string NB_Guest_Details_lastname { get; set; }
        public string NB_Guest_Details_emailaddress { get; set; }
        public string NB_Guest_Details_country_region_of_residence { get; set; }
        public string NB_Guest_Details_contact_information { get; set; }
        public string NB_Guest_Details_phone_number { get; set; }
        public string NB_Guest_Details_confirm { get; set; }
        public string NB_Guest_Details_select { get; set; }
        public string NB_Guest_Details_first_name_hint_text { get; set; }
        public string NB_Guest_Details_last_name_hint_text { get; set; }
        public string NB_Guest_Details_email_address_hint_text { get; set; }
        public string NB_Guest_Details_phone_number_hint_text { get; set; }
        public string NB_Guest_Details_be_a_member { get; set; }
        public string NB_Guest_Details_join_galrerel_star_rewards_message { get; set; }
        /// <summary>
        /// Only labels and hints for the password fields are stored. Comparing a password with its
        /// confirmation is not done by any member here.
        /// </summary>
        public string NB_Guest_Details_password { get; set; }
        public string NB_Guest_Details_confirm_password { get; set; }
        public string NB_Guest_Details_password_hint_text { get; set; }
        public string NB_Guest_Details_confirm_password_hint_text { get; set; }
        public string NB_Guest_Details_referral_code { get; set; }
        public string NB_Guest_Details_enter_code { get; set; }

        /// <summary>
        /// The special request title, field hint and confirm label are three independent values.
        /// </summary>
        public string NB_Special_Request_special_request_title { get; set; }
        public string NB_Special_Request_enter_your_request { get; set; }
        public string NB_Special_Request_confirm { get; set; }

        /// <summary>
        /// The PDPA notice, checkbox message and ok label are separate strings, kept apart from the
        /// NB_Summary_Payment_PDPA texts declared later.
        /// </summary>
        public string NB_PDPA_personal_data_protection_notice_and_consent { get; set; }
        public string NB_PDPA_checkbox_message { get; set; }
        public string NB_PDPA_ok { get; set; }

        public string NB_Edit_Booking_are_you_sure { get; set; }
        public string NB_Edit_Booking_any_changes_made_will_remove_your_current_selection_affect_availability_and_rates_message { get; set; }
        public string NB_Edit_Booking_continue { get; set; }
        /// <summary>
        /// This name differs in letter case from the NB_Edit_Booking_ names above. C# treats names
        /// that differ only in case as different identifiers.
        /// </summary>
        public string NB_Edit_booking_cancel { get; set; }

        /// <summary>
        /// The reset popup's title, message and ok label are three values. Setting one does not set
        /// the others.
        /// </summary>
        public string NB_Points_Redemption_Reset_popup_title { get; set; }
        public string NB_Points_Redemption_Reset_popup_message { get; set; }
        public string NB_Points_Redemption_Reset_popup_ok { get; set; }

        public string NB_Confirmation_title { get; set; }
        public string NB_Confirmation_you_are_all_set_for_your_stay { get; set; }
        /// <summary>
        /// The logged-in message and the guest message further down are separate texts. This class
        /// has no flag telling which user type is active.
        /// </summary>
        public string NB_confirmation_Payment_summary_confirmation_msg_for_loggedin_user { get; set; }
        public string NB_Confirmation_check_in { get; set; }
        public string NB_Confirmation_check_out { get; set; }
        public string NB_Confirmation_guest_name { get; set; }
        /// <summary>
        /// This is only a label. No calendar entry is created anywhere in this class.
        /// </summary>
        public string NB_Confirmation_add_to_calendar { get; set; }
        public string NB_Confirmation_summary_of_charges { get; set; }
        public string NB_Confirmation_confirmation_no { get; set; }
        public string NB_Confirmation_room_number_room_type_room_rate { get; set; }
        public string NB_Confirmation_charges { get; set; }
        public string NB_Confirmation_n_nights { get; set; }
        public string NB_Confirmation_fees_and_taxes { get; set; }
        public string NB_Confirmation_add_ons_incl_tax { get; set; }
        public string NB_Confirmation_points_redeemed { get; set; }
        public string NB_Confirmation_cancellation_policy { get; set; }
        public string NB_Confirmation_total_charges_incl_tax { get; set; }
        /// <summary>
        /// The amount-paid and outstanding-amount texts are independent. The figures under them,
        /// and how they relate, are not held here.
        /// </summary>
        public string NB_Confirmation_amount_paid_incl_tax { get; set; }
        public string NB_Confirmation_preferred_currency { get; set; }
        public string NB_Confirmation_alternative_currency_message { get; set; }
        public string NB_Payment_summary_page_Earn_DALVIREN_Points { get; set; }
        public string NB_Confirmation_special_request { get; set; }
        public string NB_Confirmation_no_special_request { get; set; }
        public string NB_Confirmation_back_to_home { get; set; }
        public string NB_Confirmation_outstanding_amount_due_incl_tax { get; set; }
        public string NB_Confirmation_payment_information { get; set; }
        public string NB_Confirmation_card_ending_with { get; set; }
        public string NB_Confirmation_CC_guarantee_payment_description { get; set; }
        public string NB_Confirmation_pre_paid_CC_guarantee_payment_description { get; set; }
        public string NB_confirmation_Payment_summary_confirmation_msg_for_guest_user { get; set; }

        /// <summary>
        /// The shopping cart popup texts below are independent. Whether previous selections exist
        /// is not tracked in this class.
        /// </summary>
        public string NB_Shopping_Cart_popup_would_you_like_to_review_your_previous_room_selections { get; set; }
        public string NB_Shopping_Cart_popup_message { get; set; }
        public string NB_Shopping_Cart_popup_view_previous_selections { get; set; }
        public string NB_Shopping_Cart_popup_start_a_new_search { get; set; }
        public string NB_Shopping_Cart_room_you_selected_is_no_longer_available_message { get; set; }
        public string NB_Shopping_Cart_room_is_no_longer_available_message { get; set; }

        public string NB_Calendar_choose_date { get; set; }
        public string NB_Calendar_check_in { get; set; }
        public string NB_Calendar_check_out { get; set; }
        /// <summary>
        /// The night count named here is not stored. The class also keeps NB_Calendar_night_text
        /// and NB_Calendar_nights_text but does not choose between them for a given count.
        /// </summary>
        public string NB_Calendar_confirm_for_n_night { get; set; }
        public string NB_Calendar_select_date { get; set; }
        public string NB_Calendar_confirm { get; set; }
        /// <summary>
        /// Unlike its neighbours, this name has no NB_ prefix. It is still an ordinary property of
        /// this class and is assigned the same way.
        /// </summary>
        public string BMC_CheckInDateLabel { get; set; }
        public string BMC_CheckOutDateLabel { get; set; }
        public string BMC_WaitingForCheckIn { get; set; }
        /// <summary>
        /// This minimum-stay error text is declared among the calendar texts but is separate from
        /// the other minimum-stay texts in the class.
        /// </summary>
        public string NB_Property_Result_Minimum_stay_required_Error_msg { get; set; }
        public string NB_Calendar_nights_text { get; set; }
        public string NB_Calendar_night_text { get; set; }

        /// <summary>
        /// The promotion, corporate and voucher texts are three labels. The type of code a user
        /// enters is not stored here.
        /// </summary>
        public string NB_Search_Confirmation_DoYouHaveACode_promotion { get; set; }
        public string NB_Search_Confirmation_DoYouHaveACode_corporate { get; set; }
        public string NB_Search_Confirmation_DoYouHaveACode_voucher { get; set; }
        public string NB_Search_Confirmation_DoYouHaveACode_enter_code { get; set; }
        public string NB_Search_Confirmation_DoYouHaveACode_invalid_code_errortext { get; set; }
        public string NB_Search_Confirmation_DoYouHaveACode_apply { get; set; }
        /// <summary>
        /// The link-voucher dialog uses its own yes and no labels, which are not shared with any
        /// other dialog.
        /// </summary>
        public string NB_Link_Voucher_to_Account_title { get; set; }
        public string NB_Link_Voucher_to_Account_desc { get; set; }
        public string NB_Link_Voucher_to_Account_yes { get; set; }
        public string NB_Link_Voucher_to_Account_no { get; set; }
        public string NB_Property_Result_voucher_minimum_nights_required_for_this_voucher { get; set; }
        public string NB_Property_Result_voucher_cant_used_for_selected_stay_period_Error_msg { get; set; }
        public string NB_Property_Result_voucher_voucher_no_longer_valid { get; set; }
        public string NB_Property_Result_voucher_Minimum_stay_offer_no_longer_valid_Error_msg { get; set; }
        /// <summary>
        /// Nothing here counts or checks the nights in a stay. Deciding that a voucher's minimum is
        /// not met happens outside this class.
        /// </summary>
        public string NB_Property_Result_voucher_A_nights_stay_required_for_this_voucher { get; set; }
        public string NB_Search_Confirmation_voucher_can_only_book_one_room_with_the_selected_voucher { get; set; }
        public string NB_Search_Confirmation_voucher_exceeded_maximum_adults_allowed_for_voucher { get; set; }
        public string NB_Property_List_Valid_Promo_or_corporate_code_but_no_inventry { get; set; }
        public string NB_Redeem_voucher_voucher_doesnt_qualify_min_spend_criteria_error { get; set; }
        public string NB_Redeem_voucher_A_minimum_nights_stay_required_to_apply_this_voucher { get; set; }
        public string NB_Search_Result_and_voucher_validation_voucher_not_applicable { get; set; }
        /// <summary>
        /// The CashDiscount and rateSpecific popups are two parallel sets of three texts. Each set
        /// is filled on its own.
        /// </summary>
        public string NB_Redeem_voucher_CashDiscount_Voucher_no_longer_available_popup_title { get; set; }
        public string NB_Redeem_voucher_CashDiscount_Voucher_no_longer_available_popup_description { get; set; }
        public string NB_Redeem_voucher_CashDiscount_Voucher_no_longer_available_popup_ok { get; set; }
        public string NB_Redeem_voucher_rateSpecific_Voucher_no_longer_available_popup_title { get; set; }
        public string NB_Redeem_voucher_rateSpecific_Voucher_no_longer_available_popup_description { get; set; }
        public string NB_Redeem_voucher_rateSpecific_Voucher_no_longer_available_popup_ok { get; set; }

        /// <summary>
        /// The popups below each have their own title, description and buttons. No button label is
        /// shared between popups.
        /// </summary>
        public string NB_Voucher_not_applicable_for_all_NBNP_popup_title { get; set; }
        public string NB_Voucher_not_applicable_for_all_NBNP_popup_description { get; set; }
        public string NB_Voucher_not_applicable_for_all_NBNP_popup_ok { get; set; }

        public string NB_Voucher_not_applicable_on_room_selection_popup_title { get; set; }
        public string NB_Voucher_not_applicable_on_room_selection_popup_description { get; set; }
        public string NB_Voucher_not_applicable_on_room_selection_popup_Select_Other_Rates_btn { get; set; }
        public string NB_Voucher_not_applicable_on_room_selection_popup_yes_btn { get; set; }

        /// <summary>
        /// The voucher texts on the payment summary hold no voucher value or minimum spend. Those
        /// figures come from elsewhere.
        /// </summary>
        public string NB_Summary_Payment_remove_voucher { get; set; }
        public string NB_Summary_Payment_voucher_minimum_spend_required_msg { get; set; }
        public string NB_Summary_Payment_voucher_value_popup_title { get; set; }
        public string NB_Summary_Payment_voucher_value_popup_description { get; set; }
        public string NB_Summary_Payment_voucher_value_popup_ok { get; set; }
        public string NB_Summary_Payment_unused_voucher_amt_will_be_forfeited_msg { get; set; }
        public string NB_Summary_Payment_unused_Bonus_Point_Amount_will_be_forfeited_msg { get; set; }

        /// <summary>
        /// This popup's edit-points label is separate from NB_Summary_Payment_edit_points above.
        /// </summary>
        public string NB_Points_Exceeded_total_amount_popup_title { get; set; }
        public string NB_Points_Exceeded_total_amount_popup_description { get; set; }
        public string NB_Points_Exceeded_total_amount_popup_edit_points { get; set; }
        public string NB_Property_List_Valid_Promo_or_corporate_code_Note_configured_for_Property { get; set; }
        public string NB_Confirmation_voucher_redeemed { get; set; }
        public string NB_Payment_Method_promotion_code_not_applicable_msg { get; set; }
        public string NB_Property_Result_Minimum_stay_offer_no_longer_valid_Error_msg { get; set; }
        public string NB_Property_Result_offer_cant_used_for_selected_stay_period_Error_msg { get; set; }
        public string NB_Room_Rate_not_available_message { get; set; }
        public string NB_Add_Ons_no_longer_available_error_msg { get; set; }
        /// <summary>
        /// The three unable-to-modify descriptions are separate texts for different outcomes. The
        /// class does not choose among them.
        /// </summary>
        public string NB_Summary_Payment_Unable_to_modify_booking_try_again_contact_popup_description { get; set; }
        public string NB_Summary_Payment_booking_cannot_be_modified_payment_has_gone_through_popup_description { get; set; }
        public string NB_Summary_Payment_Unable_to_modify_booking_try_again_later_popup_description { get; set; }
        /// <summary>
        /// These error messages are plain strings. No name or password check runs in this class.
        /// </summary>
        public string NB_Guest_Details_Name_error_msg { get; set; }
        public string NB_Guest_Details_Password_error_msg { get; set; }
        public string NB_Guest_Details_Confirm_Password_error_msg { get; set; }
        public string NB_Sabre_Fail_confirmation_title { get; set; }
        public string NB_Sabre_Fail_we_are_processing_your_booking { get; set; }
        public string NB_Sabre_Fail_please_do_not_attempt_to_rebook_description { get; set; }
        public string NB_Sabre_Fail_confirmation_email_sent_message { get; set; }
        public string NB_Sabre_Fail_your_booking_reference_no { get; set; }
        public string NB_Sabre_Fail_back_to_home { get; set; }
        public string NB_RDP_Payment_failed { get; set; }
        public string NB_RDP_Payment_failed_msg { get; set; }
        public string NB_Property_Result_Sustainability_text { get; set; }
        public string NB_Property_Result_From_text { get; set; }
        public string NB_Property_Result_Before_text { get; set; }
        public string NB_Property_Result_Per_Stay_text { get; set; }
        public string NB_Property_Result_Per_Night_text { get; set; }
        /// <summary>
        /// For 1 room and 2 adults, a caller would read NB_Property_Result_TopBar_Room and
        /// NB_Property_Result_TopBar_Adults. The class holds all six singular and plural forms and
        /// picks none.
        /// </summary>
        public string NB_Property_Result_TopBar_Room { get; set; }
        public string NB_Property_Result_TopBar_Adult { get; set; }
        public string NB_Property_Result_TopBar_Child { get; set; }
        public string NB_Property_Result_TopBar_Rooms { get; set; }
        public string NB_Property_Result_TopBar_Adults { get; set; }
        public string NB_Property_Result_TopBar_Children { get; set; }
        public string NB_Property_Result_TopBar_Code_Applied { get; set; }
        public string NB_Property_Result_Minimum_stay_required_Error_msg_for_voucher { get; set; }
        public string NB_Property_Result_Minimum_stay_required_Error_msg_when_date_not_selected { get; set; }
        public string NB_Appartment_List_Last_room_Available { get; set; }
        public string NB_Appartment_List_rate_tag_DALVIREN_non_Redemption { get; set; }
        /// <summary>
        /// These messages involve no check. Whether a card is supported, or an email exists or is
        /// well formed, is not determined here.
        /// </summary>
        public string NB_this_card_is_not_supported_for_reservation { get; set; }
        public string NB_Payment_summary_page_contact_exists { get; set; }
        public string NB_Payment_summary_page_email_exist { get; set; }
        public string NB_Payment_summary_page_invalid_email_format { get; set; }
        public string NB_AddOns_addon_per_stay_night_select_in_title { get; set; }
        public string NB_AddOns_airport_transfer_item_description { get; set; }
        /// <summary>
        /// For 1 night a caller would read the no_of_night text, and for 2 or more the no_of_nights
        /// text. The class stores both and picks neither.
        /// </summary>
        public string NB_AddOns_selected_addons_no_of_night { get; set; }
        public string NB_AddOns_selected_addons_no_of_nights { get; set; }
        public string NB_AddOns_Selected_addons_no_of_Adults { get; set; }
        public string NB_AddOns_Selected_addons_no_of_Children { get; set; }
        public string NB_AddOns_Selected_addons_Quantity { get; set; }
        public string NB_Payment_summary_page_Redeemable_DALVIREN_Points { get; set; }
        public string NB_Redeemed_point_page_points_text { get; set; }
        public string NB_Redeem_points_you_have { get; set; }
        /// <summary>
        /// No points amount is checked in this class. The 100 appears only in the name, and what is
        /// shown is the assigned text.
        /// </summary>
        public string NB_Redeem_points_minimum_of_100_points { get; set; }
        public string NB_Redeem_points_you_can_redeem_upto { get; set; }
        /// <summary>
        /// The slider's minimum and maximum values are not stored here. Only the min and max labels
        /// are.
        /// </summary>
        public string NB_Redeem_points_min { get; set; }
        public string NB_Redeem_points_max { get; set; }
        public string NB_Redeem_points_to_redeem { get; set; }
        public string NB_Redeem_points_drag_slider_hint { get; set; }
        public string NB_Reservation_details_payment_details { get; set; }
        public string NB_Search_Confirmation_Children_Age { get; set; }
        public string NB_Search_Confirmation_BookWithDALVIREN_Points_title { get; set; }
        public string NB_Search_Confirmation_Voucher_not_applicable_for_destination { get; set; }
        public string NB_Redeem_voucher_invalid_voucher_code { get; set; }
        public string NB_Redeem_voucher_this_voucher_is_invalid_Desc { get; set; }
        public string NB_Redeem_voucher_ineligible_voucher { get; set; }
        public string NB_Redeem_voucher_this_voucher_is_not_eligible_Desc { get; set; }
        public string NB_Redeem_voucher_add_to_my_voucher { get; set; }
        /// <summary>
        /// The four discount texts cover each combination of minimum spend and cap being present or
        /// absent, and the two cash texts cover minimum spend present or absent. For a discount
        /// voucher with a minimum spend but no cap, the caller picks the
        /// min_spend_present_cap_amount_not_present text.
        /// </summary>
        public string NB_cash_voucher_min_spend_present { get; set; }
        public string NB_cash_voucher_min_spend_not_present { get; set; }
        public string NB_discount_voucher_min_spend_and_cap_amount_present { get; set; }
        public string NB_discount_voucher_min_spend_present_cap_amount_not_present { get; set; }
        public string NB_discount_voucher_min_spend_not_present_cap_amount_present { get; set; }
        public string NB_discount_voucher_min_spend_and_cap_amount_not_present { get; set; }
        public string NB_Redeem_view_TnC { get; set; }
        /// <summary>
        /// Voucher dates are not held in this class. Any expiry or start date is joined to these
        /// labels by the caller.
        /// </summary>
        public string NB_Vouchers_expiring_on { get; set; }
        public string NB_Voucher_not_Eligible_error { get; set; }
        public string NB_Summary_Payment_make_payment { get; set; }
        public string NB_Guest_Details_Enter_valid_country_code { get; set; }
        public string NB_Vouchers_Valid_From { get; set; }
        public string NB_Rates_Not_Available_popup_title { get; set; }
        public string NB_Rates_Not_Available_popup_desc { get; set; }
        /// <summary>
        /// These are two separate strings. If part of the first is highlighted using the second,
        /// that is done outside this class.
        /// </summary>
        public string NB_Summary_Payment_PDPA_read_and_agree { get; set; }
        public string NB_Summary_Payment_PDPA_highlight_text { get; set; }
        public string NB_Voucher_Amount_Exceeded_popup_title { get; set; }
        public string NB_Voucher_Amount_Exceeded_popup_desc { get; set; }
        public string NB_Minimum_Spend_error_popup_title { get; set; }
        public string NB_Minimum_Spend_error_popup_desc { get; set; }
        public string NB_Redeem_Points_differ_due_to_conversion_rounding_message { get; set; }
        /// <summary>
        /// The booking restriction popup has its own title, description and ok label, independent
        /// of the other popups.
        /// </summary>
        public string NB_Company_Representative_Booking_Restriction_popup_title { get; set; }
        public string NB_Company_Representative_Booking_Restriction_popup_desc { get; set; }
        public string NB_Company_Representative_Booking_Restriction_popup_Ok { get; set; }
        public string NB_Voucher_Applied_To_New_Booking_popup_title { get; set; }
        public string NB_Voucher_Applied_To_New_Booking_popup_description { get; set; }
        public string NB_Voucher_Applied_To_New_Booking_popup_ok { get; set; }
        /// <summary>
        /// This minimum-spend description is a fourth value beside the title, description and ok
        /// texts above. It does not replace the plain description when both are set.
        /// </summary>
        public string NB_Voucher_Applied_To_New_Booking_popup_description_min_spend { get; set; }
        public string NB_CCBin_Invalid_Voucher_Errormsg { get; set; }
        /// <summary>
        /// The five salutation texts below feed both UserSalutations and LstSaulation. Add or
        /// remove one here together with both of those members, or the two lists fall out of step.
        /// </summary>
        public string Create_account_Dr { get; set; }
        public string Create_account_Mr { get; set; }
        public string Create_account_Mrs { get; set; }
        public string Create_account_Ms { get; set; }
        public string Create_account_Mx { get; set; }

        /// <summary>
        /// Builds the salutation choices as pairs of a fixed key and a translated label. The keys
        /// are literal codes, "Dr" through "Mx", that do not change with the language, so a stored
        /// choice stays the same when the display language changes. Only Value comes from the
        /// bundle, and it is null for any salutation text the bundle lacks.
        /// </summary>
        public List<SalutationModel> UserSalutations()
        {
            // Each call creates new SalutationModel objects. Changing one returned entry does not
            // affect later calls or this bundle.
            SalutationModel FrmDr = new SalutationModel()
            {
                Key = "Dr",
                Value = this.Create_account_Dr
            };
            // This entry is at index 1, and LstSaulation also holds Create_account_Mr at index 1.
            // A label picked at index 1 therefore maps back to key "Mr".
            SalutationModel FrmMr = new SalutationModel()
            {
                Key = "Mr",
                Value = this.Create_account_Mr
            };
            // If Create_account_Mrs is null, this entry still exists with a null Value, so the
            // returned list always has five entries.
            SalutationModel FrmMrs = new SalutationModel()
            {
                Key = "Mrs",
                Value = this.Create_account_Mrs
            };
            SalutationModel FrmMs = new SalutationModel()
            {
                Key = "Ms",
                Value = this.Create_account_Ms
            };
            // This is the last entry, at index 4. A salutation appended after it must take index 5
            // in both this list and LstSaulation for the indexes to stay aligned.
            SalutationModel FrmMx = new SalutationModel()
            {
                Key = "Mx",
                Value = this.Create_account_Mx
            };
            // The order is always Dr, Mr, Mrs, Ms, Mx, the same as LstSaulation. Code that links a
            // label in one list to an entry in the other by position depends on this order
            // matching.
            return new List<SalutationModel>() { FrmDr, FrmMr, FrmMrs, FrmMs, FrmMx };
        }
        /// <summary>
        /// Gives only the translated labels, in the same order as UserSalutations. The key codes
        /// are left out, so map a chosen label back to its key through UserSalutations at the same
        /// index, not by comparing texts. Two languages may share a label, and a missing text shows
        /// up here as a null entry.
        /// </summary>
        public List<string> LstSaulation
        {
            // Each read takes the current values of the five salutation properties. A text
            // assigned after an earlier read shows up in the next read, but not in a list that was
            // already returned.
            get
            {
                // Each read builds a new list. Adding to it or removing from it does not change
                // the property, and two reads never return the same instance.
                return new List<string>() { Create_account_Dr, Create_account_Mr, Create_account_Mrs, Create_account_Ms, Create_account_Mx };
            }
        }

        /// <summary>
        /// The voucher and guest sign-in texts below have no NB_ prefix, but they are matched to
        /// bundle keys by name in the same way as the rest of the class.
        /// </summary>
        public string Vouchers_redeemed_success { get; set; }
        /// <summary>
        /// The success title and its message are separate properties, and either can be null while
        /// the other is set.
        /// </summary>
        public string Vouchers_redeemed_success_message { get; set; }
        public string Redeem_voucher_voucher_added { get; set; }
        public string Buy_vouchers_successfully_added_your_voucher { get; set; }
        public string Redeem_voucher_voucher_added_to_my_voucher_next_reservation { get; set; }
        /// <summary>
        /// This name keeps the NB_ prefix among the unprefixed texts around it. Its place in the
        /// declaration order does not group it with anything.
        /// </summary>
        public string NB_Redeem_voucher_voucher_cannot_add_to_my_voucher { get; set; }
        public string Redeem_voucher_voucher_added_to_my_voucher { get; set; }
        public string Redeem_voucher_voucher_failed_to_added_to_my_voucher_next_reservation { get; set; }
        public string Redeem_vouchers_remove_voucher { get; set; }
        public string Redeem_voucher_voucher { get; set; }
        public string NB_Redeem_voucher_use_now { get; set; }
        public string Redeem_vouchers_enter_voucher_code_or_browse { get; set; }
        public string Redeem_voucher_select_or_enter_code { get; set; }
        public string Buy_vouchers_you_want_to_remove_this_voucher { get; set; }
        /// <summary>
        /// This cancel label is an independent value, not shared with the other cancel texts in the
        /// class.
        /// </summary>
        public string Email_popup_cancel { get; set; }
        /// <summary>
        /// Only the sign-in labels and hints are stored. No email or password entered on the
        /// sign-in form is kept in this class.
        /// </summary>
        public string NB_Guest_Login_already_a_member_msg { get; set; }
        public string NB_Guest_Login_email_address { get; set; }
        public string NB_Guest_Login_password { get; set; }
        public string NB_Guest_Login_email_address_hint { get; set; }
        public string NB_Guest_Login_password_hint { get; set; }
        public string NB_Guest_Login_forget_password { get; set; }
        public string NB_Guest_Login_sign_in { get; set; }
        public string NB_Guest_Login_not_a_member_yet { get; set; }
        public string NB_Guest_Login_join_now { get; set; }
        /// <summary>
        /// This title is held alone. Bonus point amounts are not stored in this class.
        /// </summary>
        public string NB_Bonus_Points_title { get; set; }
        /// <summary>
        /// This last booking-failed message is separate from NB_Summary_Payment_booking_failed and
        /// the other failure texts above.
        /// </summary>
        public string NB_Summary_Payment_booking_failed_processing_your_earlier_request_msg { get; set; }
    }
}
