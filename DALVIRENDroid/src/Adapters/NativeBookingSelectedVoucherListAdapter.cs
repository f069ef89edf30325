/*
 * Lists the vouchers a user can redeem during a native booking. Each row shows a title, an expiry
 * text from the view model, a localized view-T&C link, an eligibility line and a category icon.
 * Eligibility sets the colors and the status text. The category and StatusFilter choose the icon.
 * A tap on a row goes through OnClick to ItemClick with the holder's LayoutPosition. A tap on the
 * T&C link goes through ViewTnCClick, which passes the matching voucher to the fragment listener's
 * GoToViewTncPage.
 */
using System;
using Android.App;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using Android.Views;
using Android.Graphics;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.Activities.Fragments;

namespace DALVIREN.Droid.Adapters
{
    class NativeBookingSelectedVoucherListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// The empty list here is replaced by the constructor argument, so ItemCount reflects
        /// whatever list was passed in.
        /// </summary>
        List<RedeemVoucher> _voucherList = new List<RedeemVoucher>();
        Activity activityContext;
        LangNativeBooking language;
        /// <summary>
        /// The view model's VoucherInfoModel formats the expiry date and the eligible subtitle for
        /// each row.
        /// </summary>
        NativeBookingViewModel vouchersViewModel;
        INativeBookingSelectVoucherFragment mListener;
        public event EventHandler<int> ItemClick;

        public NativeBookingSelectedVoucherListAdapter(Activity context, List<RedeemVoucher> voucherList, LangNativeBooking lang, NativeBookingViewModel vouchersViewModel1, INativeBookingSelectVoucherFragment listener)
        {
            _voucherList = voucherList;
            activityContext = context;
            language = lang;
            vouchersViewModel = vouchersViewModel1;
            mListener = listener;
        }




        public override int ItemCount
        {
            get
            {
                return _voucherList.Count;
            }
        }

        /// <summary>
        /// There is no per-position view type here, so holders are reused across vouchers, and
        /// every bind resets the texts, colors, drawables and image instead of relying on what the
        /// holder held before.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as RecyclerViewHolder;
            var item = _voucherList[position];


            vh.voucherTitle.Text = item.VoucherTitle;
            // The expiry text comes from the view model, not straight from a voucher field.
            vh.voucherExpirationDate.Text = vouchersViewModel.VoucherInfoModel.GetDisplayExpiryDate(item);
            vh.voucherViewTC.Text = language.NB_Redeem_view_TnC;
            vh.voucherViewTC.Clickable = true;
            // Compound drawables are removed from the title so that one left on a reused holder
            // does not carry over.
            vh.voucherTitle.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
            // Eligible vouchers show all three texts in dark grey with the view model's subtitle.
            // Ineligible ones grey out the title and date and show the voucher's error message in
            // red.
            if (item.IsEligible)
            {
                vh.voucherTitle.SetTextColor(Color.ParseColor("#4D4D4D"));
                vh.voucherExpirationDate.SetTextColor(Color.ParseColor("#4D4D4D"));
                vh.voucherEligibleStatus.SetTextColor(Color.ParseColor("#4D4D4D"));
                vh.voucherEligibleStatus.Text = vouchersViewModel.VoucherInfoModel.GetSubTitle(item);
            }
            else
            {
                vh.voucherTitle.SetTextColor(Color.ParseColor("#B2B2B2"));
                vh.voucherExpirationDate.SetTextColor(Color.ParseColor("#B2B2B2"));
                vh.voucherEligibleStatus.SetTextColor(Color.ParseColor("#C10327"));
                vh.voucherEligibleStatus.Text = item.VocherErrorMsg;
            }

            // Category matching is exact and case-sensitive. Any value not listed, including
            // different casing, gets the sticky icons in the final branch.
            if (item.Category.Equals("cash"))
            {
                // StatusFilter 0 picks the yellow cash icon, and any other value picks the green
                // one.
                if (item.StatusFilter == 0)
                {
                    vh.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.yellowcash));
                }
                else
                {
                    vh.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.greencash));
                }
            }
            else if (item.Category.Equals("discount") || item.Category.Equals("discount_total") || item.Category.Equals("discount_room"))
            {
                if (item.StatusFilter == 0)
                {
                    vh.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.yellowdiscount));
                }
                else
                {
                    vh.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.greendiscount));
                }
            }
            else if (item.Category.Equals("property"))
            {
                // Property is the only category whose StatusFilter 0 icon is blue rather than
                // yellow.
                if (item.StatusFilter == 0)
                {
                    vh.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.blueproperty));
                }
                else
                {
                    vh.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.greenproperty));
                }
            }
            else if (item.Category.Equals("birthday"))
            {
                if (item.StatusFilter == 0)
                {
                    vh.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.yellowbirthday));
                }
                else
                {
                    vh.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.greenbirthday));
                }
            }
            else
            {
                if (item.StatusFilter == 0)
                {
                    vh.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.yellowsticky));
                }
                else
                {
                    vh.voucherImage.SetImageDrawable(activityContext.GetDrawable(Resource.Drawable.greensticky));
                }
            }


        }

        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        public class RecyclerViewHolder : RecyclerView.ViewHolder
        {
            public ImageView voucherImage;
            public DalvirenCustomTextView voucherTitle;
            public DalvirenCustomTextView voucherEligibleStatus;
            public DalvirenCustomTextView voucherExpirationDate;
            public DalvirenCustomTextView voucherViewTC;

            /// <summary>
            /// The holder takes two callbacks, one for the row and one for the T&amp;C link, and
            /// both receive the row's index.
            /// </summary>
            public RecyclerViewHolder(View itemView, Action<int> listener, Action<int> ViewTnClistener) : base(itemView)
            {
                voucherImage = itemView.FindViewById<ImageView>(Resource.Id.voucherimage);
                voucherTitle = itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.vouchertitle);
                voucherEligibleStatus = itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.vouchereligibilityinfo);
                voucherExpirationDate = itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.voucherexpirationdate);
                voucherViewTC = itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.voucherviewTC);
                // LayoutPosition is the position as currently laid out, which the two click
                // handlers use as an index into the voucher list.
                itemView.Click += (sender, e) => listener(LayoutPosition);
                voucherViewTC.Clickable = true;
                // The T&C link has its own handler, so it leads to the T&C page instead of the
                // row's ItemClick.
                voucherViewTC.Click += (sender, e) => ViewTnClistener(LayoutPosition);
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.nativebookingvoucherlist, parent, false);

            return new RecyclerViewHolder(itemView, OnClick, ViewTnCClick);
        }

        void ViewTnCClick(int obj)
        {
            // The index from the holder selects the voucher, and the null-conditional call means
            // nothing happens when no listener was given.
            mListener?.GoToViewTncPage(_voucherList[obj]);
        }


    }
}
