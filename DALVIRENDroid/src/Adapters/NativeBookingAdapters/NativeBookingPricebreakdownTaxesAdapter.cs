/*
 * Lists the booking's taxes as description and amount lines in the price breakdown, using the same
 * line-item layout as the add-ons breakdown. The booking view model formats each amount in the
 * property currency. Each position gets its own view type and an id equal to its index.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters.NativeBookingAdapters
{
    public class NativeBookingPricebreakdownTaxesAdapter : RecyclerView.Adapter
    {
        public List<Taxes> TaxesInfoList;
        private Context mContext;
        private NativeBookingViewModel nativeBookingViewModel;
        public event EventHandler<int> ItemClick;

        public NativeBookingPricebreakdownTaxesAdapter(Context context, List<Taxes> dataList,NativeBookingViewModel nativeBookingViewModel1)
        {
            TaxesInfoList = dataList;
            mContext = context;
            nativeBookingViewModel = nativeBookingViewModel1;
        }

        /// <summary>
        /// Counts rows straight from the list handed to the constructor; later changes to that list
        /// show after a notify.
        /// </summary>
        public override int ItemCount => TaxesInfoList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var Holder = holder as NativeBookingPricebreakdownTaxesViewHolder;
            Taxes tax = TaxesInfoList[position];
            Holder.ItemTitleName.Text = tax.TaxDescription;
            // The view model formats the computed amount; if the view model is null, the
            // null-conditional call yields null for the price text.
            Holder.ItemPricevalue.Text = nativeBookingViewModel?.GetAmountStringWithProprtyCurrency(tax.CalculatedTaxAmount);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            var itemView = Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.NB_PriceBreakDown_Line_Item_View, parent, false);
            return new NativeBookingPricebreakdownTaxesViewHolder(itemView, OnClick);
        }

        /// <summary>
        /// Raises ItemClick for any subscribers; it is handed to each holder as its listener.
        /// </summary>
        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        /// <summary>
        /// One view type per position, so a holder is only reused for the same row.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        /// <summary>
        /// Ids track a row's position, not the tax shown in it.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        //Viewholder class
        public class NativeBookingPricebreakdownTaxesViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView ItemTitleName;
            public DalvirenCustomTextView ItemPricevalue;

            public NativeBookingPricebreakdownTaxesViewHolder(Android.Views.View itemview, Action<int> listener) : base(itemview)
            {

                // Locate and cache view references:
                ItemTitleName = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ItemTitleName);
                ItemPricevalue = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ItemPricevalue);
            }
        }
    }
}
