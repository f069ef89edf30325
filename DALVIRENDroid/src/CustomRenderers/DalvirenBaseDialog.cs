/*
 * Base class for the app's popup dialogs: its constructor turns off closing by a touch outside the
 * window, so only code or the back key can close it.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

using Android.Widget;
using Android.Views;
using DALVIREN.Core;
using DALVIREN.Droid.Activities;
using DALVIREN.Core.Models;


namespace DALVIREN.Droid.CustomRenderers
{
    public class DalvirenBaseDialog : Android.App.Dialog
    {

        public DalvirenBaseDialog(Context context) : base(context)
        {
            SetCanceledOnTouchOutside(false);
        }
    }

}
