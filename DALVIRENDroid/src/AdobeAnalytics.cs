/*
 * Records analytics calls as short strings in the shared Calls list, reached through one lazily
 * created instance. Each tracking method formats its arguments into one line and passes it to
 * Record, which appends it while holding a lock on Calls. Screen, state and event ids are plain
 * int constants grouped in nested classes, and callers pass them as screenId.
 */
using System.Collections.Generic;
using DALVIREN.Core.Interface.Core;

namespace DALVIREN.Droid
{
    /// <summary>
    /// The app's analytics: screen views by screen id and custom events with their context data;
    /// it is also the Core's IASRAnallytics. Calls are kept in Calls, oldest first; nothing is
    /// sent anywhere.
    /// </summary>
    public class AdobeAnalytics : IASRAnallytics
    {
        /// <summary>
        /// Activity ids start at 1, and the nested groups each use their own hundreds (101, 201,
        /// 301 onwards), so ids from different groups do not overlap.
        /// </summary>
        public const int Current_Member_Activity_Offer = 1;
        public const int Current_Member_Activity_Trips = 2;
        public const int Current_Member_Activity_Wishlist = 3;

        public static class State
        {
            public const int RequestServiceConfirmationState = 101;
        }

        public static class ScreenTracking
        {
            public const int VouchersInformationPage = 201;
            public const int VouchersParticipatingHotelsPage = 202;
        }

        public static class ScreenNames
        {
            public const int ACCO_ACTIVITYDETAIL = 301;
            public const int AccountView = 302;
            public const int AccountActivity = 303;
            public const int CheckinRegistrationFormFragment = 304;
            public const int DashboardMembershipExpiringPoints = 305;
            public const int LearnMoreTNCScreen = 306;
            public const int ParticipatingPropertyGuestScreen = 307;
            public const int ParticipatingPropertyScreen = 308;
            public const int Points = 309;
            public const int Vouchers = 310;
            public const int PaymentMethod = 311;
            public const int PersonalInfoScreen = 312;
            public const int PWACreateAccountAndSigninPage = 313;
            public const int OpenScreen = 314;
            public const int RequestServicesDetailLogger = 315;
            public const int personal_preference = 316;
            public const int dashboard = 317;
            public const int CHANEL_SELECTION = 318;
            public const int MemberInformation = 319;
            public const int VoucherListPast = 320;
            public const int VoucherListUpComing = 321;
            public const int RESERVATIONS_CURRENT = 322;
            public const int RESERVATIONS_UPCOMING = 323;
            public const int RESERVATIONS_PAST = 324;
            public const int RESERVATIONS_CANCELLED = 325;
            public const int MobileKeyAssaAbloy = 326;
        }

        /// <summary>
        /// Created by the first GetInstance call and returned by every later call.
        /// </summary>
        static AdobeAnalytics instance;

        /// <summary>
        /// Static, so calls made through any instance land in one list; nothing here removes
        /// entries.
        /// </summary>
        public static readonly List<string> Calls = new List<string>();

        public static AdobeAnalytics GetInstance()
        {
            if (instance == null)
            {
                instance = new AdobeAnalytics();
            }
            return instance;
        }

        public void TrackScreen(int screenId)
        {
            Record("screen " + screenId);
        }

        public void TrackCustomEvent(string action, Dictionary<string, string> contextData, int screenId)
        {
            // For example, action tap with keys a and b on screen 310 records "event tap 310 a,b".
            // A null dictionary leaves the key list empty, and only the keys are kept, not their
            // values.
            Record("event " + action + " " + screenId + " " + string.Join(",", contextData?.Keys ?? (IEnumerable<string>)new string[0]));
        }

        public void Setup()
        {
            Record("setup");
        }

        public void TrackEvent(string eventName)
        {
            Record("event " + eventName);
        }

        public void TrackEvent(string eventName, Dictionary<string, string> data)
        {
            // Same format without a screen id, so "click" with keys x and y records "event click
            // x,y".
            Record("event " + eventName + " " + string.Join(",", data?.Keys ?? (IEnumerable<string>)new string[0]));
        }

        public void TrackState(string screenName, Dictionary<string, string> additionalContextData)
        {
            // Only the screen name is recorded; additionalContextData does not appear in the line.
            Record("state " + screenName);
        }

        static void Record(string call)
        {
            // The lock serialises appends. Code that reads Calls while tracking may still run
            // should lock on Calls too.
            lock (Calls)
            {
                Calls.Add(call);
            }
        }
    }
}
