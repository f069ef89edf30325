/*
 * Shows grouped booking properties, one row per group and no group heading. Each row holds a
 * nested vertical RecyclerView whose adapter is a NativeBookingPropertyResultAdapter built from
 * that group's properties. A tap on a property in the nested list is passed to the listener's
 * CallPropertyDetailsFromScreen with that property.
 */
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.CustomRenderers;
using System;
using System.Collections.Generic;
using static Android.Views.View;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Core.Models;
using Android.Content;

namespace DALVIREN.Droid.Adapters
{
    public class NativeBookingPropertyResultStickyAdapter : RecyclerView.Adapter
    {
        List<BookingPropertyListKeyValue> PropertyHeaderList;
        string filteredText;
        Context mContext;
        NativeBookingViewModel nativebookingviewmodel;
        INativeBookingPropertySectionAdapter mListerner;
        public event EventHandler<int> ItemClick;
        public NativeBookingPropertyResultStickyAdapter(Context context, List<BookingPropertyListKeyValue> propertyHeaderList, NativeBookingViewModel nativebookingviewmodel1, INativeBookingPropertySectionAdapter listerner)
        {

            mContext = context;
            PropertyHeaderList = propertyHeaderList;
            nativebookingviewmodel = nativebookingviewmodel1;
            mListerner = listerner;
        }

        public override int ItemCount
        {
            // The count is the number of groups, not the number of properties.
            get { return PropertyHeaderList.Count; }

        }


        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as NativeBookingPropertySectionViewHolder;

            var arrayListItem = PropertyHeaderList[position];

            // A null Value gives a null count, and the comparison is false, so both null and empty
            // groups fall through to the else branch.
            if (arrayListItem.Value?.Count > 0)
            {
                // A new layout manager and a new inner adapter are created on every bind, so
                // rebinding a row builds a fresh nested list.
                RecyclerView.LayoutManager mPopularLayoutManagerHotList = new LinearLayoutManager(mContext, LinearLayoutManager.Vertical, false);
                vh.ActualPropertyListView.SetLayoutManager(mPopularLayoutManagerHotList);
                // HasFixedSize tells the nested list that changes in its adapter's content don't
                // change its own size.
                vh.ActualPropertyListView.HasFixedSize = true;

                NativeBookingPropertyResultAdapter nbpsectionadapter = new NativeBookingPropertyResultAdapter(mContext, arrayListItem.Value, nativebookingviewmodel, mListerner);
                // The lambda captures this group's item, so the inner index e picks a property
                // from this group's list, not from the outer list.
                nbpsectionadapter.ItemClick += (sender, e) => mListerner.CallPropertyDetailsFromScreen(arrayListItem.Value[e]);
                vh.ActualPropertyListView.SetAdapter(nbpsectionadapter);
            }
            else
            {
                // Clearing the adapter keeps a reused row from still showing the properties of the
                // group it held before.
                vh.ActualPropertyListView.SetAdapter(null);
            }

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).
                   Inflate(Resource.Layout.nativebookingstickyecolist, parent, false);

            return new NativeBookingPropertySectionViewHolder(itemView, OnClick);



        }
        void OnClick(int obj)
        {
            ItemClick?.Invoke(this,obj);
        }

        public class NativeBookingPropertySectionViewHolder : RecyclerView.ViewHolder
        {
            public RecyclerView ActualPropertyListView;

            public NativeBookingPropertySectionViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                ActualPropertyListView = itemview.FindViewById<RecyclerView>(Resource.Id.ActualPropertyListView);

            }

        }
    }
}
