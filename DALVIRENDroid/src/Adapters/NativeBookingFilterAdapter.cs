/*
 * Shows a list of filter sections, one row per title string, and each row holds a nested list that
 * a tap on the title opens and closes. OnCreateViewHolder inflates the row, gives the nested
 * RecyclerView its own vertical LinearLayoutManager and wires the title tap. OnBindViewHolder only
 * sets the title text. The open or closed state lives in the nested view's visibility, and the
 * arrow icon on the right of the title switches to match it.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    class NativeBookingFilterAdapter : RecyclerView.Adapter
    {
        Context context;
        List<string> filterTitles;
        /// <summary>
        /// Replaced each time a row is created, so it holds only the manager of the most recently
        /// created row.
        /// </summary>
        public LinearLayoutManager FilterTypeListItemLM;
        List<string> itemlistdummydata;
        public event EventHandler<int> ItemClick;
        public NativeBookingFilterAdapter(Context context, List<string> titles)
        {
            this.context = context;
            filterTitles = titles;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            FilterListViewHolder viewHolder = holder as FilterListViewHolder;

            // The title comes from filterTitles at the row's position.
            viewHolder.FilterTitleTextView.Text = filterTitles[position];
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemview = Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.nativebooking_filter_types_list_item, parent, false);
            FilterListViewHolder viewHolder = new FilterListViewHolder(itemview, OnClick);
            FilterTypeListItemLM= new LinearLayoutManager(context);
            viewHolder.FilterTypeListItem.SetLayoutManager(FilterTypeListItemLM);
            // The handler is added once per holder, so a recycled row that is bound again still
            // toggles once per tap.
            viewHolder.FilterTitleTextView.Click += (a, c) => { 
                // A nested list that is Gone opens and gets the up arrow; any other state closes
                // it to Gone and shows the down arrow.
                if(viewHolder.FilterTypeListItem.Visibility == Android.Views.ViewStates.Gone)
                {
                    viewHolder.FilterTypeListItem.Visibility = Android.Views.ViewStates.Visible;
                    viewHolder.FilterTitleTextView.SetCompoundDrawablesWithIntrinsicBounds(null,null, context.GetDrawable(Resource.Drawable.ic_highlight_03_up_arrow),null);
                    itemlistdummydata = new List<string> { "A", "B", "C", "D", "E", "F", "G", "H", "IAdapter" };
                }
                else
                {
                    viewHolder.FilterTypeListItem.Visibility = Android.Views.ViewStates.Gone;
                    viewHolder.FilterTitleTextView.SetCompoundDrawablesWithIntrinsicBounds(null, null, context.GetDrawable(Resource.Drawable.ic_highlight_02_down_arrow), null);
                }
            };
            return viewHolder;
        }

        /// <summary>
        /// Raises ItemClick with the given position; with no subscribers nothing happens.
        /// </summary>
        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        public override int ItemCount
        {
            // Row count equals the number of titles passed in; the list is kept by reference, so
            // later changes to it affect the count.
            get { return filterTitles.Count; }
        }
        public class FilterListViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView FilterTitleTextView;
            public RecyclerView FilterTypeListItem;
            public FilterListViewHolder(Android.Views.View itemview, Action<int> listener) : base(itemview)
            {
                FilterTitleTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.FilterTitleTextView);
                FilterTypeListItem = itemview.FindViewById<RecyclerView>(Resource.Id.FilterTypeListItemRV);
                // Disables nested scrolling on the inner list, so it does not send nested scroll
                // events to the outer list.
                FilterTypeListItem.NestedScrollingEnabled = false;
            }
        }

    }
}
