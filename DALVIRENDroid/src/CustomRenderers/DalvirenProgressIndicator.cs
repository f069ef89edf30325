/*
 * Shows one shared, non-cancelable progress dialog over a transparent window and hides it again,
 * reached through a single lazily created instance. ShowProgressIndicator builds a new dialog only
 * when none is stored or the stored one is no longer showing. By default it also schedules a task
 * on the shared timer, handing it that dialog, to run 40 seconds later. StopLoader dismisses and
 * forgets the dialog, DimissIndicator dismisses it but keeps the reference, and StartLoader only
 * logs.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.PlatformServices;
using Java.Util;
using AlertDialog = Android.App.AlertDialog;
using TimerTask = Java.Util.TimerTask;

namespace DALVIREN.Droid.CustomRenderers
{
    public class DalvirenProgressIndicator : IASRLoader

    {
        private AlertDialog progressDialog;
        static DalvirenProgressIndicator instance;
        private Timer mTimer = new Timer();

        DalvirenProgressIndicator()
        {
        }

        public static DalvirenProgressIndicator Instance
        {
            get
            {
                // The instance is created on first access without locking, and since the
                // constructor is private this property is the only way to get one.
                if (instance == null)
                {
                    instance = new DalvirenProgressIndicator();
                }
                return instance;
            }
        }

        public void ShowProgressIndicator(Context context, bool timerflag = true)
        {
            AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(context);
            dialogBuilder.SetCancelable(false);
            dialogBuilder.SetView(Resource.Layout.progress_bar);
            // A dialog that DimissIndicator closed but kept reports not showing, so a fresh dialog
            // replaces it here.
            if (progressDialog == null || !progressDialog.IsShowing)
            {
                progressDialog = dialogBuilder.Create();
                progressDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                progressDialog.Show();
                if (timerflag)
                {
                    LoaderDissmissTask task = new LoaderDissmissTask(progressDialog);
                    // The delay is in milliseconds, so 40000 means 40 seconds.
                    mTimer.Schedule(task, 40000);
                }
            }
            else
            {
                DALVIRENLoger.WriteLine("Already showing ", false);
            }
        }

        void HideProgressIndicator()
        {
            if (progressDialog != null)
            {

                progressDialog?.Dismiss();

                // Clearing the field lets the next show build a new dialog.
                progressDialog = null;
            }
        }

        public void DimissIndicator()
        {
            if (progressDialog != null)
            {
                progressDialog?.Dismiss();
            }
        }

        public void StartLoader()
        { DALVIRENLoger.WriteLine("StartLoader", false); }

        public void StopLoader()
        
        {
        
            // Failures while dismissing are logged and not passed on to the caller.
            try
        
            {
        
                HideProgressIndicator();
        }

            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine("Loader exception handling" + ex.Message, false);
            }
        
        }
    }
}
