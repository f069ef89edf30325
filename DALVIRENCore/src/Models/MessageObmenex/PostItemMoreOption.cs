/*
 * A selectable entry in a post's "more" options list: enabled and chosen flags, display text, id,
 * position, the PostOption it stands for, and text alignment.
 */
namespace DALVIREN.Core.Models.MessageObmenex
{
    public class PostItemMoreOption : IActionItem
    {
        public bool Enable { get; set; }
        public bool HasChoosen { get; set; }
        public string DisplayText { get; set; }
        public int Id { get; set; }
        public int Position { get; set; }
        public PostOption PostOption { get; set; }
        public bool AlignTextCenter { get; set; }
    }
}
