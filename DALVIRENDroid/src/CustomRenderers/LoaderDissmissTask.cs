/*
 * Timer task that dismisses a loading AlertDialog when its scheduled time comes, if that dialog
 * still exists and is showing.
 */
using System;
using Android.App;
using DALVIREN.Core.Helpers;

namespace DALVIREN.Droid.CustomRenderers
{
    public class LoaderDissmissTask : Java.Util.TimerTask
    {
        AlertDialog TimerProgressDialog;

        public LoaderDissmissTask(AlertDialog progressDialog)
        {
            TimerProgressDialog = progressDialog;
        }

        public override void Run()
        {
            // Any exception from the dismiss is logged and swallowed, so it does not escape the
            // timer's Run.
            try
            {
                if (TimerProgressDialog != null && TimerProgressDialog.IsShowing)
                {
                    TimerProgressDialog?.Dismiss();
                }
            }
            catch (Exception e)
            {
                DALVIRENLoger.WriteLine("Loader exception handling" + e.Message);
            }
        }
    }
}
