/*
 * Passes code text typed in a bottom sheet back to its host, along with the entry position and a
 * changed flag.
 */
namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public interface INativeBookingBottomSheetCodeEditText
    {
        void UpdateEnteredCodeString(string codeEntered, int enteredCodePos, bool isenteredcodechanged);

        void UpdateUserEnteredCodeValue(string codeValue);
    }
}
