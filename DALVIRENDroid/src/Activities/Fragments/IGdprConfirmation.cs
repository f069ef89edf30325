/*
 * Callbacks for the yes and no answers of a GDPR confirmation.
 */
namespace DALVIREN.Droid.Activities.Fragments
{
    public interface IGdprConfirmation
    {
        void GdprYesClick();
        void GdprNoClick();
    }
}
