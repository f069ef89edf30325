/*
 * Service request submission: SubmitRequestInput names member, channel, room, reservation,
 * property and service, and nests a RequestDate plus a list of RequestSubCategory lines. Amounts
 * and quantities travel as strings. Each sub-category also holds three display-only values that
 * Json.NET skips, so they never reach the request body.
 */
using System.Collections.Generic;

namespace DALVIREN.Core.Models.Inpute
{
    public class SubmitRequestInput
    {
        [Newtonsoft.Json.JsonProperty("messageId")]
        public string MessageId { set; get; }

        [Newtonsoft.Json.JsonProperty("memberId")]
        public string MemberId { set; get; }

        [Newtonsoft.Json.JsonProperty("memberFirstName")]
        public string MemberFirstName { set; get; }

        [Newtonsoft.Json.JsonProperty("memberLastName")]
        public string MemberLastName { set; get; }


        [Newtonsoft.Json.JsonProperty("channel")]
        public string Channel { set; get; }
        [Newtonsoft.Json.JsonProperty("roomNumber")]
        public string RoomNumber { set; get; }

        [Newtonsoft.Json.JsonProperty("confirmationNumber")]
        public string ConfirmationNumber { set; get; }

        [Newtonsoft.Json.JsonProperty("pmsId")]
        public string PmsId { set; get; }

        [Newtonsoft.Json.JsonProperty("propertyCode")]
        public string PropertyCode { set; get; }
        [Newtonsoft.Json.JsonProperty("serviceRequestId")]
        public string ServiceRequestId { set; get; }

        [Newtonsoft.Json.JsonProperty("serviceRequestDescription")]
        public string ServiceRequestDescription { set; get; }

        [Newtonsoft.Json.JsonProperty("serviceRequestNotes")]
        public string ServiceRequestNotes { set; get; }

        [Newtonsoft.Json.JsonProperty("serviceRequestAmount")]
        public string ServiceRequestAmount { set; get; }
        /// <summary>
        /// A single string under the plural key attachments, not a list.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("attachments")]
        public string Attachment { set; get; }

        [Newtonsoft.Json.JsonProperty("requestType")]
        public string RequestType { set; get; }
        /// <summary>
        /// The blank line after this attribute does not detach it; it still names the key date for
        /// the Date property.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("date")]

        public RequestDate Date { set; get; }
        [Newtonsoft.Json.JsonProperty("subCategories")]
        public List<RequestSubCategory> RequestSubCategories { set; get; }
    }

    public class RequestDate
    {
        [Newtonsoft.Json.JsonProperty("startDate")]
        public string StartDate { set; get; }

        [Newtonsoft.Json.JsonProperty("endDate")]
        public string EndDate { set; get; }
        /// <summary>
        /// MultiDates is a list beside the single start and end dates; a null list is written as
        /// JSON null by default.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("multiDates")]
        public List<string> MultiDates { set; get; }

    }
    public class RequestSubCategory
    {
        [Newtonsoft.Json.JsonProperty("subCategoryId")]
        public string SubCategoryId { set; get; }
        [Newtonsoft.Json.JsonProperty("subCategoryDescription")]
        public string SubCategoryDescription { set; get; }

        [Newtonsoft.Json.JsonProperty("quantity")]
        public string Quantity { set; get; }

        /// <summary>
        /// JsonIgnore keeps this value out of both serialization and deserialization, so it exists
        /// only in memory.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string MaxQuantity { set; get; }
        [Newtonsoft.Json.JsonProperty("amountPerUnit")]
        public string AmountPerUnit { set; get; }

        /// <summary>
        /// Like MaxQuantity, both display strings are ignored by Json.NET; the attribute above
        /// TotalAmountUnitDisplay still applies despite the blank line.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string AmountPerUnitDisplay { set; get; }
        [Newtonsoft.Json.JsonIgnore]

        public string TotalAmountUnitDisplay { get; set; }

        /// <summary>
        /// sundryId and notes are sent per sub-category line alongside quantity and amountPerUnit.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("sundryId")]
        public string SundryId { set; get; }

        [Newtonsoft.Json.JsonProperty("notes")]
        public string Notes { set; get; }


    }
}
