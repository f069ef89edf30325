/*
 * Returns a PlannedMessageResponse together with a flag on whether the announcement can be shown.
 */
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Core.ViewModels.PlannedMessage
{
    public interface IPlannedMessageInteraction
    {
        void PlannedMessageResult(bool canShowAnnouncement, PlannedMessageResponse response);
    }
}
