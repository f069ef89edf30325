/*
 * Shows search results as RecyclerView rows and bolds the first case-insensitive match of the
 * filter text in each item name. Section-title rows skip the highlight. A tap on the row or on its
 * text view reaches OnClick through the holder and is raised as ItemClick with the holder's
 * position. The filter text is fixed at construction and is stored back in lowercase on the first
 * bind of a row that is not a title.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Widget;
using Android.Graphics;
using Android.Views;
using Android.Runtime;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Droid.CustomRenderers;
using Android.Text;
using static Android.Widget.TextView;
using Android.Text.Style;

namespace DALVIREN.Droid.Adapters
{
    public class BuyVoucherCollectiveSearchListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Both ItemCount and OnBindViewHolder read this list directly, so a change to it only
        /// shows once the RecyclerView is told to refresh.
        /// </summary>
        public List<BuyVoucherCollectiveSearchItemAndroid> SearchItems;
        string filteredText;

        public BuyVoucherCollectiveSearchListAdapter(List<BuyVoucherCollectiveSearchItemAndroid> dataList, string text)
        {
            SearchItems = dataList;
            filteredText = text;
        }

        public override int ItemCount
        {
            get
            {

                return SearchItems.Count;


            }
        }


        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as BuyVoucherCountryListViewHolder;
            HighlightSearchedText(vh.NameTextView, SearchItems[position]);
            vh.NameTextView.Clickable = true;
        }

        void HighlightSearchedText(DalvirenCustomTextView textview, BuyVoucherCollectiveSearchItemAndroid item)
        {
            // Section titles skip highlighting and are always drawn in plain black.
            if (item.DisplaySection == (int)BuyVoucherCollectiveSearchItemAndroid.ItemSection.SectionTitle)
            {
                textview.Text = item.DisplayItemName;
                textview.SetTextColor(Color.Black);
                return;
            }
            // An empty or null filter falls through to plain text, and the color set by an earlier
            // bind is left unchanged.
            if (!string.IsNullOrEmpty(filteredText))
            {
                textview.SetTextColor(Color.ParseColor("#4D4D4D"));
                // The field is overwritten with its lowercase form so that both sides of the
                // IndexOf below are compared in lowercase.
                filteredText = filteredText.ToLower();
                var sb = new SpannableStringBuilder();
                // For example, filter "par" and name "Paris": "paris".IndexOf("par") is 0, endPos
                // is 3, and "Par" is drawn bold.
                int startPos = item.DisplayItemName.ToLower().IndexOf(filteredText);
                SpannableString spanString = new SpannableString(item.DisplayItemName);

                // When there is no match, the name is shown plain but keeps the grey set above.
                if (startPos == -1)
                {
                    textview.Text = item.DisplayItemName;
                    return;
                }

                int endPos = startPos + filteredText.Length;
                // ExclusiveExclusive keeps the bold from spreading to text inserted at either edge
                // of the matched range.
                spanString.SetSpan(new StyleSpan(TypefaceStyle.Bold), startPos, endPos, SpanTypes.ExclusiveExclusive);
                sb.Append(spanString);
                textview.SetText(sb, BufferType.Spannable);
            }
            else
            {
                textview.Text = item.DisplayItemName;
            }
        }

        public event EventHandler<int> ItemClick;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).
                   Inflate(Resource.Layout.nativebookingcountrylistitem, parent, false);

            return new BuyVoucherCountryListViewHolder(itemView, OnClick);
        }

        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        /// <summary>
        /// Returning the position makes every row its own view type, so a holder is only ever
        /// rebound to the same position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public class BuyVoucherCountryListViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView NameTextView { get; set; }

            public BuyVoucherCountryListViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                NameTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.TypeName);

                // The row and its text view both report the holder's Position, so a tap on either
                // one raises the same ItemClick.
                itemview.Click += (sender, e) => listener(Position);
                NameTextView.Click += (sender, e) => listener(Position);
            }
        }
    }
}
