/*
 * Yes and No button callbacks, each forwarding the same IsClickOnSure flag.
 */
namespace DALVIREN.Droid.CustomRenderers
{
    public interface IGoGreenConfirmationListener
    {
        void YesActionButtonClick(bool IsClickOnSure);
        void NoActionButtonClick(bool IsClickOnSure);
    }
}
