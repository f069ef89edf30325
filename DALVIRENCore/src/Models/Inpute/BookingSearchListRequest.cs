/*
 * Base booking request plus a voucher code and a list of property codes; when left unset, either
 * is written as JSON null.
 */
using System.Collections.Generic;
using DALVIREN.Core.Models.Output;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class BookingSearchListRequest : BaseBookingModelRequest
    {
        [JsonProperty("voucherCode")]
        public string VoucherCode { get; set; }

        [JsonProperty("propertyCodes")]
        public List<string> PropertyCodes { get; set; }
    }
}
