/*
 * Shows an award's title and summary in a bottom-sheet dialog. The constructor sets the layout,
 * looks up the cross button and the two text views, and fills them from the given award, in that
 * order. The dialog is therefore complete before ShowBootomSheetDialog is called. Tapping the
 * cross dismisses it, and tapping outside it does not.
 */
using System;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.CustomRenderers;
using static Android.Support.Design.Widget.BottomSheetDialog;
using DALVIREN.Droid.AndroidHelpers;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingAwardDetailBottomSheet : Android.Support.Design.Widget.BottomSheetDialog
    {
        DalvirenCustomTextView TitleTextView;
        DalvirenCustomTextView SummaryTextView;
        ImageView DialogCrossButton;
        private Context mContext;
        ListOfAwards listOfAwards;
        public NativeBookingAwardDetailBottomSheet(Context context, ListOfAwards listOfAwards) : base(context)
        {
            mContext = context;
            this.listOfAwards = listOfAwards;
            // Touches outside the sheet do not cancel it, so the cross button is the on-screen way
            // to close it.
            this.SetCanceledOnTouchOutside(false);
            SetContentView(Resource.Layout.NBFilterBottomSheet);
            // Sets the root container's background to transparent. This must come after
            // SetContentView, because the container only exists once the layout has been inflated
            // into the window.
            Window.FindViewById(Resource.Id.parent_LL).SetBackgroundResource(Android.Resource.Color.Transparent);
            InitializeViews();
            // Must follow InitializeViews, since it writes into the text views that method looks
            // up; in the reverse order those fields would still be null.
            InitializeData();
        }

        private void InitializeViews()
        {
            DialogCrossButton = FindViewById<ImageView>(Resource.Id.cross_image_view);
            DialogCrossButton.Clickable = true;
            DialogCrossButton.Visibility = ViewStates.Visible;
            DialogCrossButton.Click += Cross_Button_Click;
            TitleTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.native_booking_award_detail_title);
            SummaryTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.native_booking_award_detail_summary);
        }

        void Cross_Button_Click(object sender, EventArgs e)
        {
            this.Dismiss();
        }



        private void InitializeData()
        {
            TitleTextView.Text = listOfAwards.Title;
            // The summary is parsed as HTML and then converted to plain text with ToString, so
            // tags are removed and no styling is kept. FromHtml with flags is used only on API 24 and above.
            SummaryTextView.SetText(HtmlTextHelper.FromHtmlCompact(listOfAwards.Summary).ToString(), TextView.BufferType.Normal);
        }

        public void ShowBootomSheetDialog()
        {
            this.Show();
        }
    }
}
