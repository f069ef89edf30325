/*
 * Four-value enum; an unset or zero-initialised value reads as None.
 */
namespace DALVIREN.Core.Configurations
{
    public enum PlannedMessageType
    {
        None,
        Planned,
        Outage,
        Informational
    }
}
