/*
 * Mutable struct pairing a display title with an AccountCategory value.
 */
using DALVIREN.Core.Configurations;

namespace DALVIREN.Core.Models.DataModel
{
    public struct AccountCategoryItem
    {
        public string Title;

        public AccountCategory Category;
    }
}
