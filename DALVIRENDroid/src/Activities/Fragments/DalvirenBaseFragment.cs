/*
 * Declares the abstract base for fragments that must provide a SetCopyRightLanguage method to
 * apply their localized text; it adds nothing else to the support-library Fragment.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;

namespace DALVIREN.Droid.Activities.Fragments
{
    public abstract class DalvirenBaseFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Sets the copy right language.
        /// </summary>
        public abstract void SetCopyRightLanguage();
    }
}
