/*
 * Asks the implementer to move on from a banner, guided by a flag.
 */
namespace DALVIREN.Droid.CustomRenderers
{
    public interface IBannerPopupWindow
    {
        void MoveToRespectedScreen(bool flag);
    }
}
