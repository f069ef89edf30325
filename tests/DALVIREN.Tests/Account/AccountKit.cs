/*
 * Test doubles for the app's platform and screen callbacks, plus sign-in and polling helpers
 * shared by the account tests. AppStart, LoginScreen and Screen record what the view models call
 * back, in counters and fields that tests assert on. Alerts keeps every alert in one static list,
 * so tests read the latest entry and invoke its button handler themselves. Session.SignInAsync
 * registers a fresh AppStart before running the real login view model, so configuration is in
 * place first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.PlatformServices;
using DALVIREN.Core.ViewModels.Authentication;
using DALVIREN.Core.ViewModels.Base;
using TinyIoC;

namespace DALVIREN.Tests.Account
{
    /// <summary>The platform side of app start, as AppConfigHelper talks to it.</summary>
    class AppStart : IAppConfigHelperInteraction
    {
        /// <summary>
        /// Each Register call returns a new instance, so these counters start at zero and tests
        /// re-register to reset them before counting.
        /// </summary>
        public int TermsShown, ForceUpdateShown, ConfigSuccesses;
        /// <summary>
        /// Null until LogoutUser runs, which lets a test tell "never called" apart from "called
        /// with false".
        /// </summary>
        public bool? ForcedLogout;

        /// <summary>Registers AppConfigHelper the way the app does at launch.</summary>
        public static AppStart Register(string appVersion = "1.0")
        {
            var start = new AppStart();
            // appVersion is passed through unchanged; StartTests uses it to put the app below or
            // at the server's minimum version.
            AppConfigHelper.RegisterSingleton(start, appVersion, "Android");
            return start;
        }

        public void ShowUpdatedTermsAndConditions() => TermsShown++;
        public void ShowForceApplicationUpdate() => ForceUpdateShown++;
        public void LogoutUser(bool forceLogout) => ForcedLogout = forceLogout;
        public void AppConfigSuccess() => ConfigSuccesses++;
        /// <summary>
        /// Fixed device answers; the device is never jailbroken, so the jailbreak popup does
        /// nothing.
        /// </summary>
        public string LocalDeviceLanguage() => "EN";
        public string LocalDeviceLocation() => "SG";
        public bool IsDeviceJailBroken() => false;
        public void ShowJailbrokenPopup() { }
        public void NotificationStatusUpdated(bool status) { }
        public string GetDeviceModelName() => "Pixel";
        public string GetOSDetails() => "Android 14";
    }

    class LoginScreen : ILoginViewInteraction
    {
        public bool Succeeded;
        public string FailureMessage;

        public void DidReceiveSuccess() => Succeeded = true;
        /// <summary>
        /// Only the message is kept; the title is dropped.
        /// </summary>
        public void DidReceiveFailure(string title, string message) => FailureMessage = message;
        /// <summary>
        /// Sets the marker string "unexpected", which DashboardTests checks after a failed sign-in.
        /// </summary>
        public void UnexpectedErrorPopupForAndroid() => FailureMessage = "unexpected";
        public string DeviceId() => "device-1";
        public DALVIRENDeviceInformation DeviceInformation() => new DALVIRENDeviceInformation { DeviceId = "device-1", DeviceName = "Pixel", DeviceType = "Android" };
        public bool IsSaflokEndPointActive() => false;
    }

    class Screen : IViewModelInteraction
    {
        /// <summary>
        /// CreateAccountTests expects exactly one success, and only after the alert's button
        /// handler has been invoked.
        /// </summary>
        public int Successes;
        public void DidReceiveSuccess() => Successes++;
    }

    /// <summary>The app's alert view: keeps what was shown, with its button handler.</summary>
    class Alerts : IASRAlertView
    {
        /// <summary>
        /// Static and shared by every Alerts instance and every test, so the order of calls decides
        /// what Last() returns. For two-button alerts only the primary handler is kept.
        /// </summary>
        public static readonly List<(string Title, string Message, Action Ok)> Shown = new List<(string, string, Action)>();

        public static void Register()
        {
            // Cleared before registering, so Shown holds only alerts raised in the current test.
            Shown.Clear();
            TinyIoCContainer.Current.Register<IASRAlertView, Alerts>();
        }

        public void ShowMessageWithOneHandler(string title, string message, string buttonTitle, Action clickHandler) => Shown.Add((title, message, clickHandler));
        public void ShowMessageWithTwoHandler(string title, string message, string primaryButtonTitle, string secondaryButtonTitle, Action primaryButtonHandler, Action secondaryButtonHandler) => Shown.Add((title, message, primaryButtonHandler));
        public void ShowMessageWithOkNCloseHandler(string title, string message, string buttonTitle, Action clickHandler) => Shown.Add((title, message, clickHandler));
    }

    static class Session
    {
        /// <summary>
        /// CreateAccountTests checks that the server stores this same password for this email, so
        /// these values must match the server's seeded members.
        /// </summary>
        public const string AlexEmail = "alex.tan@example.com", AlexPassword = "Passw0rd!";
        public const string BeaEmail = "bea.lim@example.com", BeaPassword = "Secret#22";

        /// <summary>Starts the app and signs in through the sign-in screen's view model.</summary>
        public static async Task<LoginScreen> SignInAsync(string email = AlexEmail, string password = AlexPassword)
        {
            // AppConfigHelper is registered before the login view model runs; the returned screen
            // tells the caller whether sign-in succeeded.
            AppStart.Register();
            var screen = new LoginScreen();
            await new LoginViewModel(screen).PerformLoginAsync(email, password);
            return screen;
        }

        /// <summary>Waits for work the app leaves running in the background.</summary>
        public static async Task<bool> Eventually(Func<bool> condition)
        {
            // Checks up to 50 times, 100 ms apart (about 5 seconds), stopping early once true; the
            // final call re-evaluates the condition after the last wait.
            for (int i = 0; i < 50 && !condition(); i++)
                await Task.Delay(100);
            return condition();
        }
    }
}
