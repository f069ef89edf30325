/*
 * Mirrors the report-defect pair: refresh the request service status, or move the root host to its
 * status list.
 */
namespace DALVIREN.Droid.Activities.Fragments.RequestService
{
    public interface IUpdateRequestService
    {
        void UpdateRequestServiceStatus();
    }

    public interface IUpdateRequestServiceRoot
    {
        void MoveToStatusList();
    }
}
