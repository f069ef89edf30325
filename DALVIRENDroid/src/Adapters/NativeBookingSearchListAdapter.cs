/*
 * Shows a RecyclerView list of countries, bolding the first case-insensitive match of the current
 * filter text in each country name and reporting taps as item positions. The constructor or
 * UpdateList sets the list and filter. OnCreateViewHolder inflates a row and wires its text view's
 * click to OnClick, which raises ItemClick. OnBindViewHolder then hides the participating icon,
 * puts the search icon on the row's left and sets the name text through HighlightSearchedText.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    class NativeBookingSearchListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// This is the list object the caller passed in, not a copy, so the Clear and AddRange in
        /// UpdateList also change the caller's list.
        /// </summary>
        private List<Core.Models.Output.BookingSearchCountryList> bookingSearchList;

        /// <summary>
        /// Stored as given, then lowercased in place the first time a row is bound while it is
        /// non-empty.
        /// </summary>
        string filteredText;

        Context mContext;

        public event EventHandler<int> ItemClick;

        public NativeBookingSearchListAdapter(Context context, List<Core.Models.Output.BookingSearchCountryList> countries, string filteredText1)
        {
            mContext = context;
            bookingSearchList = countries;
            this.filteredText = filteredText1;
        }

        #region Overloading the methods of Android.Runtime.View Abstraction
        public override int ItemCount
        {
            get { return bookingSearchList.Count; }
        }
        #endregion

        #region Binding the View to a Recyler Cell Content

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            NativeBookingSearchListAdapterViewHolder viewHolder = holder as NativeBookingSearchListAdapterViewHolder;

            Core.Models.Output.BookingSearchCountryList item = bookingSearchList[position];

            // Every bind hides the icon, so a recycled row never keeps a visible icon from earlier
            // use.
            viewHolder.DALVIRENParticipatingIcon.Visibility = ViewStates.Gone;

            viewHolder.SearchListItemTV.Clickable = true;

            // The drawable goes in the left slot; the nulls leave top, right and bottom empty.
            viewHolder.SearchListItemTV.SetCompoundDrawablesWithIntrinsicBounds(mContext.GetDrawable(Resource.Drawable.ic_search_icon), null, null, null);

            HighlightSearchedText(viewHolder.SearchListItemTV, item);
        }

        private void HighlightSearchedText(DalvirenCustomTextView textview, Core.Models.Output.BookingSearchCountryList country)
        {
            if (!string.IsNullOrEmpty(filteredText))
            {
                // Both the filter and the name are lowercased, which makes the match ignore case.
                // For example, filter "AN" and name "France" give "an" found at index 2, so endPos
                // is 4 and "an" is shown bold.
                filteredText = filteredText.ToLower();
                SpannableStringBuilder sb = new SpannableStringBuilder();
                int startPos = country.CountryName.ToLower().IndexOf(filteredText);

                // Only the first match is bolded, because IndexOf returns only the first position.
                // With no match, the name is shown plain.
                if (startPos != -1)
                {
                    int endPos = startPos + filteredText.Length;

                    Android.Text.SpannableString spanText = new Android.Text.SpannableString(country.CountryName);

                    // ExclusiveExclusive keeps text inserted at either edge of the span from
                    // turning bold.
                    spanText.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), startPos, endPos,
                            SpanTypes.ExclusiveExclusive);

                    sb.Append(spanText);
                    textview.SetText(sb, TextView.BufferType.Spannable);
                }
                else
                {
                    textview.Text = country.CountryName;
                }

            }
            else
            {
                // An empty or null filter shows every name unstyled.
                textview.Text = country.CountryName;
            }

        }
        #endregion
        #region Instantiating the Cell CardView
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Passing false lets the RecyclerView attach the row itself, while the parent still
            // supplies layout parameters.
            View ItemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.CustomTextView, parent, false);
            return new NativeBookingSearchListAdapterViewHolder(ItemView, OnClick);
        }

        #endregion

        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        public void UpdateList(List<Core.Models.Output.BookingSearchCountryList> countries, string filteredText1)
        {
            this.filteredText = filteredText1;
            bookingSearchList.Clear();
            bookingSearchList.AddRange(countries);
            // Rebinds every visible row, so each row is highlighted again with the new filter.
            NotifyDataSetChanged();
        }

        #region Inner Class Viewholder Creation
        public class NativeBookingSearchListAdapterViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView SearchListItemTV;
            public Android.Widget.ImageView DALVIRENParticipatingIcon;

            public NativeBookingSearchListAdapterViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                SearchListItemTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.SearchListItemTV);
                DALVIRENParticipatingIcon = itemview.FindViewById<Android.Widget.ImageView>(Resource.Id.DALVIRENParticipatingIcon);
                SearchListItemTV.Click += (sender, e) =>
                {
                    // AdapterPosition is NoPosition while the holder is no longer tied to an item,
                    // such as during a data change, so taps at that time are dropped.
                    if (AdapterPosition != RecyclerView.NoPosition)
                        listener(AdapterPosition);
                };
            }
        }
        #endregion
    }
}
