/*
 * Signals the request service screen that an item count has changed.
 */
namespace DALVIREN.Droid.Activities.Fragments.RequestService
{
    public interface ISubCategoryRequestServiceFragment
    {
        void OnItemCountChanges();
    }
}
