/*
 * Contracts between the Safflock key settings and key request screens. Settings reports whether
 * removal succeeded and resynchronises. The request screen handles the return from settings, key
 * removal, backend sync and returning to its screen.
 */
using System;
using Android.OS;
using Android.Views;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels;

namespace DALVIREN.Droid.Activities.Fragments.SafflokMobileKey
{
    public interface ISafflockKeySettingsFragment
    {
        void RemoveMobileKeySuccess(bool isRemoved);

        void SynchroniseSettingsFragment();
    }

    public interface ISafflockMobileKeyRequestFragment
    {
        void ComeBackFromSettingsScreen(bool timerRunningFlag);

        /// <summary>
        /// The removal is passed as an Action the implementer can invoke, alongside the
        /// MobileKeyInfo being removed.
        /// </summary>
        void UpdateUiAfterRemovingKey(MobileKeyInfo mobileKeyInfo, Action RemoveKeyAction);

        void SynchroniseAllFilesWithBackend();

        void GoBackToCurrentScreenAfterRemovingKey();
    }

}
