/*
 * Links active-reservation logic to platform code. The implementer receives results by reservation
 * type and supplies device data, key lists and endpoint state for both the mobile key and Saflok
 * key systems.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    public interface IActiveReservationInteraction
    {
        void DidReceiveSuccess(ReservationType reservationType, ActiveReservationsViewModel ActiveReservationsViewModel);
        /// <summary>
        /// Takes a plain Action, whereas the mobile key interfaces pass a bool to their handler.
        /// </summary>
        void UpDateEndPoint(Action onSuccess);
        bool IsEndPointActive();
        List<string> ListMobileKeys();
        List<string> GetSaflokKeysList();
        List<string> SaflokFilesDetails();
        /// <summary>
        /// Reports through callbacks: onSuccess takes no arguments, and onFailure receives an int
        /// and a string.
        /// </summary>
        void InitializeEndPoint(string invitationCode, Action onSuccess, Action<int, string> onFailure);
        string DeviceId();
        void ShowGoGreen(GetGoGreenOutput goGreenOutput);
        DALVIRENDeviceInformation DeviceInformation();
        bool IsSaflokEndPointActive();
    }
}
