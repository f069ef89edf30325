/*
 * Called on the implementer once a request service submission succeeds.
 */
namespace DALVIREN.Droid.Activities.Fragments.RequestService
{
    public interface ISuccessFragment
    {
        void onSuccessSubmission();
    }
}
