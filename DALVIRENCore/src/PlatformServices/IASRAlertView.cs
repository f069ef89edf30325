/*
 * Platform alert dialogs in three shapes: one button with a handler, two buttons each with its own
 * handler, or an OK-and-close variant with one handler.
 */
using System;

namespace DALVIREN.Core.PlatformServices
{
    public interface IASRAlertView
    {
        void ShowMessageWithOneHandler(string title, string message, string buttonTitle, Action clickHandler);

        void ShowMessageWithTwoHandler(string title, string message, string primaryButtonTitle, string secondaryButtonTitle, Action primaryButtonHandler, Action secondaryButtonHandler);

        void ShowMessageWithOkNCloseHandler(string title, string message, string buttonTitle, Action clickHandler);
    }
}
