/*
 * Two-value enum; default(ParticipatingPropertyType) is Booking, the first member, value zero.
 */
namespace DALVIREN.Core.Configurations
{
    public enum ParticipatingPropertyType
    {
        Booking,
        Voucher
    }

}
