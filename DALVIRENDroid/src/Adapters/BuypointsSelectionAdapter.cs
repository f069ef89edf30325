/*
 * Shows point packages for purchase. Each row shows points and a currency amount formatted through
 * BuyPointViewModel, and the row whose Sequence matches SelectedPoints is marked with a tick and
 * enabled text. Taps raise ItemClick with the row position. The adapter does not update
 * SelectedPoints on a click, so the caller must set it and rebind to move the tick.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BuyModule;
using DALVIREN.Droid.AndroidHelpers;
using DALVIREN.Droid.CustomRenderers;
using System;
using System.Collections.Generic;

namespace DALVIREN.Droid.Adapters
{
    public class BuypointsSelectionAdapter : RecyclerView.Adapter
    {
        public List<PointDetails> PointsDetailList;
        /// <summary>
        /// This is the package to show as chosen. When it is null, the null-conditional check below
        /// can only match an item whose Sequence is itself null.
        /// </summary>
        public PointDetails SelectedPoints;
        public BuyPointViewModel buyPointViewModel;
        public event EventHandler<int> ItemClick;

        public BuypointsSelectionAdapter(BuyPointViewModel buyPointViewModel1,List<PointDetails> dataList, PointDetails pointDetails)
        {
            this.buyPointViewModel = buyPointViewModel1;
            PointsDetailList = dataList;
            this.SelectedPoints = pointDetails;
        }

        public override int ItemCount => PointsDetailList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            PointDetails item = PointsDetailList[position];
            var vh = holder as BuyPointsViewHolder;

            // Every row is first reset to the unselected look, with the tick hidden and the text
            // disabled. Only the matching row is then switched back on.
            vh.TickImageView.Visibility = ViewStates.Gone;
            vh.PointsTextView.Enabled = false;
            vh.CurrencyPointsTextView.Enabled = false;

            //if this is the pre-selected option, tick it
            if (SelectedPoints?.Sequence == item.Sequence)
            {
                vh.PointsTextView.Enabled = true;
                vh.CurrencyPointsTextView.Enabled = true;
                vh.TickImageView.Visibility = ViewStates.Visible;
            }

            // Bonus is compared as the exact string "0". Any other string, including an empty one,
            // goes to the bonus formatter.
            if (item.Bonus == "0")
                vh.PointsTextView.Text = buyPointViewModel?.DisplayPointsWithPts(item.Points);
            else
                vh.PointsTextView.Text = buyPointViewModel?.DisplayBonusPoints(item.Points,item.Bonus);

            vh.CurrencyPointsTextView.Text = buyPointViewModel?.DisplayAmoutWithCurrency(item.Amount);
        }

        /// <summary>
        /// Each position is its own view type. This adapter does not override GetItemId.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.view_buy_points_selection_item, parent, false);
            return new BuyPointsViewHolder(itemView, OnClick);
        }
        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        public class BuyPointsViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView PointsTextView { get; set; }
            public DalvirenCustomTextView CurrencyPointsTextView { get; set; }
            public ImageView TickImageView { get; set; }

            public BuyPointsViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                PointsTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.pointsTextView);
                CurrencyPointsTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.currencyPointsTextView);
                TickImageView = itemview.FindViewById<ImageView>(Resource.Id.tickImageView);

                // The tick starts hidden, and OnBindViewHolder then decides whether to show it.
                TickImageView.Visibility = ViewStates.Gone;
                itemview.Click += (sender, e) => listener(Position);

            }
        }
    }
}
