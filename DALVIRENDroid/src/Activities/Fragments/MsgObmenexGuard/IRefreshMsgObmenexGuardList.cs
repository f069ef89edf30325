/*
 * Lets a MsgObmenexGuard screen refresh its list data and its chat read count separately.
 */
namespace DALVIREN.Droid.Activities.Fragments.MsgObmenexGuard
{
    public interface IRefreshMsgObmenexGuardList
    {
        void RefreshDataMsgObmenexGuardList();
        void RefreshChatReadCount();
    }

}
