/*
 * Shows each key/value pair of the list as a row, with the value as its title, and marks the row
 * whose key equals selectedKey. selectedKey starts as the preferred language passed in and changes
 * only through a tap, which rebinds every row so the tick moves before the listener and ItemClick
 * hear of the choice.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Droid.Activities.Fragments;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The languages to choose from (code and display name), the chosen one ticked. A tap ticks
    /// the row, tells the listener the language and raises ItemClick with the position.
    /// </summary>
    public class LanguageListAdapter : RecyclerView.Adapter
    {
        public List<KeyValuePair<string, string>> LanguageList;
        public event EventHandler<int> ItemClick;
        LanguageAdapterChangeInterface mListener;
        string selectedKey;

        public LanguageListAdapter(List<KeyValuePair<string, string>> list, string preferredLanguage, LanguageAdapterChangeInterface listener)
        {
            LanguageList = list;
            selectedKey = preferredLanguage;
            mListener = listener;
        }

        public override int ItemCount => LanguageList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as OptionViewHolder;
            var language = LanguageList[position];
            vh.TitleTextView.Text = language.Value;
            vh.SubTitleTextView.Visibility = ViewStates.Gone;
            // Keys are compared ignoring case, so "EN" matches "en"; Invisible keeps the tick's
            // space so the titles line up across rows.
            vh.CheckImageView.Visibility = string.Equals(language.Key, selectedKey, StringComparison.OrdinalIgnoreCase) ? ViewStates.Visible : ViewStates.Invisible;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.preference_option_list_item, parent, false);
            return new OptionViewHolder(itemView, OnClick);
        }

        void OnClick(int position)
        {
            selectedKey = LanguageList[position].Key;
            // Rebinds all rows so the old tick disappears and the new one appears.
            NotifyDataSetChanged();
            // The listener receives the whole pair, both the code and the display name.
            mListener.OnLanguageChange(LanguageList[position]);
            ItemClick?.Invoke(this, position);
        }
    }
}
