/*
 * Copies the reporter-related fields of a message item into a new item: member, reason, report
 * date, name, guard flag, encrypted id and deleted date. All other members keep their defaults.
 * The source must be non-null.
 */
namespace DALVIREN.Core.Models
{
    public class EnReasonItemNodeJS : EnMessageItem
    {
        public EnReasonItemNodeJS(EnMessageItem enMessageItem)
        {
            MemberId = enMessageItem.MemberId;
            ReasonId = enMessageItem.ReasonId;
            ReasonContent = enMessageItem.ReasonContent;
            ReportedDate = enMessageItem.ReportedDate;
            UserName = enMessageItem.UserName;
            IsGuard = enMessageItem.IsGuard;
            MemberIdEncryptedMB = enMessageItem.MemberIdEncryptedMB;
            DeletedDate = enMessageItem.DeletedDate;
        }
    }
}
