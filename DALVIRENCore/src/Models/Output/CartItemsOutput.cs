/*
 * Reads a cart as a list of cart operations under "cartGroup".
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class CartItemsOutput
    {
        [JsonProperty("cartGroup")]
        public List<CartOperation> CartGroup { get; set; }
    }
}
