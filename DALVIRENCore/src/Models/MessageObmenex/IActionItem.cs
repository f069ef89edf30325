/*
 * Settable state for an action entry: enabled and chosen flags, display text, id, position and
 * text centering.
 */
namespace DALVIREN.Core.Models.MessageObmenex
{
    public interface IActionItem
    {
        bool Enable { get; set; }
        bool HasChoosen { get; set; }
        string DisplayText { get; set; }
        int Id { get; set; }
        int Position { get; set; }
        bool AlignTextCenter { get; set; }
    }
}
