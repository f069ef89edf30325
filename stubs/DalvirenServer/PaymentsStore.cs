// Stand-in for the app's backend: what the payments area keeps (voucher programmes and issued
// vouchers, point packages, tiers, cards, account activity, payment orders) and how a paid order is settled.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using Newtonsoft.Json;

namespace DalvirenServer
{
    public partial class ServerStore
    {
        /// <summary>Vouchers for sale and those issued by the programme (offers, content, prices, stock).</summary>
        public List<VoucherProgramme> VoucherProgrammes { get; set; } = new List<VoucherProgramme>();
        /// <summary>Every voucher issued; MemberId stays empty until a member links its code.</summary>
        public List<IssuedVoucher> IssuedVouchers { get; set; } = new List<IssuedVoucher>();
        public List<PointDetails> PointPackages { get; set; } = new List<PointDetails>();
        public List<TierLevel> TierLevels { get; set; } = new List<TierLevel>();
        /// <summary>How many units of a currency one SGD buys.</summary>
        public Dictionary<string, double> SgdRates { get; set; } = new Dictionary<string, double>();
        /// <summary>Region of each country code, for participating-property lists.</summary>
        public Dictionary<string, string> VoucherRegions { get; set; } = new Dictionary<string, string>();
        /// <summary>Terms of points purchase by language code.</summary>
        public Dictionary<string, string> PointsTerms { get; set; } = new Dictionary<string, string>();
        /// <summary>SGD a purchaser may spend on points in a calendar year.</summary>
        public double PointsPurchaseLimitSgd { get; set; }
        public List<PaymentOrder> PaymentOrders { get; set; } = new List<PaymentOrder>();

        public VoucherProgramme ProgrammeByCode(string code) =>
            VoucherProgrammes.FirstOrDefault(p => string.Equals(p.VoucherProgrammeCode, code, StringComparison.OrdinalIgnoreCase));

        public IssuedVoucher VoucherByCode(string code) =>
            IssuedVouchers.FirstOrDefault(v => string.Equals(v.VoucherCode, code?.Replace(" ", ""), StringComparison.OrdinalIgnoreCase));

        public PaymentOrder OrderById(string orderId) =>
            PaymentOrders.FirstOrDefault(o => o.OrderId == orderId);

        public double SgdRate(string currency) =>
            currency != null && SgdRates.TryGetValue(currency.ToUpperInvariant(), out var rate) ? rate : 1;

        /// <summary>
        /// Records that the gateway received the money for an order. Only tests call this: the payment
        /// page itself never takes a payment.
        /// </summary>
        public bool MarkPaid(string orderId)
        {
            lock (this)
            {
                var order = OrderById(orderId);
                if (order == null)
                    return false;
                order.Paid = true;
                return true;
            }
        }

        /// <summary>SGD spent on points by a purchaser this year.</summary>
        public double PointsSpentThisYear(string email) =>
            PaymentOrders.Where(o => o.Kind == "points" && o.Settled && o.Created.Year == DateTime.Now.Year
                && string.Equals(o.PurchaserEmail, email, StringComparison.OrdinalIgnoreCase)).Sum(o => o.Amount);

        /// <summary>The tiers a member may buy: the current one (maintain) and the higher ones (upgrade).</summary>
        public List<TierInfo> TierOptions(Member member, string currency)
        {
            var levels = TierLevels.OrderBy(t => t.Threshold).ToList();
            var current = levels.FindIndex(t => string.Equals(t.TierCode, member.Tier, StringComparison.OrdinalIgnoreCase));
            return levels.Skip(Math.Max(current, 1)).Select(t =>
            {
                var points = Math.Max(t.Threshold - member.Points, 0);
                var amount = Math.Round(points * t.PricePerPoint, 2);
                return new TierInfo
                {
                    TierCode = t.TierCode,
                    IsCurrentTier = string.Equals(t.TierCode, member.Tier, StringComparison.OrdinalIgnoreCase),
                    PointsToPurchase = points,
                    Amount = amount,
                    AmountPrefCurrency = Math.Round(amount * SgdRate(currency), 2),
                    Bonus = t.Bonus,
                    TierBenefit = t.Benefits
                };
            }).Where(t => t.PointsToPurchase > 0).ToList();
        }

