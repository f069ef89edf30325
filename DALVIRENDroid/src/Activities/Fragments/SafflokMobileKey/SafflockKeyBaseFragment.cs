/*
 * Gets the SDK manager for the host activity and starts it with the settings values only if it
 * isn't already started. It then registers this fragment for backend and reader events, and
 * unregisters it in OnDestroy. Every event handler is virtual and writes a line through log. When
 * registration finishes, the BLE state is reported again. log writes to the debug log and then
 * calls addLineToLogView, which is empty here and can be overridden by subclasses to show the
 * lines.
 */
using Android.OS;
using Android.Util;
using Com.Legic.Mobile.Sdk.Api;
using Com.Legic.Mobile.Sdk.Api.Types;
using DALVIREN.Droid.Activities.SafflokTesting.SafflokUtils;

namespace DALVIREN.Droid.Activities.Fragments.SafflokMobileKey
{
    /// <summary>
    /// Base of the Saflok key screens: starts the LEGIC mobile SDK, listens to its backend and
    /// reader events while the screen exists and writes what happens to the log.
    /// </summary>
    public abstract class SafflockKeyBaseFragment : DalvirenBaseFragment, IBackendEventListener, IReaderEventListener
    {
        const string TAG = "SafflockKey";

        /// <summary>
        /// Protected so subclasses drive the same manager. It stays null until OnCreate has run.
        /// </summary>
        protected ILegicMobileSdkManager mManager;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            mManager = LegicMobileSdkManagerFactory.GetInstance(Activity);
            // The start is skipped when another screen has already started the manager.
            if (!mManager.IsStarted)
            {
                mManager.Start(SafflokSettings.mobileAppId, SafflokSettings.mobileAppTechUser, SafflokSettings.mobileAppTechPassword, SafflokSettings.serverUrl);
            }
            mManager.RegisterForBackendEvents(this);
            mManager.RegisterForReaderEvents(this);
            updateInterfaceStatus();
        }

        public override void OnDestroy()
        {
            // The null-conditional covers a destroy that comes before the manager was assigned.
            mManager?.UnregisterAnyEvents(this);
            base.OnDestroy();
        }

        public virtual void ReaderLcMessageEvent(byte[] data, LcMessageMode lcMessageMode, RfInterface rfInterface)
        {
            log("LC message received (" + rfInterface + ")");
        }

        public virtual void BackendRegistrationStartDoneEvent(ILegicMobileSdkStatus status)
        {
            log("Registration start: " + status);
        }

        public virtual void BackendRegistrationFinishedDoneEvent(ILegicMobileSdkStatus status)
        {
            log("Registration finished: " + status);
            // Registration can change what the SDK reports, so BLE support and activity are logged
            // again.
            updateInterfaceStatus();
        }

        public virtual void BackendSynchronizeDoneEvent(ILegicMobileSdkStatus status)
        {
            log("Synchronize: " + status);
        }

        protected void updateInterfaceStatus()
        {
            if (mManager == null)
            {
                return;
            }
            log("BLE supported: " + mManager.IsRfInterfaceSupported(RfInterface.Ble) + ", active: " + mManager.IsRfInterfaceActive(RfInterface.Ble));
        }

        protected void log(string message)
        {
            Log.Debug(TAG, message);
            addLineToLogView(message);
        }

        /// <summary>
        /// An empty hook. Subclasses override it to show each logged line on screen.
        /// </summary>
        public virtual void addLineToLogView(string inputLines)
        {
        }
    }
}
