// Stand-in for the ASSA ABLOY Mobile Keys SDK (Com.Assaabloy.Mobilekeys.Api): it answers as a phone with no lock in
// reach would; its callbacks come later on the main thread. With DALVIREN_SERVER set, the phone registers with the key
// cloud the server stand-in serves (/mobilekeys/v1) under its invitation code and receives the keys issued to it (an
// unknown code fails with the SDK's error). Without it there is no credential server: the endpoint is never set up,
// there are no keys, and setup, update and unregister fail with the SDK's error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using Android.App;
using Android.OS;
using Com.Assaabloy.Mobilekeys.Api.Ble;
using Com.Assaabloy.Mobilekeys.Api.Hce;

namespace Com.Assaabloy.Mobilekeys.Api
{
    public interface IMobileKeysCallback
    {
        void HandleMobileKeysTransactionCompleted();
        void HandleMobileKeysTransactionFailed(MobileKeysException exception);
    }

    public interface IMobileKeys
    {
        bool IsEndpointSetupComplete { get; }
        EndpointInfo EndpointInfo { get; }
        IList<MobileKey> ListMobileKeys();
        void ApplicationStartup(IMobileKeysCallback callback, params ApplicationProperty[] properties);
        void EndpointSetup(IMobileKeysCallback callback, string invitationCode, EndpointSetupConfiguration configuration);
        void EndpointUpdate(IMobileKeysCallback callback);
        void UnregisterEndpoint(IMobileKeysCallback callback);
    }

    public sealed class MobileKeysApiErrorCode : Java.Lang.Enum
    {
        public static readonly MobileKeysApiErrorCode EndpointNotSetup = new MobileKeysApiErrorCode("ENDPOINT_NOT_SETUP", 0);
        public static readonly MobileKeysApiErrorCode ServerUnreachable = new MobileKeysApiErrorCode("SERVER_UNREACHABLE", 1);
        public static readonly MobileKeysApiErrorCode InvalidInvitationCode = new MobileKeysApiErrorCode("INVALID_INVITATION_CODE", 2);

        readonly string name;
        readonly int ordinal;

        MobileKeysApiErrorCode(string name, int ordinal)
        {
            this.name = name;
            this.ordinal = ordinal;
        }

        public override string Name() => name;

        public override int Ordinal() => ordinal;

        public override string ToString() => name;
    }

    public class MobileKeysException : Java.Lang.Exception
    {
        public MobileKeysException(MobileKeysApiErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public MobileKeysApiErrorCode ErrorCode { get; }

        public string CauseMessage => Message;
    }

    public sealed class TransactionCompletedCause : Java.Lang.Object
    {
        TransactionCompletedCause()
        {
        }
    }

    public sealed class TransactionFailedCause : Java.Lang.Object
    {
        TransactionFailedCause()
        {
        }
    }

    public sealed class ReaderConnectionInfoType : Java.Lang.Object
    {
        ReaderConnectionInfoType()
        {
        }
    }

    public class ApplicationProperty : Java.Lang.Object
    {
    }

    public class KeyIdentifier : Java.Lang.Object
    {
        readonly string value;

        public KeyIdentifier(string value)
        {
            this.value = value;
        }

        public string Value() => value;
    }

    public class MobileKey : Java.Lang.Object
    {
        public KeyIdentifier Identifier { get; set; }
        public bool IsActivated { get; set; }
        public string ExternalId { get; set; }
        public string Label { get; set; }
        public string Type { get; set; }
        public string Issuer { get; set; }
        public string CardNumber { get; set; }
        public Java.Util.Calendar BeginDate { get; set; }
        public Java.Util.Calendar EndDate { get; set; }
        public string ConfigurationURL { get; set; }
        public string ReadbackURL { get; set; }
    }

    public class EndpointInfo : Java.Lang.Object
    {
        public int SeosId { get; set; }
        public string Server { get; set; }
        public string MobileKeysAPIVersion { get; set; }
        public string EndpointAppVersion { get; set; }
        public Java.Util.Calendar LastServerSyncDate { get; set; }
        public bool IsPersonalized { get; set; }
    }

    public class EndpointSetupConfiguration : Java.Lang.Object
    {
        EndpointSetupConfiguration()
        {
        }

        public class Builder : Java.Lang.Object
        {
            public EndpointSetupConfiguration Build() => new EndpointSetupConfiguration();
        }
    }

