// Stand-in for the Bluetooth part of the ASSA ABLOY Mobile Keys SDK (Com.Assaabloy.Mobilekeys.Api.Ble): scanning runs
// and finds no reader, so opening triggers hear "no readers in range" and an opening fails as out of range.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;

namespace Com.Assaabloy.Mobilekeys.Api.Ble
{
    public sealed class ScanMode : Java.Lang.Object
    {
        public static readonly ScanMode OptimizePerformance = new ScanMode("OPTIMIZE_PERFORMANCE");
        public static readonly ScanMode OptimizePowerConsumption = new ScanMode("OPTIMIZE_POWER_CONSUMPTION");

        readonly string name;

        ScanMode(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }

    public sealed class BluetoothMode : Java.Lang.Object
    {
        public static readonly BluetoothMode Single = new BluetoothMode("SINGLE");
        public static readonly BluetoothMode Dual = new BluetoothMode("DUAL");

        readonly string name;

        BluetoothMode(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }

    public sealed class RssiSensitivity : Java.Lang.Object
    {
        public static readonly RssiSensitivity Low = new RssiSensitivity("LOW");
        public static readonly RssiSensitivity Normal = new RssiSensitivity("NORMAL");
        public static readonly RssiSensitivity High = new RssiSensitivity("HIGH");

        readonly string name;

        RssiSensitivity(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }

    public sealed class OpeningType : Java.Lang.Object
    {
        public static readonly OpeningType Proximity = new OpeningType("PROXIMITY");
        public static readonly OpeningType Motion = new OpeningType("MOTION");
        public static readonly OpeningType Seamless = new OpeningType("SEAMLESS");
        public static readonly OpeningType ApplicationSpecific = new OpeningType("APPLICATION_SPECIFIC");

        readonly string name;

        OpeningType(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }

    public sealed class OpeningStatus : Java.Lang.Object
    {
        public static readonly OpeningStatus Success = new OpeningStatus("SUCCESS");
        public static readonly OpeningStatus OutOfRange = new OpeningStatus("OUT_OF_RANGE");
        public static readonly OpeningStatus BluetoothCommunicationFailed = new OpeningStatus("BLUETOOTH_COMMUNICATION_FAILED");

        readonly string name;

        OpeningStatus(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }

    public class Reader : Java.Lang.Object
    {
        public bool IsInMotionRange { get; set; }
    }

    public class OpeningResult : Java.Lang.Object
    {
        readonly byte[] statusPayload;

        public OpeningResult(OpeningStatus openingStatus, byte[] statusPayload)
        {
            OpeningStatus = openingStatus;
            this.statusPayload = statusPayload;
        }

        public OpeningStatus OpeningStatus { get; }

        public byte[] GetStatusPayload() => statusPayload;
    }

    public interface IReaderConnectionListener
    {
        void OnReaderConnectionOpened(Reader reader, OpeningType openingType);
        void OnReaderConnectionClosed(Reader reader, OpeningResult openingResult);
        void OnReaderConnectionFailed(Reader reader, OpeningType openingType, OpeningStatus openingStatus);
    }

    // Hands reader connection events to the listeners registered through ReaderConnectionCallback.
    class ReaderConnectionEvents : IReaderConnectionListener
    {
        internal static readonly ReaderConnectionEvents Instance = new ReaderConnectionEvents();
        internal readonly List<IReaderConnectionListener> Listeners = new List<IReaderConnectionListener>();

        IReaderConnectionListener[] Current()
        {
            lock (Listeners)
                return Listeners.ToArray();
        }

        public void OnReaderConnectionOpened(Reader reader, OpeningType openingType)
        {
            foreach (var l in Current()) l.OnReaderConnectionOpened(reader, openingType);
        }

        public void OnReaderConnectionClosed(Reader reader, OpeningResult openingResult)
        {
            foreach (var l in Current()) l.OnReaderConnectionClosed(reader, openingResult);
        }

        public void OnReaderConnectionFailed(Reader reader, OpeningType openingType, OpeningStatus openingStatus)
        {
            foreach (var l in Current()) l.OnReaderConnectionFailed(reader, openingType, openingStatus);
        }
    }

    public class ReaderConnectionCallback : Java.Lang.Object
    {
        IReaderConnectionListener registered;

        /// <summary>
        /// The context is ignored; registered listeners hear only the events this stub's
        /// ManualOpeningTrigger.OpenReader raises, never those of a real reader connection.
        /// </summary>
        public ReaderConnectionCallback(Context context)
        {
        }

        public void RegisterReceiver(IReaderConnectionListener listener)
        {
            UnregisterReceiver();
            registered = listener;
            lock (ReaderConnectionEvents.Instance.Listeners)
                ReaderConnectionEvents.Instance.Listeners.Add(listener);
        }

        public void UnregisterReceiver()
        {
            if (registered == null)
                return;
            lock (ReaderConnectionEvents.Instance.Listeners)
                ReaderConnectionEvents.Instance.Listeners.Remove(registered);
            registered = null;
        }
    }

