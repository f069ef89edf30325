/*
 * Lists filter option strings as rows with a checkbox, where tapping anywhere on a row flips the
 * box and hands the new state and the row index to a callback supplied by the caller. On each
 * bind, the tick is read from either the apartment or the property info model of the view model,
 * picked by isFromApartment, unless the clear-all flag forces it off. Each holder keeps the last
 * row handler it was given, so the next bind can detach it before attaching one that captures the
 * new position.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    class NativeBookingFilterListItemAdapter : RecyclerView.Adapter
    {
        Context context;
        public event EventHandler<int> ItemClick;
        List<string> filterItems;
        Action<bool, int> CheckboxCheckedEvent;
        List<KeyValuePair<FilterCategories, string>> SelectedFilters;
        FilterCategories filterCategories;
        NativeBookingViewModel nativeBookingViewModel;
        bool ClearAllFlag;
        bool isFromApartment;

        /// <summary>
        /// The items are read by position on every bind, so changes to them must be followed by a
        /// notify call; ClearAllFlag makes every row bind unticked regardless of the saved
        /// selection.
        /// </summary>
        public NativeBookingFilterListItemAdapter(Context context, List<string> items, Action<bool, int> CheckboxCheckedEvent1, List<KeyValuePair<FilterCategories, string>> SelectedFilters1, FilterCategories filterCategories1, NativeBookingViewModel nativeBookingViewModel1, bool ClearAllFlag1, bool isFromApartment1)
        {
            this.context = context;
            this.filterItems = items;
            this.CheckboxCheckedEvent = CheckboxCheckedEvent1;
            this.SelectedFilters = SelectedFilters1;
            this.filterCategories = filterCategories1;
            this.nativeBookingViewModel = nativeBookingViewModel1;
            this.ClearAllFlag = ClearAllFlag1;
            this.isFromApartment = isFromApartment1;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as NativeBookingFilterListItemAdapterViewHolder;
            viewHolder.ItemTextView.Text = filterItems[position];
            // ClearAllFlag unticks every row; otherwise the box follows the saved selection, so a
            // recycled holder does not keep a tick from an earlier row.
            if (ClearAllFlag)
            {
                viewHolder.ItemCheckBox.Checked = false;
            }
            else if (isFromApartment)
            {
                viewHolder.ItemCheckBox.Checked = nativeBookingViewModel.ApartmentInfoModel.IsFilterCategoryPresentInSelectedList(filterCategories, filterItems[position]);
            }
            else
            {
                viewHolder.ItemCheckBox.Checked = nativeBookingViewModel.PropertyInfoModel.IsFilterCategoryPresentInSelectedList(filterCategories, filterItems[position]);
            }

            // A recycled holder still carries the handler from its previous bind, and detaching it
            // first keeps one handler per row. Without this, a holder bound to row 2 and then
            // reused for row 7 would run both handlers on a tap, flipping the box twice so it ends
            // unchanged, and report both 2 and 7.
            if (viewHolder.ParentClickHandler != null)
            {
                viewHolder.ParentLL.Click -= viewHolder.ParentClickHandler;
            }
            // The handler captures position at bind time, so if rows are inserted or removed
            // without a rebind, the callback gets an index from the old order.
            viewHolder.ParentClickHandler = (object a, EventArgs c) =>
            {
                if (viewHolder.ItemCheckBox.Checked)
                {
                    viewHolder.ItemCheckBox.Checked = false;
                }
                else
                {
                    viewHolder.ItemCheckBox.Checked = true;
                }
                // The callback receives the state after the flip, so a tap on an unticked row
                // reports true.
                CheckboxCheckedEvent(viewHolder.ItemCheckBox.Checked, position);
            };
            viewHolder.ParentLL.Click += viewHolder.ParentClickHandler;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.template_itemview_nativebookingfilterlistitem, parent, false);
            return new NativeBookingFilterListItemAdapterViewHolder(itemView, OnClick);
        }

        void OnClick(int obj) => ItemClick?.Invoke(this, obj);

        public override int ItemCount
        {
            get
            {
                return filterItems.Count;
            }
        }

        public class NativeBookingFilterListItemAdapterViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView ItemTextView;
            public CheckBox ItemCheckBox;
            public LinearLayout ParentLL;
            /// <summary>
            /// This is the exact delegate that was added, so bind can unsubscribe it; a newly built
            /// lambda would not match, and removing it would do nothing.
            /// </summary>
            internal EventHandler ParentClickHandler;
            public NativeBookingFilterListItemAdapterViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                ItemTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.itemTextView);
                ItemCheckBox = itemview.FindViewById<CheckBox>(Resource.Id.itemCheckBox);
                ParentLL = itemview.FindViewById<LinearLayout>(Resource.Id.parentLL);
                // With the box not clickable, touches go to the row layout, so the row handler is
                // the only path that changes the tick and fires the callback.
                ItemCheckBox.Clickable = false;
            }
        }
    }
}
