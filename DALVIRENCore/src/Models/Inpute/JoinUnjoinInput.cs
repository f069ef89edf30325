/*
 * Body for a join or unjoin action on a post; each property goes out under its JsonProperty key,
 * not its C# name.
 */
namespace DALVIREN.Core.Models.Inpute
{
    public class JoinUnjoinInput
    {
        [Newtonsoft.Json.JsonProperty("postId")]
        public string PostId { set; get; }

        [Newtonsoft.Json.JsonProperty("action")]
        public string CurrentAction { set; get; }

        [Newtonsoft.Json.JsonProperty("postDeactive")]
        public string PostDeactive { set; get; }

        [Newtonsoft.Json.JsonProperty("langCode")]
        public string LanguageCode { set; get; }
        [Newtonsoft.Json.JsonProperty("pmsResId")]
        public string PmsResId { set; get; }
        /// <summary>
        /// Userame maps to userName and MemberId to userId, so renaming these properties leaves the
        /// wire keys unchanged.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("userName")]
        public string Userame { set; get; }
        [Newtonsoft.Json.JsonProperty("userId")]
        public string MemberId { set; get; }
    }
}
