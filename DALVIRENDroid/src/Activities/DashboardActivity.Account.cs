using DALVIREN.Droid.Activities.Fragments;

namespace DALVIREN.Droid.Activities
{
    /// <summary>
    /// The Account tab: the member's account, where notifications are listed; a guest is asked to
    /// join.
    /// </summary>
    public partial class DashboardActivity
    {
        AccountRootFragment accountRootFragment;

        partial void CreateAccountTab(bool member)
        {
            accountRootFragment = member ? new AccountRootFragment() : null;
            tabRoots[AccountTab] = member ? (Android.Support.V4.App.Fragment)accountRootFragment : new AccountJoinNowFragment();
        }

        partial void MoveToNotificationList()
        {
            if (accountRootFragment != null)
            {
                SelectTab(AccountTab);
                accountRootFragment.MoveToNotificationList();
            }
        }
    }
}
