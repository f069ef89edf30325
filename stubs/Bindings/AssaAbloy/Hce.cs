// Stand-in for the NFC (host card emulation) part of the ASSA ABLOY Mobile Keys SDK (Com.Assaabloy.Mobilekeys.Api.Hce):
// the NFC settings are kept; with no reader in reach no HCE session ever opens.
namespace Com.Assaabloy.Mobilekeys.Api.Hce
{
    public interface IHceConnectionListener
    {
        void OnHceSessionOpened();
        void OnHceSessionClosed(int reason);
        void OnHceSessionInfo(ReaderConnectionInfoType info);
    }

    public class NfcConfiguration : Java.Lang.Object
    {
        NfcConfiguration()
        {
        }

        public bool AttemptNfcWithScreenOff { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly NfcConfiguration configuration = new NfcConfiguration();

            public Builder Unsafe_setAttemptNfcWithScreenOff(bool attempt)
            {
                configuration.AttemptNfcWithScreenOff = attempt;
                return this;
            }

            public NfcConfiguration Build() => configuration;
        }
    }
}
