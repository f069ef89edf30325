/*
 * Result of a booking modification: the discounted amount as a double and the redeemable points as
 * a whole number.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class ModifiedBookingDetailsOutput
    {
        [JsonProperty("discountedAmount")]
        public double DiscountedAmount { get; set; }

        [JsonProperty("totalRedeemablePoints")]
        public int TotalRedeemablePoints { get; set; }
    }
}
