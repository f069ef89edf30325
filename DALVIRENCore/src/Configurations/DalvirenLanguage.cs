namespace DALVIREN.Core.Configurations
{
    /// <summary>
    /// The language codes a member's preferred language is stored as (lower case; the keys of
    /// DalvirenConfig.LanguageJson are the same codes in upper case).
    /// </summary>
    public static class DalvirenLanguage
    {
        public const string ENGLISH = "en";
        public const string CHINESE = "zh";
        public const string JAPANESE = "ja";
        public const string KOREAN = "ko";
        public const string FRENCH = "fr";
    }
}
