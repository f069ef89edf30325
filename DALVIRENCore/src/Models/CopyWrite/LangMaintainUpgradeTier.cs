/*
 * Carries the text for maintaining or upgrading a tier and paying for it, as settable properties
 * layered on LangBaseBuyModule. The class adds no logic: each property just returns what was last
 * assigned, null if nothing was. Names are matched exactly as written, so any code looking a
 * property up by name must use the spelling shown here.
 */
namespace DALVIREN.Core.Models.CopyWrite
{
    public class LangMaintainUpgradeTier : LangBaseBuyModule
    {
        public string Maintain_Upgrade_Tier_List_item_title { get; set; }
        public string Maintain_Upgrade_Tier_List_item_Current_tier_title { get; set; }
        public string Maintain_Upgrade_Tier_List_item_points { get; set; }
        public string Mantain_Upgrade_Tier_Select_your_options { get; set; }
        public string Mantain_Upgrade_Tier_benefits { get; set; }
        public string Mantain_Upgrade_Tier_Complete_details_galrerel_rewards_program { get; set; }
        public string Mantain_Upgrade_Tier_Term_and_Condition { get; set; }
        public string Mantain_Upgrade_Tier_View_term_and_condition { get; set; }
        public string Mantain_Upgrade_Tier_Confirm_btn_text { get; set; }
        public string Mantain_Upgrade_Tier_read_and_agree_term_and_condition { get; set; }
        public string Maintain_Upgrade_Tier_Title_Summary_Payment { get; set; }
        public string Maintain_Upgrade_Tier_Title_Confirmation { get; set; }
        public string Mantain_Upgrade_Tier_Page_Title { get; set; }
        public string Maintain_Upgrade_Tier_payment_summary { get; set; }
        public string Maintain_Upgrade_Tier_Alt_Currency_Title { get; set; }
        public string Maintain_Upgrade_Tier_Payment_Method { get; set; }
        public string Maintain_Upgrade_Tier_Payment_Desc { get; set; }
        public string Maintain_Upgrade_Tier_Make_Payment { get; set; }
        public string Maintain_Upgrade_Tier_summary_saved_cards { get; set; }
        public string Maintain_Upgrade_Tier_summary_other { get; set; }
        public string Maintain_Upgarde_Tier_more_payment_options { get; set; }
        public string Maintain_Upgrade_Tier_payment_error_msg { get; set; }
        public string Maintain_Upgrade_Tier_Points_confirmed { get; set; }
        public string Maintain_Upgrade_Tier_Title_Orderid { get; set; }
        public string Maintain_Upgrade_Tier_Order_Details { get; set; }
        public string Maintain_Upgrade_Tier_Purchased { get; set; }
        public string Maintain_Upgrade_Tier_Title_Email { get; set; }
        public string Maintain_Upgrade_Tier_Title_Payment_Details { get; set; }
        public string Maintain_Upgrade_Tier_Title_Points { get; set; }
        public string Maintain_Upgrade_Tier_Title_Charges { get; set; }
        public string Maintain_Upgrade_Tier_Title_Amount { get; set; }
        public string Maintain_Upgrade_Tier_Title_Pref_Currency { get; set; }
        public string Maintain_Upgrade_Tier_Title_Ok { get; set; }
        /// <summary>
        /// Typed object rather than string, like the expiry member below, so any value can be
        /// stored. A caller that needs text has to cast or call ToString, and check for null first.
        /// </summary>
        public object Maintain_Upgrade_Tier_summary_card_ending_with { get; set; }
        public object Maintain_Upgrade_Tier_summary_expiry { get; set; }
        /// <summary>
        /// Bonus points and amount paid are stored as strings like every other member. Nothing in
        /// this class parses or formats numbers.
        /// </summary>
        public string Maintain_Upgrade_Tier_Order_Bonus_Points { get; set; }
        public string Maintain_Upgrade_Tier_Amount_Paid { get; set; }
    }
}
