/*
 * Passes the implementer a flag recording whether add-ons are being managed.
 */
namespace DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingAddOns
{
    public interface IBackButtonClicked
    {
        void UpdateAddonFlag(bool isManageAddons);
    }
}
