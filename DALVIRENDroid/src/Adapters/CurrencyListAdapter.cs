/*
 * Shows each currency as an OptionViewHolder row and keeps one piece of state, selectedCode, which
 * both binding and tapping use. Each holder turns a tap on its row into a call to OnClick with the
 * row's position. OnClick updates selectedCode, rebinds the list, then tells the listener and
 * ItemClick subscribers, in that order.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Core.Models;
using DALVIREN.Droid.Activities.Fragments;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The currencies to choose from, code and name, the chosen one ticked. A tap ticks the row,
    /// tells the listener the currency and raises ItemClick with the position in CurrencyList.
    /// </summary>
    public class CurrencyListAdapter : RecyclerView.Adapter
    {
        public List<CurrencyData> CurrencyList;
        public event EventHandler<int> ItemClick;
        CurrencyAdapterChangeInterface mListener;
        /// <summary>
        /// Starts as the preferred currency; a null value leaves every row unticked.
        /// </summary>
        string selectedCode;

        public CurrencyListAdapter(List<CurrencyData> list, CurrencyAdapterChangeInterface listener, string preferredCurrency)
        {
            CurrencyList = list;
            mListener = listener;
            selectedCode = preferredCurrency;
        }

        public override int ItemCount => CurrencyList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as OptionViewHolder;
            var currency = CurrencyList[position];
            vh.TitleTextView.Text = currency.code;
            vh.SubTitleTextView.Text = currency.name;
            // string Equals is an ordinal, case-sensitive match, so "usd" does not tick a "USD"
            // row; a null code throws here.
            vh.CheckImageView.Visibility = currency.code.Equals(selectedCode) ? ViewStates.Visible : ViewStates.Invisible;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.preference_option_list_item, parent, false);
            return new OptionViewHolder(itemView, OnClick);
        }

        void OnClick(int position)
        {
            // Set before the rebind so every row binds against the new code.
            selectedCode = CurrencyList[position].code;
            // Every row is rebound, which clears the tick from the row chosen before and draws it
            // on the tapped one.
            NotifyDataSetChanged();
            mListener.OnCurrencyChange(CurrencyList[position]);
            ItemClick?.Invoke(this, position);
        }
    }

    /// <summary>
    /// A row of the preference pickers: a title, a second line and a tick for the chosen row.
    /// </summary>
    public class OptionViewHolder : RecyclerView.ViewHolder
    {
        public DalvirenCustomTextView TitleTextView;
        public DalvirenCustomTextView SubTitleTextView;
        public Android.Widget.ImageView CheckImageView;

        public OptionViewHolder(View itemview, Action<int> listener) : base(itemview)
        {
            TitleTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.option_title_textview);
            SubTitleTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.option_subtitle_textview);
            CheckImageView = itemview.FindViewById<Android.Widget.ImageView>(Resource.Id.option_check_imageview);
            // The position is read when tapped, not when the holder is built, so a recycled holder
            // reports the row it now shows.
            itemview.Click += (sender, e) => listener(base.Position);
        }
    }
}
