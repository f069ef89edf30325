/*
 * Back navigation hook whose flag defaults to false when callers omit it.
 */
namespace DALVIREN.Droid.Activities.Fragments.Reservations
{
	public interface IHandleBackNavigation
	{
		void GoBackFromCurrentFragment(bool IsFromCancelledReservation = false);
	}
}
