/*
 * Pairs a title string with an AccountCategory in a mutable value type.
 */
using DALVIREN.Core.Configurations;

namespace DALVIREN.Core.Models.DataModel
{
    public struct AccountCatoryItem
    {
        public string Title;
        public AccountCategory Category;
    }
}
