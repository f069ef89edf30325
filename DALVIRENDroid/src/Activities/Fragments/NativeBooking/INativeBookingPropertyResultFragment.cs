/*
 * Lets the property results host redraw its list, or apply a chosen sorting option with a flag for
 * the total-stay sheet.
 */
using DALVIREN.Core.Configurations;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public interface INativeBookingPropertyResultFragment
    {
        void ReloadPropertiesUI();

        void UpdateSortingOtion(PropertyListSortingOptions propertyListSorting, bool IsTotalStayBottomSheet);
    }
}
