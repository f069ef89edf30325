/*
 * Restarts the app on a locale change by killing the current process when the broadcast arrives.
 */
using System;
using Android.Content;
using DALVIREN.Core.Helpers;

namespace DALVIREN.Droid.PlatformHelper
{
    public class LocaleChangedReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            DALVIRENLoger.WriteLine("LocaleChangedReceiver onReceive Called on language changed ");
            RestartApplication(context);
        }

        private void RestartApplication(Context context)
        {
            try
            {
                // Kills this app's own process; any exception is only logged.
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine("Exception occured after locale changed " + ex.StackTrace);
            }
        }
    }
}
