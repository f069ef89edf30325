using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// The member's saved cards, as returned by the card list, add, update and remove calls.
    /// </summary>
    public class CreditCardOutput
    {
        [JsonProperty("creditCards")]
        public List<CreditCard> CreditCards { get; set; }
    }
}
