/*
 * Defines the request and response shapes for marketing consent, which share messageId and
 * memberId through a base class. The request adds a language. The response adds an error code, a
 * message, and content holding two consent strings, one for each case named by its keys.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models
{
    public class BaseMarketingConsent
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }
    }

    public class MarketingConsentRequest : BaseMarketingConsent
    {
        [JsonProperty("language")]
        public string Language { get; set; }
    }

    public class MarketingConsentResponse : BaseMarketingConsent
    {
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("content")]
        public MarketingConsentContent Content { get; set; }
    }

	public class MarketingConsentContent
	{
        [JsonProperty("marketingConsentForLoginOrJoinAndBookCase")]
        public string MarketingConsentForLoginOrJoinAndBookCase { get; set; }

        [JsonProperty("marketingConsentForBookAsGuestCase")]
        public string MarketingConsentForBookAsGuestCase { get; set; }
    }
}
