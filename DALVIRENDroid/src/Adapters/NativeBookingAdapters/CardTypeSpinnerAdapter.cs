/*
 * Lists supported card types, showing a tick and darker text on the chosen row. The chosen row
 * comes first from the CardSupported object given to ReloadAdapter. Until one is given, it comes
 * from the card-type string passed to the constructor. Rows are matched by their CardType string,
 * so two entries with the same CardType would both be ticked. A tap sends the row's LayoutPosition
 * through OnClick to the ItemClick event.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters.NativeBookingAdapters
{
    public class CardTypeSpinnerAdapter : RecyclerView.Adapter
    {
        private Context context;
        private List<CardSupported> CardsList;
        /// <summary>
        /// Stays null until ReloadAdapter is called; once it is set, SelectedCardType is no longer
        /// consulted.
        /// </summary>
        private CardSupported selectedItem;
        private string SelectedCardType;
        public event EventHandler<int> ItemClick;

        /// <summary>
        /// SelectedCardType1 may be null, in which case no row is ticked until ReloadAdapter
        /// supplies a card.
        /// </summary>
        public CardTypeSpinnerAdapter(Context context, List<CardSupported> cardsList1, string SelectedCardType1)
        {
            this.context = context;
            CardsList = cardsList1;
            SelectedCardType = SelectedCardType1;
        }

        public override int ItemCount
        {
            get { return CardsList.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            CardSelectionAdapterViewHolder newHolder = holder as CardSelectionAdapterViewHolder;
            newHolder.ListTitleTV.Text = CardsList[position].CardType;
            // The match compares CardType strings rather than object references, so a
            // CardSupported built elsewhere with an equal CardType still selects the row.
            if (selectedItem != null && selectedItem.CardType == CardsList[position].CardType)
            {
                newHolder.TickImageview.Visibility = ViewStates.Visible;
                newHolder.ListTitleTV.SetTextColor(Color.ParseColor("#292929"));
            }
            else
            {
                // The fallback applies only while selectedItem is null; once a card is chosen, a
                // row that matches only the initial string is shown unticked.
                if (selectedItem == null && SelectedCardType != null)
                {
                    if (SelectedCardType == CardsList[position].CardType)
                    {
                        newHolder.TickImageview.Visibility = ViewStates.Visible;
                        newHolder.ListTitleTV.SetTextColor(Color.ParseColor("#292929"));
                    }
                    else
                    {
                        // Every branch sets both the tick and the colour, because recycled holders
                        // keep whatever the previous row left on them.
                        newHolder.TickImageview.Visibility = ViewStates.Gone;
                        newHolder.ListTitleTV.SetTextColor(Color.ParseColor("#9D9D9D"));
                    }
                }
                else
                {
                    newHolder.TickImageview.Visibility = ViewStates.Gone;
                    newHolder.ListTitleTV.SetTextColor(Color.ParseColor("#9D9D9D"));
                }

            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemview = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.book_hotel_payment_card_list_viewholder, parent, false);
            return new CardSelectionAdapterViewHolder(itemview, OnClick);
        }

        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        /// <summary>
        /// Passing null brings back the initial SelectedCardType fallback on the next bind.
        /// </summary>
        public void ReloadAdapter(CardSupported selectedItem1)
        {
            selectedItem = selectedItem1;
            NotifyDataSetChanged();
        }
        public class CardSelectionAdapterViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView ListTitleTV;
            public ImageView TickImageview;
            public View BottomTextLineView;

            public CardSelectionAdapterViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                ListTitleTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.cardTypeTV);
                TickImageview = itemview.FindViewById<ImageView>(Resource.Id.tickImageview);
                // The tick starts hidden, and OnBindViewHolder decides whether it is shown.
                TickImageview.Visibility = ViewStates.Gone;
                BottomTextLineView = itemview.FindViewById<View>(Resource.Id.bottomTextlineView);

                // LayoutPosition is read at tap time, so it matches the row currently drawn in
                // this holder.
                itemview.Click += (sender, e) => { listener(LayoutPosition); };
            }
        }
    }
}
