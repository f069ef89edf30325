/*
 * Copies the given points history into activityList and binds each row's title, date and points.
 * The title falls back to the property name when no display title is returned. Later pages are
 * appended with UpdateList, and ItemCount follows the list. Each view holder gets OnClick, which
 * raises ItemClick with the position the holder reports at tap time. The language data is loaded
 * once, in the constructor.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The points-history rows of the account activity screen: title, date and signed points.
    /// Pages loaded later are appended with UpdateList; ItemClick gives the row position in
    /// activityList.
    /// </summary>
    public class AccountActivityRecycleAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Public and changed in place by UpdateList. Positions from ItemClick index into this
        /// list.
        /// </summary>
        public List<PointsHistory> activityList;
        public event EventHandler<int> ItemClick;
        LangAccountActivity langAccountActivity;

        public AccountActivityRecycleAdapter(List<PointsHistory> list)
        {
            // Copied so appends here don't change the caller's list.
            activityList = new List<PointsHistory>(list);
            langAccountActivity = (LangAccountActivity)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangAccountActivity());
        }

        public void UpdateList(List<PointsHistory> list)
        {
            // No change notification is raised here, so the RecyclerView shows the added rows only
            // after a notify call or a rebind.
            activityList.AddRange(list);
        }

        public override int ItemCount => activityList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as AccountActivityViewHolder;
            var item = activityList[position];
            // When GetDisplayTitle returns null, the row shows propertyName instead.
            vh.TitleTextView.Text = item.GetDisplayTitle(langAccountActivity) ?? item.propertyName;
            vh.DateTextView.Text = item.Date;
            vh.PointsTextView.Text = item.GetPoints;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.account_activity_list_item, parent, false);
            // OnClick is passed in so taps on any holder come out as this adapter's ItemClick
            // event.
            return new AccountActivityViewHolder(itemView, OnClick);
        }

        void OnClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        public class AccountActivityViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView TitleTextView;
            public DalvirenCustomTextView DateTextView;
            public DalvirenCustomTextView PointsTextView;

            public AccountActivityViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                TitleTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.account_activity_item_title);
                DateTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.account_activity_item_date);
                PointsTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.account_activity_item_points);
                // The position is read when the tap happens, not when the holder is built, so a
                // recycled holder reports the row it shows now.
                itemview.Click += (sender, e) => listener(base.Position);
            }
        }
    }
}
