/*
 * Shows a bottom sheet list of sort options, one row per entry of a dictionary that maps each
 * option to whether it is currently selected. OnCreateViewHolder inflates a row and gives the
 * holder the OnClick callback. The row's tap passes the holder position back, and OnClick raises
 * ItemClick so the owner can react. OnBindViewHolder fills each row's label, tick and divider from
 * the dictionary entry at that position. When the sheet sorts properties and the view model
 * reports no rate data, the two rate options are drawn in a lighter colour; UpdateValues replaces
 * the entries in place and redraws the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    class NativeBookingBottomsheetAdapter : RecyclerView.Adapter
    {
        Context context;
        /// <summary>
        /// Holds the caller's dictionary instance, not a copy, so UpdateValues clears and refills
        /// that same object.
        /// </summary>
        Dictionary<PropertyListSortingOptions, bool> SortingDictionary = null;
        LangNativeBooking langNativeBooking;
        /// <summary>
        /// True when the sheet sorts properties; only then can the rate options be drawn in the
        /// lighter colour.
        /// </summary>
        bool IsFromPropertySort;
        NativeBookingViewModel nativebookingviewmodel;
        public event EventHandler<int> ItemClick;
        public NativeBookingBottomsheetAdapter(Context context, Dictionary<PropertyListSortingOptions, bool> sortingOptions, LangNativeBooking langNativeBooking1,NativeBookingViewModel nativebookingviewmodel1, bool IsFromPropertySort1)
        {
            this.context = context;
            this.SortingDictionary = sortingOptions;
            this.langNativeBooking = langNativeBooking1;
            this.nativebookingviewmodel = nativebookingviewmodel1;
            IsFromPropertySort = IsFromPropertySort1;
        }

        public override int ItemCount
        {
            get { return SortingDictionary.Count; }
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Row order is the dictionary's enumeration order. ElementAt walks the entries on
            // every bind, so binding row n steps over n entries.
            KeyValuePair<PropertyListSortingOptions, bool> keyValuePair = SortingDictionary.ElementAt(position);
            NativeBookingBottomsheetAdapterViewHolder itemholder = holder as NativeBookingBottomsheetAdapterViewHolder;
            itemholder.ListTitleTV.Text = GetSortingDisplayString(keyValuePair.Key);
            // With property sorting and no rate data, Lowest_Rate and Highest_Rate get the lighter
            // colour and other options are not recoloured here; every other case uses the darker
            // colour.
            if (IsFromPropertySort && !nativebookingviewmodel.IsRateDataAvailable)
            {
                if(keyValuePair.Key == PropertyListSortingOptions.Lowest_Rate || keyValuePair.Key == PropertyListSortingOptions.Highest_Rate)
                {
                    itemholder.ListTitleTV.SetTextColor(Color.ParseColor("#B2B2B2"));
                }
            }
            else
            {
                itemholder.ListTitleTV.SetTextColor(Color.ParseColor("#4D4D4D"));
            }
            // The bool in the pair marks the selected option, which is the only row that shows the
            // tick.
            if (keyValuePair.Value)
            {
                itemholder.TickImageview.Visibility = Android.Views.ViewStates.Visible;
            }
            else
            {
                itemholder.TickImageview.Visibility = Android.Views.ViewStates.Gone;
            }
            // The last row hides its divider so the list ends without a trailing line; with 4
            // options, only position 3 hides it.
            if (position == SortingDictionary.Count - 1)
            {
                itemholder.BottomTextLineView.Visibility = Android.Views.ViewStates.Gone;
            }
            else
            {
                itemholder.BottomTextLineView.Visibility = Android.Views.ViewStates.Visible;
            }
            // The tap handler is attached once in the holder and passes the holder's current position.
        }

        /// <summary>
        /// Maps each sort option to its localized label from the language bundle; an option with no
        /// case here yields an empty label.
        /// </summary>
        string GetSortingDisplayString(PropertyListSortingOptions SortCategory)
        {
            switch (SortCategory)
            {
                case PropertyListSortingOptions.Property_Name_AZ:
                    return langNativeBooking.NB_Property_Result_Sort_City_PropertyNameAZ;
                case PropertyListSortingOptions.Property_Name_ZA:
                    return langNativeBooking.NB_Property_Result_Sort_City_PropertyNameZA;
                case PropertyListSortingOptions.Lowest_Rate:
                    return langNativeBooking.NB_Property_Result_Sort_City_Lowest_Rate;
                case PropertyListSortingOptions.Highest_Rate:
                    return langNativeBooking.NB_Property_Result_Sort_City_Highest_Rate;
                case PropertyListSortingOptions.City_Name_AZ:
                    return langNativeBooking.NB_Property_Result_Sort_Country_CityAZ;
                case PropertyListSortingOptions.City_Name_ZA:
                    return langNativeBooking.NB_Property_Result_Sort_Country_CityZA;
                case PropertyListSortingOptions.Total_Stay:
                    return langNativeBooking.NB_Property_Result_Total_Stay;
                case PropertyListSortingOptions.Per_Night:
                    return langNativeBooking.NB_Property_Result_Per_Night;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Copies the new entries into the existing dictionary, then NotifyDataSetChanged rebinds
        /// every row so labels and ticks follow the new values.
        /// </summary>
        public void UpdateValues(Dictionary<PropertyListSortingOptions, bool> values)
        {
            SortingDictionary.Clear();
            foreach (var item in values)
            {
                SortingDictionary.Add(item.Key, item.Value);
            }
            NotifyDataSetChanged();
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemview = Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.bottomsheet_booking_homepage_list_layout, parent, false);
            // The holder receives OnClick as its tap callback, which links row taps to ItemClick.
            return new NativeBookingBottomsheetAdapterViewHolder(itemview, OnClick);
        }

        void OnClick(int obj)
        {
            // Raises ItemClick with the tapped position; with no subscribers the tap is ignored.
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        public class NativeBookingBottomsheetAdapterViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView ListTitleTV;
            public ImageView TickImageview;
            public Android.Views.View BottomTextLineView;
            public Android.Widget.RelativeLayout ItemRelativeLayout;

            public NativeBookingBottomsheetAdapterViewHolder(Android.Views.View itemview, Action<int> listener) : base(itemview)
            {
                ListTitleTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ListTitleTV);
                TickImageview = itemview.FindViewById<ImageView>(Resource.Id.TickImageview);
                BottomTextLineView = itemview.FindViewById<Android.Views.View>(Resource.Id.BottomTextLineView);
                ItemRelativeLayout = itemview.FindViewById<Android.Widget.RelativeLayout>(Resource.Id.ItemRelativeLayout);
                // Reads Position at tap time rather than at creation, so a recycled holder reports
                // the row it currently shows.
                ItemRelativeLayout.Click += (a, c) => listener(Position);
            }
        }
    }
}
