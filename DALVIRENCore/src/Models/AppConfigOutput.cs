/*
 * Holds the app configuration read with Newtonsoft.Json and compares a stored copy against a newly
 * fetched one. The version checks take the newer object as their argument and parse the version
 * strings on both sides, so the instance they are called on acts as the older config. The copy
 * constructor carries forward only the version and terms fields. TncConfig arrives as six named
 * terms sections, and TncConfigList flattens the ones that have a URL into a plain ordered list.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DALVIREN.Core.Models
{
    public class AppConfigOutput
    {
        public AppConfigOutput()
        {
        }

        /// <summary>
        /// The lowercase properties without JsonProperty bind to JSON keys of the same name,
        /// because Newtonsoft matches names case-insensitively when reading.
        /// </summary>
        public string appOS { get; set; }

        public string appTncContent { get; set; }

        public string appTncVersion { get; set; }

        public string appVersion { get; set; }

        public bool forceUpdateApp { get; set; }

        public string tncURL { get; set; }

        public string messageId { get; set; }

        public string tncVersion { get; set; }

        [JsonProperty("isRWDEnabled")]
        public bool IsRWDEnabled { get; set; }
      
        [JsonProperty ("statusRetry")]
        public int StatusRetry { get; set; }

        [JsonProperty ("ICP")]
        public string ICP { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        /// <summary>
        /// JSON ignores this in both directions, so only code sets it, and its value is lost on a
        /// serialize and deserialize round trip.
        /// </summary>
        [JsonIgnore]
        public string Location { get; set; }

        [JsonProperty("buyPointsBlocked")]
        public bool IsBuyPointsBlocked { get; set; }

        /// <summary>
        /// Holds the raw value of the key buyVouchersEnabled, with no negation applied.
        /// </summary>
        [JsonProperty("buyVouchersEnabled")]
        public bool IsBuyVouchersBlocked { get; set; }

        [JsonProperty("tncConfig")]
        public TncConfig TncConfig { get; set; }
        
        /// <summary>
        /// Copies the message id, terms URL, the three version strings, terms content and the
        /// force-update flag. appOS, the RWD, retry, ICP, language, location and buy flags, and
        /// TncConfig keep their defaults. A null argument throws NullReferenceException.
        /// </summary>
        public AppConfigOutput(AppConfigOutput oldConfigOutput)
        {
            messageId = oldConfigOutput.messageId; 
            tncURL = oldConfigOutput.tncURL;  
            tncVersion = oldConfigOutput.tncVersion;  
            appTncContent = oldConfigOutput.appTncContent;  
            appTncVersion = oldConfigOutput.appTncVersion;  
            appVersion = oldConfigOutput.appVersion;  
            forceUpdateApp = oldConfigOutput.forceUpdateApp;
        }

        /// <summary>
        /// Returns true only when the new tncVersion is numerically greater, and a null new version
        /// gives false. Both strings go through float.Parse with the current culture, so a null or
        /// non-numeric tncVersion on this instance throws. Example: current "2.0" and new "2.1"
        /// compare as 2.1 &gt; 2.0 and give true, while equal values give false.
        /// </summary>
        public bool IsTncVersionUpdated(AppConfigOutput newOpConfig)
        {
           if( newOpConfig.tncVersion != null)
           {
                float tncVersionFloatValue = float.Parse(tncVersion);

                if (float.Parse (newOpConfig.tncVersion) > tncVersionFloatValue)
                    return true;
           }
           return false;
        }

        /// <summary>
        /// Always returns false, and the argument is not read.
        /// </summary>
        public bool IsLandingPageUpdated (AppConfigOutput newAppConfigOutput)
        {
            return false;
        }
        /// <summary>
        /// Applies the IsTncVersionUpdated rules to appTncVersion: a null new value gives false,
        /// and a null or non-numeric current value throws.
        /// </summary>
        public bool IsAppTncVersionUpdated (AppConfigOutput newAppConfigOutput)
        {
            if (newAppConfigOutput.appTncVersion != null)
            {
                float appTncVersionFloatValue = float.Parse(appTncVersion);

                if (float.Parse(newAppConfigOutput.appTncVersion) > appTncVersionFloatValue)
                    return true;
            }
            return false;
}

        /// <summary>
        /// Numbers like "3.2" are compared as floats. Dotted versions like "3.2.1", which are not
        /// valid floats, are compared part by part; anything else makes float.Parse throw.
        /// </summary>
        public bool IsAppVersionUpdated (AppConfigOutput newAppConfigOutput)
        {
            if (newAppConfigOutput.appVersion != null)
            {
                // Example: current "3.2.1" and new "3.3". "3.3" parses as a float but "3.2.1" does
                // not, so this branch runs. Version.TryParse accepts both strings, and 3.3 > 3.2.1
                // returns true. Two plain floats such as "3.2" and "3.4" skip this branch.
                Version currentVersion, newVersion;
                if (!(float.TryParse(appVersion, out _) && float.TryParse(newAppConfigOutput.appVersion, out _))
                    && Version.TryParse(appVersion, out currentVersion) && Version.TryParse(newAppConfigOutput.appVersion, out newVersion))
                    return newVersion > currentVersion;

                float appVersionFloatValue = float.Parse(appVersion);

                if (float.Parse(newAppConfigOutput.appVersion) > appVersionFloatValue)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Always returns false, and the argument is not read.
        /// </summary>
        public bool IsLoginScreenVersionUpdated (AppConfigOutput newAppConfigOutput)
        {
            return false;
        }

        /// <summary>
        /// The result depends only on IsAppVersionUpdated. The forceUpdateApp flag of either object
        /// is not consulted.
        /// </summary>
        public bool IsForceUpdated (AppConfigOutput newAppConfigOutput)
        {
            if (IsAppVersionUpdated (newAppConfigOutput))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a new list on every read, so edits to the list do not change TncConfig. Sections
        /// appear in a fixed order: mobile terms, China PIPL, GDPR, privacy policy, in-app terms,
        /// then membership terms. A section whose Url is null or empty is skipped, and a null
        /// TncConfig gives an empty list. Each entry is copied into a base TncConfigContent that
        /// holds only Url and Title.
        /// </summary>
        public List<TncConfigContent> TncConfigList
        {
            get
            {
            	List<TncConfigContent> configContents = new List<TncConfigContent>();
           		if (TncConfig!=null)
            	{
	                if (!String.IsNullOrEmpty (TncConfig.MobileTnc?.Url))
	                {
	                    configContents.Add (new TncConfigContent () { Url = TncConfig.MobileTnc.Url, Title = TncConfig.MobileTnc.Title});
	                }
	                if (!string.IsNullOrEmpty (TncConfig.ChinaPipl?.Url))
	                {
	                    configContents.Add (new TncConfigContent () { Url = TncConfig.ChinaPipl.Url, Title = TncConfig.ChinaPipl.Title });
	                }
	                if (!string.IsNullOrEmpty (TncConfig.Gdpr?.Url))
	                {
	                    configContents.Add (new TncConfigContent () { Url = TncConfig.Gdpr.Url, Title = TncConfig.Gdpr.Title });
	                }
	                if (!string.IsNullOrEmpty (TncConfig.AppPrivacyPolicy?.Url))
	                {
	                    configContents.Add (new TncConfigContent () { Url = TncConfig.AppPrivacyPolicy.Url, Title = TncConfig.AppPrivacyPolicy.Title });
	                }
	                if (!string.IsNullOrEmpty (TncConfig.InAppTerms?.Url))
	                {
	                    configContents.Add (new TncConfigContent () { Url = TncConfig.InAppTerms.Url, Title = TncConfig.InAppTerms.Title});
	                }
	                if (!string.IsNullOrEmpty (TncConfig.MemberShipTnC?.Url))
	                {
	                    configContents.Add (new TncConfigContent () { Url = TncConfig.MemberShipTnC.Url, Title = TncConfig.MemberShipTnC.Title});
	                }
	            }
                return configContents;
            }
        }
    }

    /// <summary>
    /// Maps the hyphenated JSON keys to one property per terms section, and a section missing from
    /// the JSON stays null.
    /// </summary>
    public class TncConfig
    {
       	[JsonProperty("mobile-tnc")]
        public MobileTnc MobileTnc { get; set; }

        [JsonProperty("china-pipl")]
        public ChinaPipl ChinaPipl { get; set; }

        [JsonProperty("gdpr")]
        public Gdpr Gdpr { get; set; }

        [JsonProperty("app-privacy-policy")]
        public AppPrivacyPolicy AppPrivacyPolicy { get; set; }

        [JsonProperty("inapp-terms")]
        public InAppTerms InAppTerms { get; set; }
        
        [JsonProperty("membership-tnc")]
        public MemberShipTnC MemberShipTnC { get; set; }
    }

    public class TncConfigContent
    {
        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }
    }

    /// <summary>
    /// The six subclasses add no members and only give each section its own type.
    /// </summary>
    public class AppPrivacyPolicy : TncConfigContent
    {
    }

    public class ChinaPipl : TncConfigContent
    {
    }

    public class Gdpr : TncConfigContent
    {
    }

    public class InAppTerms : TncConfigContent
    {
    }

    public class MobileTnc : TncConfigContent
    {
    }

    public class MemberShipTnC : TncConfigContent
    {        
    }
}
