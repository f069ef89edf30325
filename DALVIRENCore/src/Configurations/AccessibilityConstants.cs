/*
 * Fixed English phrases naming on-screen controls, their roles and the gestures that work them,
 * such as links, buttons, radio options, list prompts and offer choices. Most are compile-time
 * constants, but the last three are static fields that are read at run time.
 */
namespace DALVIREN.Core.Configurations
{
    /// <summary>
    /// The class only holds values and has no methods or instance state. Const values are copied
    /// into each calling assembly when it compiles, so a change here reaches another assembly only
    /// after that assembly is rebuilt.
    /// </summary>
    public class AccessibilityConstants
    {
        #region Links
        public const string AccessibilityForgotPasslink = "Forgot Password link";
        public const string AccessibilityCreateAccountViewTermslink = "View Terms & Conditions link";
        public const string AccessibilitySignInlink = "Sign in here link";
        public const string AccessibilityParticipatingExapndButton = "Expand button";
        public const string AccessibilityParticipatingCloseButton = "Fold button";
        public const string AccessibilityLoginReturnLink = "Return to login link";
        public const string AccessibilityCalender = "Calender";
        public const string AccessibilityJoinNow = "Join by creating account";

        /// <summary>
        /// These two hold bare role words, separate from the full labels above that already end
        /// in "link" or "button".
        /// </summary>
        public const string AccessibilityLinkText = "link";
        public const string AccessibilityButtonText = "button";

        public const string AccessibilityClickToChangeText = "Click To Change";
        public const string AccessibilityMobileCodeHint = "Mobile code";
        public const string AccessibilityDropdownHint = "Drop down";
        /// <summary>
        /// Several values below end in a trailing space that is part of the value. Trimming it
        /// would change any text built by appending to these strings.
        /// </summary>
        public const string AccessibilityEditDatefield = "Edit Date field ";
        public const string AccessibilityDisabled = "Disabled";
        public const string AccessibilityAddButton = "Add ";
        public const string AccessibilityRemoveButton = "Remove ";
        public const string AccessibilityEditText = "Edit box ";
        public const string CreateAccount = "Create Account";

        #endregion Links

        /// <summary>
        /// Each radio label carries its own option word and role, unlike the bare role words above,
        /// so callers use it whole.
        /// </summary>
        public const string RadioButtonYes = "Option Yes Radio button";
        public const string RadioButtonNo = "Option No Radio button";
        public const string NavigateBack = "Navigate back";
        public const string NavigateForward = "Navigate forward";
        public const string Back = "Back";

        public const string DownArrow = "Down arrow";

        public const string Selected = "Selected";
        public const string DoubleTapToSelect = "Double tap to select";
        public const string PersonalPreferences = "Personal Preferences";
        public const string EmailSubscription = "Email subscription";
        public const string ReceiveMemberOffer = "Receive Member Offers";
        public const string ReceiveCorporateOffer = "Receive Corporate Offers";

        /// <summary>
        /// These list prompts differ only in the action word: open, expand or minimise.
        /// DoubleTapToOpen below is the same open prompt without naming the list.
        /// </summary>
        public const string DoubleTapToOpenList = "Double tap to open the list";

        public const string DoubleTapToExpandList = "Double tap to expand the  list";

        public const string DoubleTapToMinimiseList = "Double tap to minimise the list";
        public const string DoubleTapToOpen = "Double tap to open";

        /// <summary>
        /// Unlike the rest, these three are writable static fields, so code anywhere can reassign
        /// them and every later reader sees the new text.
        /// </summary>
        public static string Country = "Country";
        public static string City = "City";
        public static string Property = "Property";
    }
}
