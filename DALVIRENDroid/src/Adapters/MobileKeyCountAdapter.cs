/*
 * Binds each MobileKeyInfo into a row from mobile_key_count_item, with texts taken from the
 * localized LangMobileKey copy and the key's reservation. Only the remove text is clickable: its
 * tap goes through the holder callback to OnRemoveClick, which hands the key at that position to
 * the IRemoveMobileKey listener. The adapter never changes KeysList itself, so the listener
 * decides whether the key goes and has to refresh the list.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.Activities.Fragments.MobileKey;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The mobile keys on the device, a row each: room, property and the remove action, which asks the
    /// listener to confirm the removal of that key.
    /// </summary>
    public class MobileKeyCountAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        public List<MobileKeyInfo> KeysList;
        LangMobileKey langMobileKey;
        IRemoveMobileKey mListener;

        public MobileKeyCountAdapter(IRemoveMobileKey listener, List<MobileKeyInfo> dataList, LangMobileKey language)
        {
            mListener = listener;
            KeysList = dataList;
            langMobileKey = language;
        }

        public override int ItemCount => KeysList.Count;

        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var mobileKey = KeysList[position];
            var vh = holder as MobileKeyViewHolder;
            // With no reservation, the room title is built from an empty room number; with no
            // language copy, the row gets no room title.
            vh.RoomTextView.Text = langMobileKey?.GetRoomTitle(mobileKey.Reservation?.MobileKeyRoomNumber ?? "");
            vh.PropertyTextView.Text = mobileKey.Reservation?.PropertyName;
            // With no language copy, the remove action has no text.
            vh.RemoveTextView.Text = langMobileKey?.Mobile_key_settings_count_single_remove_key;
        }

        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.mobile_key_count_item, parent, false);
            return new MobileKeyViewHolder(itemView, OnRemoveClick);
        }

        void OnRemoveClick(int position)
        {
            // Passes the key object rather than the index; nothing happens when no listener was
            // given.
            mListener?.RemoveMobileKeyFromList(KeysList[position]);
        }

        public class MobileKeyViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView RoomTextView, PropertyTextView, RemoveTextView;

            public MobileKeyViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                RoomTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.mobileKeyRoomTextView);
                PropertyTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.mobileKeyPropertyTextView);
                RemoveTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.mobileKeyRemoveTextView);
                RemoveTextView.Clickable = true;
                // The position is read at tap time from the holder that is bound to the row.
                RemoveTextView.Click += (sender, e) => listener(base.Position);
            }
        }
    }
}
