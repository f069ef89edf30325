/*
 * Shows a list of interest preferences in a RecyclerView and reports taps on them.
 * OnCreateViewHolder inflates a row and wires its text view's click, OnBindViewHolder fills the
 * row from the item at the given position, and a tap looks up the item by the holder's current
 * position and raises ItemClick with it.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Core.Models;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.Activities.Fragments.IntererstPreference;

namespace DALVIREN.Droid.Adapters
{
    public class InterestPreferenceAdapter : RecyclerView.Adapter
    {
        public List<InterestPreference> InterestPrefList;
        public event EventHandler<InterestPreference> ItemClick;
        public List<InterestPreference> SelectedPrefItems;
        public InterestPreferenceListener mListener;

        public InterestPreferenceAdapter(List<InterestPreference> dataList, InterestPreferenceListener listener)
        {
            this.InterestPrefList = dataList;
            // Both fields hold the same list reference, so a change made through one is seen
            // through the other.
            this.SelectedPrefItems = dataList;
            this.mListener = listener;
        }

        public override int ItemCount => this.InterestPrefList.Count;

        public class InterestPreferenceViewHolder : RecyclerView.ViewHolder
        {
            public InterestPreferenceViewHolder(View itemview, System.Action<InterestPreference> listener) : base(itemview)
            {
                this.InterestPrefTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.idTvInterestPrefItem);
                this.InterestPrefLinearLayout = itemview.FindViewById<Android.Widget.LinearLayout>(Resource.Id.idLlMeetingTopicsOuter);
            }

            public DalvirenCustomTextView InterestPrefTextView { get; set; }
            public Android.Widget.LinearLayout InterestPrefLinearLayout { get; set; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var interestPreferenceViewHolder = holder as InterestPreferenceViewHolder;
            var model = InterestPrefList[position];
            interestPreferenceViewHolder.InterestPrefTextView.Text = model.Title;
            // The selected state is set from the model on every bind, so a reused row shows the
            // current item's state and not an earlier one's.
            interestPreferenceViewHolder.InterestPrefTextView.Selected = model.IsSelected;
            interestPreferenceViewHolder.InterestPrefTextView.Tag = model.Code;
            interestPreferenceViewHolder.InterestPrefTextView.Clickable = true;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.interest_preference_item, parent, false);
            var vh = new InterestPreferenceViewHolder(itemView, OnClick);
            // AdapterPosition is read when the tap happens, not when the holder is created, so the
            // item matches the row's position at that moment.
            vh.InterestPrefTextView.Click += (s, arg) => OnClick(InterestPrefList[vh.AdapterPosition]);
            return vh;
        }

        void OnClick(InterestPreference obj)
        {
            // With no subscribers the event is null, and this check avoids invoking it then.
            if (ItemClick != null)
            {
                ItemClick(this, obj);
            }
        }

        public override int GetItemViewType(int position)
        {
            // Every position is its own view type, so a holder is reused only for the position it
            // was made for.
            return position;
        }

        public override long GetItemId(int position)
        {
            // The position also serves as the item id.
            return position;
        }
    }
}
