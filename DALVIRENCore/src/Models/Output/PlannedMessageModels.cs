/*
 * Request and response models for planned messages tied to a member's reservations.
 * PlannedMessageRequest carries the reservation list and the device time zone out, and each
 * PlannedMessageResponse comes back with a message that the app can show, open or dismiss.
 */
using System.Collections.Generic;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class PlannedMessageRequest
    {
        /// <summary>
        /// JsonIgnore keeps the token out of the request body.
        /// </summary>
        [JsonIgnore]
        public string Token { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("reservations")]
        public List<ReservationDetail> Reservations { get; set; }

        [JsonProperty("deviceTimeZone")]
        public string DeviceTimeZone { get; set; }
    }


    public class ReservationDetail
    {
        [JsonProperty("propertyId")]
        public string PropertyId { get; set; }

        [JsonProperty("reservationId")]
        public string ReservationId { get; set; }

        [JsonProperty("reservationStatus")]
        public string ReservationStatus { get; set; }
    }

    public class PlannedMessageResponse
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("shortDescription")]
        public string ShortDescription { get; set; }

        [JsonProperty("startDate")]
        public string StartDate { get; set; }

        [JsonProperty("endDate")]
        public string EndDate { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        /// <summary>
        /// Json.NET converts the JSON value into the PlannedMessageType enum; a value that matches
        /// no member makes deserialization fail.
        /// </summary>
        [JsonProperty("messageType")]
        public PlannedMessageType MessageType { get; set; }

        [JsonProperty("impactType")]
        public string ImpactType { get; set; }

        [JsonProperty("displayStartDate")]
        public string DisplayStartDate { get; set; }

        [JsonProperty("displayEndDate")]
        public string DisplayEndDate { get; set; }

        [JsonProperty("status")]
        public bool Status { get; set; }

        [JsonProperty("isDismissed")]
        public bool IsDismissed { get; set; }

        /// <summary>
        /// This is true whenever Url is non-empty. It has no JsonIgnore, so it is written out if
        /// the object is serialized again.
        /// </summary>
        public bool OpenInWebView => !string.IsNullOrEmpty(Url);

        /// <summary>
        /// This has no JsonProperty attribute, so it maps by its own name. It is normally set by
        /// the app and not by the response.
        /// </summary>
        public bool CanShowMessage { get; set; }

        /// <summary>
        /// This passes Description through the RemoveHtmlTags extension; a null Description gives
        /// null instead of throwing.
        /// </summary>
        public string DescriptionStringified => Description?.RemoveHtmlTags();
    }
}
