/*
 * Shows a bottom-sheet dialog that asks whether the user has a code, with a list area for code
 * types and an apply button. The constructor does all of the setup: it blocks dismissal by
 * touching outside, sets the content view, clears the sheet container's background, resizes the
 * window for the soft keyboard, wires the views and fills a list of three code-type labels. The
 * close button and the apply button both only dismiss the sheet. Callers open it through
 * ShowBootomSheetDialog.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Widget;
using DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingAddOns;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Android.App;
using Android.Views;
namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingCodeBottomSheet : BottomSheetDialog
    {
        private DalvirenCustomTextView DoYouHaveACodeTV;
        private ImageView CodeDialogCrossButton;
        private RecyclerView CodeList;
        private LinearLayoutManager mLayoutManager;
        private DalvirenCustomButton CodeApplyButton;
        Context mContext;
        NativeBookingCodeListAdapter adapter;
        private string SelectedCode;
        /// <summary>
        /// Holds the code-type labels that InitializeData adds.
        /// </summary>
        List<string> tempList = new List<string>();
        public NativeBookingCodeBottomSheet(Context context, Activity temp) : base(context)
        {
            this.mContext = context;
            this.SetCanceledOnTouchOutside(false);
            SetContentView(Resource.Layout.NativeBookingCodeBottomSheet);
            // The design_bottom_sheet container from the design support library is made
            // transparent, so only this layout's own background shows.
            Window.FindViewById(Resource.Id.design_bottom_sheet).SetBackgroundResource(Android.Resource.Color.Transparent);
            // Adjust-resize shrinks the window when the keyboard opens, so the sheet stays above
            // it.
            Window.SetSoftInputMode(SoftInput.AdjustResize);
            InitializeViews();
            InitializeData();
        }
        private void InitializeViews()
        {
            DoYouHaveACodeTV = FindViewById<DalvirenCustomTextView>(Resource.Id.FBrowseRoomBottomDialog_tv);
            CodeDialogCrossButton = FindViewById<ImageView>(Resource.Id.FBrowseRoomBottomDialog_close_btn);
            CodeDialogCrossButton.Clickable = true;
            CodeDialogCrossButton.Click += CodeDialogCrossButton_Click;
            CodeList = FindViewById<RecyclerView>(Resource.Id.NativeBookingCodeListRV);
            CodeApplyButton = FindViewById<DalvirenCustomButton>(Resource.Id.FBrowseRoomBottomDialog_submit_btn);
            CodeApplyButton.Click += CodeApplyButton_Click;
            CodeList.NestedScrollingEnabled = false;
            mLayoutManager = new LinearLayoutManager(mContext);
            CodeList.SetLayoutManager(mLayoutManager);
        }
        private void CodeDialogCrossButton_Click(object sender, System.EventArgs e)
        {
            Dismiss();
        }
        private void CodeApplyButton_Click(object sender, System.EventArgs e)
        {
            Dismiss();
        }
        private void InitializeData()
        {
            // The three labels are added in a fixed order: Promotion, Corporate, Voucher.
            tempList.Add("Promotion");
            tempList.Add("Corporate");
            tempList.Add("Voucher");
        }
        private void Adapter_ItemClick(object sender, int pos)
        {
        }

        public void ShowBootomSheetDialog()
        {
            Show();
        }
    }
}
