/*
 * Holds the details of one voucher purchase as a plain data object that Newtonsoft.Json serializes
 * and deserializes under the camelCase keys set by each JsonProperty attribute.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
	public class PurchaseVoucher
	{
		/// <summary>
		/// The attribute fixes the JSON key, so renaming a C# property leaves the wire format
		/// unchanged, while editing the string changes it.
		/// </summary>
		[JsonProperty("voucherTitle")]
		public string VoucherTitle { get; set; }

		[JsonProperty("voucherProgrammeCode")]
		public string VoucherProgrammeCode { get; set; }

		[JsonProperty("quantity")]
		public int Quantity { get; set; }

		[JsonProperty("purchaserFirstName")]
		public string PurchaserFirstName { get; set; }

		[JsonProperty("purchaserLastName")]
		public string PurchaserLastName { get; set; }

		[JsonProperty("purchaserEmail")]
		public string PurchaserEmail { get; set; }

		[JsonProperty("purchaserAlternativeEmail")]
		public string PurchaserAlternativeEmail { get; set; }

		[JsonProperty("receiverEmail")]
		public string ReceiverEmail { get; set; }

		[JsonProperty("receiverFirstName")]
		public string ReceiverFirstName { get; set; }

		[JsonProperty("receiverLastName")]
		public string ReceiverLastName { get; set; }

		[JsonProperty("receiverMemberId")]
		public string ReceiverMemberId { get; set; }

		[JsonProperty("message")]
		public string Message { get; set; }

		/// <summary>
		/// A double holds the price as a binary floating-point value, not an exact decimal.
		/// </summary>
		[JsonProperty("purchasePrice")]
		public double PurchasePrice { get; set; }

		[JsonProperty("errorCode")]
		public string ErrorCode { get; set; }

		/// <summary>
		/// An int property whose key is missing from the incoming JSON stays at its default of 0.
		/// </summary>
		[JsonProperty("voucherReservedId")]
		public int VoucherReservedId { get; set; }

		[JsonProperty("purchasedQuantity")]
		public int PurchasedQuantity { get; set; }

		[JsonProperty("voucherCap")]
		public int VoucherCap { get; set; }

		[JsonProperty("uniqueOrderId")]
		public string UniqueOrderId { get; set; }
	}
}
