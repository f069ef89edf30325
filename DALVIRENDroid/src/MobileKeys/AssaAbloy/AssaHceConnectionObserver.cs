/*
 * Adapts the HCE connection listener interface to settable .NET delegates: each of the three
 * session callbacks (closed with an int code, info, opened) passes its argument to the matching
 * property and does nothing while that property is unset.
 */
using System;
using Com.Assaabloy.Mobilekeys.Api;
using Com.Assaabloy.Mobilekeys.Api.Hce;

namespace DALVIREN.Droid.MobileKeys.AssaAbloy
{
    public class AssaHceConnectionObserver : Java.Lang.Object, IHceConnectionListener
    {
        public Action<int> OnClosed { get; set; }
        public Action<ReaderConnectionInfoType> OnInfo { get; set; }
        public Action OnOpened { get; set; }

        public void OnHceSessionClosed(int p0)
        {
            OnClosed?.Invoke(p0);
        }

        public void OnHceSessionInfo(ReaderConnectionInfoType p0)
        {
            OnInfo?.Invoke(p0);
        }

        public void OnHceSessionOpened()
        {
            OnOpened?.Invoke();
        }
    }
}
