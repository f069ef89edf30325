/*
 * Per-call SDK transaction callback: completion runs OnSuccess and failure passes the exception to
 * OnFailed, each skipped while unset. AssaMobiKeys creates one for endpoint setup and for
 * application startup.
 */
using System;
using Com.Assaabloy.Mobilekeys.Api;

namespace DALVIREN.Droid.MobileKeys.AssaAbloy
{
    public class AssaMobiKeysObserver : Java.Lang.Object, IMobileKeysCallback
    {
        public Action OnSuccess { get; set; }

        public Action<MobileKeysException> OnFailed { get; set; }

        public void HandleMobileKeysTransactionCompleted()
        {
            OnSuccess?.Invoke();
        }

        public void HandleMobileKeysTransactionFailed(MobileKeysException p0)
        {
            OnFailed?.Invoke(p0);
        }
    }
}
