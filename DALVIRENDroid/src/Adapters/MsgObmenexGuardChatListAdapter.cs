/*
 * Shows the messages of a service request chat in a RecyclerView. Each row layout holds three
 * variants: an event line, an incoming bubble with the sender's name, and an own bubble with a
 * sending indicator. Binding hides all three before showing the one that fits the message. Event
 * messages carry a key in Body, which GetEventsChatBody turns into a localized sentence.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.CustomRenderers;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace DALVIREN.Droid.Adapters
{
    public class MsgObmenexGuardChatListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Rows are bound by position from this list, which is kept by reference and not copied.
        /// </summary>
        public List<EnMessage> ChatList;
        /// <summary>
        /// Used to load the status drawables shown beside the dates of own messages.
        /// </summary>
        Context mContext;
        LangMessageObmenexGuard language;

        public MsgObmenexGuardChatListAdapter(List<EnMessage> dataList, Context mContext, LangMessageObmenexGuard language)
        {
            this.language = language;
            this.mContext = mContext;
            ChatList = dataList;
        }
        public override int ItemCount => ChatList.Count;

        public event EventHandler<int> ItemClick;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            EnMessage message = ChatList[position];
            MsgObmenexGuardChatListAdapterViewHolder menuViewHolder = (holder as MsgObmenexGuardChatListAdapterViewHolder);
            //GONE
            menuViewHolder.OthersLayout.Visibility = Android.Views.ViewStates.Gone;
            menuViewHolder.OwnLayout.Visibility = Android.Views.ViewStates.Gone;
            menuViewHolder.EventTextView.Visibility = Android.Views.ViewStates.Gone;

            // Action messages are checked first, so an action message becomes an event line
            // whether or not it is incoming.
            if (message.MessageType == EnMessageType.ActionMessage)
            {
                menuViewHolder.EventTextView.Visibility = Android.Views.ViewStates.Visible;
                // Uses the localized sentence as a format string, with the sender's full name as
                // argument {0}.
                menuViewHolder.EventTextView.Text = string.Format(GetEventsChatBody(message), message.FullName);
            }
            else if (message.IsInComingMessage())
            {
                menuViewHolder.OthersLayout.Visibility = Android.Views.ViewStates.Visible;
                menuViewHolder.OthersChatTextView.Text = message?.Body;
                // A missing date shows a single space instead of nothing.
                menuViewHolder.OthersDateTextView.Text = message?.DisplayDateTime ?? " ";
                menuViewHolder.OthersNameTextView.Text = message?.FullName;
            }
            else
            {

                menuViewHolder.OwnLayout.Visibility = Android.Views.ViewStates.Visible;
                menuViewHolder.OwnChatTextView.Text = message?.Body;
                menuViewHolder.OwnDateTextView.Text = message?.DisplayDateTime ?? " ";
                //Not Sent Icon
                if (message.IsMessageSending)
                {
                    menuViewHolder.OwnDateTextView.SetCompoundDrawablesWithIntrinsicBounds(null, null, mContext.GetDrawable(Resource.Drawable.ic_circle_grey_dark), null);
                }
                else
                {
                    //Sent Icon
                    menuViewHolder.OwnDateTextView.SetCompoundDrawablesWithIntrinsicBounds(null, null, mContext.GetDrawable(Resource.Drawable.ic_tick_circle), null);
                }
            }
        }
        /// <summary>
        /// Maps the action key in Body to a localized sentence. "close_ticket" gives the closed
        /// text and "leave_ticket" the left text, while any other key or a null body falls back to
        /// the join message.
        /// </summary>
        string GetEventsChatBody(EnMessage chatMessage)
        {
            string body = " ";
            switch (chatMessage?.Body)
            {
                case "join_ticket":
                    body = language.Mlg_join_ticket_message;
                    break;
                case "leave_ticket":
                    body = language.Mlg_left_ticket_message;
                    break;
                case "close_ticket":
                    body = language.Mlg_closed_ticket_message;
                    break;
                default:
                    body = language.Mlg_join_ticket_message;
                    break;
            }
            return body;
        }

        /// <summary>
        /// The second parameter is the view type, which GetItemViewType makes equal to the row
        /// position.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int position)

        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.rowlist_msg_lyfguard_chat, parent, false);
            return new MsgObmenexGuardChatListAdapterViewHolder(itemView, OnClick);
        }

        /// <summary>
        /// Raises ItemClick with the given position when a handler is attached.
        /// </summary>
        void OnClick(int obj)
        {
            if (ItemClick != null)
            {
                ItemClick(this, obj);
            }
        }

        /// <summary>
        /// Caches the views of each variant, found once per holder.
        /// </summary>
        public class MsgObmenexGuardChatListAdapterViewHolder : RecyclerView.ViewHolder
        {
            public RelativeLayout relBackground;
            public DalvirenCustomTextView EventTextView;
            ////Own chat
            public LinearLayout OwnLayout;
            public DalvirenCustomTextView OwnChatTextView;
            public DalvirenCustomTextView OwnDateTextView;
            //Others chat
            public LinearLayout OthersLayout;
            public DalvirenCustomTextView OthersChatTextView;
            public DalvirenCustomTextView OthersDateTextView;
            public DalvirenCustomTextView OthersNameTextView;

            public MsgObmenexGuardChatListAdapterViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                //TextView
                EventTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.eventTextView);

                //Own chat
                OwnLayout = itemview.FindViewById<LinearLayout>(Resource.Id.ownLayout);
                OwnChatTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ownChatTextView);
                OwnDateTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ownDateTextView);
                //Others chat
                OthersLayout = itemview.FindViewById<LinearLayout>(Resource.Id.othersLayout);
                OthersChatTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.othersChatTextView);
                OthersDateTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.othersDateTextView);
                OthersNameTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.othersNameTextView);
            }
        }

        /// <summary>
        /// One view type per position, so holders are reused only for the same row.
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
