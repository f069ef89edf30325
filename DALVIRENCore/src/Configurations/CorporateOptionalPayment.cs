/*
 * Enum with one member, YES, whose value is 0.
 */
namespace DALVIREN.Core.Configurations
{
    public enum CorporateOptionalPayment
    {
        YES
    }
}
