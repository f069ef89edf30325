/*
 * Shows saved credit cards as selectable rows with the card's display name, expiry date and a
 * brand logo chosen from CcType. The default card gets a tick and a selected background unless the
 * adapter is in other-payment mode. Cards that are not enabled are dimmed and labeled as not
 * accepted by the property. Row taps are wired in OnBindViewHolder on each row's parent layout;
 * they call OnClick with the bound position and raise ItemClick. UpdateList swaps in a new card
 * list and rebinds every row.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    public class SummaryPaymentAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        public List<CreditCard> PaymentList;
        public event EventHandler<int> ItemClick;
        /// <summary>
        /// Used to load the background and card-logo drawables on each bind.
        /// </summary>
        private Context mContext;
        private LangReservation langReservation;
        /// <summary>
        /// When true, no card is shown as selected, not even the default one.
        /// </summary>
        private bool OtherPaymentSummary;

        public SummaryPaymentAdapter(Context context, List<CreditCard> dataList, LangReservation langReservation1, bool otherPaymentSummary)
        {
            PaymentList = dataList;
            mContext = context;
            langReservation = langReservation1;
            OtherPaymentSummary = otherPaymentSummary;
        }

        public override int ItemCount
        {
            get { return PaymentList.Count; }
        }

        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var card = PaymentList[position];
            var vh = holder as SummaryPaymentListViewHolder;
            vh.CardDateLabelText.Text = langReservation.Summary_payment_card_expiry_text+" "+ card.CcExpiryDate;
            vh.CardLabelText.Text = langReservation.Summary_payment_card_ending_with_text+" "+card.CreditCardDisplayName;

            // The selected look needs both IsDefault and normal summary mode; a default card with
            // otherPaymentSummary true gets the unselected background and no tick.
            if (card.IsDefault && !OtherPaymentSummary)
            {
                vh.TickImageView.Visibility = ViewStates.Visible;
                vh.ParentLinearLayout.Background = mContext.GetDrawable(Resource.Drawable.payment_selected_bg);
            }
            else
            {
                vh.TickImageView.Visibility = ViewStates.Gone;
                vh.ParentLinearLayout.Background = mContext.GetDrawable(Resource.Drawable.payment_unselected_bg);
            }

            // CcType must be non-null and match one of these strings exactly; "Others" and any
            // type that matches none of them both get the generic card image.
            if (card.CcType.Equals("Visa"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.visa_crad_img));
            }
            else if (card.CcType.Equals("MasterCard"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.master_crad_img));
            }
            else if (card.CcType.Equals("American Express"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.american_express_card_img));
            }
            else if (card.CcType.Equals("Union Pay"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.unionpay_logo));
            }
            else if (card.CcType.Equals("Diners Club"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.diners_club));
            }
            else if (card.CcType.Equals("JCB"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.jcb_card_img));
            }
            else if (card.CcType.Equals("Others"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.credit_card));
            }
            else
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.credit_card));
            }

            // Enabled cards hide the not-accepted label; disabled cards dim both texts to half
            // opacity and show the label.
            if (card.Enabled)
            {
                vh.CardAcceptedLabelText.Visibility = ViewStates.Gone;
            }
            else
            {
                vh.CardDateLabelText.Alpha = (float)0.5;
                vh.CardLabelText.Alpha = (float)0.5;
                vh.CardAcceptedLabelText.Visibility = ViewStates.Visible;
                vh.CardAcceptedLabelText.Text = langReservation.Payment_summary_credit_card_not_accepted_by_property;
            }

            vh.ParentLinearLayout.Clickable = true;
            // The earlier handler is removed first, so each holder keeps a single row handler. The
            // new handler captures the position from this bind, so a tap reports the position most
            // recently bound to this holder.
            if (vh.RowClickHandler != null)
                vh.ParentLinearLayout.Click -= vh.RowClickHandler;
            vh.RowClickHandler = (object sender, EventArgs e) =>
            {
                OnClick(position);
            };
            vh.ParentLinearLayout.Click += vh.RowClickHandler;

        }

        // Called when RecyclerView needs a new ViewHolder of the given type to represent an item.
        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.SummaryPaymentListItemLayout, parent, false);
            return new SummaryPaymentListViewHolder(view, OnClick);
        }

        /// <summary>
        /// Raises ItemClick with the given position when there are subscribers.
        /// </summary>
        private void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);

        }

        /// <summary>
        /// Each position has its own view type, so a holder stays with one position.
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
        /// Replaces the old list reference with the new one and rebinds every row; positions from
        /// later taps index into the new list.
        /// </summary>
        public void UpdateList(List<CreditCard> filteredList)
        {
            PaymentList = filteredList;
            NotifyDataSetChanged();
        }

        public class SummaryPaymentListViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
        {
            public ImageView cardTypeImageView;
            public DalvirenCustomTextView CardLabelText;
            public DalvirenCustomTextView CardDateLabelText;
            public DalvirenCustomTextView CardAcceptedLabelText;
            public ImageView TickImageView;
            public LinearLayout ParentLinearLayout;
            /// <summary>
            /// Kept so the next bind can detach it before attaching a replacement.
            /// </summary>
            public EventHandler RowClickHandler;

            /// <summary>
            /// Only looks up the row's views; tap handling is attached on each bind in
            /// OnBindViewHolder, not here.
            /// </summary>
            public SummaryPaymentListViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                cardTypeImageView = itemview.FindViewById<ImageView>(Resource.Id.paymentImageView);
                TickImageView = itemview.FindViewById<ImageView>(Resource.Id.tickImageView);
                CardLabelText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.CardLabelText);
                CardDateLabelText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.CardDateLabelText);
                CardAcceptedLabelText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.CardAcceptedLabelText);
                ParentLinearLayout = itemview.FindViewById<LinearLayout>(Resource.Id.parentLinearLayout);
            }
        }
    }
}
