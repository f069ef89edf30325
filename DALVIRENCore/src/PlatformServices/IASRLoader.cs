/*
 * Starts and stops a platform loading indicator.
 */
namespace DALVIREN.Core.PlatformServices
{
    public interface IASRLoader
    {
        void StartLoader();
        void StopLoader();
    }
}
