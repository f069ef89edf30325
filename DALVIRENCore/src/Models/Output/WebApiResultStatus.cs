/*
 * Declares a single result status, SUCCESS, whose underlying value is 0.
 */
namespace DALVIREN.Core.Models.Output
{
    public enum WebApiResultStatus
    {
        SUCCESS
    }
}
