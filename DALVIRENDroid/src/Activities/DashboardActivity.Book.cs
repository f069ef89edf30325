using DALVIREN.Droid.Activities.Fragments;

namespace DALVIREN.Droid.Activities
{
    /// <summary>
    /// The Book tab: the member's dashboard with the offers, or the offers for a guest.
    /// </summary>
    public partial class DashboardActivity
    {
        partial void CreateBookTab(bool member)
        {
            tabRoots[BookTab] = member ? (Android.Support.V4.App.Fragment)new BookFragment() : new BookParentFragment();
        }
    }
}
