// Stand-in for the LEGIC Mobile SDK (Com.Legic.Mobile.Sdk.Api, used for the Saflok keys): it answers as a phone with
// no lock in reach and no LEGIC Connect backend would. It is never registered and holds no files; registration and
// synchronisation fail through the backend events, which come later on the main thread; no reader ever sends a message.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Com.Legic.Mobile.Sdk.Api.Exception;
using Com.Legic.Mobile.Sdk.Api.Types;

namespace Com.Legic.Mobile.Sdk.Api
{
    public interface IBackendEventListener
    {
        void BackendRegistrationStartDoneEvent(ILegicMobileSdkStatus status);
        void BackendRegistrationFinishedDoneEvent(ILegicMobileSdkStatus status);
        void BackendSynchronizeDoneEvent(ILegicMobileSdkStatus status);
    }

    public interface IReaderEventListener
    {
        void ReaderLcMessageEvent(byte[] data, LcMessageMode lcMessageMode, RfInterface rfInterface);
    }

    public interface ILegicMobileSdkManager
    {
        bool IsStarted { get; }
        bool IsRegisteredToBackend { get; }
        IList<ILegicNeonFile> AllFiles { get; }
        void Start(long mobileAppId, string mobileAppTechUser, string mobileAppTechPassword, string serverUrl);
        void RegisterForBackendEvents(IBackendEventListener listener);
        void RegisterForReaderEvents(IReaderEventListener listener);
        void UnregisterAnyEvents(Java.Lang.Object listener);
        void InitiateRegistration(string publicRegistrationId, IList<RfInterface> rfInterfaces, LcConfirmationMethod confirmationMethod, string pushToken, LegicMobileSdkPushType pushType);
        void Register(string token);
        void SynchronizeWithBackend();
        bool IsRfInterfaceSupported(RfInterface rfInterface);
        bool IsRfInterfaceActive(RfInterface rfInterface);
        void ActivateRfInterface(RfInterface rfInterface);
        void ActivateFile(ILegicNeonFile file);
        void DeactivateFile(ILegicNeonFile file);
        void SetDefault(ILegicNeonFile file, LegicNeonFileDefaultMode mode, bool isDefault);
    }

    public static class LegicMobileSdkManagerFactory
    {
        static readonly ILegicMobileSdkManager instance = new NoLockSdkManager();

        public static ILegicMobileSdkManager GetInstance(Context context) => instance;
    }

    class NoLockSdkManager : ILegicMobileSdkManager
    {
        readonly List<IBackendEventListener> backendListeners = new List<IBackendEventListener>();
        readonly List<IReaderEventListener> readerListeners = new List<IReaderEventListener>();
        readonly HashSet<RfInterface> activeInterfaces = new HashSet<RfInterface>();

        public bool IsStarted { get; private set; }

        public bool IsRegisteredToBackend => false;

        public IList<ILegicNeonFile> AllFiles => new List<ILegicNeonFile>();

        public void Start(long mobileAppId, string mobileAppTechUser, string mobileAppTechPassword, string serverUrl)
        {
            IsStarted = true;
        }

        public void RegisterForBackendEvents(IBackendEventListener listener)
        {
            lock (backendListeners)
                backendListeners.Add(listener);
        }

        public void RegisterForReaderEvents(IReaderEventListener listener)
        {
            lock (readerListeners)
                readerListeners.Add(listener);
        }

        public void UnregisterAnyEvents(Java.Lang.Object listener)
        {
            lock (backendListeners)
                backendListeners.Remove(listener as IBackendEventListener);
            lock (readerListeners)
                readerListeners.Remove(listener as IReaderEventListener);
        }

        public void InitiateRegistration(string publicRegistrationId, IList<RfInterface> rfInterfaces, LcConfirmationMethod confirmationMethod, string pushToken, LegicMobileSdkPushType pushType)
        {
            Backend(l => l.BackendRegistrationStartDoneEvent(LegicMobileSdkStatus.BackendNotAvailable));
        }

        public void Register(string token)
        {
            Backend(l => l.BackendRegistrationFinishedDoneEvent(LegicMobileSdkStatus.BackendNotAvailable));
        }

        public void SynchronizeWithBackend()
        {
            Backend(l => l.BackendSynchronizeDoneEvent(LegicMobileSdkStatus.BackendNotAvailable));
        }

