/*
 * Internal enum of member kinds, with All first at value 0.
 */
namespace DALVIREN.Core.Models.DataModel
{
    enum MemberType
    {
        All,
        Primary,
        Booker,
        Secondary
    }
}
