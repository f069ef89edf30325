/*
 * Fills each purchased-points row from one BPTransactionDetails entry.
 * PurchasedDalvirenPointViewModel words and formats the description, the points and the amount,
 * while the two dates are shown as they come. OnCreateViewHolder inflates a row, and its holder
 * looks up the five text views once. OnBindViewHolder then only assigns text, so every field of a
 * recycled row is overwritten on each bind. The list is the caller's own object, so changes to it
 * must be followed by a notify call on the adapter.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The purchased-points history: what was bought, the points, the amount paid and the dates;
    /// the texts come from the view model.
    /// </summary>
    public class PurchasePointsListAdapter : RecyclerView.Adapter
    {
        Context mContext;
        List<BPTransactionDetails> transactionList;
        PurchasedDalvirenPointViewModel viewModel;

        public PurchasePointsListAdapter(Context context, List<BPTransactionDetails> list, PurchasedDalvirenPointViewModel purchasedDalvirenPointViewModel)
        {
            mContext = context;
            transactionList = list;
            viewModel = purchasedDalvirenPointViewModel;
        }

        public override int ItemCount => transactionList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as PurchasePointsViewHolder;
            var transaction = transactionList[position];
            // The description depends on both the points type and the tier name, and the view
            // model turns the pair into the text shown.
            vh.DescriptionTextView.Text = viewModel.GetPointsDescription(transaction.PointsType, transaction.TierName);
            vh.PointsTextView.Text = viewModel.DisplayPointsWithPts(transaction.Points);
            vh.AmountTextView.Text = viewModel.DisplayAmoutWithCurrency(transaction.LocalAmount);
            // The transaction and expiry dates are already strings and go to the views unchanged.
            vh.DateTextView.Text = transaction.TransactionDate;
            vh.ExpiryTextView.Text = transaction.ExpiryDate;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.purchase_points_list_item, parent, false);
            return new PurchasePointsViewHolder(itemView);
        }

        public class PurchasePointsViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView DescriptionTextView;
            public DalvirenCustomTextView PointsTextView;
            public DalvirenCustomTextView AmountTextView;
            public DalvirenCustomTextView DateTextView;
            public DalvirenCustomTextView ExpiryTextView;

            /// <summary>
            /// These lookups run once per inflated row, so binding never searches the view tree.
            /// </summary>
            public PurchasePointsViewHolder(View itemview) : base(itemview)
            {
                DescriptionTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.purchase_points_item_description);
                PointsTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.purchase_points_item_points);
                AmountTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.purchase_points_item_amount);
                DateTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.purchase_points_item_date);
                ExpiryTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.purchase_points_item_expiry);
            }
        }
    }
}
