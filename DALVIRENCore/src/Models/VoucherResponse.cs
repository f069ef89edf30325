/*
 * Holds a voucher list from a response and splits it for display. PopulateList must run after
 * voucher is filled and before LstActiveVouchers or LstPastVouchers are read, since the
 * constructor leaves both unset. Each call rebuilds both lists and writes a statusText into every
 * voucher. VoucherModal parses its expiryDate string on each read. It turns statusText and
 * expiryDate into localized text, using the LangVoucher copy from CopyWriteHelper and the culture
 * held by CommonUtility.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Core.Models
{
    public class VoucherResponse
    {
        public string messageId { get; set; }
        public string memberId { get; set; }
		public List<VoucherModal> voucher { get; set; }
		[JsonProperty("isRWDEnabled")]
        public bool IsRWDEnabled { get; set; }
		public List<VoucherModal> LstPastVouchers { get; set; }

		public List<VoucherModal> LstActiveVouchers { get; set; }

		public VoucherResponse()
        { }
		/// <summary>
		/// A voucher goes to the past list when its expiry is earlier than the local now, or when
		/// its status is anything but "active" in any letter case. Otherwise it is active with an
		/// empty statusText. For example, "ACTIVE" expiring next month is active, while "used"
		/// expiring next year is past.
		/// </summary>
		internal void PopulateList()
		{
			LstActiveVouchers = new List<VoucherModal>();
			LstPastVouchers = new List<VoucherModal>();
			foreach (var v in voucher)
			{
				if (v.VoucherExpiryData < DateTime.Now || v.status.ToLower() != "active")
				{
					// An empty or null redemption date marks the voucher expired, otherwise
					// redeemed.
					v.statusText = string.IsNullOrEmpty(v.redemptionDate) ? "Expired" : "Redeemed";
					this.LstPastVouchers.Add(v);
				}
				else
				{
					v.statusText = string.Empty;
					this.LstActiveVouchers.Add(v);
				}
			}
		}
	}
	public class VoucherModal
    {
        /// <summary>
        /// Parsed from expiryDate with the invariant culture on every read, never stored, so a
        /// change to expiryDate shows at once.
        /// </summary>
        public DateTime VoucherExpiryData
        {
            get
            {
                return DateTime.Parse(expiryDate, CultureInfo.InvariantCulture, DateTimeStyles.None);
            }
        }

        public string expiryDate { get; set; }
        public string redemptionDate { get; set; }
        public string issuedDate { get; set; }
        public string voucherType { get; set; }
        public string category { get; set; }
        public string voucherTitle { get; set; }
        public string tncURL { get; set; }
        public string promoCode { get; set; }
        [JsonProperty("voucherProgrammeCode")]
        public string VoucherProgrammeCode { get; set; }
		/// <summary>
		/// The comparison is ordinal and case-sensitive, so "Booking" or a null voucherType also
		/// counts as non-booking.
		/// </summary>
		[JsonIgnore]
        public bool NonBooking { 
				get{ 
					return !(string.Equals(this.voucherType, "booking"));
                } 
		}
		[JsonIgnore]
		public List<ParticipatingProperty> LstParticipatingProperties { set; get; }
        public string voucherCode { get; set; }
        public string status { get; set; }

        public string statusText { get; set; }
        public string[] propertyCode { get; set; }

        /// <summary>
        /// Fetched afresh from CopyWriteHelper on each read by passing a new LangVoucher and
        /// casting the result back.
        /// </summary>
        public CopyWriteModels.LangVoucher voucherLanguage
        {
            get
            {
                return (CopyWriteModels.LangVoucher)DALVIREN.Core.Helpers.CopyWriteHelper.Instance().getLanguageData(new CopyWriteModels.LangVoucher());
            }
        }


        /// <summary>
        /// Returns an empty string when expiryDate does not parse under CommonUtility.CultureInfo.
        /// Otherwise it picks a pattern by culture name and prefixes the localized expiring-on
        /// text. The Japanese and Korean patterns quote their unit characters so they print as
        /// literals. fr-FR and id-ID use the same pattern as the default, and month names still
        /// follow the culture.
        /// </summary>
        public string GetDisplayDate
        {
            get
            {
                string returnString = string.Empty;
                DateTime formattedDate;
                formattedDate = new DateTime();
                if(DateTime.TryParse(this.expiryDate, Helpers.CommonUtility.CultureInfo,DateTimeStyles.None,out formattedDate))
                {
                    string dateformat = string.Empty;
                    switch (Helpers.CommonUtility.CultureInfo.Name)
                    {
                        case "zh-CN":
                            dateformat = "yyyy年MMMdd日";
                            break;
                        case "ja-JP":
                            dateformat = "yyyy\'年\'MM\'月\'dd\'日\'";
                            break;
                        case "ko-KR":
                            dateformat = "yyyy\'년\'MM\'월\'dd\'일\'";
                            break;
                        case "fr-FR":
                            dateformat = "dd MMM yyyy";
                            break;
                        case "id-ID":
                            dateformat = "dd MMM yyyy";
                            break;
                        default:
                            dateformat = "dd MMM yyyy";
                            break;
                    }
                    var expired= formattedDate.ToString(dateformat, Helpers.CommonUtility.CultureInfo);
                    returnString = $"{voucherLanguage.Vouchers_expiring_on} {expired}";
                }
				
				return returnString;
            }
        }

        /// <summary>
        /// Maps the two values PopulateList writes to localized text. Anything else, such as an
        /// active voucher's empty string, is returned unchanged.
        /// </summary>
        public string GetStatusText()
        {
            string returnText = string.Empty;
            if (statusText == "Expired")
            {
                returnText = voucherLanguage.Vouchers_expired;
            }
            else if (statusText == "Redeemed")
            {
                returnText = voucherLanguage.Vouchers_redeemed;
            }
            else
            {
                return statusText;
            }
            return returnText;
        }

        public double discountPercentage { get; set; }

        public double maxDiscountedAmount { get; set; }
        /// <summary>
        /// termsAndConditions, description and imageUrl skip JSON both ways and start as empty
        /// strings rather than null.
        /// </summary>
        [JsonIgnore]
        public string termsAndConditions { get; set; } = string.Empty;
        [JsonProperty("bookFrom")]
        public string BookFrom { get; set; }
        [JsonIgnore]
        public string description { get; set; } = string.Empty;
        [JsonProperty("transferable")]
        public string Transferable { get; set; }
        [JsonProperty("voucherAmount")]
        public double VoucherAmount { get; set; }
        [JsonProperty("bookTo")]
        public string BookTo { get; set; }
        [JsonProperty("minNight")]
        public int MinNight { get; set; }
        [JsonProperty ("fixedNight")]
        public int FixedNight { get; set; }
        [JsonProperty("stayFrom")]
        public string StayFrom { get; set; }
        [JsonProperty("complimentary")]
        public string Complimentary { get; set; }
        [JsonProperty("noOfPax")]
        public int NoOfPax { get; set; }
        [JsonIgnore]
        public string imageUrl { get; set; } = string.Empty;
        [JsonProperty("minSpent")]
        public double MinSpent { get; set; }
        [JsonProperty("stayTo")]
        public string StayTo { get; set; }
        [JsonProperty("freeNight")]
        public int FreeNight { get; set; }
        [JsonProperty("voucherEnTitle")]
        public string VoucherEnTitle { get; set; }
    }
}
