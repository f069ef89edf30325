/*
 * Callbacks to refresh account preferences, including currency and room preference.
 */
namespace DALVIREN.Droid.Activities.Fragments
{
    public interface IUpdateAccountPrefrence
    {
        void UpdateAccountPrefrences();
        void UpdateCurrency();
        void UpdateRoomPrefrence();
    }
}
