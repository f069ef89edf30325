/*
 * Binds each region of the list into a row whose caption is the region name, and fills the row's
 * vertical layout with views built on the fly for every city and property under it. Nothing is
 * cached: each bind clears and re-inflates the nested city and property views, so their number
 * follows the data of the region being shown.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The properties taking part in an offer, a row per region: under the region each city of
    /// each country with the names of its properties.
    /// </summary>
    public class CustomParticipatingPropertyAdapter : RecyclerView.Adapter
    {
        Context context;
        LayoutInflater mInflater;
        List<PropertyOffer> regionList;

        public CustomParticipatingPropertyAdapter(Context context, List<PropertyOffer> list)
        {
            this.context = context;
            mInflater = LayoutInflater.From(context);
            regionList = list;
        }

        public override int ItemCount => regionList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as RegionViewHolder;
            var region = regionList[position];
            vh.CaptionTextView.Text = region.Region;
            // Holders are recycled, so the city views of the region last shown here must be
            // removed before this region's are added, or they would pile up under the caption.
            vh.BaseVerticalLayout.RemoveAllViews();
            // A missing country, city or property list is treated as empty, so that level simply
            // adds nothing.
            foreach (var country in region.CountryList ?? new List<CountryList>())
            {
                foreach (var city in country.CityList ?? new List<CityList>())
                {
                    // Inflated without a parent and added by hand, one city view per city across
                    // all countries: two countries with three cities and one city give four city
                    // views.
                    var cityView = mInflater.Inflate(Resource.Layout.nested_expandable_layout, null);
                    // The caption joins city and country, so City "Lyon" in Country "France" reads
                    // "Lyon, France".
                    cityView.FindViewById<DalvirenCustomTextView>(Resource.Id.tvCity).Text = city.City + ", " + country.Country;
                    var propertiesLayout = cityView.FindViewById<LinearLayout>(Resource.Id.ll_expandcity_img);
                    foreach (var property in city.PropertyList ?? new List<PropertyList>())
                    {
                        var propertyView = mInflater.Inflate(Resource.Layout.nested_expandable_end_child, null);
                        propertyView.FindViewById<DalvirenCustomTextView>(Resource.Id.property_name).Text = property.PropertyName;
                        // Each property name becomes a child view inside its city's inner layout,
                        // not a direct child of the region row.
                        propertiesLayout.AddView(propertyView);
                    }
                    vh.BaseVerticalLayout.AddView(cityView);
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.participating_properties_list_item, parent, false);
            return new RegionViewHolder(itemView);
        }

        public class RegionViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView CaptionTextView;
            public LinearLayout BaseVerticalLayout;

            public RegionViewHolder(View itemview) : base(itemview)
            {
                CaptionTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_country_name);
                BaseVerticalLayout = itemview.FindViewById<LinearLayout>(Resource.Id.ll_participate);
            }
        }
    }
}
