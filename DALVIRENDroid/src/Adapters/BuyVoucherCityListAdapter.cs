/*
 * Shows city names in a RecyclerView and bolds the first case-insensitive match of a search text
 * inside each name. Each holder wires its taps once, when it is created, to the adapter's OnClick.
 * OnClick raises ItemClick with a position, and subscribers read the city from Cities. The search
 * text is set only in the constructor, so showing a different text needs a new adapter.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Droid.CustomRenderers;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;

namespace DALVIREN.Droid.Adapters
{
    public class BuyVoucherCityListAdapter : RecyclerView.Adapter
    {
        public List<string> Cities;

        private string filteredText;

        public event EventHandler<int> ItemClick;

        public BuyVoucherCityListAdapter(List<string> dataList, string text)
        {
            Cities = dataList;
            filteredText = text;
        }

        public override int ItemCount => Cities.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as BuyVoucherCityListViewHolder;
            var item = Cities[position];
            HighlightSearchedText(viewHolder.NameTextView, item);
            viewHolder.NameTextView.Clickable = true;
            // The tap handler is attached once in the holder and passes the holder's current position.
        }

        /// <summary>
        /// Shows the plain name when the search text is null, empty or not found. Every path
        /// assigns the text, so a recycled view never keeps an earlier bold span.
        /// </summary>
        private void HighlightSearchedText(DalvirenCustomTextView textview, string cityName)
        {
            if (!string.IsNullOrEmpty(filteredText))
            {
                var builder = new SpannableStringBuilder();
                // The lowercased text is stored back in the field, so later binds compare against
                // text that is already lowercased.
                filteredText = filteredText.ToLower();
                if (cityName.ToLower().IndexOf(filteredText) != -1) //we've made sure case-insensitive search
                {
                    var start = cityName.ToLower().IndexOf(filteredText);
                    // For search "lon" and city "London", start is 0 and end is 3. The span then
                    // bolds "Lon", because the end index is one past the last matched character.
                    var end = start + filteredText.Length;
                    var boldName = new SpannableString(cityName);
                    boldName.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), start, end, SpanTypes.ExclusiveExclusive);
                    builder.Append(boldName);
                    textview.SetText(builder, TextView.BufferType.Spannable);
                }
                else
                {
                    textview.Text = cityName;
                }
            }
            else
                textview.Text = cityName;
        }


        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.buy_voucher_item, parent, false);
            return new BuyVoucherCityListViewHolder(itemView, OnClick);
        }

        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        /// <summary>
        /// Returning the position makes every row its own view type. A holder is then reused only
        /// for the same position, and OnCreateViewHolder runs once per distinct position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public class BuyVoucherCityListViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView NameTextView { get; set; }

            public BuyVoucherCityListViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                NameTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_name);
                // The title is made clickable when it is bound, so it consumes its own taps. Both
                // views therefore subscribe, and each passes Position as it reads at tap time.
                itemview.Click += (sender, e) => listener(Position);
                NameTextView.Click += (sender, e) => listener(Position);
            }
        }
    }
}
