/*
 * Shows booking properties grouped under a city heading, one row per group. Each row sets the
 * group key as its heading and fills a nested vertical RecyclerView with a
 * NativeBookingPropertyResultAdapter built from that group's properties. A tap on a nested
 * property goes straight to the listener's CallPropertyDetailsFromScreen with that property. The
 * nested adapter also gets the view model and the listener.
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
    public class NativeBookingPropertySectionAdapter : RecyclerView.Adapter
    {
        List<BookingPropertyListKeyValue> PropertyHeaderList;
        string filteredText;
        Context mContext;
        NativeBookingViewModel nativebookingviewmodel;
        INativeBookingPropertySectionAdapter mListerner;
        public event EventHandler<int> ItemClick;
        public NativeBookingPropertySectionAdapter(Context context, List<BookingPropertyListKeyValue> propertyHeaderList,
            NativeBookingViewModel nativebookingviewmodel1, INativeBookingPropertySectionAdapter listerner)
        {

            mContext = context;
            PropertyHeaderList = propertyHeaderList;
            nativebookingviewmodel = nativebookingviewmodel1;
            mListerner = listerner;


        }

        public override int ItemCount
        {
            // The count is the number of city groups. The properties inside each group are counted
            // by the nested adapter.
            get { return PropertyHeaderList.Count; }

        }


        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as NativeBookingPropertySectionViewHolder;

            var arrayListItem = PropertyHeaderList[position];

            // The heading is set before the count check, so a group with no properties still shows
            // its city name.
            vh.CityNameItemTV.Text = arrayListItem.Key;

            // The count is null when Value is null, and the test is false, so both null and empty
            // groups go to the else branch.
            if (arrayListItem.Value?.Count > 0)
            {
                // The layout manager and inner adapter are rebuilt on every bind, and nothing from
                // an earlier bind of this holder is reused.
                RecyclerView.LayoutManager mPopularLayoutManagerHotList = new LinearLayoutManager(mContext, LinearLayoutManager.Vertical, false);
                vh.ActualPropertyListView.SetLayoutManager(mPopularLayoutManagerHotList);
                vh.ActualPropertyListView.HasFixedSize = true;

                NativeBookingPropertyResultAdapter nbpsectionadapter = new NativeBookingPropertyResultAdapter(mContext, arrayListItem.Value, nativebookingviewmodel, mListerner);
                // Because arrayListItem is captured, the inner position e is resolved against this
                // group's properties.
                nbpsectionadapter.ItemClick += (sender, e) => mListerner.CallPropertyDetailsFromScreen(arrayListItem.Value[e]);
                vh.ActualPropertyListView.SetAdapter(nbpsectionadapter);
            }
            else
            {
                // Removing the adapter stops a recycled row from showing the properties of the
                // group it held before, under the new heading.
                vh.ActualPropertyListView.SetAdapter(null);
            }

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).
                   Inflate(Resource.Layout.nativebookingpropertylistsection, parent, false);

            return new NativeBookingPropertySectionViewHolder(itemView, OnClick);



        }
        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        public class NativeBookingPropertySectionViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView CityNameItemTV;
            public RecyclerView ActualPropertyListView;

            public NativeBookingPropertySectionViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                CityNameItemTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.CityNameTV);
                ActualPropertyListView = itemview.FindViewById<RecyclerView>(Resource.Id.ActualPropertyListView);

            }

        }
    }
}
