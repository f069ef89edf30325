/*
 * Lists service requests in a RecyclerView, one row per request. Each row shows the request id
 * with a localized caption, a localized status, the description, the category name, the creation
 * date and an unread-message badge. Every text passes through a CommonUtility helper before
 * display, and whole-row taps are forwarded as the ItemClick event with the row position.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.CustomRenderers;
using Android.Support.V7.Widget;
using Android.Views;

namespace DALVIREN.Droid.Adapters
{
    public class MsgObmenexGuardAdapter : RecyclerView.Adapter
    {
        public List<EnServiceRequest> MessagesList;
        /// <summary>
        /// Localized captions; only the request id caption is read here.
        /// </summary>
        public LangMessageObmenexGuard language;
        public MsgObmenexGuardAdapter(List<EnServiceRequest> dataList, LangMessageObmenexGuard language)
        {
            MessagesList = dataList;
            this.language = language;
        }
        public override int ItemCount => MessagesList.Count;

        public event EventHandler<int> ItemClick;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            EnServiceRequest request = MessagesList[position];
            MsgObmenexGuardAdapterViewHolder menuViewHolder = (holder as MsgObmenexGuardAdapterViewHolder);
            // Every field reads the request through ?., so a null entry passes null values to the
            // helper instead of throwing on these lines.
            menuViewHolder.ServiceTitle.Text = language.Mlg_request_id_caption + ":" + CommonUtility.ValidateStringWithWhiteSpace(request?.Id);
            // The status text is chosen by the helper using the current app language from the
            // copy-write helper.
            menuViewHolder.ServiceStatus.Text = CommonUtility.ValidateStringWithWhiteSpace(CommonUtility.GetObmenexGardTicketStatus(request?.Status, CopyWriteHelper.Instance().CurrentLanguage));
            menuViewHolder.ServiceStatusDesc.Text = CommonUtility.ValidateStringWithWhiteSpace(request?.Description);
            menuViewHolder.Attachementlabel.Text = CommonUtility.ValidateStringWithWhiteSpace(request?.CategoryName);
            // A null CreateDate skips formatting and passes null on; otherwise the date is
            // formatted with the helper's message date pattern.
            menuViewHolder.DateTimeDesc.Text = CommonUtility.ValidateStringWithWhiteSpace(request?.CreateDate?.ToString(CommonUtility.GetMessageObmenexDateFormat()));
            // The badge text is the unread count, or empty when that count is zero: 3 shows "3", 0
            // shows nothing.
            menuViewHolder.ChatCountTextView.Text = (request?.UnReadMessageCount != 0) ? request?.UnReadMessageCount.ToString() ?? "" : "";
            // Visibility depends on MsgCount, not the unread count, so a request that has messages
            // but none unread keeps a visible, empty badge. Invisible rather than Gone keeps the
            // badge's space in the row.
            menuViewHolder.ChatCountTextView.Visibility = request?.MsgCount == 0 ? ViewStates.Invisible : ViewStates.Visible;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int position)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.rowlistview_messagelyfguard, parent, false);
            return new MsgObmenexGuardAdapterViewHolder(itemView, OnClick);
        }

        /// <summary>
        /// Raises ItemClick with the row position when a handler is attached.
        /// </summary>
        void OnClick(int obj)
        {
            if (ItemClick != null)
            {
                ItemClick(this, obj);
            }
        }

        public class MsgObmenexGuardAdapterViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView ServiceTitle;
            public DalvirenCustomTextView ServiceStatus;
            public DalvirenCustomTextView ServiceStatusDesc;
            public DalvirenCustomTextView ChatCountTextView;
            public DalvirenCustomTextView Attachementlabel;
            public DalvirenCustomTextView DateTimeDesc;
            public MsgObmenexGuardAdapterViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                //TextView
                ServiceTitle = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.serviceTitle);
                ServiceStatus = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.serviceStatus);
                ServiceStatusDesc = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.serviceStatusDesc);
                Attachementlabel = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.attachementlabel);
                DateTimeDesc = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.dateTimeDesc);
                ChatCountTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.chatCountTextView);
                // The handler reads Position at tap time, so it reports the row the holder
                // currently shows.
                itemview.Click += (sender, e) => listener(Position);
            }
        }

        /// <summary>
        /// Every row gets its own view type, so holders are reused only for the same position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }
        public override long GetItemId(int position)
        {
            return position;
        }
    }
}
