/*
 * Shows one row per nightly rate in a price breakdown list: each row gets the rate's display date
 * and its price formatted in the property's currency by the booking view model. The constructor
 * supplies the list and the view model, and both are read at bind time, so the list must be
 * non-null by the time RecyclerView asks for the item count. OnClick forwards clicks to the
 * ItemClick event and does nothing when no handler is attached.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;
using System;
using System.Collections.Generic;

namespace DALVIREN.Droid.Adapters.NativeBookingAdapters
{
    public class NativeBookingPriceBreakBottomSheetAdapter : RecyclerView.Adapter
    {
        public event EventHandler<int> ItemClick;
        public List<NightlyRate> PricesList;
        Context mContext;
        NativeBookingViewModel nativeBookingViewModel;
        public NativeBookingPriceBreakBottomSheetAdapter(Context context, List<NightlyRate> dataList, NativeBookingViewModel nativeBookingViewModel1)
        {
            PricesList = dataList;
            mContext = context;
            this.nativeBookingViewModel = nativeBookingViewModel1;
        }
        public override int ItemCount
        {
            get { return PricesList.Count; }
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            NightlyRate item = PricesList[position];
            NativeBookingPriceBreakBottomSheetViewHolder viewHolder = holder as NativeBookingPriceBreakBottomSheetViewHolder;

            viewHolder.NighTextName.Text = item.DisplayDate;
            // The view model turns the raw price into display text, so currency formatting rules
            // live there, not in this adapter.
            viewHolder.NightPricevalue.Text = nativeBookingViewModel.GetAmountStringWithProprtyCurrency(item.Price);
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            var itemView = Android.Views.LayoutInflater.From(parent.Context).
                    Inflate(Resource.Layout.native_booking_price_breakdown_room_per_night_inflator_row, parent, false);

            return new NativeBookingPriceBreakBottomSheetViewHolder(itemView, OnClick);

        }

        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        public override int GetItemViewType(int position)
        {
            // Returning the position gives every row its own view type, so RecyclerView creates a
            // separate holder for each position instead of reusing one across rows.
            return position;
        }

        public override long GetItemId(int position)
        {
            // The position doubles as the item id; RecyclerView uses ids only when stable ids are
            // enabled on the adapter.
            return position;
        }

        public class NativeBookingPriceBreakBottomSheetViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView NighTextName, NightPricevalue;

            public NativeBookingPriceBreakBottomSheetViewHolder(View itemview, Action<int> listener)
            : base(itemview)
            {
                NighTextName = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.NighTextName);
                NightPricevalue = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.NightPricevalue);


            }
        }
    }
}
