/*
 * Binds each BuyVoucher of the shared list into a recycled row built from buy_voucher_list_item.
 * The text that needs formatting comes from three places: the view model gives the location and
 * expiry text, the voucher itself gives the prices in the preferred currency and the stock line,
 * and the member dashboard preferences supply that currency. A tap on a row goes from the view
 * holder through OnClick to the ItemClick event, carrying the row's current layout position.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BuyModule;
using DALVIREN.Droid.Activities.Fragments.BuyVouchers;
using DALVIREN.Droid.CustomRenderers;
using FFImageLoading;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The vouchers on sale: image, title, where it applies, offer end, price (struck-out base
    /// price under a promotion) and the low-stock line. The list is the view model's own, so a
    /// next page shows on NotifyDataSetChanged.
    /// </summary>
    public class BuyVouchersListAdapter : RecyclerView.Adapter
    {
        public List<BuyVoucher> BuyVoucherList;
        private IBuyVoucherListener mListener;
        private LangBuyVoucher langBuyVoucher;
        private BuyVoucherViewModel buyVoucherViewModel;
        public event EventHandler<int> ItemClick;

        public BuyVouchersListAdapter(List<BuyVoucher> dataList, IBuyVoucherListener listener, LangBuyVoucher langBuyVoucher1, BuyVoucherViewModel viewModel)
        {
            BuyVoucherList = dataList;
            mListener = listener;
            langBuyVoucher = langBuyVoucher1;
            buyVoucherViewModel = viewModel;
        }

        /// <summary>
        /// Reports zero rows while the list is null, so the RecyclerView can be given this adapter
        /// before data arrives.
        /// </summary>
        public override int ItemCount => BuyVoucherList?.Count ?? 0;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as BuyVouchersListViewHolder;
            BuyVoucher item = BuyVoucherList[position];

            if (!string.IsNullOrEmpty(item.ImageThumbnail))
            {
                // Loads the thumbnail asynchronously into the image view; if the load fails, the
                // voucher_default_image resource is shown instead.
                ImageService.Instance.LoadUrl(item.ImageThumbnail).ErrorPlaceholder("voucher_default_image").Into(vh.VoucherImage);
            }
            vh.TitleText.Text = item.VoucherTitle;
            // With no view model, the location and expiry lines get null text, because the
            // null-conditional call yields null.
            vh.LocationText.Text = buyVoucherViewModel?.GetLocationValue(item);
            vh.ExpiryText.Text = buyVoucherViewModel?.GetDisplayExpiryDate(item.ExpiryDate);

            // Prices are shown in the member's dashboard currency, and in CNY when there is no
            // preference helper, no dashboard preferences or no currency in them.
            string currency = PreferenceDataHelper.Instance?.GetMemberDashboardPreferences()?.currency ?? "CNY";
            // A promotion counts only when its price is positive and below the base price:
            // PromoPrice 80 with BasePrice 100 shows the struck-out base price, while a PromoPrice
            // of 0 or 120 hides it.
            if (item.PromoPrice > 0 && item.PromoPrice < item.BasePrice)
            {
                vh.StrikePriceText.Visibility = ViewStates.Visible;
                vh.StrikePriceText.Text = item.GetCalculatedPreferredBasePrice(currency);
                // The strike-through flag is ORed into the existing paint flags, so any other
                // flags already set on the text stay in place.
                vh.StrikePriceText.PaintFlags |= PaintFlags.StrikeThruText;
            }
            else
            {
                // Gone rather than Invisible, so a recycled row that showed a promotion gives up
                // the space of the struck-out price.
                vh.StrikePriceText.Visibility = ViewStates.Gone;
            }
            vh.PriceText.Text = item.GetCalculatedPreferredPrice(currency);

            // The voucher builds the low-stock line from the localized template; the first part of
            // the result decides whether the line shows and the second part is its text.
            var remaining = item.GetRemainingCount(langBuyVoucher?.Buy_vouchers_only_left);
            vh.LeftText.Visibility = remaining.Item1 ? ViewStates.Visible : ViewStates.Gone;
            vh.LeftText.Text = remaining.Item2;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.buy_voucher_list_item, parent, false);
            // The holder gets OnClick as its callback, so row taps reach the ItemClick subscribers
            // of this adapter.
            return new BuyVouchersListViewHolder(itemView, OnClick);
        }

        void OnClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        public class BuyVouchersListViewHolder : RecyclerView.ViewHolder
        {
            public ImageView VoucherImage;
            public DalvirenCustomTextView TitleText, LocationText, ExpiryText, StrikePriceText, PriceText, LeftText;

            public BuyVouchersListViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                VoucherImage = itemview.FindViewById<ImageView>(Resource.Id.voucherListImage);
                TitleText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.voucherListTitle);
                LocationText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.voucherListLocation);
                ExpiryText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.voucherListExpiry);
                StrikePriceText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.voucherListStrikePrice);
                PriceText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.voucherListPrice);
                LeftText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.voucherListLeft);
                // LayoutPosition is read when the tap happens, so it reflects the row's current
                // place even after the holder has been rebound to other rows.
                itemview.Click += (sender, e) => listener(LayoutPosition);
            }
        }
    }
}
