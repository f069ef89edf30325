/*
 * Three version-comparison outcomes: same, greater, or None.
 */
namespace DALVIREN.Core.Helpers
{
    public enum AppVersionStatus
    {
        VersionSame,
        VersionGreater,
        None
    }
}
