/*
 * Shows the supported payment cards as selectable rows, each with its type name, a logo picked by
 * name, a tick and red box when selected, and a dimmed name with a message when disabled.
 * OnBindViewHolder styles a row entirely from one CardSupported entry. Each holder wires its row
 * click once when it is created and reports the position it has at click time through the
 * ItemClick event. The adapter never changes IsSelectedCard itself, so moving the tick means
 * changing the entries and rebinding.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    class NativeBookingOtherCardsAdapter : RecyclerView.Adapter
    {
        Context context;
        public event EventHandler<int> ItemClick;
        List<CardSupported> OtherCardsSupported;

        public NativeBookingOtherCardsAdapter(Context context, List<CardSupported> otherCardsSupported)
        {
            this.context = context;
            this.OtherCardsSupported = otherCardsSupported;
        }

        /// <summary>
        /// Ids equal positions, so they shift when entries are inserted or removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as NativeBookingOtherCardsAdapterViewHolder;
            var item = OtherCardsSupported[position];
            // A null entry skips every assignment, leaving the recycled holder showing whatever
            // card it was last bound to.
            if (item != null) { 
                viewHolder.CardNameTextView.Text = item.CardType;
                // Both branches set the tick and the background, so a reused holder never keeps
                // the styling of its previous card.
                if (item.IsSelectedCard)
                {
                    viewHolder.TickImageView.Visibility = ViewStates.Visible;
                    viewHolder.CardParentLayout.Background = context.GetDrawable(Resource.Drawable.redbox);
                }
                else
                {
                    viewHolder.TickImageView.Visibility = ViewStates.Gone;
                    viewHolder.CardParentLayout.Background = context.GetDrawable(Resource.Drawable.borderred);
                }
                // Both sides are lowercased before comparing, so "VISA" and "visa" match, and the
                // chain also accepts both "American Express" and "AmericanExpress" for one logo.
                // CardType must not be null, because ToLower is called on it before any check.
                if (item.CardType.ToLower().Equals("Visa".ToLower()))
                {
                    viewHolder.cardTypeImageView.SetImageDrawable(context.GetDrawable(Resource.Drawable.Visa));
                }
                else if (item.CardType.ToLower().Equals("MasterCard".ToLower()))
                {
                    viewHolder.cardTypeImageView.SetImageDrawable(context.GetDrawable(Resource.Drawable.Mastercard));
                }
                else if (item.CardType.ToLower().Equals("American Express".ToLower()) || item.CardType.ToLower().Equals(("AmericanExpress").ToLower()))
                {
                    viewHolder.cardTypeImageView.SetImageDrawable(context.GetDrawable(Resource.Drawable.Amex));
                }
                else if (item.CardType.ToLower().Equals("Union Pay".ToLower()))
                {
                    viewHolder.cardTypeImageView.SetImageDrawable(context.GetDrawable(Resource.Drawable.Unionpay));
                }
                else if (item.CardType.ToLower().Equals("Diners Club".ToLower()))
                {
                    viewHolder.cardTypeImageView.SetImageDrawable(context.GetDrawable(Resource.Drawable.Diners));
                }
                else if (item.CardType.ToLower().Equals("JCB".ToLower()))
                {
                    viewHolder.cardTypeImageView.SetImageDrawable(context.GetDrawable(Resource.Drawable.Jcb));
                }
                else if (item.CardType.ToLower().Equals("Wechat Pay".ToLower()))
                {
                    viewHolder.cardTypeImageView.SetImageDrawable(context.GetDrawable(Resource.Drawable.Wechat));
                }
                else if (item.CardType.ToLower().Equals("Alipay".ToLower()))
                {
                    viewHolder.cardTypeImageView.SetImageDrawable(context.GetDrawable(Resource.Drawable.ALIPAY));
                }
                else if(item.CardType.ToLower().Equals("Others".ToLower()))
                {
                    viewHolder.cardTypeImageView.SetImageDrawable(context.GetDrawable(Resource.Drawable.ICON));
                }
                else {
                    viewHolder.cardTypeImageView.SetImageDrawable(context.GetDrawable(Resource.Drawable.ICON));
                }

                // The enabled branch hides the label and resets Alpha, so a holder once bound to
                // a disabled card is at full opacity when reused for an enabled one.
                if (item.IsEnabled)
                {
                    viewHolder.CardNameTextView.Alpha = 1f;
                    viewHolder.CardAcceptedLabelText.Visibility = ViewStates.Gone;

                }
                else
                {
                    viewHolder.CardNameTextView.Alpha = 0.5f;
                    viewHolder.CardNameTextView.Alpha = 0.5f;
                    viewHolder.CardAcceptedLabelText.Visibility = ViewStates.Visible;
                    // The message text is set only for disabled cards, and enabled ones hide the
                    // label, so a stale message left in a reused holder is never visible.
                    viewHolder.CardAcceptedLabelText.Text = item.ErrorMessage;
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            //Setup your layout here
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.template_itemview_nativebookingnewcard, parent, false);
            return new NativeBookingOtherCardsAdapterViewHolder(itemView, OnClick);
        }

        /// <summary>
        /// Raises ItemClick with the tapped row's index, and with no subscribers the
        /// null-conditional call does nothing.
        /// </summary>
        void OnClick(int obj) => ItemClick?.Invoke(this, obj);

        public override int ItemCount
        {
            get
            {
                // The row count follows the list reference passed to the constructor, so changes
                // to that list need a notify call.
                return OtherCardsSupported.Count;
            }
        }

        public class NativeBookingOtherCardsAdapterViewHolder : RecyclerView.ViewHolder
        {
            public ImageView cardTypeImageView;
            public DalvirenCustomTextView CardNameTextView;
            public DalvirenCustomTextView CardAcceptedLabelText;
            public ImageView TickImageView;
            public RelativeLayout CardParentLayout;
            public NativeBookingOtherCardsAdapterViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                cardTypeImageView = itemview.FindViewById<ImageView>(Resource.Id.cardTypeImageView);
                TickImageView = itemview.FindViewById<ImageView>(Resource.Id.tickImageView);
                CardNameTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.addCardNameTextview);
                CardParentLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.addCardLayout);
                CardAcceptedLabelText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.cardacceptedlabelTextView);
                // The click is wired in the constructor, not in bind, so each holder has exactly
                // one handler. It reads Position when tapped, so the reported index is the
                // holder's current row and not a value captured at bind time.
                CardParentLayout.Clickable = true;
                CardParentLayout.Click += (object sender, EventArgs e) =>
                {
                    listener(base.Position);
                };
            }

        }
    }
}
