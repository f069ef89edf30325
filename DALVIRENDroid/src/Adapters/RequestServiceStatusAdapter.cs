/*
 * Shows the member's service requests and reports taps by row position. Each bind takes the
 * request's own name, or, when that is empty, the text RequestServiceViewModel gives for the
 * category id. The date and status strings are shown as they are. The holder's click goes through
 * OnClick to ItemClick. The subscriber resolves the index against RequestList, the caller's list
 * object rather than a copy.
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
    /// The member's service requests for the stay: name, request date and status. Tapping a row
    /// raises ItemClick with its position in RequestList.
    /// </summary>
    public class RequestServiceStatusAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        public List<MemberServiceRequest> RequestList;
        LangRequestService langRequestService;
        Context mContext;
        RequestServiceViewModel ServiceViewModel;
        public event EventHandler<int> ItemClick;

        public RequestServiceStatusAdapter(RequestServiceViewModel requestServiceViewModel, Context context, List<MemberServiceRequest> dataList, LangRequestService langRequest)
        {
            RequestList = dataList;
            langRequestService = langRequest;
            mContext = context;
            ServiceViewModel = requestServiceViewModel;
        }

        public override int ItemCount => RequestList.Count;

        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var request = RequestList[position];
            var vh = holder as RequestServiceStatusViewHolder;
            // For example, a request with an empty RequestName shows
            // GetLanguageValueFrom(CategoryId); with RequestName filled in, the category is not
            // consulted.
            vh.NameTextView.Text = string.IsNullOrEmpty(request.RequestName) ? ServiceViewModel.GetLanguageValueFrom(request.CategoryId) : request.RequestName;
            vh.DateTextView.Text = request.RequestedDisplayDate;
            // Unlike the defect status rows, the status string goes on screen without passing
            // through the view model.
            vh.StatusTextView.Text = request.RequestStatus;
        }

        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.request_service_status_item, parent, false);
            // Each new holder gets OnClick as its callback, so every row reaches the same
            // ItemClick event.
            return new RequestServiceStatusViewHolder(itemView, OnClick);
        }

        void OnClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        public class RequestServiceStatusViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView NameTextView, DateTextView, StatusTextView;

            public RequestServiceStatusViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                NameTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.requestStatusNameTextView);
                DateTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.requestStatusDateTextView);
                StatusTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.requestStatusValueTextView);
                // Position is read when the row is tapped, so the index follows the row's current
                // place in RequestList.
                itemview.Click += (sender, e) => listener(base.Position);
            }
        }
    }
}
