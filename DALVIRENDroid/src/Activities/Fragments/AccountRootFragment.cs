/*
 * Hosts the account tab by placing one of two account fragments into the activity's
 * dashboardContainer: AccountHuwaiFragment on devices that report manufacturer HUAWEI with Android
 * release 9, and AccountFragment otherwise. The fragment it creates is kept in a field, so
 * UpdateDashboardData and MoveToNotificationList can forward to whichever one exists. When its
 * menu becomes visible, it tracks the screen, recolours the status bar to the stored tier colour
 * and refreshes the dashboard.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using DALVIREN.Core.Helpers;
using DALVIREN.Droid.LocalStorage;

namespace DALVIREN.Droid.Activities.Fragments
{
    public class AccountRootFragment : Fragment
    {
        AccountFragment accountFragment;
        AccountHuwaiFragment accountHuwaiFragment;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.account_root_fragment, null);

            InitializeViews(view);

            return view;

        }



        void InitializeViews(View view)
        {
            String manufacturer = Android.OS.Build.Manufacturer;
            Android.Util.Log.Info("********", "manufatureer   "+manufacturer);
            String androidOS = Android.OS.Build.VERSION.Release;
            Android.Util.Log.Info("********","androidOS   "+androidOS);
            String model = Android.OS.Build.Model;
            Android.Util.Log.Info("********", "model   " + model);
            // Both comparisons are exact and case-sensitive, so a release string such as "9.0", or
            // a manufacturer spelled differently, takes the AccountFragment branch.
            if (manufacturer.Equals("HUAWEI") && androidOS.Equals("9"))
            {
                Android.Util.Log.Info("********", "inside huwai fragment   " + androidOS);
                var transaction = Activity.SupportFragmentManager.BeginTransaction();
                accountHuwaiFragment = new AccountHuwaiFragment();
                transaction.Replace(Resource.Id.dashboardContainer, accountHuwaiFragment);
                // CommitAllowingStateLoss lets the replace run even after the activity's state has
                // been saved, so the change may not be restored with that state.
                transaction.CommitAllowingStateLoss();
            }
            else
            {
                var transaction = Activity.SupportFragmentManager.BeginTransaction();
                accountFragment = new AccountFragment();
                transaction.Replace(Resource.Id.dashboardContainer, accountFragment);
                transaction.CommitAllowingStateLoss();
            }
        }

        public void UpdateDashboardData()
        {
            // Only the fragment chosen in InitializeViews is non-null; before OnCreateView runs
            // both are null and the call does nothing.
            if (accountFragment != null)
            {
                accountFragment.UpdateAccountDashboarddata();
            }

            if (accountHuwaiFragment != null)
            {
                accountHuwaiFragment.UpdateAccountDashboarddata();
            }
        }

        public void MoveToNotificationList()
        {
            if (accountFragment != null)
            {
                accountFragment.MoveToNotificationListFragment();
            }

            if (accountHuwaiFragment != null)
            {
                accountHuwaiFragment.MoveToNotificationListFragment();
            }
        }

        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);

            // This work runs only when menuVisible is true, and exceptions from it are caught and
            // logged rather than propagated.
            if (menuVisible)
            {
                try
                {
                    AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.AccountView);

                    UpdateStatusBarBackground();
                    UpdateDashboardData();
                }
                catch (Exception E)
                {
                    DALVIRENLoger.WriteLine(E.StackTrace);
                }
            }
        }

        public void UpdateStatusBarBackground()
        {

            try
            {
                // Assigning LayoutFullscreen alone replaces other UI flags, such as the
                // LightStatusBar set by AccountActivityFragment, before the tier colour is
                // applied.
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
                var localstorage = LocalStorageUtility.GetInstance();
                if (localstorage != null)
                {


                  Activity.Window.SetStatusBarColor(localstorage.GetTierColor());
                }


            }
            catch (Exception ex)
            {
                // Failures are written to the app log and sent to App Center Crashes, and are
                // otherwise swallowed.
                Core.Helpers.CommonUtility.ReportLog(ex, this.GetType()?.Name);
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }
    }
}
