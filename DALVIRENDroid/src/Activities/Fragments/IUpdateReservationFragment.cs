/*
 * Callbacks for the reservation screens: refresh upcoming or current lists for a ReservationType,
 * reload the recycler view after a refresh, and swap in another support fragment.
 */
using Android.Runtime;
using Android.Support.V4.App;
using DALVIREN.Core.Configurations;

namespace DALVIREN.Droid.Activities.Fragments
{
    public interface IUpdateReservationFragment
    {
        void UpdateIsUpComingRefresh(ReservationType reservationType);
        void UpdateIsCurrentRefresh(ReservationType reservationType);
        void ReplaceCurrentFragment(Fragment frgament);
        void UpdateRecyclerViewAfterRefresh(ReservationType reservationType);
    }
}
