namespace DALVIREN.Droid.Activities.Fragments
{
    
    /// <summary>
    /// Refresh hooks the account screen exposes to its child fragments.
    /// </summary>
    public interface IUpdateAccountFragment
    {
        void UpdateAccountFragmentCopyright();
        void UpdateStatusBarBackground();
        void UpdateUserInfo();
        void UpdateCurrencyData();
        void MoveToBuyPointsUrl();
        void HidePurchaseDialog();

    }
}
