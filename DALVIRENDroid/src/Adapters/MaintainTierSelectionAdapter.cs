/*
 * Binds each TierInfo into a card built from maintain_tier_card_item, using display strings the
 * model already holds for the title, amounts and points. Selection is read from the model only:
 * the card shows its tick and selected state when TierSelected is true. A tap just raises
 * ItemClick with the row position, and the adapter does not change TierSelected itself, so whoever
 * handles the click has to update the models and refresh the list for the tick to move.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The tier cards to maintain or upgrade to: title, amount in the member's currency (and in
    /// SGD where it differs), points bought; the card whose TierSelected is set shows the tick.
    /// </summary>
    public class MaintainTierSelectionAdapter : RecyclerView.Adapter
    {
        public List<TierInfo> TierList;
        private Activity mActivity;
        public event EventHandler<int> ItemClick;

        public MaintainTierSelectionAdapter(Activity activity, List<TierInfo> dataList)
        {
            mActivity = activity;
            TierList = dataList;
        }

        public override int ItemCount => TierList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as MaintainTierSelectionViewHolder;
            TierInfo item = TierList[position];

            vh.TitleText.Text = item.DisplayTitle;
            vh.AmountText.Text = item.DisplayAmount;
            vh.DefaultAmountText.Text = item.DisplayDefaultCurrencyAmount;
            // The second amount line shows only when IsPreferredCurrencyVisible is true; otherwise
            // Gone removes its space.
            vh.DefaultAmountText.Visibility = item.IsPreferredCurrencyVisible ? ViewStates.Visible : ViewStates.Gone;
            vh.PointsText.Text = item.DisplayPoints;
            vh.TickImageView.Visibility = item.TierSelected ? ViewStates.Visible : ViewStates.Gone;
            // Setting Selected on the card layout lets state-based backgrounds or colors in its
            // layout follow the tier choice.
            vh.CardLayout.Selected = item.TierSelected;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.maintain_tier_card_item, parent, false);
            return new MaintainTierSelectionViewHolder(itemView, OnClick);
        }

        void OnClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        public class MaintainTierSelectionViewHolder : RecyclerView.ViewHolder
        {
            public LinearLayout CardLayout;
            public DalvirenCustomTextView TitleText, AmountText, DefaultAmountText, PointsText;
            public ImageView TickImageView;

            public MaintainTierSelectionViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                CardLayout = itemview.FindViewById<LinearLayout>(Resource.Id.tierCardLayout);
                TitleText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tierCardTitle);
                AmountText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tierCardAmount);
                DefaultAmountText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tierCardDefaultAmount);
                PointsText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tierCardPoints);
                TickImageView = itemview.FindViewById<ImageView>(Resource.Id.tierCardTick);
                // The layout position is read at tap time, so it matches the card's current place
                // in the list.
                itemview.Click += (sender, e) => listener(LayoutPosition);
            }
        }
    }
}
