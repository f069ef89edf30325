/*
 * Shows the member's reported defects and reports taps by row position. Each row prefers the name
 * stored on the defect and asks ReportDefectViewModel for the category's title only when that name
 * is empty. The status code always goes through the view model before display. OnCreateViewHolder
 * wires the holder's click to OnClick, which raises ItemClick. The subscriber resolves the index
 * against DefectList, which is the caller's own list object.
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
    /// The defects the member reported for the stay: category, date and status in the current
    /// language. Tapping a row raises ItemClick with its position in DefectList.
    /// </summary>
    public class ReportDefectStatusAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        public List<MemberDefect> DefectList;
        LangReportDefect langReportDefect;
        Context mContext;
        ReportDefectViewModel DefectViewModel;
        public event EventHandler<int> ItemClick;

        public ReportDefectStatusAdapter(ReportDefectViewModel reportDefectViewModel, Context context, List<MemberDefect> dataList, LangReportDefect langDefect)
        {
            DefectList = dataList;
            langReportDefect = langDefect;
            mContext = context;
            DefectViewModel = reportDefectViewModel;
        }

        public override int ItemCount => DefectList.Count;

        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var defect = DefectList[position];
            var vh = holder as ReportDefectStatusViewHolder;
            // The fallback runs the other way from the category list: RequestName wins, and the
            // category title is used only when RequestName is null or empty.
            vh.NameTextView.Text = string.IsNullOrEmpty(defect.RequestName) ? DefectViewModel.GetTitleFromDefectCategory(defect.CategoryId) : defect.RequestName;
            vh.DateTextView.Text = defect.RequestedDisplayDate;
            // RequestStatus is not shown raw; the view model maps it to the text shown for the
            // current language.
            vh.StatusTextView.Text = DefectViewModel.GetDefectStatusLanguage(defect.RequestStatus);
        }

        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.report_defect_status_item, parent, false);
            // Each new holder gets OnClick as its callback, so every row reaches the same
            // ItemClick event.
            return new ReportDefectStatusViewHolder(itemView, OnClick);
        }

        void OnClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        public class ReportDefectStatusViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView NameTextView, DateTextView, StatusTextView;

            public ReportDefectStatusViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                NameTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.defectStatusNameTextView);
                DateTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.defectStatusDateTextView);
                StatusTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.defectStatusValueTextView);
                // The click reads Position at tap time, so after inserts or removals the index
                // still matches the row the member touched.
                itemview.Click += (sender, e) => listener(base.Position);
            }
        }
    }
}
