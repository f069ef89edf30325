/*
 * Holds the guest tab page texts, mapping the Guest_reservation title, detail, join, have account
 * and sign in keys onto descriptive properties through JsonProperty, plus Dashboard_member_shop
 * bound by name. Renaming the attributed properties is harmless, but changing an attribute string
 * leaves that property null.
 */
using DALVIREN.Core.Models.CopyWriteModels;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.CopyWrite
{
    public class LangGuestTabPage: LangModel
    {
        [JsonProperty("Guest_reservation_title")]
        public string TitleText { get; set; }

        [JsonProperty("Guest_reservation_detail")]
        public string DescriptionText { get; set; }

        [JsonProperty("Guest_reservation_join")]
        public string JoinNowButtonText { get; set; }

        [JsonProperty("Guest_reservation_have_account")]
        public string AlreadyHaveAccountText { get; set; }

        [JsonProperty("Guest_reservation_sign_in")]
        public string SignInText { get; set; }

        public string Dashboard_member_shop { get; set; }
    }
}
