/*
 * Socket callbacks for the social wall, gated by a getter-only CanConnectSocket. New comments and
 * post connections arrive as untyped objects.
 */
namespace DALVIREN.Core.ViewModels.SocialPost
{
    public interface ISocialWallSocketInteraction
    {
        bool CanConnectSocket { get; }
        void OnConnectedToWebSocket();
        void ShowMessage(string message);
        void OnConnectingToWebSocket();
        void NewCommentReceived(object obj);
        void PostConnected(object obj);
    }
}
