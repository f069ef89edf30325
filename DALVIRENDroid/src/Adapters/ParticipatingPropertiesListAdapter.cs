/*
 * Shows a list of countries in which each row has a tappable caption that expands or collapses a
 * nested list of that country's cities, and each city holds rows for its properties.
 * OnCreateViewHolder inflates the row, and the view holder looks up the caption, the nested
 * container and a divider. OnBindViewHolder then fills the caption, swaps in a fresh toggle
 * handler and inflates city and property rows into the container. Views are matched by tag: the
 * container carries the country name, city rows the city name and property rows the property code.
 * These tags decide both what the toggle finds and which rows are skipped as duplicates.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using Android.Support.V7.Widget;
using System.Collections.Generic;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.CustomRenderers;
using Android.Views.InputMethods;

namespace DALVIREN.Droid.Adapters
{
    public class ParticipatingPropertiesListAdapter
        : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        Context context;
        LayoutInflater mInflater;
        List<Country> CountriesList;
        public event EventHandler<Core.Models.Reservation> ItemClick;
        /// <summary>
        /// Suffix added to a city row's tag when the city has the same name as its country,
        /// compared ignoring case, so that row's tag differs from the country tag placed on the
        /// container.
        /// </summary>
        string ExtraTagForSameCityCountry = "ExtraTag";
        public ParticipatingPropertiesListAdapter(Context context, List<Country> countriesList)
        {
            this.context = context;
            mInflater = LayoutInflater.From(context);
            CountriesList = countriesList;
        }

        public override int ItemCount
        {
            get => CountriesList.Count;
        }

        /// <summary>
        /// Replace the contents of a view called by the RecyclerView.LayoutManager
        /// </summary>
        /// <param name="holder"></param>
        /// <param name="position"></param>
        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            Country country = CountriesList[position];
            var vh = holder as ParticipatingPropertiesViewHolder;
            vh.CaptionTextView.Text = country.CountryName;
            vh.CaptionTextView.Clickable = true;
            // FindViewWithTag checks the view itself before its children, so the toggle below
            // finds the container by this tag and shows or hides the whole city list.
            vh.BaseVerticalLayout.Tag =country.CountryName;
            // Removes the handler attached by the previous bind of this holder before the new one
            // is added, so a tap runs only one toggle.
            if (vh.CaptionClickHandler != null)
            {
                vh.CaptionTextView.Click -= vh.CaptionClickHandler;
            }
            // Collapsing shows the plus icon and the divider; expanding shows the minus icon and
            // hides the divider.
            vh.CaptionClickHandler = delegate (object sender, EventArgs args)
            {
                var item = vh.BaseVerticalLayout.FindViewWithTag(country.CountryName);
                if (item != null)
                {
                    if (item.Visibility == ViewStates.Visible)
                    {
                        item.Visibility = ViewStates.Gone;
                        vh.CaptionTextView.SetCompoundDrawablesWithIntrinsicBounds(null, null, context.GetDrawable(Resource.Drawable.plus_btn), null);
                        vh.DividerLine.Visibility = ViewStates.Visible;
                        vh.CaptionTextView.Hint = "Expand button";
                    }
                    else {
                        item.Visibility = ViewStates.Visible;
                        vh.CaptionTextView.SetCompoundDrawablesWithIntrinsicBounds(null, null, context.GetDrawable(Resource.Drawable.minus_btn), null);
                        vh.DividerLine.Visibility = ViewStates.Gone;
                    }
                }
            };
            vh.CaptionTextView.Click += vh.CaptionClickHandler;

            //for cities
            var cities = CountriesList[position].CityList;
            for (int cityIndex = 0; cityIndex < cities.Count; cityIndex++)
            {
                //cities list
                var city = cities[cityIndex];
                // Each bind inflates new city and property rows; the tag checks further down
                // decide which of them are actually added.
                var cityview = mInflater.Inflate(Resource.Layout.nested_expandable_layout, null);
                cityview.Tag = city.CityName;
                // Example: country "Singapore" with city "singapore" gives the city row the tag
                // "singaporeExtraTag".
                if (city.CityName.ToLower().Equals(country.CountryName.ToLower()))
                {
                    cityview.Tag = city.CityName+ExtraTagForSameCityCountry;
                }
                var ll_expandcity_img = cityview.FindViewById<LinearLayout>(Resource.Id.ll_expandcity_img);
                var tvCity = cityview.FindViewById<DalvirenCustomTextView>(Resource.Id.tvCity);
                tvCity.Text = city.CityName;

                //for properties
                var properties = city.PropertyList;
                for (int propertyIndex = 0; propertyIndex < properties.Count; propertyIndex++)
                {
                    var property = city.PropertyList[propertyIndex];
                    var propertyView = mInflater.Inflate(Resource.Layout.nested_expandable_end_child, null);
                    var property_name = propertyView.FindViewById<DalvirenCustomTextView>(Resource.Id.property_name);
                    propertyView.Tag = property.PropertyCode;
                    property_name.Text = property.PropertyName;
                    // Skips a property whose code is already present in this city row, so a
                    // repeated code in PropertyList yields one row.
                    if (ll_expandcity_img.FindViewWithTag(property.PropertyCode) == null)
                    {
                        ll_expandcity_img.AddView(propertyView);
                    }
                }
                // A city is added only when no view in the container has its name as a tag yet, so
                // rebinding the same holder does not append the cities again.
                if (vh.BaseVerticalLayout.FindViewWithTag(city.CityName) == null)
                {
                    vh.BaseVerticalLayout.AddView(cityview);
                }
                else if (city.CityName.ToLower().Equals(country.CountryName.ToLower()) && vh.BaseVerticalLayout.FindViewWithTag(city.CityName + ExtraTagForSameCityCountry) == null) {
                    // Reached for a city whose name exactly matches the container's country tag:
                    // the name lookup above finds the container itself, so the row is added under
                    // its suffixed tag unless such a row already exists. Example: country and city
                    // both "Singapore" add "SingaporeExtraTag" once.
                    vh.BaseVerticalLayout.AddView(cityview);
                }
            }
            // Every bind leaves the city list collapsed; a tap on the caption reveals it.
            vh.BaseVerticalLayout.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// called by the layout manager when it needs a new view
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="viewType"></param>
        /// <returns></returns>
        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {

            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.participating_properties_list_item, parent, false);
            return new ParticipatingPropertiesViewHolder(itemView);
        }

        // Event handler for item clicks:
        void OnClick(Core.Models.Reservation obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        /// <summary>
        /// RecyclerView pools holders by view type, so returning the position gives every row its
        /// own type, and a holder is only rebound for the position it was created for.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public class ParticipatingPropertiesViewHolder
            : Android.Support.V7.Widget.RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView CaptionTextView { get; set; }
            public LinearLayout BaseVerticalLayout { get; set; }
            public View DividerLine { get; set; }
            /// <summary>
            /// Handler attached to the caption by the latest bind, kept so that the next bind can
            /// detach it.
            /// </summary>
            public EventHandler CaptionClickHandler { get; set; }

            public ParticipatingPropertiesViewHolder(View itemview)
                : base(itemview)
            {
                CaptionTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_country_name);
                BaseVerticalLayout = itemview.FindViewById<LinearLayout>(Resource.Id.ll_participate);
                DividerLine = itemview.FindViewById<View>(Resource.Id.country_divider_line);

            }
        }
    }
}