    public class ApiConfiguration : Java.Lang.Object
    {
        ApiConfiguration()
        {
        }

        public string ApplicationId { get; private set; }
        public string ApplicationDescription { get; private set; }
        public NfcConfiguration NfcParameters { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly ApiConfiguration configuration = new ApiConfiguration();

            public Builder SetApplicationId(string applicationId)
            {
                configuration.ApplicationId = applicationId;
                return this;
            }

            public Builder SetApplicationDescription(string description)
            {
                configuration.ApplicationDescription = description;
                return this;
            }

            public Builder SetNfcParameters(NfcConfiguration nfcConfiguration)
            {
                configuration.NfcParameters = nfcConfiguration;
                return this;
            }

            public ApiConfiguration Build() => configuration;
        }
    }

    public class MobileKeysApi : Java.Lang.Object
    {
        public static MobileKeysApi Instance { get; } = new MobileKeysApi();

        readonly ReaderConnectionController readerConnectionController = new ReaderConnectionController();

        MobileKeysApi()
        {
        }

        public bool IsInitialized { get; private set; }

        public ApiConfiguration Configuration { get; private set; }

        /// <summary>
        /// DALVIREN_SERVER is read once, when Instance is created, so setting it later changes
        /// nothing; the real SDK talks to its own credential server instead.
        /// </summary>
        public IMobileKeys MobileKeys { get; } = System.Environment.GetEnvironmentVariable("DALVIREN_SERVER") is string server
            ? new KeyCloudMobileKeys(server) : new NoLockMobileKeys();

        public IReaderConnectionController ReaderConnectionController => readerConnectionController;

        /// <summary>
        /// The application is ignored and the two configurations are only stored for later reads.
        /// </summary>
        public void Initialize(Application application, ApiConfiguration configuration, ScanConfiguration scanConfiguration)
        {
            Configuration = configuration;
            readerConnectionController.ScanConfiguration = scanConfiguration;
            IsInitialized = true;
        }

        // The SDK answers on the main thread after the call has returned.
        internal static void Later(System.Action action)
        {
            new Handler(Looper.MainLooper).PostDelayed(action, 1);
        }
    }

    class NoLockMobileKeys : IMobileKeys
    {
        public bool IsEndpointSetupComplete => false;

        public EndpointInfo EndpointInfo => null;

        public IList<MobileKey> ListMobileKeys() => new List<MobileKey>();

        public void ApplicationStartup(IMobileKeysCallback callback, params ApplicationProperty[] properties)
        {
            MobileKeysApi.Later(() => callback?.HandleMobileKeysTransactionCompleted());
        }

        public void EndpointSetup(IMobileKeysCallback callback, string invitationCode, EndpointSetupConfiguration configuration)
        {
            Fail(callback, MobileKeysApiErrorCode.ServerUnreachable, "The Mobile Keys server is not available");
        }

        public void EndpointUpdate(IMobileKeysCallback callback)
        {
            Fail(callback, MobileKeysApiErrorCode.EndpointNotSetup, "The endpoint is not set up");
        }

        public void UnregisterEndpoint(IMobileKeysCallback callback)
        {
            Fail(callback, MobileKeysApiErrorCode.EndpointNotSetup, "The endpoint is not set up");
        }

        internal static void Fail(IMobileKeysCallback callback, MobileKeysApiErrorCode code, string message)
        {
            MobileKeysApi.Later(() => callback?.HandleMobileKeysTransactionFailed(new MobileKeysException(code, message)));
        }
    }

    // The phone with the key cloud at DALVIREN_SERVER: the endpoint's invitation code and the keys of the last update are
    // kept in the app's data folder.
    class KeyCloudMobileKeys : IMobileKeys
    {
        static readonly HttpClient http = new HttpClient();

        readonly string endpoints;
        readonly string saved = Path.Combine(System.Environment.GetEnvironmentVariable("DALVIREN_APP_DATA") ?? Path.Combine(Path.GetTempPath(), "dalviren-app"), "mobilekeys-endpoint");
        string invitationCode;
        EndpointInfo endpointInfo;
        IList<MobileKey> keys = new List<MobileKey>();

