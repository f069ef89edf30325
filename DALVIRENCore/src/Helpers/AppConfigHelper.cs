using System;

namespace DALVIREN.Core.Helpers
{
    /// <summary>
    /// This helper class is responsible for exposing methods related to
    /// app configuration i.e. locale, tcs acceptance status and others!
    /// This class is a singleton and has to be registered via RegisterSingleton
    /// method
    /// </summary>
    public partial class AppConfigHelper
    {
        /// <summary>
        /// Stays null until RegisterSingleton runs, so any access before that fails.
        /// </summary>
        public static AppConfigHelper Current { get; private set; }

        public IAppConfigHelperInteraction NativeInteraction;

        public event EventHandler NavigateToRwd;

        /// <summary>
        /// This is a read-only property which gets the current device
        /// configured language
        /// </summary>
        public string DevicecLanguage
        {
            get
            {
                // If the native interaction is null or configured language is not supported
                // English is returned always
                var lang = NativeInteraction?.LocalDeviceLanguage();
                // The match ignores case, so "zh" and "Zh" both map to "ZH". A longer value such
                // as "zh-CN" does not match and falls through to English.
                if (lang != null && lang.ToUpper().Equals("ZH"))
                {
                    return "ZH";
                }
                if (lang != null && lang.ToUpper().Equals("JA"))
                {
                    return "JA";
                }
                if (lang != null && lang.ToUpper().Equals("KO"))
                {
                    return "KO";
                }
                if (lang != null && lang.ToUpper().Equals("FR"))
                {
                    return "FR";
                }
                if (lang != null && lang.ToUpper().Equals("ID"))
                {
                    return "ID";
                }

                // This is the fallback when the native interaction is null, when it returns null,
                // or when it returns any unsupported language.
                return "EN";
            }
        }

        public void VerifyAndNavigateToRwd()
        {
            // Nothing is raised while the switch is off, so calling this method more than once is
            // harmless until the switch turns on.
            if (FailoverSwitchForRWDNavigation)
            {
                // Both sender and event args are passed as null, so handlers must not rely on
                // either of them.
                NavigateToRwd?.Invoke(null, null);
            }
        }
        
        /// <summary>
        /// This is a read-write property which gets and sets the boolean 
        /// if terms and conditions are accepted by the user
        /// </summary>
        public bool TermsAndConditionsAccepted
        {
            get
            {
                return PreferenceDataHelper.Instance.GetBoolFor("isFirstLaunch");
            }

            set
            {
                // Stored under the key "isFirstLaunch", so the getter and setter here must keep
                // using that same key or an earlier acceptance is read back as false.
                PreferenceDataHelper.Instance.SetBoolFor("isFirstLaunch", value);
            }
        }

        /// <summary>
        /// This is a read-write property which gets and sets the boolean
        /// if an application update is forced
        /// </summary>
        public bool ApplicationForceUpdateStatus
        {
            get
            {
                return PreferenceDataHelper.Instance.GetBoolFor("forceUpdate");
            }

            set
            {
                PreferenceDataHelper.Instance.SetBoolFor("forceUpdate", value);
            }
        }

        /// <summary>
        /// This method is a globally configures AppConfigHelper as a singleton
        /// in the application
        /// </summary>
        /// <param name="interaction">The platform specific
        /// app config interaction class object</param>
        public static void RegisterSingleton(
            IAppConfigHelperInteraction interaction,
            string applicationVersion,
            string operatingSystem)
        {
            // Each call replaces Current with a new instance, and handlers attached to
            // NavigateToRwd on the old instance are not carried over.
            Current = new AppConfigHelper(
                interaction,
                applicationVersion,
                operatingSystem);
        }

        private AppConfigHelper(IAppConfigHelperInteraction interaction, string applicationVersion, string operatingSystem)
        {
            NativeInteraction = interaction;
            ApplicationVersion = applicationVersion;
            OS = operatingSystem;
            CheckNewInstalledAppVersion();
        }

        private readonly string ApplicationVersion;
        private string OS;
        private int RefreshTokenCount;
        private string htmlData = string.Empty;
    }
}
