/*
 * Extends the message item with one public field, deletedItemType, and adds no behaviour.
 */
using System.Runtime.Serialization;

namespace DALVIREN.Core.Models
{
    public class EnDeletedMessgeItem : EnMessageItem
    {
        #region DataMember
        public DeletedItemType deletedItemType;
        #region NotDataMember

        #endregion
        #endregion

        #region Method

        #endregion
    }
}
