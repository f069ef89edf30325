/*
 * Callback contracts between the home feed screens and their host. The post and post-detail
 * listeners each receive the tapped EnMessageItem or EnMessageComment, and both expose
 * GetViewModel so a caller can reach the host's HomeFeedViewModel.
 */
using DALVIREN.Core;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.SocialPost;

namespace DALVIREN.Droid.Activities.Fragments.HomeFeed
{
    public interface IHomeFeedAllPostsFragment
    {
        void OnCommentsItemClick(EnMessageItem enMessageItem);
        void OnPersonsListClick(EnMessageItem enMessageItem);
        /// <summary>
        /// The int index is passed along with the item so the implementer knows which position was
        /// chosen.
        /// </summary>
        void OnMoreImagesClick(EnMessageItem enMessageItem, int index);
        void OnMoreOptionsItemClick(EnMessageItem enMessageItem);

        HomeFeedViewModel GetViewModel();
    }

    public interface IHomeFeedDeletePost
    {
        void ReloadPostsList();
    }

    public interface IHomeFeedPostDetailFragmentListener
    {
        void OnCommenntsItemClick(EnMessageComment enMessageComment);
        void OnViewMoreImagesClick(EnMessageComment enMessageComment, int index);

        HomeFeedViewModel GetViewModel();
    }

    public interface IHomeFeedRootFragment
    {
        void UpdateProfilePocture();
        void ListenerUpdateTabIcon();
        void ReloadAllpostsAfterNicknameUpdate();
    }

    public interface IPickGalleryImageFragment
    {
        void ProcessSelectedImagesList(System.Collections.Generic.List<EnImagePost> list);
    }
}