    public class BleScanner : Java.Lang.Object
    {
        internal BleScanner()
        {
        }

        public IList<Reader> ListReaders() => new List<Reader>();
    }

    public class OpeningTriggerAction : Java.Lang.Object
    {
        OpeningTriggerAction()
        {
        }

        public static OpeningTriggerAction NoOpening() => new OpeningTriggerAction();
    }

    public abstract class OpeningTrigger : Java.Lang.Object
    {
        internal virtual void Started()
        {
        }

        internal virtual void Stopped()
        {
        }
    }

    public class TapOpeningTrigger : OpeningTrigger
    {
        public TapOpeningTrigger(Context context)
        {
        }
    }

    // A trigger that opens only when told to; with no reader in range there is none to open.
    public abstract class ManualOpeningTrigger : OpeningTrigger
    {
        protected ManualOpeningTrigger()
        {
        }

        public BleScanner BleScanner { get; } = new BleScanner();

        public Reader ClosestReader => BleScanner.ListReaders().FirstOrDefault();

        public virtual OpeningTriggerAction OnScanReceived(Reader reader) => OpeningTriggerAction.NoOpening();

        public virtual void OnNoReadersInRange()
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnStop()
        {
        }

        public IReaderConnectionListener ConnectionListener() => ReaderConnectionEvents.Instance;

        public void OpenReader(Reader reader, OpeningType openingType)
        {
            ConnectionListener().OnReaderConnectionFailed(reader, openingType, OpeningStatus.OutOfRange);
        }

        internal override void Started()
        {
            OnStart();
            OnNoReadersInRange();
        }

        internal override void Stopped()
        {
            OnStop();
        }
    }

    public class RootOpeningTrigger : Java.Lang.Object
    {
        internal readonly List<OpeningTrigger> Triggers = new List<OpeningTrigger>();

        public void Add(OpeningTrigger trigger)
        {
            Triggers.Add(trigger);
        }
    }

    public class ScanConfiguration : Java.Lang.Object
    {
        ScanConfiguration()
        {
        }

        public RootOpeningTrigger RootOpeningTrigger { get; } = new RootOpeningTrigger();
        public ScanMode ScanMode { get; private set; }
        public BluetoothMode BluetoothMode { get; private set; }
        public bool AllowBackgroundScanning { get; private set; }
        public RssiSensitivity RssiSensitivity { get; private set; }

        public void SetRssiSensitivity(RssiSensitivity sensitivity)
        {
            RssiSensitivity = sensitivity;
        }

        public class Builder : Java.Lang.Object
        {
            readonly ScanConfiguration configuration = new ScanConfiguration();

            /// <summary>
            /// lockServiceCodes is ignored here, whereas the real SDK uses the lock service codes
            /// to choose which readers it works with.
            /// </summary>
            public Builder(OpeningTrigger[] openingTriggers, Java.Lang.Integer[] lockServiceCodes)
            {
                foreach (var trigger in openingTriggers ?? new OpeningTrigger[0])
                    configuration.RootOpeningTrigger.Add(trigger);
            }

            public Builder SetScanMode(ScanMode scanMode)
            {
                configuration.ScanMode = scanMode;
                return this;
            }

            public Builder SetBluetoothModeIfSupported(BluetoothMode bluetoothMode)
            {
                configuration.BluetoothMode = bluetoothMode;
                return this;
            }

            public Builder SetAllowBackgroundScanning(bool allow)
            {
                configuration.AllowBackgroundScanning = allow;
                return this;
            }

            public ScanConfiguration Build() => configuration;
        }
    }

    public interface IReaderConnectionController
    {
        bool IsScanning { get; }
        ScanConfiguration ScanConfiguration { get; }
        void EnableHce();
        void StartForegroundScanning(Notification notification);
        void StopScanning();
    }

    class ReaderConnectionController : IReaderConnectionController
    {
        public bool IsScanning { get; private set; }

        public bool IsHceEnabled { get; private set; }

        public ScanConfiguration ScanConfiguration { get; internal set; }

        public void EnableHce()
        {
            IsHceEnabled = true;
        }

        /// <summary>
        /// The notification is ignored and no foreground service is started, unlike the real SDK,
        /// which shows it while scanning in the foreground; each ManualOpeningTrigger is started
        /// and at once told that no reader is in range.
        /// </summary>
        public void StartForegroundScanning(Notification notification)
        {
            IsScanning = true;
            foreach (var trigger in ScanConfiguration?.RootOpeningTrigger.Triggers.ToList() ?? new List<OpeningTrigger>())
                trigger.Started();
        }

        public void StopScanning()
        {
            IsScanning = false;
            foreach (var trigger in ScanConfiguration?.RootOpeningTrigger.Triggers.ToList() ?? new List<OpeningTrigger>())
                trigger.Stopped();
        }
    }
}
