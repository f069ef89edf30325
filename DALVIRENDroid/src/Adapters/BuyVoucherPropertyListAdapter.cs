/*
 * Lists voucher properties in a RecyclerView and bolds the first case-insensitive match of a
 * search text in each PropertyName. Binding first gives a nameless property a placeholder name and
 * then highlights it. UpdateDataList swaps in new contents while keeping the same list and the
 * same search text. Row and title taps go through OnClick to ItemClick with the holder's position.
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
    public class BuyVoucherPropertyListAdapter : RecyclerView.Adapter
    {
        public List<VoucherProperty> Properties;

        private string filteredText;
        public event EventHandler<int> ItemClick;

        public BuyVoucherPropertyListAdapter(List<VoucherProperty> dataList, string text)
        {
            Properties = dataList;
            filteredText = text;
        }

        public override int ItemCount => Properties.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as BuyVoucherPropertyListViewHolder;
            VoucherProperty item = Properties[position];
            // The placeholder is written into the stored VoucherProperty itself. It stays in
            // Properties, and the highlight search runs against it, so a search for text inside
            // the placeholder bolds it.
            if (string.IsNullOrEmpty(item.PropertyName))
            {
                item.PropertyName = "No property name found";
            }
            viewHolder.NameTextView.Clickable = true;
            // The title tap, attached once in the holder, raises ItemClick with the holder's current position.
            HighlightSearchedText(viewHolder.NameTextView, item);
        }

        /// <summary>
        /// Clears and refills the list instance held since construction instead of replacing the
        /// reference, so whoever passed that list in also sees the new contents.
        /// NotifyDataSetChanged then rebinds every row.
        /// </summary>
        public void UpdateDataList(List<VoucherProperty> dataList)
        {
            Properties.Clear();
            Properties.AddRange(dataList);
            NotifyDataSetChanged();
        }

        private void HighlightSearchedText(DalvirenCustomTextView textview, VoucherProperty property)
        {
            if (!string.IsNullOrEmpty(filteredText))
            {
                // The lowercased text is stored back in the field, so it is lowercased once and
                // reused by later binds.
                filteredText = filteredText.ToLower();
                var builder = new SpannableStringBuilder();
                // For "sea" in "Seaview Hotel", start is 0 and end is 3, so "Sea" is bolded. A
                // result of -1 leaves the name plain.
                var start = property.PropertyName.ToLower().IndexOf(filteredText);

                if (start != -1)
                {
                    var end = start + filteredText.Length;
                    var boldName = new SpannableString(property.PropertyName);
                    boldName.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), start, end, SpanTypes.ExclusiveExclusive);
                    builder.Append(boldName);
                    textview.SetText(builder, TextView.BufferType.Spannable);

                }
                else
                    textview.Text = property.PropertyName;
            }
            else
                textview.Text = property.PropertyName;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.buy_voucher_item, parent, false);
            return new BuyVoucherPropertyListViewHolder(itemView, OnClick);
        }

        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        /// <summary>
        /// Each position gets its own view type, so a holder is reused only at the same position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public class BuyVoucherPropertyListViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView NameTextView { get; set; }

            public BuyVoucherPropertyListViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                NameTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_name);
                // The clickable title would swallow taps that would otherwise reach the row, so
                // both the row and the title report Position.
                itemview.Click += (sender, e) => listener(Position);
                NameTextView.Click += (sender, e) => listener(Position);
            }
        }
    }
}
