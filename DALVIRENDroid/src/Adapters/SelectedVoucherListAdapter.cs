/*
 * Binds the vouchers offered for payment into RecyclerView rows, with title, expiry text,
 * eligibility line, selection tick and a category icon. Display text comes from the
 * VouchersViewModel and the language object. Colours and icons are picked from IsEligible,
 * IsVoucherSelected, Category and StatusFilter. A row tap raises ItemClick with its position. A
 * tap on the terms text is handled per holder and passes the voucher at that position to the
 * fragment listener.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Droid.Activities.Fragments;
using DALVIREN.Droid.CustomRenderers;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace DALVIREN.Droid.Adapters
{
    class SelectedVoucherListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// May be null. The terms handler checks it before use.
        /// </summary>
        private ISelectVoucherPaymentFragment mListener;
        /// <summary>
        /// The list passed to the constructor is held as is. ItemCount and both tap paths index
        /// into it.
        /// </summary>
        private List<RedeemVoucher> _voucherList;
        private Activity activityContext;
        LangVoucher language;
        private VouchersViewModel vouchersViewModel;
        public event EventHandler<int> ItemClick;

        public SelectedVoucherListAdapter(Activity context, List<RedeemVoucher> voucherList, LangVoucher lang, VouchersViewModel vouchersViewModel1, ISelectVoucherPaymentFragment listener)
        {
            _voucherList = voucherList;
            activityContext = context;
            language = lang;
            vouchersViewModel = vouchersViewModel1;
            mListener = listener;
        }

        public override int ItemCount => _voucherList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var recyclerViewHolder = holder as RecyclerViewHolder;
            RedeemVoucher redeemVoucher = _voucherList[position];
            recyclerViewHolder.voucherTitle.Text = redeemVoucher.VoucherTitle;
            // The expiry text is formatted by the view model, not by the adapter.
            recyclerViewHolder.voucherExpirationDate.Text = vouchersViewModel.GetDisplayExpiryDate(redeemVoucher);
            recyclerViewHolder.voucherViewTC.Text = language.Redeem_view_TnC;
            recyclerViewHolder.voucherViewTC.Clickable = true;
            // Eligible vouchers get one shared text colour and the view model's subtitle.
            // Ineligible vouchers get muted title and expiry colours, a separate status colour,
            // and the fixed minimum-spend message.
            if (redeemVoucher.IsEligible)
            {
                recyclerViewHolder.voucherTitle.SetTextColor(Color.ParseColor("#4D4D4D"));
                recyclerViewHolder.voucherExpirationDate.SetTextColor(Color.ParseColor("#4D4D4D"));
                recyclerViewHolder.voucherEligibleStatus.SetTextColor(Color.ParseColor("#4D4D4D"));
                recyclerViewHolder.voucherEligibleStatus.Text = vouchersViewModel.GetSubTitle(redeemVoucher);
            }
            else
            {
                recyclerViewHolder.voucherTitle.SetTextColor(Color.ParseColor("#B2B2B2"));
                recyclerViewHolder.voucherExpirationDate.SetTextColor(Color.ParseColor("#B2B2B2"));
                recyclerViewHolder.voucherEligibleStatus.SetTextColor(Color.ParseColor("#C10327"));
                // This message comes from the view model's Language, not from the LangVoucher
                // passed to the constructor.
                recyclerViewHolder.voucherEligibleStatus.Text = vouchersViewModel.Language.Redeem_voucher_voucher_doesnt_qualify_min_spend_criteria_error;
            }
            // A selected voucher shows the check-box drawable at the end of its title. Otherwise
            // all compound drawables are cleared, so a reused view does not keep the tick.
            if (!redeemVoucher.IsVoucherSelected)
            {
                recyclerViewHolder.voucherTitle.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
            }
            else
            {
                recyclerViewHolder.voucherTitle.SetCompoundDrawablesWithIntrinsicBounds(null, null, activityContext.GetDrawable(Resource.Drawable.icon_voucher_check_box), null);
            }
            // Category is compared to fixed lowercase strings with an exact, case-sensitive match.
            // For example, "Cash" falls through to the generic voucher icon.
            if (redeemVoucher.Category.Equals("cash"))
            {
                // In every category branch, StatusFilter 0 chooses the "_ash" icon variant and any
                // other value chooses the normal icon.
                if (redeemVoucher.StatusFilter == 0)
                {
                    recyclerViewHolder.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.ic_cash_voucher_new_ash));
                }
                else
                {
                    recyclerViewHolder.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.ic_cash_voucher_new));
                }
            }
            else if (redeemVoucher.Category.Equals("discount"))
            {
                if (redeemVoucher.StatusFilter == 0)
                {
                    recyclerViewHolder.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.ic_discount_voucher_new_ash));
                }
                else
                {
                    recyclerViewHolder.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.ic_discount_voucher_new));
                }
            }
            else if (redeemVoucher.Category.Equals("property"))
            {
                if (redeemVoucher.StatusFilter == 0)
                {
                    recyclerViewHolder.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.ic_redemption_vouchers_new_ash));
                }
                else
                {
                    recyclerViewHolder.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.ic_redemption_new));
                }
            }
            else if (redeemVoucher.Category.Equals("birthday"))
            {

                if (redeemVoucher.StatusFilter == 0)
                {
                    recyclerViewHolder.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.ic_birthday_voucher_new_ash));
                }
                else
                {
                    recyclerViewHolder.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.ic_birthday_vocher_new));
                }
            }
            else
            {

                // Any category other than the four named ones, including an empty string, lands
                // here.
                if (redeemVoucher.StatusFilter == 0)
                {
                    recyclerViewHolder.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.ic_vouchers_new_ash));
                }
                else
                {
                    recyclerViewHolder.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.ic_vouchers_new));
                }
            }
        }

        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.list_item_voucher_payment, parent, false);
            // Only the whole row is passed to the holder's click listener. The terms text gets its
            // own handler below.
            var vh = new RecyclerViewHolder(itemView, OnClick);
            // The terms tap, attached once per holder, reads the voucher at the holder's current
            // position; it does nothing when no listener was supplied.
            vh.voucherViewTC.Click += (o, s) =>
            {
                if(mListener != null)
                {
                    // AdapterPosition is read at tap time, so the voucher is looked up by the
                    // holder's current position in _voucherList.
                    mListener.GoToViewTncPage(_voucherList[vh.AdapterPosition]);
                }
            };
            return vh;
        }

        public class RecyclerViewHolder : RecyclerView.ViewHolder
        {
            public ImageView voucherImage;
            public DalvirenCustomTextView voucherTitle, voucherEligibleStatus, voucherExpirationDate, voucherViewTC;

            public RecyclerViewHolder(View itemView, Action<int> listener) : base(itemView)
            {
                voucherImage = itemView.FindViewById<ImageView>(Resource.Id.voucherImage);
                voucherTitle = itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.voucherTitle);
                voucherEligibleStatus = itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.voucherEligibleStatus);
                voucherExpirationDate = itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.voucherExpirationDate);
                voucherViewTC = itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.voucherViewTC);
                // The row reports LayoutPosition. The terms handler reports AdapterPosition
                // instead.
                itemView.Click += (sender, e) => listener(LayoutPosition);
            }
        }
    }
}