        public bool IsRfInterfaceSupported(RfInterface rfInterface) => rfInterface == RfInterface.Ble;

        public bool IsRfInterfaceActive(RfInterface rfInterface)
        {
            lock (activeInterfaces)
                return activeInterfaces.Contains(rfInterface);
        }

        public void ActivateRfInterface(RfInterface rfInterface)
        {
            if (!IsRfInterfaceSupported(rfInterface))
                throw new LegicMobileSdkException("RF interface not supported: " + rfInterface);
            lock (activeInterfaces)
                activeInterfaces.Add(rfInterface);
        }

        public void ActivateFile(ILegicNeonFile file) => throw NoSuchFile();

        public void DeactivateFile(ILegicNeonFile file) => throw NoSuchFile();

        public void SetDefault(ILegicNeonFile file, LegicNeonFileDefaultMode mode, bool isDefault) => throw NoSuchFile();

        static LegicMobileSdkException NoSuchFile() => new LegicMobileSdkException("File not found");

        // The SDK answers on the main thread after the call has returned.
        void Backend(System.Action<IBackendEventListener> raise)
        {
            IBackendEventListener[] listeners;
            lock (backendListeners)
                listeners = backendListeners.ToArray();
            new Handler(Looper.MainLooper).PostDelayed(() =>
            {
                foreach (var listener in listeners)
                    raise(listener);
            }, 1);
        }
    }
}

namespace Com.Legic.Mobile.Sdk.Api.Exception
{
    public class LegicMobileSdkException : Java.Lang.Exception
    {
        public LegicMobileSdkException(string message) : base(message)
        {
        }
    }
}

namespace Com.Legic.Mobile.Sdk.Api.Types
{
    public interface ILegicMobileSdkStatus
    {
        bool IsSuccess { get; }
        string Error { get; }
    }

    public class LegicMobileSdkStatus : Java.Lang.Object, ILegicMobileSdkStatus
    {
        internal static readonly LegicMobileSdkStatus BackendNotAvailable = new LegicMobileSdkStatus(false, "Backend not available");

        public LegicMobileSdkStatus(bool isSuccess, string error)
        {
            IsSuccess = isSuccess;
            Error = error;
        }

        public bool IsSuccess { get; }
        public string Error { get; }

        public override string ToString() => IsSuccess ? "OK" : Error;
    }

    public interface ILegicNeonFile
    {
        LegicNeonFileState FileState { get; }
        IDictionary<string, LegicNeonFileMetaValue> MetaData { get; }
        byte[] GetFileId();
    }

    public class LegicNeonFileMetaValue : Java.Lang.Object
    {
        public LegicNeonFileMetaValue(string stringValue)
        {
            StringValue = stringValue;
        }

        public string StringValue { get; }

        public override string ToString() => StringValue;
    }

    public sealed class LegicNeonFileState : Java.Lang.Object
    {
        public static readonly LegicNeonFileState Deployed = new LegicNeonFileState("DEPLOYED");
        public static readonly LegicNeonFileState Removed = new LegicNeonFileState("REMOVED");

        readonly string name;

        LegicNeonFileState(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }

    public sealed class LegicNeonFileDefaultMode : Java.Lang.Object
    {
        public static readonly LegicNeonFileDefaultMode LcProjectDefault = new LegicNeonFileDefaultMode("LC_PROJECT_DEFAULT");

        readonly string name;

        LegicNeonFileDefaultMode(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }

    public sealed class RfInterface : Java.Lang.Object
    {
        public static readonly RfInterface Ble = new RfInterface("BLE");
        public static readonly RfInterface Hce = new RfInterface("HCE");

        readonly string name;

        RfInterface(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }

    public sealed class LcConfirmationMethod : Java.Lang.Object
    {
        public static readonly LcConfirmationMethod None = new LcConfirmationMethod("NONE");

        readonly string name;

        LcConfirmationMethod(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }

    public sealed class LcMessageMode : Java.Lang.Object
    {
        public static readonly LcMessageMode Plain = new LcMessageMode("PLAIN");

        readonly string name;

        LcMessageMode(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }

    public sealed class LegicMobileSdkPushType : Java.Lang.Object
    {
        public static readonly LegicMobileSdkPushType Gcm = new LegicMobileSdkPushType("GCM");

        readonly string name;

        LegicMobileSdkPushType(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }
}
