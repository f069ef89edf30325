/*
 * Shows view-model messages as platform alert dialogs. The three public methods only choose the
 * buttons and whether the dialog can be cancelled. Show builds the dialog on the main thread over
 * the current activity.
 */
using System;
using Android.App;
using Android.OS;
using DALVIREN.Core.PlatformServices;
using Plugin.CurrentActivity;

namespace DALVIREN.Droid.PlatformHelper
{
    /// <summary>
    /// The view models' messages, shown as an alert dialog on the current activity. Each button
    /// closes the dialog and runs its handler.
    /// </summary>
    public class DalvirenAlertView : IASRAlertView
    {
        public void ShowMessageWithOneHandler(string title, string message, string buttonTitle, Action clickHandler)
        {
            Show(title, message, buttonTitle, clickHandler, null, null, false);
        }

        public void ShowMessageWithTwoHandler(string title, string message, string primaryButtonTitle, string secondaryButtonTitle, Action primaryButtonHandler, Action secondaryButtonHandler)
        {
            Show(title, message, primaryButtonTitle, primaryButtonHandler, secondaryButtonTitle, secondaryButtonHandler, false);
        }

        public void ShowMessageWithOkNCloseHandler(string title, string message, string buttonTitle, Action clickHandler)
        {
            Show(title, message, buttonTitle, clickHandler, null, null, true);
        }

        void Show(string title, string message, string primaryTitle, Action primaryHandler, string secondaryTitle, Action secondaryHandler, bool closable)
        {
            new Handler(Looper.MainLooper).Post(() =>
            {
                var activity = CrossCurrentActivity.Current.Activity;
                // With no current activity, or one that is finishing, the message is dropped and
                // no handler is called.
                if (activity == null || activity.IsFinishing)
                {
                    return;
                }
                // Only ShowMessageWithOkNCloseHandler passes closable as true, which lets Back
                // close the dialog without running a handler.
                var dialog = new AlertDialog.Builder(activity).SetCancelable(closable).Create();
                dialog.SetTitle(title);
                dialog.SetMessage(message);
                // A null handler is allowed; the button then only closes the dialog.
                dialog.SetButton((int)DialogButtonType.Positive, primaryTitle, (s, e) => primaryHandler?.Invoke());
                // A null secondary title gives a one-button dialog even from
                // ShowMessageWithTwoHandler, and the secondary handler is then never run.
                if (secondaryTitle != null)
                {
                    dialog.SetButton((int)DialogButtonType.Negative, secondaryTitle, (s, e) => secondaryHandler?.Invoke());
                }
                dialog.Show();
            });
        }
    }
}
