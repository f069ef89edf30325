/*
 * Reports a room selection change from the registration popup: the Reservation concerned and
 * whether it is now checked.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels;
using DALVIREN.Droid.Adapters;

namespace DALVIREN.Droid.CustomRenderers
{
    public interface RegistrationPopupDialogInterface
    {
        void SelectedRooms(Reservation selectedRoom, bool IsChecked);
    }
}
