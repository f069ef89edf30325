/*
 * Receives the outcome of a mobile keys transaction from the Assa Abloy API: a call with no
 * arguments on completion, or a failure call.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Assaabloy.Mobilekeys.Api;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.ViewModels;
using Com.Assaabloy.Mobilekeys.Api.Ble;
using static Com.Assaabloy.Mobilekeys.Api.TransactionCompletedCause;
using static Com.Assaabloy.Mobilekeys.Api.TransactionFailedCause;

namespace DALVIREN.Droid.Activities.Fragments.MobileKeyNative
{
    public interface IMobileKeysCallback
    {
        void handleMobileKeysTransactionCompleted();
        /// <summary>
        /// The SDK's MobileKeysException is handed over unchanged, so the implementer can inspect
        /// the failure cause itself.
        /// </summary>
        void handleMobileKeysTransactionFailed(Com.Assaabloy.Mobilekeys.Api.MobileKeysException mobileKeysException);
    }
}
