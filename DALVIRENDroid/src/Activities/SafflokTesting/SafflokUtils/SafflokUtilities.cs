using Android.Content;
using Com.Legic.Mobile.Sdk.Api;
using Com.Legic.Mobile.Sdk.Api.Types;
using System;

namespace DALVIREN.Droid.Activities.SafflokTesting.SafflokUtils
{
	/// <summary>
	/// Class containing demo utilities.
	/// </summary>
	public class SafflokKeyUtils
	{
		/// <summary>
		/// The push token is held only in process memory. It is null until setPushToken runs and is
		/// lost when the process ends.
		/// </summary>
		private static string pushToken;

		/// <summary>
		/// Formats a byte array as byte string. Will useful of debugging purposes.
		/// </summary>
		/// <param name="data"></param>
		/// <returns>An uppercase string representing the bytes.</returns>
		public static string dataToByteString(byte[] data)
		{
			// A null array gives an empty string, so callers can log it without checking.
			if (data == null)
			{
				return "";
			}

			System.String result = "";

			foreach (byte b in data)
			{
				result += string.Format("{0:X2}", b);
			}

			return result;
		}
        
        /**
           * Gets the Sdk Manager instance.
           *
           * @param context the context
           * @return the sdk manager
        */
        public static ILegicMobileSdkManager GetSdkManager(Context context)
        {
            // The instance comes from the LEGIC factory each time. This method holds no reference
            // of its own.
            return LegicMobileSdkManagerFactory.GetInstance(context);
        }

        public static void setPushToken(string pushToken) 
		{
			SafflokKeyUtils.pushToken = pushToken;
		}

		public static string GetPushToken()
		{
			return SafflokKeyUtils.pushToken;
		}

	}

    /// <summary>
    /// The request body for preparing a direct wallet registration. Property names are lower camel
    /// case to match the JSON keys when serialized by name.
    /// </summary>
    public class SafflokInputJson
    {
        public PrepareDirectWalletRegistrationRequest prepareDirectWalletRegistrationRequest { get; set; }

        public class PrepareDirectWalletRegistrationRequest
        {
            public string walletId { get; set; }
            public string publicSEId { get; set; }
        }
    }

    /// <summary>
    /// The response body for wallet registration. Read status.code before using the token.
    /// </summary>
    public class SafflokTokenOutput
    {

        public PrepareDirectWalletRegistrationResponse prepareDirectWalletRegistrationResponse { get; set; }

        public class Status
        {
            public int code { get; set; }
            public string description { get; set; }
        }

        public class PrepareDirectWalletRegistrationResponse
        {
            public Status status { get; set; }
            public string token { get; set; }
        }
    }
}
