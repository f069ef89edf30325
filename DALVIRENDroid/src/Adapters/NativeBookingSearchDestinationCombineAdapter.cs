/*
 * Shows a mixed list of search destinations as single-line rows, reusing the view holder of
 * NativeBookingSearchListAdapter with the CustomTextView layout. Each row's text is the
 * PropertyName of the pair's value, with the search text given at construction bolded where it
 * first occurs. Taps go from the reused holder to OnClick and out through ItemClick as the row's
 * position.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// One list of the searched destinations (countries, cities, then properties), bolding the first
    /// case-insensitive match of the search text and raising ItemClick with the tapped row's position.
    /// </summary>
    class NativeBookingSearchDestinationCombineAdapter : RecyclerView.Adapter
    {
        private List<KeyValuePair<NativeBookingSearchDestination, BookingSearchPropertyList>> destinationList;

        string filteredText;

        Context mContext;

        public event EventHandler<int> ItemClick;

        public NativeBookingSearchDestinationCombineAdapter(Context context, List<KeyValuePair<NativeBookingSearchDestination, BookingSearchPropertyList>> destinations, string filteredText1)
        {
            mContext = context;
            destinationList = destinations;
            filteredText = filteredText1;
        }

        public override int ItemCount
        {
            get { return destinationList.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            NativeBookingSearchListAdapter.NativeBookingSearchListAdapterViewHolder viewHolder = holder as NativeBookingSearchListAdapter.NativeBookingSearchListAdapterViewHolder;
            var item = destinationList[position];

            // The reused holder's participating icon is hidden on every row, and a search icon is
            // drawn at the start of the text instead.
            viewHolder.DALVIRENParticipatingIcon.Visibility = ViewStates.Gone;
            viewHolder.SearchListItemTV.Clickable = true;
            viewHolder.SearchListItemTV.SetCompoundDrawablesWithIntrinsicBounds(mContext.GetDrawable(Resource.Drawable.ic_search_icon), null, null, null);

            string name = item.Value.PropertyName ?? string.Empty;
            // Both sides are lowercased so the match ignores case: the name "Grand Hotel" with the
            // search "hot" gives index 6, so characters 6 to 9, "Hot", turn bold. An empty or null
            // search text gives -1 and plain text.
            int startPos = string.IsNullOrEmpty(filteredText) ? -1 : name.ToLower().IndexOf(filteredText.ToLower());
            if (startPos != -1)
            {
                SpannableString spanText = new SpannableString(name);
                // ExclusiveExclusive keeps the bold from spreading to text inserted at either edge
                // of the match.
                spanText.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), startPos, startPos + filteredText.Length, SpanTypes.ExclusiveExclusive);
                viewHolder.SearchListItemTV.SetText(new SpannableStringBuilder().Append(spanText), TextView.BufferType.Spannable);
            }
            else
            {
                // A null name shows as empty text, because it was replaced by an empty string
                // above.
                viewHolder.SearchListItemTV.Text = name;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View ItemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.CustomTextView, parent, false);
            return new NativeBookingSearchListAdapter.NativeBookingSearchListAdapterViewHolder(ItemView, OnClick);
        }

        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }
    }
}
