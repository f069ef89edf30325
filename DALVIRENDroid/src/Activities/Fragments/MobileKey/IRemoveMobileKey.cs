/*
 * Callbacks for removing a MobileKeyInfo, either directly from a list or as an action invoked from
 * a dialog.
 */
using Android.App;
using Android.OS;
using Android.Views;
using DALVIREN.Core.Models;
using DALVIREN.Droid.AndroidHelpers;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.MobileKey
{
    public interface IRemoveMobileKey
    {
        void RemoveMobileKeyFromList(MobileKeyInfo position);
        void CallingRemoveActionFromDialog(MobileKeyInfo position);
    }
}
