/*
 * Body naming a member and a ccId with an isDefault flag sent as a JSON boolean, used to update
 * that entry.
 */
namespace DALVIREN.Core.Models.Inpute
{
    public class UpdateCreditCardInput
    {
        [Newtonsoft.Json.JsonProperty("messageId")]
        public string MessageId { set; get; }

        [Newtonsoft.Json.JsonProperty("memberId")]
        public string MemberId { set; get; }

        [Newtonsoft.Json.JsonProperty("ccId")]
        public string CcId { set; get; }


        [Newtonsoft.Json.JsonProperty("isDefault")]
        public bool IsDefault { set; get; }

    }
}
