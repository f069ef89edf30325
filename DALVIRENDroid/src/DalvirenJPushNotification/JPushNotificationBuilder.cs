/*
 * Declares an empty class holding no state, with only a parameterless constructor.
 */
namespace DALVIREN.Droid.DalvirenJPushNotification
{
    public class JPushNotificationBuilder
    {
        public JPushNotificationBuilder()
        {
        }
    }
}
