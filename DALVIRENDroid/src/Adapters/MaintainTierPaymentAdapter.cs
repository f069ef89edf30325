using System.Collections.Generic;
using Android.Content;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The saved cards on the tier payment summary: the same rows as the buy-points payment list
    /// (its copy text comes from the language helper).
    /// </summary>
    public class MaintainTierPaymentAdapter : BuyPointsPaymentAdapter
    {
        public MaintainTierPaymentAdapter(Context context, List<CreditCard> dataList, LangMaintainUpgradeTier language, bool otherPaymentSummary, string userLanguage)
            : base(context, dataList, null, otherPaymentSummary)
        {
        }
    }
}
