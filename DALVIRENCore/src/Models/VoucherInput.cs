/*
 * Holds a voucher code with the message, member and language strings.
 */
namespace DALVIREN.Core.Models
{
    public class VoucherInput
    {
        public string messageId { get; set; }
        public string memberId { get; set; }
        public string language { get; set; }
        public string voucherCode { get; set; }
        /// <summary>
        /// Every field starts as an empty string, so Json.NET writes "" rather than null for any
        /// field left unassigned.
        /// </summary>
        public VoucherInput()
        {
            messageId = "";
            memberId = "";
            language = "";
            voucherCode = "";
        }
    }
}
