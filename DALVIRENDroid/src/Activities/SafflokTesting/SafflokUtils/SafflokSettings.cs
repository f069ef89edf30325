using Com.Legic.Mobile.Sdk.Api.Types;

namespace DALVIREN.Droid.Activities.SafflokTesting.SafflokUtils
{
	/// <summary>
	/// Constants for demo app settings
	/// </summary>
	public class SafflokSettings
	{
		/**
		 * The URL of the server which will be connected.
		 */
		public static string serverUrl = "https://api.legicconnect.com/public" ;

		/**
		 * The mobile app id.
		 */
		public static long mobileAppId = 0L;

		/**
		 * This is the account name of the technical user. It's used to build authentication for server request.
		 */
		public static string mobileAppTechUser = "YOUR_TECH_USER";

		/**
		 * This is the account password of the technical user. It's used to build authentication for server request.
		 */
		public static string mobileAppTechPassword = "YOUR_TECH_PASSWORD";

		/**
		 * Set confirmation method to LcConfirmationMethod.NONE
		 */
		public static LcConfirmationMethod lcConfirmationMethod = LcConfirmationMethod.None;

		/// <summary>
		/// The name of the Android shared preferences file that stores the app's settings.
		/// </summary>
		public static string MY_PREFS_NAME = "DemoAppPrefs";

	}
}
