/*
 * Callbacks from the rooms listing views back to their fragment. They cover the rate plan
 * description, rate selection, confirming or deleting chosen rooms, and refreshing the
 * announcement area and the thumbnail.
 */
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public interface INativeBookingRoomsListingFragment
    {
        void OpenRateDescriptionBottomSheet(RatePlan selectedrateplan);

        /// <summary>
        /// SelectedRoomPosition and SelectedRatePosition come with the objects so the host can find
        /// the tapped row as well as its data.
        /// </summary>
        void RatePlanButtonSelected(RatePlan selectedrateplan, Apartments apartments, int SelectedRoomPosition, int SelectedRatePosition);

        /// <summary>
        /// roomcount is passed as a string, so any numeric use of it needs parsing by the
        /// implementer.
        /// </summary>
        void RatePlanRoomSelectedDoneButton(Apartments SelectedApartment, RatePlan selectedrateplan, string roomcount, bool IsFromOnClickDelete1);

        void DeleteOptionButton(Apartments SelectedApartment, RatePlan selectedrateplan, string roomcount);

        void DismissAnnouncementLayout(bool dismissLayout);

        void RefreshOnDeleteSelectedRooms();
        void ReloadPropertyThumbnailImage();
    }
}
