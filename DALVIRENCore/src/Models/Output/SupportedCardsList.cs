/*
 * Response listing supported payment cards, each with a card type and an image path.
 * DisplaySupportedCards has no JsonProperty name, so it binds only to a field spelled like the
 * property.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class SupportedCards
    {
        [JsonProperty("cardsList")]
        public List<SupportedCardsList> CardsList { get; set; }
    }

    public class SupportedCardsList
    {
        [JsonProperty("cardType")]
        public string CardType { get; set; }

        [JsonProperty("imagePath")]
        public string ImagePath { get; set; }

        public string DisplaySupportedCards { get; set; }
    }
}
