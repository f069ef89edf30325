/*
 * Asks the rooms listing adapter's owner to navigate to room details for the Apartments entry the
 * user picked.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels;

namespace DALVIREN.Droid.Adapters
{
    public interface INativeBookingRoomsListingAdapter
    {

        void GoToRoomsDetailsFragment(Apartments SelectedApartment);
    }
}
