/*
 * A bottom sheet offering Buy points and Buy vouchers that forwards the choice to an
 * IShopBottomSheet listener. Buy points is hidden when BuyPointViewModel reports it disabled. Buy
 * vouchers is greyed out and unclickable unless AppConfigHelper's flag is true. Both options share
 * one timestamp debounce, dismiss the sheet and then call the listener. Touching outside does not
 * cancel the sheet, so only the close button or a choice closes it.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.BuyModule;
using DALVIREN.Droid.Activities.Fragments.BuyVouchers;

namespace DALVIREN.Droid.CustomRenderers
{
    public class ShopBottomSheetDialog : BottomSheetDialog
    {
        DalvirenCustomTextView BuypointsTextView, BuyVouchersTextView, ShopTextView;
        private ImageView CloseButton;
        private IShopBottomSheet mListener;
        LangDashboard langDashboard;
        private long mLastClickTime = 0;
        Context mContext;
        public ShopBottomSheetDialog(Context context, IShopBottomSheet listener) : base(context)
        {
            mContext = context;
            langDashboard = (LangDashboard)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangDashboard());
            this.mListener = listener;
            this.SetCanceledOnTouchOutside(false);
            this.SetContentView(Resource.Layout.dialog_shop);
            // design_bottom_sheet is the support library's container around the content. Making it
            // transparent lets the layout's own background show.
            this.Window.FindViewById(Resource.Id.design_bottom_sheet).SetBackgroundResource(Android.Resource.Color.Transparent);
            InitializeViews();
            InitializeData();
        }

        private void InitializeViews()
        {
            BuypointsTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.BuypointsTextView);
            BuyVouchersTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.BuyVouchersTextView);
            ShopTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.ShopTextView);
            CloseButton = FindViewById<ImageView>(Resource.Id.CloseButton);
        }

        private void InitializeData()
        {
            CloseButton.Clickable = true;
            CloseButton.Click += CloseButton_Click;
            BuypointsTextView.Clickable = true;
            BuypointsTextView.Click += BuypointsTextView_Click;
            BuyVouchersTextView.Clickable = true;
            BuyVouchersTextView.Click += BuyVouchersTextView_Click;
            BuypointsTextView.Text = langDashboard.Dashboard_member_buy_points;
            ShopTextView.Text = langDashboard.Dashboard_member_shop;
            if (!BuyPointViewModel.Current.IsBuyPointsEnable)
            {
                BuypointsTextView.Visibility = ViewStates.Gone;
            }

            // Only a true value enables the entry; any other value takes the else branch.
            if (AppConfigHelper.Current.IsBuyVoucherEnable == true )
            {
                BuyVouchersTextView.Enabled = true;
                BuyVouchersTextView.Clickable = true;
                BuyVouchersTextView.Text = langDashboard.Buy_vouchers;
                BuyVouchersTextView.SetTextColor(Color.ParseColor("#4D4D4D"));
                BuyVouchersTextView.SetCompoundDrawablesWithIntrinsicBounds(mContext.GetDrawable(Resource.Drawable.ic_voucher_red_24dp),null,mContext.GetDrawable(Resource.Drawable.chevron_red), null);
            }
            else
            {
                // The disabled state uses a different copy key, grey text and a leading icon only,
                // with no chevron.
                BuyVouchersTextView.Enabled = false;
                BuyVouchersTextView.Clickable = false;
                BuyVouchersTextView.Text = langDashboard.Dashboard_member_buy_vouchers;
                BuyVouchersTextView.SetTextColor(Color.ParseColor("#B2B2B2"));
                BuyVouchersTextView.SetCompoundDrawablesWithIntrinsicBounds(mContext.GetDrawable(Resource.Drawable.ic_voucher_general_red_24dp), null, null, null);
            }
        }

        private void BuyVouchersTextView_Click(object sender, EventArgs e)
        {
            // ElapsedRealtime counts milliseconds. For example, a tap at 5000 stores 5000, a tap
            // at 5600 is ignored because 600 < 1000, and a tap at 6100 goes through. Both options
            // share mLastClickTime, so tapping the other option within a second is ignored too.
            if ((SystemClock.ElapsedRealtime() - mLastClickTime) < 1000)
            {
                return;
            }

            mLastClickTime = SystemClock.ElapsedRealtime();
            this.Dismiss();
            mListener.OpenBuyVoucherFragment();
        }

        private void BuypointsTextView_Click(object sender, EventArgs e)
        {
            if ((SystemClock.ElapsedRealtime() - mLastClickTime) < 1000)
            {
                return;
            }

            mLastClickTime = SystemClock.ElapsedRealtime();
            this.Dismiss();
            mListener.OpenBuypointsFragment();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Dismiss();
        }

        public void ShowBootomSheetDialog()
        {
            this.Show();
        }
    }
}
