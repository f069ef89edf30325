/*
 * Platform-side mobile key operations that the view model drives: scanning, endpoint removal and
 * update, key lists and labels, device information, and a removal-success callback. The update
 * handler receives a bool.
 */
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using System;
using System.Collections.Generic;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    public interface IMobileKeyInteraction
    {
        void StartScan();
        void StopScan();
        void RemoveEndPoint();
        void UpDateEndPoint(Action<bool> completionHandler);
        bool IsEndPointActive();
        List<string> ListMobileKeys();
        List<string> GetKeyLables();
        void RemoveKeySuccess();
        DALVIRENDeviceInformation DeviceInformation();
    }
}
