/*
 * Response shapes for listing and creating posts. DALVIRENFeedMessage wraps a page of
 * EnMessageItem posts under a content key, and CreatePostResponse holds the created post beside
 * untyped message and errorCode values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models
{
    //============================GetPosts============================
    public class DALVIRENFeedMessage
    {
        [JsonProperty("content")]
        public EnListOfMBPostResponse Content { get; set; }
    }

	public class CreatePostResponse
	{
		[JsonProperty("message")]
		public Object Message { get; set; }

		[JsonProperty("errorCode")]
		public Object ErrorCode { get; set; }

		[JsonProperty("content")]
		public EnMessageItem PostContent { get; set; }
	}

	/// <summary>
	/// Members use JsonProperty, which Newtonsoft also accepts as opt-in under DataContract, so all
	/// six bind. CurrentDateUTC stays null when its key is absent.
	/// </summary>
	[DataContract]
    public class EnListOfMBPostResponse
    {
        [JsonProperty("currentDateUTC")]
        public DateTime? CurrentDateUTC { get; set; }

        [JsonProperty("count")]
        public long Count { get; set; }

        [JsonProperty("totalBluedot")]
        public int TotalBluedot { get; set; }

        [JsonProperty("totalPostIsPin")]
        public int TotalPostIsPin { get; set; }

        [JsonProperty("items")]
        public List<EnMessageItem> Items { get; set; }

        [JsonProperty("isArchived")]
        public bool IsArchived { get; set; }
    }

    public class DALVIRENFeedMessageItem
    {
    }

}
