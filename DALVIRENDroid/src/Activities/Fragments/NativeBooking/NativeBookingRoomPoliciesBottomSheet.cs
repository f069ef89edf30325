/*
 * Shows a read-only bottom-sheet dialog with the booking policies of one rate plan. The
 * constructor stores the rate plan and language text, inflates the layout, looks up the views and
 * fills them. The close icon is the only action, and it simply dismisses the sheet.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;

using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services;
using DALVIREN.Droid.CustomRenderers;



namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingRoomPoliciesBottomSheet : BottomSheetDialog
    {
        DalvirenCustomTextView BookingPoliciesDescTextView, GuranteePolicyTextView, BookingPoliciesTitleTextView;
        private ImageView DialogCrossButton;
        Context mContext = null;
        RatePlan SelectedRatePlan;
        LangNativeBooking langNativeBooking;
        public NativeBookingRoomPoliciesBottomSheet(Context context, RatePlan SelectedRatePlan1, LangNativeBooking langNativeBooking1) : base(context)
        {
            mContext = context;
            SelectedRatePlan = SelectedRatePlan1;
            langNativeBooking = langNativeBooking1;
            SetCanceledOnTouchOutside(false);
            SetContentView(Resource.Layout.native_booking_rooms_policies_bottom_sheet);
            Window.FindViewById(Resource.Id.design_bottom_sheet).SetBackgroundResource(Android.Resource.Color.Transparent);
            InitializeViews();
            InitializeData();
        }
        void InitializeViews()
        {
            BookingPoliciesDescTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.BookingPoliciesDescTextView);
            GuranteePolicyTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.GuranteePolicyTextView);
            BookingPoliciesTitleTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.BookingPoliciesTitleTextView);
            DialogCrossButton = FindViewById<ImageView>(Resource.Id.DialogCrossButton);
            DialogCrossButton.Clickable = true;
            DialogCrossButton.Click += CloseButton_Click;
        }
        void CloseButton_Click(object sender, EventArgs e)
        {
            Dismiss();
        }
        void InitializeData()
        {
            // The guarantee and cancellation descriptions go on separate lines. Under C#
            // concatenation a null part becomes an empty string, which leaves only the newline.
            BookingPoliciesDescTextView.Text = SelectedRatePlan.GuaranteeDescription+"\n"+SelectedRatePlan.CancellationDescription;

            // For example, guarantee "G" with rate-plan description "R" gives "G\n\nR\n", with a
            // blank line between them. With a null or empty rate-plan description the text is just
            // "G\n". Both branches keep a trailing newline.
            if (!string.IsNullOrEmpty(SelectedRatePlan.RatePlanDescription))
            {
                GuranteePolicyTextView.Text = SelectedRatePlan.GuaranteeDescription+"\n\n"+ SelectedRatePlan.RatePlanDescription + "\n";
            }
            else
            {
                GuranteePolicyTextView.Text = SelectedRatePlan.GuaranteeDescription + "\n";
            }
            // Only the title comes from the language bundle; the description views are filled from
            // the rate plan alone.
            BookingPoliciesTitleTextView.Text = langNativeBooking.NB_Room_Rates_booking_policies;

        }
        public void ShowBootomSheetDialog()
        {
            Show();
        }
    }
}