        /// <summary>Gives what a paid order bought, once.</summary>
        public void Settle(PaymentOrder order)
        {
            if (!order.Paid || order.Settled)
                return;
            order.Settled = true;
            var member = MemberById(order.MemberId);
            var today = DateTime.Today.ToString("yyyy-MM-dd");
            switch (order.Kind)
            {
                case "points":
                    {
                        var gift = !string.IsNullOrEmpty(order.ReceiverEmail) && !string.Equals(order.ReceiverEmail, order.PurchaserEmail, StringComparison.OrdinalIgnoreCase);
                        var receiver = gift ? MemberByEmail(order.ReceiverEmail) : member ?? MemberByEmail(order.PurchaserEmail);
                        if (receiver != null)
                            Credit(receiver, order.Points + order.Bonus, order.Bonus, gift ? "pointsgifting" : "pointspurchase", null, order.Amount, gift ? "Points received as a gift" : "Points purchase");
                        break;
                    }
                case "tier":
                    {
                        var maintain = string.Equals(member.Tier, order.TierCode, StringComparison.OrdinalIgnoreCase);
                        member.Tier = CultureInfo.InvariantCulture.TextInfo.ToTitleCase(order.TierCode);
                        Credit(member, order.Points + order.Bonus, order.Bonus, maintain ? "pointsmaintain" : "pointsupgrade", order.TierCode, order.Amount, maintain ? "Tier maintained" : "Tier upgraded");
                        break;
                    }
                case "vouchers":
                    foreach (var line in order.Vouchers)
                    {
                        var programme = ProgrammeByCode(line.VoucherProgrammeCode);
                        programme.Inventory -= line.Quantity;
                        var receiver = MemberById(line.ReceiverMemberId) ?? MemberByEmail(line.ReceiverEmail);
                        for (int i = 0; i < line.Quantity; i++)
                            IssuedVouchers.Add(new IssuedVoucher
                            {
                                VoucherCode = "V" + programme.VoucherProgrammeCode + Next(),
                                VoucherProgrammeCode = programme.VoucherProgrammeCode,
                                MemberId = receiver?.MemberId,
                                PurchasedBy = order.MemberId ?? order.PurchaserEmail,
                                Status = "active",
                                IssuedDate = today,
                                ExpiryDate = DateTime.Today.AddDays(programme.ValidityDays).ToString("yyyy-MM-dd"),
                                RedemptionDate = string.Empty
                            });
                        if (receiver != null && receiver != member)
                            receiver.ActivityHistory.Add(new ActivityEntry { Date = today, Title = programme.VoucherTitle, ActivityType = "Gifted", PointsType = "VoucherGifting",
                                Description = JsonConvert.SerializeObject(new[] { new { quantity = line.Quantity, voucherTitle = programme.VoucherTitle, purchaserEmail = line.PurchaserEmail } }) });
                    }
                    member?.ActivityHistory.Add(new ActivityEntry { Date = today, Title = "Voucher purchase", ActivityType = "Purchased", PointsType = "VoucherPurchase", VoucherCharges = order.Amount,
                        Description = JsonConvert.SerializeObject(order.Vouchers.Select(v => new { quantity = v.Quantity, voucherTitle = v.VoucherTitle, purchaserEmail = v.PurchaserEmail })) });
                    break;
                case "reservation":
                    if (member != null && ToDouble(order.PointsRedeemed) > 0)
                    {
                        member.Points -= (int)ToDouble(order.PointsRedeemed);
                        member.ActivityHistory.Add(new ActivityEntry { Date = today, Title = "Points redeemed", ActivityType = "Redeemed", PointsType = "redemption",
                            ConfirmationNumber = order.ConfirmationNumbers?.FirstOrDefault(), Points = ToDouble(order.PointsRedeemed) });
                    }
                    var used = VoucherByCode(order.VoucherCode);
                    if (used != null && used.MemberId == order.MemberId)
                    {
                        used.Status = "redeemed";
                        used.RedemptionDate = today;
                    }
                    break;
            }
        }

        void Credit(Member member, double points, double bonus, string type, string tierName, double amount, string title)
        {
            member.Points += (int)points;
            member.PointsPurchases.Insert(0, new BPTransactionDetails
            {
                PointsType = type,
                TierName = tierName,
                Points = points,
                LocalAmount = amount,
                TransactionDate = DateTime.Today.ToString("yyyy-MM-dd"),
                ExpiryDate = DateTime.Today.AddYears(3).ToString("yyyy-MM-dd")
            });
            member.ExpiringPoints.Add(new ExpiringPoint { points = points, expiringDate = DateTime.Today.AddYears(3).ToString("yyyy-MM-dd") });
            member.ActivityHistory.Add(new ActivityEntry { Date = DateTime.Today.ToString("yyyy-MM-dd"), Title = title, ActivityType = "Earned", PointsType = type, Points = points - bonus, BonusPoints = bonus });
        }

