/*
 * Bridges the SDK's reader-connection listener to delegates. AssaMobiKeys owns one instance and
 * registers it through the API wrapper; subscribers to OnOpened, OnFailed and OnClosed receive the
 * reader plus the opening type, status or result unchanged, and each callback does nothing while
 * its delegate is unset.
 */
using System;
using Com.Assaabloy.Mobilekeys.Api;
using Com.Assaabloy.Mobilekeys.Api.Ble;

namespace DALVIREN.Droid.MobileKeys.AssaAbloy
{
    public class AssaReaderConnectionObserver : Java.Lang.Object, IReaderConnectionListener
    {
        public Action<Reader, OpeningResult> OnClosed { get; set; }

        public Action<Reader, OpeningType, OpeningStatus> OnFailed { get; set; }

        public Action<Reader, OpeningType> OnOpened { get; set; }

        public void OnReaderConnectionClosed(Reader p0, OpeningResult p1)
        {
            OnClosed?.Invoke(p0, p1);
        }

        public void OnReaderConnectionFailed(Reader p0, OpeningType p1, OpeningStatus p2)
        {
            OnFailed?.Invoke(p0, p1, p2);
        }

        public void OnReaderConnectionOpened(Reader p0, OpeningType p1)
        {
            OnOpened?.Invoke(p0, p1);
        }
    }
}
