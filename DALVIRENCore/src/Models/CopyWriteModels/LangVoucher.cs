/*
 * Holds the localized copy for the voucher list, voucher redemption, saved vouchers and the
 * add-voucher flow. It derives from LangModel, and the comments inside group the strings by
 * screen. Every member is a plain string that is filled by name.
 */
namespace DALVIREN.Core.Models.CopyWriteModels
{
    public class LangVoucher : LangModel
    {
        //                     voucher
        public string Vouchers_birthday_discount { get; set; }
        public string Vouchers_description { get; set; }
        public string Vouchers_redeem { get; set; }
        public string Vouchers_t_and_c { get; set; }
        public string Vouchers_t_and_c_description { get; set; }
        public string Vouchers_t_and_c_title { get; set; }
        public string Vouchers_title { get; set; }
        public string Vouchers_active_button { get; set; }
        public string Vouchers_past_button { get; set; }
        public string Vouchers_expiring_on { get; set; }
        public string Learn_more_participating_properties { get; set; }
        public string Vouchers_redeemed { get; set; }
        public string Vouchers_expired { get; set; }
        public string Vouchers_redeemed_success { get; set; }
		/// <summary>
		/// The company representative booking restriction popup has its title, description and
		/// button text in this voucher model.
		/// </summary>
		public string NB_Company_Representative_Booking_Restriction_popup_title { get; set; }
		public string NB_Company_Representative_Booking_Restriction_popup_desc { get; set; }
		public string NB_Company_Representative_Booking_Restriction_popup_Ok { get; set; }
		public string Vouchers_redeemed_success_message { get; set; }
        public string Tnc_galrerel_tnc_title { get; set; }

        //                     redeem
        public string Voucher_no_voucher_available { get; set; }
        public string Redeem_select_voucher_title { get; set; }
        public string Redeem_enter_voucher_code { get; set; }
        public string Redeem_apply_button { get; set; }
        public string Redeem_expiring_on { get; set; }
        public string Redeem_view_TnC { get; set; }
        public string Redeem_confirm_button { get; set; }
        /// <summary>
        /// Title, message and button for the popup shown when a voucher's value is exceeded. The
        /// points popup below follows the same three-part pattern.
        /// </summary>
        public string Redeem_voucher_value_exceeded_popup_title { get; set; }
        public string Redeem_voucher_value_exceeded_popup_message { get; set; }
        public string Redeem_voucher_value_exceeded_popup_button { get; set; }



        public string Redeem_points_value_exceeded_popup_title { get; set; }
        public string Redeem_points_value_exceeded_popup_message { get; set; }
        public string Redeem_points_value_exceeded_popup_button { get; set; }
        public string Redeem_voucher_voucher { get; set; }
        public string Redeem_vouchers_no_voucher_available { get; set; }
        public string Redeem_vouchers_enter_voucher_code_or_browse { get; set; }
        public string Redeem_voucher_voucher_added { get; set; }
        public string Redeem_vouchers_added_successfully { get; set; }
        
        public string Redeem_voucher_invalid_voucher_code { get; set; }
        public string Redeem_voucher_this_voucher_is_invalid_Desc { get; set; }
        public string Redeem_voucher_ineligible_voucher { get; set; }
        public string Redeem_voucher_this_voucher_is_not_eligible_Desc { get; set; }
        public string Redeem_voucher_confirm_link_voucher_desc { get; set; }
        public string Buy_vouchers_successfully_added_your_voucher { get; set; }
		
		public string Redeem_voucher_add_to_my_voucher { get; set; }
		public string Redeem_voucher_voucher_added_to_my_voucher { get; set; }
		public string Redeem_voucher_voucher_added_to_my_voucher_next_reservation { get; set; }
		public string Redeem_voucher_voucher_cannot_add_to_my_voucher { get; set; }
		public string Redeem_voucher_voucher_failed_to_added_to_my_voucher_next_reservation { get; set; }

		/// <summary>
		/// Error text used when a voucher does not meet its minimum spend.
		/// </summary>
		public string Redeem_voucher_voucher_doesnt_qualify_min_spend_criteria_error { get; set; }

		/// <summary>
		/// Cash vouchers have two variants, depending on whether a minimum spend is present.
		/// </summary>
		public string Redeem_voucher_cash_voucher_min_spend_present {get;set;}
		public string Redeem_voucher_cash_voucher_min_spend_not_present { get; set; }
		/// <summary>
		/// Discount vouchers have four variants, one for each combination of minimum spend and cap
		/// amount being present or absent.
		/// </summary>
		public string Redeem_voucher_discount_voucher_min_spend_and_cap_amount_present { get; set; }
		public string Redeem_voucher_discount_voucher_min_spend_present_cap_amount_not_present { get; set; }
		public string Redeem_voucher_discount_voucher_min_spend_not_present_cap_amount_present { get; set; }
		public string Redeem_voucher_discount_voucher_min_spend_and_cap_amount_not_present { get; set; }
		
	
		// my voucher
		public string Redeem_vouchers_remove_voucher { get; set; }
        public string Redeem_voucher_use_now { get; set; }


		//Add voucher flow
		public string Add_voucher_this_voucher_is_not_valid { get; set; }
		public string Buy_vouchers_you_want_to_remove_this_voucher { get; set; }

		public string Add_voucher_add_voucher { get; set; }
		public string Add_voucher_voucher_code { get; set; }
		public string Add_voucher_enter_code { get; set; }
		public string Add_voucher_add { get; set; }
		public string Add_voucher_voucher_added { get; set; }
		public string Add_voucher_you_have_successfully_added_your { get; set; }
		public string Add_voucher_voucher_with_dot { get; set; }
	}
}
