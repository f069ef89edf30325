/*
 * Shows a short "Received intent!" toast whenever the system delivers a broadcast that reaches
 * this receiver.
 */
using Android.App;
using Android.Content;
using Android.Widget;

namespace DALVIREN.Droid.AndroidHelpers
{
    [BroadcastReceiver]
    public class BannerBroadcastReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            Toast.MakeText(context, "Received intent!", ToastLength.Short)
                .Show();
        }
    }
}
