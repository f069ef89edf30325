/*
 * One reservation's PMS id with its guests; Guest comes from the Output models namespace.
 */
using DALVIREN.Core.Models.Output;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DALVIREN.Core.Models.Inpute
{
    public class HealthFormReservation
    {
		[JsonProperty("pmsId")]
		public string PmsId { get; set; }

		[JsonProperty("guests")]
		public List<Guest> Guests { get; set; }
    }
}
