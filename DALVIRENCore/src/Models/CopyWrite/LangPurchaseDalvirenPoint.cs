/*
 * Stores the point detail screen's captions as settable strings on LangModel. They cover how
 * points were obtained, tier maintain and upgrade labels, balance, and terms text. Nothing here
 * computes a balance or selects a label; the class only keeps text.
 */
using DALVIREN.Core.Models.CopyWriteModels;

namespace DALVIREN.Core.Models.CopyWrite
{
    public class LangPurchaseDalvirenPoint
        : LangModel
    {
        public string Jp_point_detail_expiring_on { get; set; }
        public string Jp_point_detail_issued_by_galrerel { get; set; }
        public string Jp_point_detail_purchase_as_gift { get; set; }
        public string Jp_point_detail_received_as_gift { get; set; }
        public string Jp_point_detail_point_purchase { get; set; }
        /// <summary>
        /// One caption per tier each for maintain and for upgrade: silver, gold and platinum. Any
        /// further tier would need new properties here.
        /// </summary>
        public string Jp_point_detail_maintain_silver { get; set; }
        public string Jp_point_detail_maintain_gold { get; set; }
        public string Jp_point_detail_maintain_platinum { get; set; }
        public string Jp_point_detail_some_points { get; set; }
        public string Jp_point_detail_upgrade_to_silver { get; set; }
        public string Jp_point_detail_upgrade_to_gold { get; set; }
        public string Jp_point_detail_upgrade_to_platinum { get; set; }
        public string Jp_point_detail_total_balance { get; set; }
        public string Jp_point_detail_title { get; set; }
        public string Jp_point_detail_balance_dalviren_points { get; set; }
        public string Jp_point_galrerel_tnc { get; set; }
        public string Jp_Tnc_galrerel_tnc_title { get; set; }

    }
}
