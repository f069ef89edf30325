/*
 * Binds each ExpiringPoint into a two-text row built from expiring_points_list_item, formatting
 * the point count and showing the date text as it comes.
 */
using System.Collections.Generic;
using System.Globalization;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The member's expiring points: the points and the month they expire, a row each.
    /// </summary>
    public class ExpiringPointsListAdapter : RecyclerView.Adapter
    {
        List<ExpiringPoint> pointsList;

        public ExpiringPointsListAdapter(List<ExpiringPoint> list)
        {
            pointsList = list;
        }

        public override int ItemCount => pointsList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as ExpiringPointsViewHolder;
            var point = pointsList[position];
            // N0 means grouped digits with no decimal places, using the culture held in
            // CommonUtility.USCulture rather than the device's, so the grouping doesn't change
            // with the device locale; under a comma-grouping culture, 12345 reads "12,345".
            vh.PointsTextView.Text = point.points.ToString("N0", CommonUtility.USCulture);
            // The date is already a string and is shown without further formatting.
            vh.DateTextView.Text = point.Date;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.expiring_points_list_item, parent, false);
            return new ExpiringPointsViewHolder(itemView);
        }

        public class ExpiringPointsViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView PointsTextView;
            public DalvirenCustomTextView DateTextView;

            public ExpiringPointsViewHolder(View itemview) : base(itemview)
            {
                PointsTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.expiring_points_item_points);
                DateTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.expiring_points_item_date);
            }
        }
    }
}
