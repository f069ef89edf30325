/*
 * Registers an Android service under a fixed name that only inherits JPush's JCommonService.
 */
using Android.App;

namespace DALVIREN.Droid.DalvirenJPushNotification
{
    [Service(Name = "DALVIREN.Droid.DalvirenJPushNotification.DalvirenJpushCommonService")]
    public class DalvirenJpushCommonService : CN.Jpush.Android.Service.JCommonService
    {
    }
}
