/*
 * Collects the captions for the success pop-ups after checkout, payment at check-in and
 * redemption. They are plain settable strings on top of LangModel, with no behaviour.
 */
using DALVIREN.Core.Models.CopyWriteModels;

namespace DALVIREN.Core.Models.CopyWrite
{
    public class LangPaymentSuccessPopup : LangModel
    {
        public string Check_out_completed_popup { get; set; }
        public string Checkout_successful_checkout_with_payment_look_forward_seeing_you { get; set; }
        public string Modals_successfully_checked_in_payment_successful_scan_qr_thank_you { get; set; }
        public string Modals_successfully_checked_in_payment_successful_scan_qr_payment_successful { get; set; }
        public string Modals_successfully_checked_in_payment_successful_front_desk_verification_checked_in { get; set; }
        public string Modals_successfully_checked_in_payment_successful_front_desk_key_collect_key { get; set; }
        public string Reservation_details_remember_to_add_guest_checkin_exprience_hint { get; set; }
        /// <summary>
        /// These three share names with properties on LangHealthForm but belong to this type alone.
        /// Each instance keeps its own values, so both types have to be assigned independently.
        /// </summary>
        public string Health_Declaration_form_please_fill_form { get; set; }
        public string Health_Declaration_form_must_be_completed { get; set; }
        public string Health_Declaration_form_submit_form { get; set; }
        public string Modals_successfully_checked_in_payment_successful_scan_qr_approach_staff { get; set; }
        public string Modals_successfully_checked_in_payment_successful_scan_qr_last_step { get; set; }
        public string Redeem_successful_your_redemption_successful { get; set; }
        public string Redeem_successful_approach_our_staff { get; set; }

        public string Redeem_successful_checkout_with_outstanding { get; set; }

        public string Redeem_successful_checkout_with_outstanding_desc { get; set; }

    }
}
