/*
 * Three message kinds, Mine, Their and Hint, numbered 0 to 2.
 */
namespace DALVIREN.Core.ViewModels.ReservationModule.MessageEltarel
{
    public enum MessageType
    {
        Mine,
        Their,
        Hint
    }
}
