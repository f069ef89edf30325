/*
 * Lists the chosen add-ons as title and amount lines in the booking price breakdown. Every row
 * shows the add-on's line amount in the property currency. Airport transfers are titled by their
 * selected description; other add-ons use their display title, prefixed with a person count when
 * one is set. Each position gets its own view type and an id equal to its index.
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
    public class NativeBookingPriceBreakdownAddonsAdapter : RecyclerView.Adapter
    {
        public List<AddOnList> AddonsInfoList;
        private Context mContext;
        public event EventHandler<int> ItemClick;

        public NativeBookingPriceBreakdownAddonsAdapter(Context context, List<AddOnList> dataList)
        {
            AddonsInfoList = dataList;
            mContext = context;
        }

        public override int ItemCount => AddonsInfoList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var Holder = holder as NativeBookingPriceBreakdownAddonsViewHolder;
            var addons = AddonsInfoList[position];
            // A non-empty grouping key marks an airport transfer, which is titled by its selected
            // description.
            if (!string.IsNullOrEmpty(addons.AirportTransferGroupingKey))
            {
                Holder.ItemTitleName.Text = addons.DisplaySelectedAddOnDescription;
                Holder.ItemPricevalue.Text = addons.DisplayAddOnLineItemAmountPropertyCurrency;
            }
            else
            {
                // Adults and children are summed into one count; for example, 2 adults and 1 child
                // on "Breakfast" give "3x Breakfast", while zero of both shows the bare title.
                if (addons.SelectedChildsCount > 0 || addons.SelectedAdultsCount > 0)
                {
                    var AdultOrChildCount = addons.SelectedChildsCount + addons.SelectedAdultsCount;
                    Holder.ItemTitleName.Text = AdultOrChildCount.ToString() + "x " + addons.DisplayTitle;
                }
                else
                {
                    Holder.ItemTitleName.Text = addons.DisplayTitle;
                }
                Holder.ItemPricevalue.Text = addons.DisplayAddOnLineItemAmountPropertyCurrency;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            var itemView = Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.NB_PriceBreakDown_Line_Item_View, parent, false);
            // OnClick, which raises ItemClick for any subscribers, is handed to the holder as its
            // listener.
            return new NativeBookingPriceBreakdownAddonsViewHolder(itemView, OnClick);
        }

        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        /// <summary>
        /// Each position becomes its own view type, so a holder is reused only for the same row.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        //Viewholder class
        public class NativeBookingPriceBreakdownAddonsViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView ItemTitleName;
            public DalvirenCustomTextView ItemPricevalue;

            public NativeBookingPriceBreakdownAddonsViewHolder(Android.Views.View itemview, Action<int> listener) : base(itemview)
            {

                // Locate and cache view references:
                ItemTitleName = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ItemTitleName);
                ItemPricevalue = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ItemPricevalue);
            }
        }
    }
}
