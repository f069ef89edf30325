// Stand-in for the LEGIC Mobile SDK (Com.Legic.Mobile.Sdk.Api, used for the Saflok keys): it answers as a phone with
// no lock in reach would; the backend events come later on the main thread; no reader ever sends a message. With
// DALVIREN_SERVER set, its backend is the key cloud the server stand-in serves (/mobilekeys/v1): the phone registers
// with its invitation code and synchronises the Saflok keys as files. Without it there is no LEGIC Connect backend: it
// is never registered and holds no files; registration and synchronisation fail through the backend events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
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
        /// <summary>
        /// GetInstance ignores its context; the manager is chosen once, no later than the first
        /// call, by whether DALVIREN_SERVER is set then, and every caller shares it.
        /// </summary>
        static readonly ILegicMobileSdkManager instance = System.Environment.GetEnvironmentVariable("DALVIREN_SERVER") is string server
            ? new KeyCloudSdkManager(server) : new NoLockSdkManager();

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

        /// <summary>
        /// The app id, credentials and server url are ignored, where the LEGIC SDK uses them to
        /// reach its LEGIC Connect backend.
        /// </summary>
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

        /// <summary>
        /// Only BLE counts as supported, whatever the phone can do; in the LEGIC SDK the answer
        /// depends on the device.
        /// </summary>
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

        protected static LegicMobileSdkException NoSuchFile() => new LegicMobileSdkException("File not found");

        // The SDK answers on the main thread after the call has returned.
        protected void Backend(System.Action<IBackendEventListener> raise)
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
    // The phone with the key cloud at DALVIREN_SERVER as its backend: the registration's invitation code and the files of
    // the last synchronisation are kept in the app's data folder.
    class KeyCloudSdkManager : NoLockSdkManager, ILegicMobileSdkManager
    {
        static readonly HttpClient http = new HttpClient();

        readonly string endpoints;
        readonly string saved = Path.Combine(System.Environment.GetEnvironmentVariable("DALVIREN_APP_DATA") ?? Path.Combine(Path.GetTempPath(), "dalviren-app"), "legic-registration");
        string invitationCode;
        IList<ILegicNeonFile> files = new List<ILegicNeonFile>();

        public KeyCloudSdkManager(string server)
        {
            endpoints = server.TrimEnd('/') + "/mobilekeys/v1/endpoints/";
            // The saved file holds the invitation code on its first line and, after it, the JSON
            // of the last synchronisation.
            var kept = File.Exists(saved) ? File.ReadAllText(saved).Split('\n', 2) : null;
            invitationCode = kept?[0];
            if (kept?.Length > 1)
                files = Files(JsonDocument.Parse(kept[1]).RootElement);
        }

        public new bool IsRegisteredToBackend => invitationCode != null;

        public new IList<ILegicNeonFile> AllFiles => files;

        public new void InitiateRegistration(string publicRegistrationId, IList<RfInterface> rfInterfaces, LcConfirmationMethod confirmationMethod, string pushToken, LegicMobileSdkPushType pushType)
        {
            Backend(l => l.BackendRegistrationStartDoneEvent(new LegicMobileSdkStatus(true, null)));
        }

        public new void Register(string token)
        {
            // The token is taken as the invitation code and posted to the key cloud instead of
            // LEGIC Connect; only a 200 answer keeps and saves it, and that save rewrites the file
            // without the keys.
            Call(HttpMethod.Post, token, "", answer => File.WriteAllText(saved, invitationCode = token), (l, status) => l.BackendRegistrationFinishedDoneEvent(status));
        }

        public new void SynchronizeWithBackend()
        {
            Call(HttpMethod.Get, invitationCode, "/keys?vendor=Saflok", answer =>
            {
                files = Files(answer);
                File.WriteAllText(saved, invitationCode + "\n" + answer.GetRawText());
            }, (l, status) => l.BackendSynchronizeDoneEvent(status));
        }

        /// <summary>
        /// Only the very objects of the last synchronisation pass, so a file held from before a
        /// later sync throws; nothing is activated, unlike the LEGIC SDK, which readies the file
        /// for the reader.
        /// </summary>
        public new void ActivateFile(ILegicNeonFile file) => Known(file);

        public new void DeactivateFile(ILegicNeonFile file) => Known(file);

        public new void SetDefault(ILegicNeonFile file, LegicNeonFileDefaultMode mode, bool isDefault) => Known(file);

        void Known(ILegicNeonFile file)
        {
            if (!files.Contains(file))
                throw NoSuchFile();
        }

        /// <summary>
        /// Each key becomes a deployed file: the ASCII bytes of its id, the part of its label
        /// before the first ':' as RoomNumber, and its reservationNumber; a label "101:Suite" gives
        /// room "101".
        /// </summary>
        static IList<ILegicNeonFile> Files(JsonElement answer) => answer.EnumerateArray().Select(k => new NeonFile
        {
            Id = Encoding.ASCII.GetBytes(k.GetProperty("id").GetString()),
            MetaData = new Dictionary<string, LegicNeonFileMetaValue>
            {
                ["RoomNumber"] = new LegicNeonFileMetaValue(k.GetProperty("label").GetString().Split(':')[0]),
                ["ReservationNumber"] = new LegicNeonFileMetaValue(k.GetProperty("reservationNumber").GetString())
            }
        }).ToList<ILegicNeonFile>();

        // Asks the backend off the main thread; the answer is applied and the listeners told later on the main thread.
        async void Call(HttpMethod method, string code, string path, System.Action<JsonElement> apply, System.Action<IBackendEventListener, ILegicMobileSdkStatus> raise)
        {
            LegicMobileSdkStatus status;
            string body = null;
            try
            {
                using (var response = await http.SendAsync(new HttpRequestMessage(method, endpoints + Uri.EscapeDataString(code ?? "") + path)).ConfigureAwait(false))
                {
                    body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    status = response.StatusCode == HttpStatusCode.OK ? new LegicMobileSdkStatus(true, null)
                        : response.StatusCode == HttpStatusCode.NotFound ? new LegicMobileSdkStatus(false, "Not registered") : LegicMobileSdkStatus.BackendNotAvailable;
                }
            }
            catch (HttpRequestException)
            {
                status = LegicMobileSdkStatus.BackendNotAvailable;
            }
            // Both steps are posted from this thread with the same one-millisecond delay, so the
            // answer is applied before the listeners, taken at that moment, are told.
            if (status.IsSuccess)
                new Handler(Looper.MainLooper).PostDelayed(() => apply(JsonDocument.Parse(body).RootElement), 1);
            Backend(l => raise(l, status));
        }

        class NeonFile : Java.Lang.Object, ILegicNeonFile
        {
            public byte[] Id { get; set; }
            public LegicNeonFileState FileState => LegicNeonFileState.Deployed;
            public IDictionary<string, LegicNeonFileMetaValue> MetaData { get; set; }
            public byte[] GetFileId() => Id;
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
