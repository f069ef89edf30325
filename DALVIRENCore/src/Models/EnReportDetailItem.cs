/*
 * Builds a report-detail view of a message item by copying its content, identity, timestamps,
 * deletion, review and report fields into a new item. A null source leaves every member at its
 * default.
 */
using System.Runtime.Serialization;

namespace DALVIREN.Core.Models
{
    public class EnReportDetailItem : EnMessageItem
    {
        #region DataMember

        #endregion
        #region NotDataMember

        #endregion

        public EnReportDetailItem(EnMessageItem enMessageItem)
        {
            if (enMessageItem == null)
                return;

            UserName = enMessageItem.UserName;

            MemberIdEncryptedMB = enMessageItem.MemberIdEncryptedMB;
            ContentPost = enMessageItem.ContentPost;

            // Lists are assigned by reference, so these images, assets and reports are the same
            // list objects as in the source item.
            ContentImages = enMessageItem.ContentImages;
            Id = enMessageItem.Id;
            PostId = enMessageItem.PostId;
            Assets = enMessageItem.Assets;
            UtcCreatedAt = enMessageItem.UtcCreatedAt;
            UtcLastActivityDate = enMessageItem.UtcLastActivityDate;
            CreatedAt = enMessageItem.CreatedAt;
            Deleted = enMessageItem.Deleted;
            IsDelete = enMessageItem.IsDelete;
            OwnerId = enMessageItem.OwnerId;
            UserReports = enMessageItem.UserReports;
            IsReviewed = enMessageItem.IsReviewed;
            IsReviewedForDeletedItem = enMessageItem.IsReviewedForDeletedItem;
            ReviewBy = enMessageItem.ReviewBy;
            ReviewByForDeletedItem = enMessageItem.ReviewByForDeletedItem;
            // Copying LastActivityDate keeps IsComment and GetIdOfPostOrComment giving the same
            // answer as on the source. Counts such as Comments and TotalOfJoin are not copied and
            // stay at zero.
            LastActivityDate = enMessageItem.LastActivityDate;

            IsDeletedByGuard = enMessageItem.IsDeletedByGuard;
            PostOwnerName = enMessageItem.PostOwnerName;
            IsGuard = enMessageItem.IsGuard;
        }
    }
}
