/*
 * Holds the forgot password screen texts. The title, success pop-up and OK button are mapped from
 * their keys by JsonProperty, and the rest bind by property name. OkButtonText reads the
 * Go_green_ok key, the same key LangDashboard exposes through its own read-only OkButtonText; here
 * it is a settable property filled directly.
 */
using DALVIREN.Core.Models.CopyWriteModels;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.CopyWrite
{
    public class LangForgotPassword : LangModel
    {

        [JsonProperty("Forgot_password_title")]
        public string TitleText { get; set; }
        public string Forgot_password_email { get; set; }
        public string Forgot_password_email_assist { get; set; }
        public string Forgot_password_remember { get; set; }
        public string Forgot_password_reset_password { get; set; }
        public string Forgot_password_return_login { get; set; }
        public string Login_email_error_message { get; set; }

        [JsonProperty("Forgot_Password_Popup_Success_Title")]
        public string PopupSuccessTitleText { get; set; }

        [JsonProperty("Forgot_Password_Popup_Success_Message")]
        public string PopupSuccessMessageText { get; set; }

        [JsonProperty("Go_green_ok")]
        public string OkButtonText { get; set; }
    }
}
