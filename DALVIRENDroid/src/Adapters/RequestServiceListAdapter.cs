/*
 * Lists service request categories, showing each category's localized caption with a category icon
 * on the left and an arrow on the right. Captions come from
 * RequestServiceViewModel.GetLanguageValueFrom keyed by CategoryId, and icons come from a fixed
 * mapping of category codes. When a row is tapped, the view holder passes the row's position to
 * OnClick, which raises ItemClick for subscribers.
 */
using System;
using Android.Content;
using Android.Views;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.CustomRenderers;
using Android.Support.V7.Widget;
using System.Collections.Generic;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.RequestServiceModule;

namespace DALVIREN.Droid.Adapters
{
    public class RequestServiceListAdapter
        : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        /// <summary>
        /// Backing list for the rows; ItemCount and OnBindViewHolder index into it by position.
        /// </summary>
        public List<ServiceRequest> RequestList;
		LangRequestService langRequestService;
		Context mContext;
		/// <summary>
		/// Supplies the caption text for each category code.
		/// </summary>
		RequestServiceViewModel ServiceViewModel ;
		public event EventHandler<int> ItemClick;

        public RequestServiceListAdapter(RequestServiceViewModel requestServiceViewModel, Context context, List<ServiceRequest> dataList, LangRequestService language)
        {
            RequestList = dataList;
            langRequestService = language;
			mContext = context;
			ServiceViewModel = requestServiceViewModel;
		}

        public override int ItemCount
        {
            get => RequestList.Count;
        }

        /// <summary>
        /// Replace the contents of a view called by the RecyclerView.LayoutManager
        /// </summary>
        /// <param name="holder"></param>
        /// <param name="position"></param>
        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            ServiceRequest CurrentRequest = RequestList[position];
            var vh = holder as RequestServiceListViewHolder;
            // CategoryId serves both as the lookup key for the caption and, below, as the key that
            // picks the icon.
            vh.CaptionTextView.Text = ServiceViewModel.GetLanguageValueFrom(CurrentRequest.CategoryId);
            // Codes are compared exactly and case-sensitively; an unknown code gets no left icon
            // but still gets the right arrow. CategoryId has to be non-null because Equals is
            // called on it.
            if (CurrentRequest.CategoryId.Equals("LPKUP"))
            {
                vh.CaptionTextView.SetCompoundDrawablesWithIntrinsicBounds(mContext.GetDrawable(Resource.Drawable.vehicle), null, mContext.GetDrawable(Resource.Drawable.right_arrow), null);
			}
			else if (CurrentRequest.CategoryId.Equals("EXBED"))
			{
				vh.CaptionTextView.SetCompoundDrawablesWithIntrinsicBounds(mContext.GetDrawable(Resource.Drawable.extra_bed), null, mContext.GetDrawable(Resource.Drawable.right_arrow), null);
			}
			else if (CurrentRequest.CategoryId.Equals("BITEMS"))
			{
				vh.CaptionTextView.SetCompoundDrawablesWithIntrinsicBounds(mContext.GetDrawable(Resource.Drawable.baby_items), null, mContext.GetDrawable(Resource.Drawable.right_arrow), null);
			}
			else if (CurrentRequest.CategoryId.Equals("TOWELS"))
			{
				vh.CaptionTextView.SetCompoundDrawablesWithIntrinsicBounds(mContext.GetDrawable(Resource.Drawable.towels), null, mContext.GetDrawable(Resource.Drawable.right_arrow), null);
			}
			else if (CurrentRequest.CategoryId.Equals("BAMENITIES"))
			{
				vh.CaptionTextView.SetCompoundDrawablesWithIntrinsicBounds(mContext.GetDrawable(Resource.Drawable.bathroom_amenities), null, mContext.GetDrawable(Resource.Drawable.right_arrow), null);
			}
			else if (CurrentRequest.CategoryId.Equals("BEDITEMS"))
			{
				vh.CaptionTextView.SetCompoundDrawablesWithIntrinsicBounds(mContext.GetDrawable(Resource.Drawable.bedding), null, mContext.GetDrawable(Resource.Drawable.right_arrow), null);
			}
			else if (CurrentRequest.CategoryId.Equals("ADDCLEAN"))
			{
				vh.CaptionTextView.SetCompoundDrawablesWithIntrinsicBounds(mContext.GetDrawable(Resource.Drawable.additional_cleaning), null, mContext.GetDrawable(Resource.Drawable.right_arrow), null);
			}
			else if (CurrentRequest.CategoryId.Equals("ELEC"))
			{
				vh.CaptionTextView.SetCompoundDrawablesWithIntrinsicBounds(mContext.GetDrawable(Resource.Drawable.electronics), null, mContext.GetDrawable(Resource.Drawable.right_arrow), null);
			}
			else if (CurrentRequest.CategoryId.Equals("BEVITEMS"))
			{
				vh.CaptionTextView.SetCompoundDrawablesWithIntrinsicBounds(mContext.GetDrawable(Resource.Drawable.beverage_items), null, mContext.GetDrawable(Resource.Drawable.right_arrow), null);
			}
			else if (CurrentRequest.CategoryId.Equals("OTHERS"))
			{
				vh.CaptionTextView.SetCompoundDrawablesWithIntrinsicBounds(mContext.GetDrawable(Resource.Drawable.others), null, mContext.GetDrawable(Resource.Drawable.right_arrow), null);
			}
			else
			{
                vh.CaptionTextView.SetCompoundDrawablesWithIntrinsicBounds(null, null, mContext.GetDrawable(Resource.Drawable.right_arrow), null);
			}
		}

        /// <summary>
        /// called by the layout manager when it needs a new view
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="viewType"></param>
        /// <returns></returns>
        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.request_service_list_item, parent, false);
            // OnClick is handed to the holder, which calls it with the position of the tapped row.
            return new RequestServiceListViewHolder(itemView, OnClick);
        }

        // Event handler for item clicks:
        void OnClick(int obj)
        {
            // Raises ItemClick with the tapped position; with no subscribers nothing happens.
            ItemClick?.Invoke(this, obj);
        }

        /// <summary>
        /// Each position is its own view type, so holders are not shared between rows at different
        /// positions.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }
			public class RequestServiceListViewHolder
            : Android.Support.V7.Widget.RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView CaptionTextView;
            public RequestServiceListViewHolder(View itemview, Action<int> listener)
                : base(itemview)
             {
                CaptionTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_req_service_caption);
                // The row click is wired once when the holder is created and reads the holder's
                // position at tap time.
                itemview.Click += (sender, e) => listener(base.Position);
            }
        }
    }
}
