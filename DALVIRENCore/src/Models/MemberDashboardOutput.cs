/*
 * Models the member dashboard response for Newtonsoft.Json to fill. MemberDashboardOutput carries
 * a message id and one MemberDashboard, which groups lists of tier progress, expiring points,
 * saved cards, preferences and vouchers, plus a purchased-points summary. The types hold data
 * only. The one piece of logic is ExpiringPoint.Date, which turns the raw expiry text into a
 * display string through CommonUtility and logs bad input rather than throwing.
 */
using Microsoft.AppCenter;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DALVIREN.Core.Models
{
    /// <summary>
    /// Member dashboard payload; Preference is nested here but used as a list item by
    /// MemberDashboard.
    /// </summary>
    public class MemberDashboardOutput
    {
        /// <summary>
        /// Members without a JsonProperty attribute bind by their own name, which Newtonsoft
        /// matches case-insensitively, so renaming one changes which JSON key fills it.
        /// </summary>
        public string messageId { get; set; }

        public MemberDashboard memberDashboard { get; set; }

        public class Preference
        {
            public string language { get; set; }

            public string currency { get; set; }

            public List<object> eventsAndActivities { get; set; }

            public string bedType { get; set; }

            public List<string> offers { get; set; }

            public bool unsubscribe { get; set; }

            /// <summary>
            /// RoomPreferences and AppNotification take their JSON keys from the attributes, so
            /// their C# names can change without affecting binding.
            /// </summary>
            [JsonProperty("roomPreferences")]
            public List<string> RoomPreferences { get; set; }

            [JsonProperty("appNotification")]
            public string AppNotification { get; set; }
        }

	}

	

    public class MemberDashboard
    {
        [JsonProperty("profilePhoto")]
        public string ProfilePicture { get; set; }

        public List<MemberPointsandTier> memberPointsandTier { get; set; }

        public List<ExpiringPoint> expiringPoints { get; set; }

        public List<Card> card { get; set; }

        public List<Preference> preference { get; set; }

        public List<object> voucher { get; set; }

        /// <summary>
        /// Filled from the plural key purchasePointsDetails; when the key is absent this stays
        /// null, so code reading the balance needs a null check.
        /// </summary>
        [JsonProperty("purchasePointsDetails")]
        public PurchasedPoint PurchasePointDetail { get; set; }

        /// <summary>
        /// Nullable, so an absent flag reads as null rather than false.
        /// </summary>
        [JsonProperty("isRWDEnabled")]
        public bool? IsRWDEnabled { get; set; }
    }

    public  class PurchasedPoint
    {
        [JsonProperty("pointsPurchasedBalance")]
        public double PointsPurchasedBalance { get; set; }

        [JsonProperty("displayStatus")]
        public bool DisplayStatus { get; set; }
    }

    public class MemberPointsandTier
    {
        /// <summary>
        /// The tier amounts and percentageCompletion arrive already computed from the service;
        /// nothing in this class derives one from another.
        /// </summary>
        public double spendToNextTier { get; set; }

        public string tierExpiryDate { get; set; }

        public string tierCode { get; set; }

        public double points { get; set; }

        public double currentSpend { get; set; }

        public double beginAmount { get; set; }

        public double nextTierAmount { get; set; }

        [JsonProperty("maintainTierAmount")]
        public double MaintainTierAmount { get; set; }

        public double percentageCompletion { get; set; }
    }

    public class ExpiringPoint
    {
        public double points { get; set; }

        public string expiringDate { get; set; }
        /// <summary>
        /// Formats expiringDate as month and year, e.g. "Mar 2025". The invariant-culture parse
        /// works only as a check, throwing before formatting when the text is not a date. Any
        /// failure is logged and an empty string is returned, so the getter never throws.
        /// </summary>
        public string Date
        {
            get
            {
                string dateString = "";
                try
                {
                    // A null expiringDate makes DateTime.Parse throw ArgumentNullException, so
                    // that case also ends in the catch and yields an empty string.
                    DateTime formattedDate = DateTime.Parse(expiringDate, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
                    dateString = DALVIREN.Core.Helpers.CommonUtility.GetFormattedDateWithTime(expiringDate?.ToString(), "MMM yyyy");
                    return dateString;
                }
                catch (Exception e)
                {
                    // Only the message text is logged, not the stack trace.
                    DALVIREN.Core.Helpers.DALVIRENLoger.Write("Error: " + e.Message, false);
                    return dateString;
                }
            }
        }
    }

    /// <summary>
    /// Card values, including ccExpiryDate, are kept as the raw strings the service sends, with no
    /// parsing here.
    /// </summary>
    public class Card
    {
        public string opgToken { get; set; }
        public bool isDefault { get; set; }
        public string ccNumber { get; set; }
        public string ccID { get; set; }
        public string merchantId { get; set; }
        public string ccType { get; set; }
        public string ccExpiryDate { get; set; }
        public string ccHolderName { get; set; }
    }

  
}
