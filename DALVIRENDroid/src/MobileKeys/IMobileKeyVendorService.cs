/*
 * Vendor-neutral mobile key service. Each implementation reports its VendorType, config and
 * readiness flags. It exposes init, register, reload, unlock and teardown operations that report
 * results through callbacks rather than return values.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.ViewModels;
using Xamarin.Essentials;

namespace DALVIREN.Droid.MobileKeys
{
    public interface IMobileKeyVendorService
    {
        VendorType VendorType { get; }

        EnMobileKeyVendorConfig VendorConfig { get; }

        bool IsVendorRegisted { get; }

        bool IsVendorReady { get; }

        bool IsDeviceReady { get; }

        string DebugString { get; }

        /// <summary>
        /// Failure callbacks here and below receive an int and a string.
        /// </summary>
        void ReloadKeys(Action onSuccess, Action<int, string> onFailure);

        void StartUnLock(Action onOpened, Action<int, string> onFailure);

        void StopUnLock();

        void InitVendor(Action<bool, string> onSuccess);

        /// <summary>
        /// Both callbacks default to null, so implementers must check them before invoking.
        /// </summary>
        void DestroyVendor(Action onSuccess = null, Action<int, string> onFailure = null);

        void RegisterVendor(Dictionary<string, object> param, Action onSuccess, Action<int, string> onFailure);

        void UnRegisterVendor(Action onSuccess = null, Action<int, string> onFailure = null);
    }

    /// <summary>
    /// Unknown is the zero value, so an unset VendorType reads as Unknown.
    /// </summary>
    public enum VendorType
    {
        Unknown,
        AssaAbloy
    }
}
