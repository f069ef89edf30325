/*
 * Reload, post-created and generic error callbacks; errors carry a function name and an untyped
 * object.
 */
namespace DALVIREN.Core.ViewModels.SocialPost
{
    public interface ISocialWallVMInteraction
    {
        void ReloadPosts();
        void ReloadComments();
        void PostCreatedSuccess();
        void ShowGenericException(string functionaName, object error);
    }
}
