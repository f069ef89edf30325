/*
 * Feeds a list of CountryData into an adapter view and shows each country's name. Collapsed views
 * come from the RegionListItemLayout row, reusing a recycled view when one is passed in. Drop-down
 * rows come from the base adapter's item resource, with the text set to black. The list given to
 * the constructor backs Count and both views, and each item id is just its position.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;

namespace DALVIREN.Droid.CustomRenderers
{
    public class DalvirenCustomNationalityAdapter : ArrayAdapter<CountryData>
    {
		readonly LayoutInflater inflater;
        List<CountryData> contryList;
        public DalvirenCustomNationalityAdapter(Context context,int ResourceId,List<CountryData> items) : base(context,ResourceId,items)
        {
            inflater = LayoutInflater.FromContext(context);
            contryList = items;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            // The cast requires the root of the constructor's resource to be a TextView.
            var view = (TextView)base.GetDropDownView(position, convertView, parent);
            view.Text = contryList[position].name;
            view.SetTextColor(Color.Black);
            return view;
        }

        public override int Count => contryList.Count;


        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? inflater.Inflate(Resource.Layout.RegionListItemLayout, parent, false);

            CountryData item = contryList[position];
            view.FindViewById<TextView>(Resource.Id.nationality_text).Text = item.name;
            
            return view;
        }
    }
}
