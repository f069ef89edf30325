/*
 * Shows a list of room-count choices in which each numeric option is turned into a localized
 * label, while the language bundle's remove-selected-rooms text is shown word for word. Each row's
 * text colour depends on two tests: whether the row equals the current selection string, and
 * whether it is the remove option. Tapping a row passes its position from the view holder's Click
 * handler through OnClick to the ItemClick event. The selection reaches the rows only through
 * ReloadAdapter, which stores the new string and rebinds every row.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters.NativeBookingAdapters
{
    public class ApartmentRoomSelectionAdapter : RecyclerView.Adapter
    {
        private Context context;
        private List<string> roomOptions;
        private string selectedItem;
        private Core.Models.CopyWrite.LanguageBundel.LangNativeBooking langNativeBooking;
        public event EventHandler<int> ItemClick;

        /// <summary>
        /// Options are compared as strings against "1" and against the remove label, so they hold
        /// digit strings or that exact label; selectedItem1 may be null or empty to mean nothing is
        /// selected.
        /// </summary>
        public ApartmentRoomSelectionAdapter(Context context, List<string> options, string selectedItem1, Core.Models.CopyWrite.LanguageBundel.LangNativeBooking langNativeBooking1)
        {
            this.context = context;
            roomOptions = options;
            selectedItem = selectedItem1;
            langNativeBooking = langNativeBooking1;
        }

        public override int ItemCount
        {
            get { return roomOptions.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ApartmentRoomSelectionAdapterViewHolder newHolder = holder as ApartmentRoomSelectionAdapterViewHolder;
            // The remove option is recognised by exact string equality with the bundle text, so it
            // skips the format strings and is shown unchanged.
            if (roomOptions[position] != langNativeBooking.NB_Appartment_List_Remove_Selected_Rooms)
            {
                // Only "1" uses the singular format; for example "3" goes to the N-rooms format
                // with "3" passed as the format argument.
                if (roomOptions[position] == "1")
                {
                    newHolder.RoomCountTV.Text = string.Format(langNativeBooking.NB_Appartment_List_Select_One_Room, roomOptions[position]);
                }
                else
                {
                    newHolder.RoomCountTV.Text = string.Format(langNativeBooking.NB_Appartment_List_Select_N_Rooms, roomOptions[position]);
                }
            }
            else
            {
                newHolder.RoomCountTV.Text = roomOptions[position];
            }
            // A null or empty selection never counts as a match, so every row then takes one of
            // the two unselected colours.
            if (!string.IsNullOrEmpty(selectedItem) && selectedItem == roomOptions[position])
            {
                // The selected remove row gets its own colour, which keeps it apart from a
                // selected room count.
                if (selectedItem == langNativeBooking.NB_Appartment_List_Remove_Selected_Rooms)
                {
                    newHolder.RoomCountTV.SetTextColor(Color.ParseColor("#C10327"));
                }
                else
                {
                    newHolder.RoomCountTV.SetTextColor(Color.ParseColor("#292929"));
                }
            }
            else
            {
                // Unselected rows still tell the remove option apart from counts, giving four
                // colour cases in all.
                if (roomOptions[position] == langNativeBooking.NB_Appartment_List_Remove_Selected_Rooms)
                {
                    newHolder.RoomCountTV.SetTextColor(Color.ParseColor("#F0A2A2"));
                }
                else
                {
                    newHolder.RoomCountTV.SetTextColor(Color.ParseColor("#9D9D9D"));
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemview = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.apartment_available_rooms_viewholder_1, parent, false);
            return new ApartmentRoomSelectionAdapterViewHolder(itemview, OnClick);
        }

        /// <summary>
        /// The null check lets rows be tapped before any handler has subscribed.
        /// </summary>
        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        /// <summary>
        /// NotifyDataSetChanged rebinds all rows, so the old selected row loses its colour without
        /// its index being tracked.
        /// </summary>
        public void ReloadAdapter(string selectedItem1)
        {
            selectedItem = selectedItem1;
            NotifyDataSetChanged();
        }

        public class ApartmentRoomSelectionAdapterViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView RoomCountTV;

            public ApartmentRoomSelectionAdapterViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                RoomCountTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.countTV);

                // Position is read when the click happens, not when the holder is built, so a
                // recycled holder reports the row it currently shows.
                itemview.Click += (sender, e) => { listener(Position); };
            }
        }
    }
}
