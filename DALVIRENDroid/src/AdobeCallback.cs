/*
 * Implements the Adobe callback so that, whatever argument arrives, it configures Adobe core with
 * the app ID from the shared configuration.
 */
using System;
using Android.App;
using Com.Adobe.Marketing.Mobile;

namespace DALVIREN.Droid
{
    public class AdobeCallback : Java.Lang.Object, IAdobeCallback
    {
        public void Call(Java.Lang.Object p0)
        {
            ACPCore.ConfigureWithAppID(DALVIREN.Core.Configurations.DalvirenConfig.Adobe_Analytics_App_Id_Cl);
        }
    }
}
