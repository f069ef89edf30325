/*
 * Callbacks that return search screen choices to the native booking search list: the destination,
 * the filter state, and applied codes or vouchers. Where a code needs linking, navigation is
 * handed over too.
 */
using System;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public interface INativeBookingSearchListFragment
    {
        void UpdateDestinationSelection(NativeBookingSearchDestination nativebookingpref,string selectedDestination, string displaySelectedDestination ,BookingSearchPropertyList bookingSearchPropertyLis );

        void UpdateFilterChangeUi();

        void UpdateDestinationAndFilterData(NativeBookingSearchDestination nativebookingpref, string selectedDestination,string selectedDestinationCode);
		/// <summary>
		/// redeemVoucher and errortuple default to null, so callers applying a plain code can omit
		/// them. Implementers must handle both being null.
		/// </summary>
		void UpdateAppliedCodeValues(NativeBookingCodeType UserSelectedCodeType,string EnteredCodeValue,RedeemVoucher redeemVoucher = null, Tuple<NativeBookingErrorScreen, string> errortuple = null);
        /// <summary>
        /// DismissActionSheetAction is passed in so the implementer can close the action sheet
        /// itself. errortuple again defaults to null.
        /// </summary>
        void HandleNavigationToLinkVoucher(string codeString, NativeBookingCodeType SelectedCode, string Enteredcodevalue, RedeemVoucher SelectedRedeemVoucher,Action DismissActionSheetAction,Tuple<NativeBookingErrorScreen, string> errortuple = null);
	}
}
