/*
 * Cancel-booking alerts in the same three shapes as IASRAlertView. Each method first takes a
 * title, a transaction-number label and value, a policy label and value, and a duration value. Its
 * button titles and click handlers follow those arguments.
 */
using System;

namespace DALVIREN.Core.PlatformServices
{
    public interface IASRCancelBookingAlertView
    {
        void ShowMessageWithOneHandler(string title, string transationNoTitle, string transationNovalue, string policyTitle, string policyValue, string durationValue, string buttonTitle, Action clickHandler);

        void ShowMessageWithTwoHandler(string title, string transationNoTitle, string transationNovalue, string policyTitle, string policyValue, string durationValue, string primaryButtonTitle, string secondaryButtonTitle, Action primaryButtonHandler, Action secondaryButtonHandler);

        void ShowMessageWithOkNCloseHandler(string title, string transationNoTitle, string transationNovalue, string policyTitle, string policyValue, string durationValue, string buttonTitle, Action clickHandler);
    }
}
