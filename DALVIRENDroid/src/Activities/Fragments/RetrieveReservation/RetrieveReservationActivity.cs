/*
 * Shows the reservation search screen under a localized title bar whose back button closes the
 * activity, and adds the search step to the container when the activity is created.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.RetrieveReservation
{
    /// <summary>
    /// Hosts the search for a reservation made outside the member's account. The search screen
    /// ends this activity with MESSAGE "ConfirmAdded" once the reservation is added.
    /// </summary>
    [Activity(Label = "", Theme = "@style/MyTheme.NotitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RetrieveReservationActivity : DalvirenBaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.RetrieveReservationActivity);
            // getLanguageData is handed an empty LangReservation, and its result is cast back to
            // that type to read the title text.
            var langReservation = (LangReservation)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangReservation());
            FindViewById<DalvirenCustomTextView>(Resource.Id.retrieveReservationTitle).Text = langReservation.Retrive_reservation_name_title;
            var backButton = FindViewById<ImageView>(Resource.Id.retrieveReservationBackButton);
            backButton.Clickable = true;
            // The back button finishes the activity rather than popping fragments, so any step
            // added over the search screen closes with it.
            backButton.Click += (sender, e) => Finish();
            // The search fragment is added without a back-stack entry.
            var transaction = SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.retrieveReservationContainer, new RetrieveSearchByFragment());
            transaction.Commit();
        }
    }
}
