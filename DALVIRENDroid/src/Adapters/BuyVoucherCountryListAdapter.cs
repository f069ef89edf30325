/*
 * Lists voucher countries in a RecyclerView and bolds where a fixed search text first appears in
 * each CountryName, ignoring case. Row and title taps are wired once per holder to OnClick, which
 * raises ItemClick with the holder's position. Callers then look up the country in Countries. The
 * adapter never changes the list itself, so any change made by a caller shows only after the
 * adapter is notified.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.CustomRenderers;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;

namespace DALVIREN.Droid.Adapters
{
    public class BuyVoucherCountryListAdapter : RecyclerView.Adapter
    {
        public List<VoucherCountry> Countries;

        private string filteredText;

        public event EventHandler<int> ItemClick;

        public BuyVoucherCountryListAdapter(List<VoucherCountry> dataList, string text)
        {
            Countries = dataList;
            filteredText = text;
        }

        public override int ItemCount => Countries.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as BuyVoucherCountryListViewHolder;

            HighlightSearchedText(viewHolder.NameTextView, Countries[position]);
            viewHolder.NameTextView.Clickable = true;
            // The tap handler is attached once in the holder and passes the holder's current position.
        }

        /// <summary>
        /// Any bind that finds no search text, or no match, sets the plain CountryName. This clears
        /// spans left on a reused view.
        /// </summary>
        private void HighlightSearchedText(DalvirenCustomTextView textview, VoucherCountry country)
        {
            if (!string.IsNullOrEmpty(filteredText))
            {
                // Lowercasing is written back to the field, so the text stays lowercased for every
                // later bind.
                filteredText = filteredText.ToLower();
                var builder = new SpannableStringBuilder();
                // Both sides are lowercased, so "ger" matches "Germany" at start 0. With end 3,
                // "Ger" is bolded.
                var start = country.CountryName.ToLower().IndexOf(filteredText);
                var boldName = new SpannableString(country.CountryName);
                if (start != -1)
                {
                    var end = start + filteredText.Length;                   
                    boldName.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), start, end, SpanTypes.ExclusiveExclusive);
                    builder.Append(boldName);
                    textview.SetText(builder, TextView.BufferType.Spannable);

                }
                else
                    textview.Text = country.CountryName;
            }
            else
                textview.Text = country.CountryName;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.buy_voucher_item, parent, false);
            return new BuyVoucherCountryListViewHolder(itemView, OnClick);
        }

        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        /// <summary>
        /// A view type per position means holders are recycled only for that same position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        /// <summary>
        /// Ids are the positions themselves, so an id follows the row slot, not the country.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public class BuyVoucherCountryListViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView NameTextView { get; set; }

            public BuyVoucherCountryListViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                NameTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_name);
                // The title consumes taps once it is clickable, so both the row and the title
                // forward Position to the adapter.
                itemview.Click += (sender, e) => listener(Position);
                NameTextView.Click += (sender, e) => listener(Position);
            }
        }
    }
}
