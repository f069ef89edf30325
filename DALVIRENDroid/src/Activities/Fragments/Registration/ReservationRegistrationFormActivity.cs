using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.Registration
{
    /// <summary>
    /// The online check-in host. It opens on the registration form of the reservations it is
    /// handed, on the summary of charges when only the payment is left (at check-in or
    /// check-out), or on the result of a completed check-out; the form adds the terms, summary,
    /// redemption and success steps over it, and each step sets the title of the top bar.
    /// </summary>
    [Activity(Label = "", Theme = "@style/MyTheme.NotitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ReservationRegistrationFormActivity : DalvirenBaseActivity
    {
        /// <summary>
        /// The reservations to check in, set by the screen that starts this activity.
        /// </summary>
        public static List<Reservation> SelectedReservations { get; set; }

        /// <summary>
        /// The charges still due, when the registration is done and only the payment is left.
        /// </summary>
        public static ReservationChargesOutput ReservationCharges { get; set; }

        /// <summary>
        /// Set when a stay was checked out with nothing left to pay.
        /// </summary>
        public static bool CheckoutCompleted { get; set; }

        RelativeLayout toolBar;
        DalvirenCustomTextView titleTextView;
        ImageView backButton;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ReservationRegistrationFormActivity);
            toolBar = FindViewById<RelativeLayout>(Resource.Id.registrationToolBar);
            titleTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.registrationTitleTextView);
            backButton = FindViewById<ImageView>(Resource.Id.registrationBackButton);
            backButton.Clickable = true;
            backButton.Click += (sender, e) => OnBackPressed();

            var firstStep = CheckoutCompleted
                ? new SuccessRegistrationFragment(ReservationType.STAY, null, false)
                : ReservationCharges != null
                ? (Android.Support.V4.App.Fragment)new ReservationSummaryFragment(ReservationCharges)
                : new ReservationRegistrationFragment(SelectedReservations);
            ReservationCharges = null;
            CheckoutCompleted = false;
            var transaction = SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.registrationFormContainer, firstStep);
            transaction.Commit();
        }

        public override void OnBackPressed()
        {
            if (SupportFragmentManager.BackStackEntryCount > 0)
            {
                SupportFragmentManager.PopBackStack();
            }
            else
            {
                Finish();
            }
        }

        public void ChangeActionBarForRegistraionForm(string title)
        {
            titleTextView.Text = title;
        }

        public void ChangeActionBarForRedemed(string title)
        {
            titleTextView.Text = title;
        }

        public void ChangeActionBarForSummaryFragment(string title)
        {
            titleTextView.Text = title;
        }

        public void ChangeActionBarForSelectVoucher(string title)
        {
            titleTextView.Text = title;
        }

        public void ChangeActionBarForViewTnc(string title)
        {
            titleTextView.Text = title;
        }

        /// <summary>
        /// The success step shows its own title, so the bar keeps only the way back.
        /// </summary>
        public void ChangeActionBarForSuccessSummary()
        {
            titleTextView.Text = "";
        }

        public void HideToolBar()
        {
            toolBar.Visibility = ViewStates.Gone;
        }

        public void ShowToolBar()
        {
            toolBar.Visibility = ViewStates.Visible;
        }
    }
}
