namespace DALVIREN.Droid.Activities.Fragments.HomeFeed
{
    /// <summary>
    /// Methods to update current home fragment UI after an event occurs in CreateNewPostFragment
    /// </summary>
    public interface ICreateNewPostFragment
    {
        void NewPostAddedReloadData();
        void UpdateInteractionForTabs();
        void UpdateAllPosts();
    }
}
