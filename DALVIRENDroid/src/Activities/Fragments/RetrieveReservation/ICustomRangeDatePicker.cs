/*
 * Returns a picked date range to its host as two Java.Util.Calendar values, check-in first and
 * then check-out.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Droid.AndroidHelpers;
using Java.Util;
using Xamarin.Essentials;

namespace DALVIREN.Droid.Activities.Fragments.RetrieveReservation
{
    public interface ICustomRangeDatePicker
    {
        void UpdateDateRange(Calendar checkindate, Calendar checkoutDate);
    }
}