        public static double ToDouble(string value) =>
            double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var number) ? number : 0;
    }

    public partial class Member
    {
        public List<CreditCard> Cards { get; set; } = new List<CreditCard>();
        /// <summary>Rows of the account activity besides the stays (purchases, redemptions, seeded history).</summary>
        public List<ActivityEntry> ActivityHistory { get; set; } = new List<ActivityEntry>();
        /// <summary>Points bought, gifted, or bought to maintain or upgrade the tier, newest first.</summary>
        public List<BPTransactionDetails> PointsPurchases { get; set; } = new List<BPTransactionDetails>();
    }

    /// <summary>A row of the account activity, in the shape the app's PointsHistory reads.</summary>
    public class ActivityEntry
    {
        [JsonProperty("activityDescription")] public string ActivityDescription { get; set; }
        [JsonProperty("date")] public string Date { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("activityType")] public string ActivityType { get; set; }
        [JsonProperty("pointsType")] public string PointsType { get; set; }
        [JsonProperty("propertyName")] public string PropertyName { get; set; }
        [JsonProperty("confirmationNumber")] public string ConfirmationNumber { get; set; }
        [JsonProperty("points")] public double Points { get; set; }
        [JsonProperty("multiplier")] public double Multiplier { get; set; }
        [JsonProperty("bonusPoints")] public double BonusPoints { get; set; }
        [JsonProperty("voucherCharges")] public double VoucherCharges { get; set; }
        [JsonProperty("description")] public string Description { get; set; }
        [JsonProperty("TierAction")] public string TierAction { get; set; }
        [JsonProperty("Tier")] public string Tier { get; set; }
    }

    public class VoucherProgramme
    {
        public string VoucherProgrammeCode { get; set; }
        public string VoucherTitle { get; set; }
        /// <summary>cash, discount, rate, package or free-stay.</summary>
        public string Category { get; set; }
        /// <summary>"booking" when the voucher is used in a booking; anything else is redeemed at the property.</summary>
        public string VoucherType { get; set; }
        public string PromoCode { get; set; }
        public string RateCode { get; set; }
        /// <summary>Content path on this server (relative), read by the app for older voucher types.</summary>
        public string TncUrl { get; set; }
        public string ImageThumbnail { get; set; }
        public List<string> GalleryImages { get; set; } = new List<string>();
        public string Description { get; set; }
        public string TermsAndConditions { get; set; }
        public string HowToRedeem { get; set; }
        /// <summary>Last day of the offer.</summary>
        public string ExpiryDate { get; set; }
        public string PurchaseStartDate { get; set; }
        public string PurchaseEndDate { get; set; }
        public bool ForSale { get; set; }
        public bool Featured { get; set; }
        public bool Private { get; set; }
        public int Sequence { get; set; }
        public int Inventory { get; set; }
        /// <summary>Most a member may buy.</summary>
        public int VoucherCap { get; set; }
        public string UrgencyTrigger { get; set; }
        /// <summary>DALVIREN (all properties) or property_specific.</summary>
        public string ApplicableLevel { get; set; }
        public List<string> PropertyCodes { get; set; } = new List<string>();
        public double BasePrice { get; set; }
        public double PromoPrice { get; set; }
        public double VoucherAmount { get; set; }
        public double DiscountPercentage { get; set; }
        public double MaxDiscountedAmount { get; set; }
        public double MinSpent { get; set; }
        public int MinNight { get; set; }
        /// <summary>Days an issued voucher stays valid.</summary>
        public int ValidityDays { get; set; } = 365;

        public double Price => PromoPrice > 0 ? PromoPrice : BasePrice;
    }

    public class IssuedVoucher
    {
        public string VoucherCode { get; set; }
        public string VoucherProgrammeCode { get; set; }
        public string MemberId { get; set; }
        /// <summary>Member id or email of the purchaser, for the purchase cap.</summary>
        public string PurchasedBy { get; set; }
        /// <summary>active or redeemed; an active voucher past its expiry date is expired.</summary>
        public string Status { get; set; }
        public string IssuedDate { get; set; }
        public string ExpiryDate { get; set; }
        public string RedemptionDate { get; set; } = string.Empty;

        public bool IsExpired => DateTime.Parse(ExpiryDate, CultureInfo.InvariantCulture) < DateTime.Today;

        public string CurrentStatus => Status != "active" ? Status : IsExpired ? "expired" : "active";
    }

    public class TierLevel
    {
        public string TierCode { get; set; }
        /// <summary>Points a member needs to hold the tier.</summary>
        public int Threshold { get; set; }
        public double PricePerPoint { get; set; }
        public double Bonus { get; set; }
        public List<string> Benefits { get; set; } = new List<string>();
    }

    /// <summary>An order sent to the payment gateway: points, a tier, vouchers, a stay's bill, or a card to keep.</summary>
    public class PaymentOrder
    {
        public string OrderId { get; set; }
        /// <summary>points, tier, vouchers, reservation or tokenization.</summary>
        public string Kind { get; set; }
        public string MemberId { get; set; }
        public string PurchaserEmail { get; set; }
        public double Amount { get; set; }
        public string Currency { get; set; }
        public string ProgrammeCode { get; set; }
        /// <summary>Points (and bonus) a points or tier order gives, and the tier it buys.</summary>
        public double Points { get; set; }
        public double Bonus { get; set; }
        public string TierCode { get; set; }
        public string ReceiverEmail { get; set; }
        public List<PurchaseVoucher> Vouchers { get; set; }
        public List<string> ConfirmationNumbers { get; set; }
        public string PointsRedeemed { get; set; }
        public string VoucherCode { get; set; }
        /// <summary>Ids the payment page gave each time it was submitted.</summary>
        public List<string> TransactionIds { get; set; } = new List<string>();
        /// <summary>The card entered on the tokenization page, kept until the app adds it.</summary>
        public CreditCard PendingCard { get; set; }
        public bool Paid { get; set; }
        public bool Settled { get; set; }
        public DateTime Created { get; set; } = DateTime.Now;
    }
}
