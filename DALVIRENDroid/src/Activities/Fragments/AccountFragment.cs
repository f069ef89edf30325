using Android.Support.V4.App;
using DALVIREN.Droid.Activities.Fragments.MaintainTier;

namespace DALVIREN.Droid.Activities.Fragments
{
    /// <summary>
    /// The account screen of the Account tab. AccountHuwaiFragment is the same screen, chosen
    /// instead for Huawei devices on Android 9, where the expiring-tier popup opens the buy-points
    /// web page; here it opens the maintain-or-upgrade screen.
    /// </summary>
    public class AccountFragment : AccountHuwaiFragment, IUpdateAccountFragment
    {
        public new void MoveToBuyPointsUrl()
        {
            HidePurchaseDialog();
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.container_view, new MaintainTierFragment(Resource.Id.container_view));
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
    }
}
