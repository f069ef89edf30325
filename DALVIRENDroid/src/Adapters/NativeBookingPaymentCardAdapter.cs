/*
 * Binds a list of saved credit cards into RecyclerView rows for choosing a payment method, and
 * passes the index of a tapped row to ItemClick subscribers. OnCreateViewHolder inflates a row and
 * routes its parent layout's click through OnClick. OnBindViewHolder fills the row from the
 * CreditCard at the same index, using the LangNativeBooking strings for the formatted text.
 * UpdateList swaps the backing list and rebinds every row. Changes made directly to PaymentList
 * only appear after a notify call. The adapter never changes selection itself; IsSelectedCard and
 * Enabled arrive already set on each card.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using DALVIREN.Core;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    class NativeBookingPaymentCardAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Read by ItemCount and OnBindViewHolder at bind time, so a null list throws as soon as
        /// the RecyclerView asks for the count.
        /// </summary>
        public List<CreditCard> PaymentList;
        Context mContext;
        LangNativeBooking langNativeBooking;
        LangBuyPoint langgBuypoint;
        bool OtherPaymentSummary;

        public event EventHandler<int> ItemClick;

        /// <summary>
        /// The LangNativeBooking instance supplies every format string and label used during
        /// binding, so it must be non-null before the first bind.
        /// </summary>
        public NativeBookingPaymentCardAdapter(Context context, List<CreditCard> dataList, bool otherPaymentSummary, LangNativeBooking langNativeBooking1)
        {
            PaymentList = dataList;
            mContext = context;
            langNativeBooking = langNativeBooking1;
            OtherPaymentSummary = otherPaymentSummary;
        }

        public override int ItemCount => PaymentList.Count;
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = PaymentList[position];
            var vh = holder as SummaryPaymentListViewHolder;

            // The localized templates go through string.Format with one argument each: the expiry
            // date here and the display name on the next line.
            vh.CardDateLabelText.Text = string.Format(langNativeBooking.NB_Payment_Method_expiry_date, item.CcExpiryDate);
            vh.CardLabelText.Text = string.Format(langNativeBooking.NB_Payment_Method_card_ending_with, item.CreditCardDisplayName);
            // Visibility is reset in the else branch so that a row reused from a default card does
            // not keep its badge.
            if (item.IsDefault)
            {
                vh.DefaultTV.Visibility = ViewStates.Visible;
                vh.DefaultTV.Text = langNativeBooking.NB_Payment_Method_default;
            }
            else
            {
                vh.DefaultTV.Visibility = ViewStates.Gone;
            }
            // The tick and the highlighted background need both flags, so a selected card that is
            // disabled is drawn like an unselected one.
            if (item.IsSelectedCard && item.Enabled)
            {
                vh.TickImageView.Visibility = ViewStates.Visible;
                vh.ParentLinearLayout.Background = mContext.GetDrawable(Resource.Drawable.white_to_blue_button_background);
            }
            else
            {
                vh.TickImageView.Visibility = ViewStates.Gone;
                vh.ParentLinearLayout.Background = mContext.GetDrawable(Resource.Drawable.greyish_to_white_background);
            }

            // Brand names are compared exactly and case-sensitively, so "visa" falls through to
            // the generic icon. CcType must be non-null, since Equals is called on it. "Others"
            // and every unmatched value share the same generic icon.
            if (item.CcType.Equals("Visa"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.visa_small_with_border));
            }
            else if (item.CcType.Equals("MasterCard"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.masterCard_small_with_border));
            }
            else if (item.CcType.Equals("American Express") || item.CcType.Equals("AmericanExpress"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.amex_with_border));
            }
            else if (item.CcType.Equals("Union Pay"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.union_pay_icon));
            }
            else if (item.CcType.Equals("Diners Club"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.diners_with_border));
            }
            else if (item.CcType.Equals("JCB"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.jcb_small_with_border));
            }
            else if (item.CcType.Equals("Others"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.env_icon_with_border));
            }
            else 
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.env_icon_with_border));
            }


			// Disabled cards are dimmed to half opacity and show ErrorMesage under the card, while
			// enabled cards hide that line.
			if (item.Enabled)
			{
                vh.CardDateLabelText.Alpha = (float)1.0;
                vh.CardLabelText.Alpha = (float)1.0;
                vh.CardAcceptedLabelText.Visibility = ViewStates.Gone;
			}
            else
			{
                // Alpha is set in both branches, because a holder can be bound again after the
                // list is replaced and the card at its position may have changed.
                vh.CardDateLabelText.Alpha = (float)0.5;
                vh.CardLabelText.Alpha = (float)0.5;

                vh.CardAcceptedLabelText.Visibility = ViewStates.Visible;
                vh.CardAcceptedLabelText.Text = item.ErrorMesage;
			}
		}

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).
            Inflate(Resource.Layout.native_booking_card_item_password_page, parent, false);
            // OnClick is handed to the holder so that every row's click reaches ItemClick through
            // one method.
            return new SummaryPaymentListViewHolder(itemView, OnClick);
        }

        /// <summary>
        /// Raises ItemClick with the adapter as sender; when nothing is subscribed, the tap is
        /// ignored.
        /// </summary>
        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        /// <summary>
        /// Returning the position makes every row its own view type, so RecyclerView only reuses a
        /// holder for the same position and calls OnCreateViewHolder once for each distinct
        /// position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        /// <summary>
        /// Ids are positions, so they identify a place in the list rather than a particular card.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Replaces the whole list and rebinds every row, with no item-level change events.
        /// </summary>
        public void UpdateList(List<CreditCard> filteredList)
        {
            this.PaymentList = filteredList;
            NotifyDataSetChanged();
        }

        public class SummaryPaymentListViewHolder : RecyclerView.ViewHolder
        {
            public ImageView cardTypeImageView;
            public DalvirenCustomTextView CardLabelText, CardDateLabelText, CardAcceptedLabelText, DefaultTV;
            public ImageView TickImageView;
            public LinearLayout ParentLinearLayout;

            public SummaryPaymentListViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                cardTypeImageView = itemview.FindViewById<ImageView>(Resource.Id.card_type_image_view);
                TickImageView = itemview.FindViewById<ImageView>(Resource.Id.tickImageView);
                CardLabelText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.card_label_textview);
                CardDateLabelText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.card_date_label_textview);
                CardAcceptedLabelText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.card_accepted_label_text);
                DefaultTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.defaultTV);
                ParentLinearLayout = itemview.FindViewById<LinearLayout>(Resource.Id.parent_ll);
                ParentLinearLayout.Clickable = true;
                // Position is read when the click happens, not when the holder is built, so the
                // index passed on reflects the row's current binding.
                ParentLinearLayout.Click += (sender, e) => listener(Position);
            }
        }


    }
}
