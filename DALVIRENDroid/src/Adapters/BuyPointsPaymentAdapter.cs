/*
 * Shows a list of credit cards where each row has localized expiry and card-name labels, a brand
 * icon, a highlight for the default card, and a dimmed look with an error message for cards that
 * are not enabled. OnCreateViewHolder inflates a row and builds a SummaryPaymentListViewHolder,
 * which sends row clicks to OnClick, and OnClick raises ItemClick with the holder's position.
 * OnBindViewHolder then styles the row from the CreditCard at that position. Reservation language
 * data is always fetched from the application's language helper, while buy-point language data is
 * fetched only when the caller passes none. UpdateList swaps in a new list and redraws every row.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels;
using DALVIREN.Droid.AndroidHelpers;
using System;
using System.Collections.Generic;

namespace DALVIREN.Droid.Adapters
{
    public class BuyPointsPaymentAdapter : RecyclerView.Adapter
    {
        public List<CreditCard> PaymentList;
        private LangReservation langReservation;
        private LangBuyPoint langgBuypoint;
        private Context mContext;
        /// <summary>
        /// When true, no row gets the default-card tick or red border, even for the card marked
        /// IsDefault.
        /// </summary>
        private bool OtherPaymentSummary;
        /// <summary>
        /// Raised with the adapter position of the tapped row.
        /// </summary>
        public event EventHandler<int> ItemClick;

        public BuyPointsPaymentAdapter(Context context, List<CreditCard> dataList, LangBuyPoint langBuyPoint = null, bool otherPaymentSummary = false)
        {
            PaymentList = dataList;
            mContext = context;
            langgBuypoint = langBuyPoint;

            if(langgBuypoint == null)
            {
                langgBuypoint = (LangBuyPoint)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangBuyPoint());
            }
            langReservation = (LangReservation)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangReservation());
            OtherPaymentSummary = otherPaymentSummary;
        }

        /// <summary>
        /// Reads the current PaymentList, so after UpdateList the count follows the new list.
        /// </summary>
        public override int ItemCount => PaymentList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = PaymentList[position];
            var vh = holder as SummaryPaymentListViewHolder;

            // Each label is the localized prefix, one space, then the card value, so a prefix P
            // and a value V give "P V".
            vh.CardDateLabelText.Text = langReservation.Summary_payment_card_expiry_text+" "  + item.CcExpiryDate;
            vh.CardLabelText.Text = langReservation.Summary_payment_card_ending_with_text + " " + item.CreditCardDisplayName;

            // Both branches set the tick and the background. A reused holder therefore never keeps
            // styling left over from an earlier bind.
            if (item.IsDefault && !OtherPaymentSummary)
            {
                vh.TickImageView.Visibility = ViewStates.Visible;
                vh.ParentLinearLayout.Background = mContext.GetDrawable(Resource.Drawable.border_red_border_red_line6_white_bg_white_rounded_corner);
            }
            else
            {
                vh.TickImageView.Visibility = ViewStates.Gone;
                vh.ParentLinearLayout.Background = mContext.GetDrawable(Resource.Drawable.border_light_gray_bg_white_line_1_rounded_corner);
            }

            // Brands are matched by exact, case-sensitive string comparison. "Others" and any
            // value that matches none of the names both get the same generic icon.
            if (item.CcType.Equals("Visa"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.visa));
            }
            else if (item.CcType.Equals("MasterCard"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.master));
            }
            else if (item.CcType.Equals("American Express"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.americarnEp));
            }
            else if (item.CcType.Equals("Union Pay"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.unionpay));
            }
            else if (item.CcType.Equals("Diners Club"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.diner));
            }
            else if (item.CcType.Equals("JCB"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.jcb));
            }
            else if (item.CcType.Equals("Others"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.others));
            }
            else
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.others));
            }

            // A disabled card's text drops to half opacity and its ErrorMesage is shown. The
            // enabled branch restores full opacity and hides the message, which resets a reused
            // row.
            if (item.Enabled)
            {
                vh.CardDateLabelText.Alpha = 1f;
                vh.CardLabelText.Alpha = 1f;
                vh.CardAcceptedLabelText.Visibility = ViewStates.Gone;
            }
            else
            {
                vh.CardDateLabelText.Alpha = 0.5f;
                vh.CardLabelText.Alpha = 0.5f;
                vh.CardAcceptedLabelText.Visibility = ViewStates.Visible;
                vh.CardAcceptedLabelText.Text = item.ErrorMesage;
            }

            // The click, attached once in the holder, reports the holder's position.
            vh.ParentLinearLayout.Clickable = true;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The row is inflated without attaching it to the parent, because RecyclerView adds
            // the view itself.
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.view_summary_payment_item, parent, false);
            return new SummaryPaymentListViewHolder(itemView, OnClick);
        }

        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        /// <summary>
        /// Every position is its own view type, so RecyclerView only reuses a holder for the
        /// position it was created for.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Only the reference is replaced. NotifyDataSetChanged makes every visible row rebind
        /// against the new list.
        /// </summary>
        public void UpdateList(List<CreditCard> filteredList)
        {
            PaymentList = filteredList;
            NotifyDataSetChanged();
        }

        public class SummaryPaymentListViewHolder : RecyclerView.ViewHolder
        {
            public DALVIREN.Droid.CustomRenderers.DalvirenCustomTextView CardLabelText;
            public DALVIREN.Droid.CustomRenderers.DalvirenCustomTextView CardDateLabelText;
            public DALVIREN.Droid.CustomRenderers.DalvirenCustomTextView CardAcceptedLabelText;
            public ImageView cardTypeImageView;
            public ImageView TickImageView;
            public LinearLayout ParentLinearLayout;

            public SummaryPaymentListViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                cardTypeImageView = itemview.FindViewById<ImageView>(Resource.Id.cardTypeImageView);
                TickImageView = itemview.FindViewById<ImageView>(Resource.Id.TickImageView);
                CardLabelText = itemview.FindViewById<DALVIREN.Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.cardLabelText);
                CardDateLabelText = itemview.FindViewById<DALVIREN.Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.cardDateLabelText);
                CardAcceptedLabelText = itemview.FindViewById<DALVIREN.Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.cardNotSupported);
                ParentLinearLayout = itemview.FindViewById<LinearLayout>(Resource.Id.parentLinearLayout);
                // Position is read when the tap happens, not when the holder is built, so the
                // index reflects where the row is now.
                ParentLinearLayout.Click += (sender, e) => listener(Position);
            }
        }
    }
}
