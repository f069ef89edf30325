/*
 * Maps terms-and-conditions strings onto properties using Newtonsoft's JsonProperty, so a JSON key
 * such as Tnc_title fills TitleText. Properties without the attribute match keys by their own
 * names.
 */
using Newtonsoft.Json;


namespace DALVIREN.Core.Models.CopyWrite
{
    public class LangTermsNCondition : CopyWriteModels.LangModel
    {
        [JsonProperty("Tnc_title")]
        public string TitleText { get; set; }

        [JsonProperty("Tnc_description")]
        public string DescriptionText { get; set; }

        [JsonProperty("Tnc_galrerel_group")]
        public string TnCGalrerelGroupText { get; set; }

        [JsonProperty("Tnc_galrerel_start_reward")]
        public string TnCGalrerelMobileAppText { get; set; }

        [JsonProperty("Tnc_update_title")]
        public string UpdatedTitleText { get; set; }

        [JsonProperty("Tnc_galrerel_accept")]
        public string AcceptButtonText { get; set; }

        /// <summary>
        /// WebViewTitleText has no attribute, so Newtonsoft looks for a key named WebViewTitleText
        /// itself.
        /// </summary>
        public string WebViewTitleText { get; set; }

        /// <summary>
        /// OkButtonText reads the Go_green_ok key, so its text follows whatever that key holds.
        /// </summary>
        [JsonProperty("Go_green_ok")]
        public string OkButtonText { get; set; }


        public string Tnc_galrerel_tnc_title { get; set; }

        public string Tnc_galrerel_dont_accept { get; set; }

        public string Tnc_galrerel_dont_accept_title { get; set; }
        public string Tnc_galrerel_dont_accept_message { get; set; }

        public string Tnc_galrerel_dont_accept_yes { get; set; }

        public string Tnc_galrerel_dont_accept_no { get; set; }

        /// <summary>
        /// The attribute maps ZH_Tnc_privacy_policy rather than the property name. Renaming this
        /// property keeps its binding, but changing the attribute string breaks it.
        /// </summary>
        [JsonProperty("ZH_Tnc_privacy_policy")]
        public string ZH_TnCPrivacyPolicy { get; set; }


        public string Tnc_galrerel_no_internet_error_title { get; set; }

        public string Tnc_galrerel_no_internet_error_message { get; set; }
    }
}
