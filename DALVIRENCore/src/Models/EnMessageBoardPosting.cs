/*
 * Subclasses the message item as is, adding no members of its own.
 */
namespace DALVIREN.Core.Models
{
    public class EnMessageBoardPosting : EnMessageItem
    {
    }
}
