/*
 * Callbacks to remove an added guest view by email and to handle back.
 */
namespace DALVIREN.Droid.Activities
{
    public interface IEditGuestDetails
    {
        void RemoveAlreadyAddedGuestView(string email);
        void OnBackClicked();
    }
}
