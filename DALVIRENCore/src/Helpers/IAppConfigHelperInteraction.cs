/*
 * Callbacks a platform supplies during app launch configuration. They show the terms,
 * forced-update and jailbreak popups, log out, and report success and notification status. They
 * also answer device language, location, model and OS queries.
 */
namespace DALVIREN.Core.Helpers
{
    public interface IAppConfigHelperInteraction
    {
        void ShowUpdatedTermsAndConditions();

        void ShowForceApplicationUpdate();

        void LogoutUser(bool forceLogout);

        void AppConfigSuccess();

        string LocalDeviceLanguage();

        string LocalDeviceLocation();

        bool IsDeviceJailBroken();

        void ShowJailbrokenPopup();

        void NotificationStatusUpdated(bool status);

        string GetDeviceModelName();

        string GetOSDetails();
    }
}
