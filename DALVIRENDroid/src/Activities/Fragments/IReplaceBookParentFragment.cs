/*
 * Callback asking the host to swap in the booking parent fragment.
 */
namespace DALVIREN.Droid.Activities.Fragments
{
    public interface IReplaceBookParentFragment
    {
        void ReplaceBookParentFragment();
    }
}
