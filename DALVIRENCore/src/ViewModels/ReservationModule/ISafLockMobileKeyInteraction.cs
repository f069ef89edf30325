/*
 * Has the same signatures, member for member, as IMobileKeyInteraction but is a separate type. A
 * class that serves both key vendors must implement each interface.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Models.Inpute;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    public interface ISafLockMobileKeyInteraction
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
