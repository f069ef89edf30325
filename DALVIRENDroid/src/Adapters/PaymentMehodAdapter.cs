/*
 * Lists saved credit cards, showing each card's expiry, display name and a type icon, with Delete
 * and Set-as-default actions. Label texts come from the LangDashboard passed in. OnBindViewHolder
 * fills each row and styles the default action by the card's IsDefault flag. OnCreateViewHolder
 * attaches the two action handlers once per holder, and they forward the tapped CreditCard to the
 * IPaymentMethodFragment listener rather than changing PaymentList themselves.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.Activities.Fragments;
using DALVIREN.Droid.CustomRenderers;
using Android.Graphics;

namespace DALVIREN.Droid.Adapters
{
    public class PaymentMehodAdapter
        : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        /// <summary>
        /// Backing list for the rows; ItemCount and the action handlers both read it by position,
        /// so it has to match what the RecyclerView was last told about.
        /// </summary>
        public List<CreditCard> PaymentList;
		Context mContext;
        LangDashboard langDashboard;
        /// <summary>
        /// Receives the delete and set-default requests for a card.
        /// </summary>
        IPaymentMethodFragment mListener;
        public event EventHandler<int> ItemClick;

        public PaymentMehodAdapter(Context context, List<CreditCard> dataList, LangDashboard language, IPaymentMethodFragment listener)
        {
            PaymentList = dataList;
            mContext = context;
            langDashboard = language;
            mListener = listener;
        }

        public override int ItemCount
        {
            get => PaymentList.Count;
        }

        /// <summary>
        /// Replace the contents of a view called by the RecyclerView.LayoutManager
        /// </summary>
        /// <param name="holder"></param>
        /// <param name="position"></param>
        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            CreditCard currentcredit = PaymentList[position];
            var vh = holder as PaymentMehodAdapterViewHolder;
            // Each label is built as the localized prefix, a single space and then the card value,
            // for example the expiry prefix followed by " " and CcExpiryDate.
            vh.CardDateLabelText.Text = langDashboard.Summary_payment_card_expiry_text +" "+currentcredit.CcExpiryDate;
            vh.CardLabelText.Text = langDashboard.Summary_payment_card_ending_with_text+" "+ currentcredit.CreditCardDisplayName;
            vh.DeleteText.Text = langDashboard.Payment_method_delete_button;
            // The default card shows the default label in one fixed color and is not clickable;
            // any other card shows the set-as-default label in another color and is clickable.
            // Both branches set text, clickability and color, so a rebound holder does not keep
            // the previous card's state.
            if (currentcredit.IsDefault)
            {
                vh.SetDefaultText.Text = langDashboard.Preferences_payment_methods_default;
                vh.SetDefaultText.Clickable = false;
                vh.SetDefaultText.SetTextColor(Color.ParseColor("#4C6866"));
            }
            else
            {
                vh.SetDefaultText.Text = langDashboard.Preferences_payment_methods_set_as_defult;
                vh.SetDefaultText.Clickable = true;
                vh.SetDefaultText.SetTextColor(Color.ParseColor("#87674F"));
            }
            // CcType is matched by exact, case-sensitive string; "Others" and any unmatched type
            // get the same generic icon. CcType has to be non-null because Equals is called on it.
            if (currentcredit.CcType.Equals("Visa"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.visa_normal));
            }
            else if (currentcredit.CcType.Equals("MasterCard"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.mastercard_normal));
			}
			else if (currentcredit.CcType.Equals("American Express"))
			{
				vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.americanexpress_normal));
			}
            else if (currentcredit.CcType.Equals("Union Pay"))
            {
                vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.unionpay_normal));
            }
			else if (currentcredit.CcType.Equals("Diners Club"))
			{
				vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.diners_normal));
			}
			else if (currentcredit.CcType.Equals("JCB"))
			{
				vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.jcb_normal));
			}
			else if (currentcredit.CcType.Equals("Others"))
			{
				vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.others_normal));
			}
			else
			{
				vh.cardTypeImageView.SetImageDrawable(mContext.GetDrawable(Resource.Drawable.others_normal));
			}

			vh.DeleteText.Clickable = true;
        }

       /// <summary>
       /// called by the layout manager when it needs a new view
       /// </summary>
       /// <param name="parent"></param>
       /// <param name="viewType"></param>
       /// <returns></returns>
        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.payment_method_list_item, parent, false);
            PaymentMehodAdapterViewHolder vh = new PaymentMehodAdapterViewHolder(itemView, OnClick);
            // The handlers are attached once per holder and read the card at the holder's current
            // position when tapped. The listener receives the CreditCard object itself, not its
            // position.
            vh.DeleteText.Click += (sender, args) =>
            {
                mListener.OnSelectionDeleteCard(PaymentList[vh.AdapterPosition]);
            };
            vh.SetDefaultText.Click += (sender, args) =>
            {
                // Does not request default again for a card that already is the default.
                if (PaymentList[vh.AdapterPosition].IsDefault == false)
                {
                    mListener.OnSelectionDefaultCard(PaymentList[vh.AdapterPosition]);
                }
            };
            return vh;
        }

        // Event handler for item clicks:
        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        /// <summary>
        /// Returning the position gives each row its own view type, so a holder is only rebound for
        /// the position it was built for.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }
        public class PaymentMehodAdapterViewHolder
            : Android.Support.V7.Widget.RecyclerView.ViewHolder
        {
       
            /// <summary>
            /// Icon chosen from the card type in OnBindViewHolder.
            /// </summary>
            public ImageView cardTypeImageView;
            public DalvirenCustomTextView CardLabelText;
            public DalvirenCustomTextView CardDateLabelText;
            public DalvirenCustomTextView DeleteText;
            public DalvirenCustomTextView SetDefaultText;
            public LinearLayout ParentLinearLayout;

            public PaymentMehodAdapterViewHolder(View itemview, Action<int> listener)
                : base(itemview)
            {
                cardTypeImageView = itemview.FindViewById<ImageView>(Resource.Id.card_type_image);
                CardLabelText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.card_label);
                CardDateLabelText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.card_date_label);
                DeleteText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.delete_text);
                SetDefaultText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.set_default_text);
                ParentLinearLayout = itemview.FindViewById<LinearLayout>(Resource.Id.container_linear_layout);
            }
        }
    }
}
