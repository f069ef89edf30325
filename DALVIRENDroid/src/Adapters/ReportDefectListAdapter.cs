/*
 * Lists defect categories and reports taps as row positions. Each bind asks ReportDefectViewModel
 * for a title by category id, falls back to the category's own name, and puts a right arrow at the
 * end of the row. The holder turns a click into a position, and OnClick raises ItemClick with it.
 * The subscriber then looks the category up in DefectList by that index.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The defect categories the property takes reports for, titled in the current language.
    /// Tapping a row raises ItemClick with its position in DefectList.
    /// </summary>
    public class ReportDefectListAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        public List<ReportDefectService> DefectList;
        LangReportDefect langReportDefect;
        Context mContext;
        ReportDefectViewModel DefectViewModel;
        public event EventHandler<int> ItemClick;

        public ReportDefectListAdapter(ReportDefectViewModel reportDefectViewModel, Context context, List<ReportDefectService> dataList, LangReportDefect langDefect)
        {
            DefectList = dataList;
            langReportDefect = langDefect;
            mContext = context;
            DefectViewModel = reportDefectViewModel;
        }

        public override int ItemCount => DefectList.Count;

        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var defectService = DefectList[position];
            var vh = holder as ReportDefectListViewHolder;
            var title = DefectViewModel.GetTitleFromDefectCategory(defectService.CategoryId);
            // When the view model gives null or an empty string for the category id, CategoryName
            // is shown instead.
            vh.CaptionTextView.Text = string.IsNullOrEmpty(title) ? defectService.CategoryName : title;
            // The arrow is set on every bind, so recycled rows always carry it. The left, top and
            // bottom slots are given null, which leaves them without a drawable.
            vh.CaptionTextView.SetCompoundDrawablesWithIntrinsicBounds(null, null, mContext.GetDrawable(Resource.Drawable.right_arrow), null);
        }

        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.report_defect_list_item, parent, false);
            return new ReportDefectListViewHolder(itemView, OnClick);
        }

        void OnClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        public class ReportDefectListViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView CaptionTextView;

            public ReportDefectListViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                CaptionTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.defectCategoryTextView);
                // Position is read when the click happens, so the index refers to where the row
                // sits at that moment, not where it was first bound.
                itemview.Click += (sender, e) => listener(base.Position);
            }
        }
    }
}
