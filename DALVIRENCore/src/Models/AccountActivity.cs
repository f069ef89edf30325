/*
 * Wraps a member's points-history reply and turns each raw entry into display values for an
 * account activity list and its detail screen. AccountActivityOutput holds the list, and each
 * PointsHistory entry keeps its fields as received and exposes computed properties that read them
 * again on every access. Most display rules branch on pointsType or on activityType. The two
 * voucher types in pointsType are compared case-insensitively against the
 * AccountActivityVoucherType names. activityType is compared case-sensitively against the
 * AccountActivitySortCategory names. Nothing is cached, so changing a field changes the next read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.CopyWrite;
using System.Linq;
using System.Net.Http;
namespace DALVIREN.Core.Models
{
    public class AccountActivityOutput
    {
        public string messageId { get; set; }
        public string memberId { get; set; }
        public List<PointsHistory> pointsHistory { get; set; }
    }
    public class PointsHistory
    {
        /// <summary>
        /// Passes the raw date string and a day-month-year pattern to
        /// CommonUtility.GetFormattedDate; the result depends on how that helper parses the string.
        /// </summary>
        public string Date
        {
            get
            {
                return CommonUtility.GetFormattedDate(date, "dd MMM yyyy");
            }
        }
        /// <summary>
        /// Formats display points with + and - sign.
        /// </summary>
        public string GetPoints
        {
            get
            {
                try
                {
                    // Gifted vouchers show no points figure at all, whatever the value of points.
                    if (pointsType?.ToLower() == AccountActivityVoucherType.VoucherGifting.ToString().ToLower())
                        return string.Empty;

                    // Zero and negative values also give an empty string, and the sign comes only
                    // from activityType. Example: points 1234 with activityType "Earned" gives
                    // "+1,234 pts", with "Redeemed" gives "-1,234 pts", and with any other type
                    // gives "1,234 pts". N0 with US culture shows whole numbers grouped with
                    // commas.
                    if (points > 0)
                    {
                        var displaypoints = string.Empty;
                        if (activityType.Equals(AccountActivitySortCategory.Earned.ToString()))
                            displaypoints = "+" + points.ToString("N0", CommonUtility.USCulture);
                        else if (activityType.Equals(AccountActivitySortCategory.Redeemed.ToString()))
                            displaypoints = "-" + points.ToString("N0", CommonUtility.USCulture);
                        else
                            displaypoints = points.ToString("N0", CommonUtility.USCulture);

                        if (!string.IsNullOrEmpty(displaypoints))
                            displaypoints += " pts";

                        return displaypoints;
                    }
                    return string.Empty;
                }
                catch (Exception exc)
                {
                    // Any exception, such as a null activityType reaching Equals, is logged, and
                    // the plain number is returned with no sign, grouping or suffix.
                    CommonUtility.ReportLog(exc, "AccountActivity: Points History");
                    return points.ToString() ?? "";
                }

            }
        }

        
        /// <summary>
        /// Check if the activity type is earned or redeemed.
        /// </summary>
        public bool IsEarnedOrReedemed
        {
            get
            {
                // Exact, case-sensitive match on the enum names. activityType must be set, because
                // a null value throws on Equals here.
                if (activityType.Equals(AccountActivitySortCategory.Earned.ToString()))
                    return true;
                if (activityType.Equals(AccountActivitySortCategory.Redeemed.ToString()))
                    return true;
                return false;
            }
        }

        /// <summary>
        /// check activityType upgrade or downgrade
        /// </summary>
        public bool IsupgradeOrDowngrade
        {
            get
            {
                // Case-insensitive check against two literal values; like the check above, it
                // needs a non-null activityType.
                if (activityType.ToLower().Equals("upgrade") || activityType.ToLower().Equals("downgrade"))                
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Gets color code based on the Tier
        /// </summary>
        public string GetGradeColor
        {
            get
            {
                // A null or unrecognised tier gets the same colour string as "classic", and tier
                // matching ignores case.
                if (Tier == null)
                {
                    return "#003E6A";
                }
                if (Tier.ToLower().Equals("classic"))
                {
                    return "#003E6A";
                }
                else if (Tier.ToLower().Equals("silver"))
                {
                    return "#777777";
                }
                else if (Tier.ToLower().Equals("gold"))
                {
                    return "#B08D53";
                }
                else if (Tier.ToLower().Equals("platinum"))
                {
                    return "#000005";
                }

                return "#003E6A";
            }
        }
        


        /// <summary>
        /// check activityType tappable 
        /// if voucher then always tap need to show.
        /// if activity type is booking or cancelled, then we need to show tap on this.
        /// </summary>
        public bool IsTappable
        {
            get
            {
                // Both voucher types are tappable with or without a confirmation number.
                if (pointsType?.ToLower() == AccountActivityVoucherType.VoucherGifting.ToString().ToLower() ||
                      pointsType?.ToLower() == AccountActivityVoucherType.VoucherPurchase.ToString().ToLower())
                    return true;

                // Other entries need a confirmation number and a pointsType of exactly "booking"
                // or "cancelled". This comparison is case-sensitive, unlike the voucher checks.
                return (!string.IsNullOrEmpty(confirmationNumber)) && ((pointsType == "booking") || (pointsType == "cancelled"));
            }
        }

        public string activityDescription { get; set; }
        public string date { get; set; }
        public string title { get; set; }
        public string activityType { get; set; }
        public string pointsType { get; set; }
        public string propertyName { get; set; }
        public string confirmationNumber { get; set; }
        public double points { get; set; }
        public double multiplier { get; set; }
        public double bonusPoints { get; set; }
        public double voucherCharges { get; set; }
        public string description { get; set; }
        public string TierAction { get; set; }
        public string Tier { get; set; }
        public int sequence { get; set; }

        /// <summary>
        /// Vouchers take their title from the localised labels; every other entry shows the title
        /// received with it.
        /// </summary>
        public string GetDisplayTitle(LangAccountActivity language)
        {
            if (pointsType?.ToLower() == AccountActivityVoucherType.VoucherGifting.ToString().ToLower())
                return language.Account_activity_voucher_gifting_title;

            if (pointsType?.ToLower() == AccountActivityVoucherType.VoucherPurchase.ToString().ToLower())
                return language.Account_activity_voucher_purchase_title;

            return title;
        }
        /// <summary>
        /// Only gifted vouchers get a localised screen title. All others, voucher purchases
        /// included, use the confirmation number, which may be null.
        /// </summary>
        public string GetDisplayScreenTitle(LangAccountActivity language)
        {
            if (pointsType?.ToLower() == AccountActivityVoucherType.VoucherGifting.ToString().ToLower())
                return language.Account_activity_details_voucher_gifting_screen_title;

            return confirmationNumber;
            
        }

        //It will hide Your Points & Your Charge section from account activity for recipients
        public bool IsPointsAndChargesSectionVisible
        {
            get
            {
                if (pointsType?.ToLower() == AccountActivityVoucherType.VoucherGifting.ToString().ToLower())
                    return false;

                return true;
                
            }
        }

        //Check Type is VoucherPurchase or VoucherGifting
        public bool IsTypeVoucher
        {
            get
            {
                if (pointsType?.ToLower() == AccountActivityVoucherType.VoucherGifting.ToString().ToLower() ||
                    pointsType?.ToLower() == AccountActivityVoucherType.VoucherPurchase.ToString().ToLower())
                    return true;

                return false;
            }
        }

        //Add Points along with Bonus Points
        public string TotalPoints
        {
            get
            {
                // Adds the two doubles before formatting, using the current culture and no
                // grouping. For example, points 100 and bonusPoints 50 give "150".
                return (points + bonusPoints).ToString();
            }
        }

        //Get Total Voucher Subtotal Amount
        public string GetTotalVoucherChargeString(string aAmount)
        {
            // Parses the amount with the invariant culture, so "1500.5" becomes "SGD1,500.50" with
            // two decimals and US grouping. A non-numeric string throws FormatException.
            var buyprice = System.Convert.ToDouble(aAmount, CultureInfo.InvariantCulture).ToString("N", CommonUtility.USCulture);
            return "SGD" + buyprice;
        }

        public List<Description> DispalyDescriptionList
        {
            get
            {
               // Deserialises description afresh on every read, so each call returns a new list.
               // description must hold a JSON array of objects with quantity, voucherTitle and
               // purchaserEmail.
               return  JsonConvert.DeserializeObject<List<Description>>(description);
            }
            
        }

    }
    /// <summary>
    /// One item of the JSON array held in PointsHistory.description.
    /// </summary>
    public class Description
    {
        public int quantity { get; set; }
        public string voucherTitle { get; set; }
        public string purchaserEmail { get; set; }
    }
    

}
