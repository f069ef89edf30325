/*
 * Shows property names in a dialog list, one row per property, and reports taps through ItemClick
 * with the row position. UpdateList swaps in a new list, such as a filtered one. Positions
 * reported after the swap index into that new list.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using DALVIREN.Core.Models;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    public class ReservationPropertyAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        public List<Property> PropertyList;
        public event EventHandler<int> ItemClick;

        public ReservationPropertyAdapter(List<Property> dataList)
        {
            PropertyList = dataList;
        }

        public override int ItemCount
        {
            get { return PropertyList.Count; }
        }

        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var property = PropertyList[position];
            var vh = holder as ReservationPropertyViewHolder;
            vh.PropertyNameText.Text = property.PropertyName;
        }

        // Called when RecyclerView needs a new ViewHolder of the given type to represent an item.
        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PropertyDialogItemLayout, parent, false);
            return new ReservationPropertyViewHolder(view, OnClick);
        }

        /// <summary>
        /// Raises ItemClick only when someone has subscribed.
        /// </summary>
        private void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);

        }

        /// <summary>
        /// Each position gets its own view type, so holders are not shared between positions.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Stores the new list reference instead of copying it, then NotifyDataSetChanged rebinds
        /// every visible row from it; filtering five properties down to two leaves ItemCount at 2.
        /// </summary>
        public void UpdateList(List<Property> filteredList)
        {
            PropertyList = filteredList;
            NotifyDataSetChanged();
        }

        public class ReservationPropertyViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView PropertyNameText {get; set;}

            [Obsolete]
            public ReservationPropertyViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                PropertyNameText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.propertyLabel);
                // A tap reports base.Position as it stands at tap time, so it matches the current
                // list after an update.
                itemview.Click += (sender, e) => listener(base.Position);
            }

        }

    }
}
