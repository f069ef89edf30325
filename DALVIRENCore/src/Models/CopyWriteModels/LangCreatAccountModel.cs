/*
 * Holds the localized copy for the create-account form: field labels, hints, error texts, consent
 * and policy texts, and five salutation labels. Several error and success texts use JsonProperty,
 * so a copy key with one name fills a property with another. UserSalutations and LstSaulation turn
 * the salutation labels into lists, both in the same order.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.CopyWriteModels 
{
	/// <summary>
	/// Key is the fixed code assigned in UserSalutations. Value is the localized label shown for
	/// it.
	/// </summary>
	public class SalutationModel
	{
		public string Key { get; set; }
		public string Value { get; set; }
	}
	public class LangCreatAccountModel : LangModel
	{
		public string Create_account_title { get; set; }

		public string Account_Created { get; set; }

		public string Create_account_salutation { get; set; }

		public string Create_account_frist_name { get; set; }

		public string Create_account_last_name { get; set; }

		public string Create_account_name_assist { get; set; }

		public string Create_account_email { get; set; }

		/// <summary>
		/// The attribute string is the copy key to match. The property can be renamed freely, but
		/// changing the string breaks the binding.
		/// </summary>
		[JsonProperty("Create_account_password_not_match")]
		public string ReEnterPasswordErrorText { get; set; }

		[JsonProperty("Create_account_mobile_exist")]
		public string ContactAlreadExistErrorText { get; set; }

		[JsonProperty("Create_account_email_exist")]
		public string EmailAlreayExistErrorText { get; set; }

		/// <summary>
		/// Uses the same copy key as LangLoginModel.EmailErrorText, so one entry feeds both
		/// screens.
		/// </summary>
		[JsonProperty("Account_details_invalid_email_format")]
		public string EmailInvalidFormatErrorText { get; set; }

		[JsonProperty("Create_account_password_error")]
		public string PasswordErrorText { get; set; }

		[JsonProperty("Create_account_successfully")]
		public string PopupSuccessMessageText { get; set; }


		public string Create_account_email_assist { get; set; }

		public string Create_account_Country { get; set; }

		public string Create_account_dob { get; set; }

		public string Create_account_national { get; set; }

		public string Create_account_password { get; set; }

		public string Create_account_password_assist { get; set; }

		public string Create_account_repassword { get; set; }

		public string Create_account_consent { get; set; }

		public string Create_account_tnc { get; set; }

		public string Create_account_Create_account { get; set; }

		public string Create_account_terms_conditions { get; set; }

		public string General_feedback_required_fields { get; set; }

		public string Create_account_view_terms_n_conditions { get; set; }

		public string Create_account_Privacy_Policy_Desc { get; set; }

		public string Create_account_Privacy_Policy_View_Policy { get; set; }

		public string Account_details_contact_details_contact_number { get; set; }


		public string Create_account_eu_resident_no { get; set; }
		public string Create_account_are_you_eu_resident { get; set; }

		public string Account_details_unlink_social_login_yes { get; set; }
		public string Account_details_unlink_social_login_no { get; set; }

		/// <summary>
		/// These five labels are the only inputs to UserSalutations and LstSaulation.
		/// </summary>
		public string Create_account_Dr { get; set; }
		public string Create_account_Mr { get; set; }
		public string Create_account_Mrs { get; set; }
		public string Create_account_Ms { get; set; }
		public string Create_account_Mx { get; set; }
		public string Create_account_refferal_code { get; set; }

	

		/// <summary>
		/// Builds a new list on every call, in the order Dr, Mr, Mrs, Ms, Mx. The keys stay fixed
		/// whatever the language, and a Value is null when its label has no copy.
		/// </summary>
		public List<SalutationModel> UserSalutations()
		{
			var sDr = new SalutationModel()
			{
				Key = "Dr",
				Value = Create_account_Dr,

			};
			var sMr = new SalutationModel()
			{
				Key = "Mr",
				Value = Create_account_Mr,

			};
			var sMrs = new SalutationModel()
			{
				Key = "Mrs",
				Value = Create_account_Mrs,

			};
			var sMs = new SalutationModel()
			{
				Key = "Ms",
				Value = Create_account_Ms,

			};
			var sMx = new SalutationModel()
			{
				Key = "Mx",
				Value = Create_account_Mx,

			};

			return new List<SalutationModel>
			{
				sDr, sMr, sMrs, sMs,sMx
			};
		}

		/// <summary>
		/// Rebuilt on every read, in the same order as UserSalutations, so index i here is the
		/// label for entry i there.
		/// </summary>
		public List<string> LstSaulation => new List<string> { Create_account_Dr, Create_account_Mr, Create_account_Mrs, Create_account_Ms, Create_account_Mx };
	}
}
