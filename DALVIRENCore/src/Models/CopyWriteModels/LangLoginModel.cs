/*
 * Holds the localized copy for the login screen: field labels, the failed-login popup and the
 * account-state failure messages. Three properties take differently named copy keys through
 * JsonProperty.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.CopyWriteModels 
{
	public class LangLoginModel : LangModel
	{
		public string Login_title { get; set; }

		public string Login_user_name { get; set; }

		public string Login_password { get; set; }

		public string Login_Forgot_password { get; set; }
		public string Dial_code { get; set; }

		[JsonProperty("Login_falied_popup_message")]
		public string PopupLoginFailedMessageText { get; set; }

		[JsonProperty("Login_failed_popup_title")]
		public string PopupLoginFailedTitleText { get; set; }

		/// <summary>
		/// Shares this copy key with LangCreatAccountModel.EmailInvalidFormatErrorText.
		/// </summary>
		[JsonProperty("Account_details_invalid_email_format")]
		public string EmailErrorText { get; set; }

		public string Login_accout_locked { get; set; }
		public string Login_accout_deactivated { get; set; }
		public string Login_failed_account_locked_please_reset { get; set; }
		public string Login_falied_please_activate_account { get; set; }
		public string Login_falied_account_deactivated_signUp_again { get; set; }
		public string Login_failed_invalid_account { get; set; }
		public string Login_failed_invalid_token { get; set; }

	}
}