        public KeyCloudMobileKeys(string server)
        {
            endpoints = server.TrimEnd('/') + "/mobilekeys/v1/endpoints/";
            var kept = File.Exists(saved) ? File.ReadAllText(saved).Split('\n', 2) : null;
            invitationCode = kept?[0];
            if (kept?.Length > 1)
                keys = Keys(JsonDocument.Parse(kept[1]).RootElement);
        }

        public bool IsEndpointSetupComplete => invitationCode != null;

        public EndpointInfo EndpointInfo => invitationCode == null ? null : endpointInfo ??= new EndpointInfo { Server = endpoints, IsPersonalized = true };

        public IList<MobileKey> ListMobileKeys() => keys;

        public void ApplicationStartup(IMobileKeysCallback callback, params ApplicationProperty[] properties)
        {
            MobileKeysApi.Later(() => callback?.HandleMobileKeysTransactionCompleted());
        }

        public void EndpointSetup(IMobileKeysCallback callback, string invitationCode, EndpointSetupConfiguration configuration)
        {
            Call(HttpMethod.Post, invitationCode, "", callback, answer =>
            {
                File.WriteAllText(saved, this.invitationCode = invitationCode);
                endpointInfo = new EndpointInfo { SeosId = answer.GetProperty("seosId").GetInt32(), Server = endpoints, IsPersonalized = true };
            });
        }

        public void EndpointUpdate(IMobileKeysCallback callback)
        {
            Call(HttpMethod.Get, invitationCode, "/keys", callback, answer =>
            {
                keys = Keys(answer);
                File.WriteAllText(saved, invitationCode + "\n" + answer.GetRawText());
                EndpointInfo.LastServerSyncDate = Java.Util.Calendar.Instance;
            });
        }

        public void UnregisterEndpoint(IMobileKeysCallback callback)
        {
            Call(HttpMethod.Delete, invitationCode, "", callback, answer =>
            {
                invitationCode = null;
                endpointInfo = null;
                keys = new List<MobileKey>();
                File.Delete(saved);
            });
        }

        static IList<MobileKey> Keys(JsonElement answer) => answer.EnumerateArray().Select(k => new MobileKey
        {
            Identifier = new KeyIdentifier(k.GetProperty("id").GetString()),
            IsActivated = true,
            Label = k.GetProperty("label").GetString(),
            CardNumber = k.GetProperty("cardNumber").GetString(),
            BeginDate = Calendar(k.GetProperty("beginDate").GetString()),
            EndDate = Calendar(k.GetProperty("endDate").GetString())
        }).ToList<MobileKey>();

        static Java.Util.Calendar Calendar(string date)
        {
            var calendar = Java.Util.Calendar.Instance;
            calendar.TimeInMillis = new DateTimeOffset(DateTime.Parse(date, CultureInfo.InvariantCulture)).ToUnixTimeMilliseconds();
            return calendar;
        }

        // Asks the cloud off the main thread; the answer is applied and the callback called later on the main thread.
        async void Call(HttpMethod method, string code, string path, IMobileKeysCallback callback, Action<JsonElement> apply)
        {
            if (code == null)
            {
                NoLockMobileKeys.Fail(callback, MobileKeysApiErrorCode.EndpointNotSetup, "The endpoint is not set up");
                return;
            }
            HttpStatusCode status;
            string body;
            try
            {
                using (var response = await http.SendAsync(new HttpRequestMessage(method, endpoints + Uri.EscapeDataString(code) + path)).ConfigureAwait(false))
                {
                    status = response.StatusCode;
                    body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
            }
            catch (HttpRequestException)
            {
                NoLockMobileKeys.Fail(callback, MobileKeysApiErrorCode.ServerUnreachable, "The Mobile Keys server is not available");
                return;
            }
            if (status == HttpStatusCode.NotFound)
                NoLockMobileKeys.Fail(callback, method == HttpMethod.Post ? MobileKeysApiErrorCode.InvalidInvitationCode : MobileKeysApiErrorCode.EndpointNotSetup,
                    method == HttpMethod.Post ? "The invitation code is not valid" : "The endpoint is not set up");
            else if (status != HttpStatusCode.OK)
                NoLockMobileKeys.Fail(callback, MobileKeysApiErrorCode.ServerUnreachable, "The Mobile Keys server is not available");
            else
                MobileKeysApi.Later(() =>
                {
                    apply(JsonDocument.Parse(body).RootElement);
                    callback?.HandleMobileKeysTransactionCompleted();
                });
        }
    }
}
