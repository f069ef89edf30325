/*
 * Holds the localized copy strings for the account activity screens: invoice labels, the
 * expiring-points notice, the earned and redeemed picker labels, points summary captions and
 * voucher activity titles. It inherits LangModel, so the shared tab captions, popup texts and
 * country list labels come with it. No property here carries a JsonProperty attribute, so
 * Newtonsoft.Json fills each one only from a key that matches its name, without regard to case.
 */
using DALVIREN.Core.Models.CopyWriteModels;

namespace DALVIREN.Core.Models.CopyWrite
{
    public class LangAccountActivity : LangModel
    {
        public string Account_activity_invoice_accommodation { get; set; }
        public string Account_activity_invoice_amount_due { get; set; }
        public string Account_activity_invoice_charges { get; set; }
        public string Account_activity_invoice_check_in { get; set; }
        public string Account_activity_invoice_check_out { get; set; }
        public string Account_activity_invoice_confirmation_number { get; set; }
        public string Account_activity_invoice_first_name { get; set; }
        public string Account_activity_invoice_guests { get; set; }
        public string Account_activity_invoice_last_name { get; set; }
        public string Account_activity_invoice_other_charges { get; set; }
        public string Account_activity_invoice_points_redemption { get; set; }
        public string Account_activity_invoice_reservation_details { get; set; }
        public string Account_activity_invoice_room_number { get; set; }
        public string Account_activity_invoice_room_type { get; set; }
        public string Account_activity_invoice_tax { get; set; }
        public string Account_activity_invoice_title { get; set; }
        public string Account_activity_invoice_total_charges { get; set; }
        /// <summary>
        /// The trailing underscore is part of the name, so the copy key must carry it as well or
        /// this stays null.
        /// </summary>
        public string Account_activity_no_expiring_points_ { get; set; }
        public string Account_activity_no_expiring_points_confirmation_number { get; set; }
        public string Account_activity_no_expiring_points_reward_points { get; set; }
        public string Account_activity_no_expiring_points_title { get; set; }
        public string Account_activity_no_expiring_points_view_all { get; set; }
        public string Account_activity_ui_controls_text_picker_earned { get; set; }
        public string Account_activity_ui_controls_text_picker_redeemed { get; set; }
        public string Account_activity_ui_controls_text_picker_view_all { get; set; }
        public string Account_activity_view_base { get; set; }
        public string Account_activity_view_bonus { get; set; }
        public string Account_activity_view_points_earned { get; set; }
        public string Account_activity_view_total_charges { get; set; }
        public string Account_activity_view_total_points { get; set; }
        /// <summary>
        /// Binding is by name only, so this reservation key is read from the same copy object as
        /// the activity keys around it.
        /// </summary>
        public string Upcoming_and_past_reservation_empty_reservation_cancelled_cancellation_number { get; set; }
		
		// voucher activity

		public string Account_activity_voucher_purchase_title { get ; set ; }
		public string Account_activity_voucher_gifting_title { get ; set ; }

		public string Account_activity_details_voucher_gifting_screen_title { get; set; }
		/// <summary>
		/// Filled only from a key spelled exactly like this property.
		/// </summary>
		public string Account_activity_deatils_voucher_qty { get ; set ; }
	}
}
