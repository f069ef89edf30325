/*
 * Request body for redeeming a voucher, serialized with Newtonsoft.Json under the camelCase keys
 * named in its attributes. It bundles the member, property, stay, amount and reservation details
 * into one object that the caller fills in before serializing it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class BaseRedeemVoucherRequest
    {
        /// <summary>
        /// JsonIgnore keeps the token out of the serialized body, so the caller has to pass it some
        /// other way, for example as a header.
        /// </summary>
        [JsonIgnore]
        public string Token { get; set; }

        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        /// <summary>
        /// Both amounts are doubles and are written as JSON numbers exactly as set, with no
        /// rounding or currency scaling done here.
        /// </summary>
        [JsonProperty("totalReservationAmount")]
        public double TotalReservationAmount { get; set; }

        [JsonProperty("amountDue")]
        public double AmountDue { get; set; }

        [JsonProperty("noOfReservations")]
        public int NoOfReservations { get; set; }

        [JsonProperty("redeemJourney")]
        public bool RedeemJourney { get; set; } 

        [JsonProperty("voucherCode")]
        public string VoucherCode { get; set; }

        [JsonProperty("prefCurrency")]
        public string PrefCurrency { get; set; }

        /// <summary>
        /// The check-in and check-out dates are plain strings and are sent in whatever format the
        /// caller gives; nothing here parses or checks them.
        /// </summary>
        [JsonProperty("checkinDate")]
        public string CheckInDate { get; set; } 

        [JsonProperty("checkoutDate")]
        public string CheckOutDate { get; set; }  

        [JsonProperty("transactionType")]
        public string TransactionType { get; set; }

        [JsonProperty("bookingJourney")]
        public bool BookingJourney { get; set; } 

        [JsonProperty("noOfRooms")]
        public int NoOfRooms { get; set; } 

        [JsonProperty("noOfadults")]
        public int NoOfadults { get; set; } 

        [JsonProperty("promotionCode")]
        public string PromotionCode { get; set; } 

        [JsonProperty("reservationIDs")]
        public List<ReservationIDs> ReservationIDs { get; set; }
    }
}
